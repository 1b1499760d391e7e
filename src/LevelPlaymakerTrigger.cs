/*
 * Plays a PlayMaker sequence when the hit count runs out. Awake disables every FSM on the object
 * and keeps the first; OnTriggerHit enables it, switches to the movie camera and sets sceneMovie.
 * PlayMakerComplete disables all FSMs, fires the leave receivers and restores the main camera.
 * With no FSM present it runs immediately and the movie setup is skipped.
 */
using UnityEngine;

public class LevelPlaymakerTrigger : LevelLeaveTrigger
{

    private PlayMakerFSM fsm;
    private PlaymakerGameControl gameControl;
    private PlayMakerFSM[] fsms;
    protected override void Awake()
    {
        base.Awake();

        fsms = GetComponents<PlayMakerFSM>();
        if (fsms != null)
        {
            for (int i = 0; i < fsms.Length; i++)
            {
                if (i == 0)
                {
                    fsm = fsms[i];
                }
                fsms[i].enabled = false;
            }
        }

        gameControl = GetComponent<PlaymakerGameControl>();
    }

    protected override void OnTriggerHit()
    {
        base.OnTriggerHit();

        if (fsm != null)
        {
            fsm.enabled = true;
        }
        else
        {
            PlayMakerComplete();
        }

        if (fsm != null && gameControl != null)
        {
            gameControl.MovieSceneEnable(true);
            gameControl.MainCameraEnable(false);
        }

        if (fsm != null && sdGameLevel.instance != null)
        {
            sdGameLevel.instance.sceneMovie = true;
        }
    }

    /// <summary>
    /// Nothing in this class calls this after an FSM is enabled, so the end of the sequence has to
    /// be signalled from outside.
    /// </summary>
    public void PlayMakerComplete()
    {
        if (fsms != null)
        {
            for (int i = 0; i < fsms.Length; i++)
            {
                fsms[i].enabled = false;
            }
        }

        WhenLeaveTrigger();

        if (gameControl != null)
        {
            gameControl.MovieSceneEnable(false);
            gameControl.MainCameraEnable(true);
        }

        if (sdGameLevel.instance != null)
        {
            sdGameLevel.instance.sceneMovie = false;
        }
    }
}
