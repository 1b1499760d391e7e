/*
 * Level-ending variant of the PlayMaker trigger. Besides running the first FSM and swapping
 * cameras, it removes the "drop_Push_IOSVideo" panel object from the fight UI, tells the camera to
 * skip the boss death, and resets the global time scale to 1. Completion disables the FSMs, fires
 * the leave receivers, keeps the fight UI hidden and clears the fight flag.
 */
using UnityEngine;

public class LevelPlaymakerTrigger_LevelEnd : LevelLeaveTrigger
{

    private PlayMakerFSM fsm;
    private PlaymakerGameControl gameControl;
    private PlayMakerFSM[] fsms;
    protected override void Awake()
    {
        base.Awake();

        fsms = GetComponents<PlayMakerFSM>();
        // GetComponents returns an empty array when nothing is found, so this loop needs no null
        // check.
        for (int i = 0; i < fsms.Length; i++)
        {
            if (i == 0)
            {
                fsm = fsms[i];
            }
            fsms[i].enabled = false;
        }

        gameControl = GetComponent<PlaymakerGameControl>();
    }

    protected override void OnTriggerHit()
    {
        base.OnTriggerHit();
        if (RPGPanelBase<sdFightUi>.instance != null)
        {
            Transform trans = RPGPanelBase<sdFightUi>.instance.getPanelObject("drop_Push_IOSVideo");
            if (trans != null)
            {
                GameObject.Destroy(trans.gameObject);
            }
        }
        if (fsm != null)
        {
            fsm.enabled = true;
        }
        else
        {
            PlayMakerComplete();
        }
        // These two lines run even when PlayMakerComplete was just called because no FSM exists.
        sdGameLevel.instance.mainCamera.isSkipBossDie = true;
        Singleton<TimeScaleControl>.Instance.SetGlobalTimeScale(1.0f);

        if (fsm != null && gameControl != null)
        {
            gameControl.MovieSceneEnable(true);
            // The fight UI is hidden only when a movie actually plays, and this line requires the
            // fight UI instance to exist.
            RPGPanelBase<sdFightUi>.instance.gameObject.SetActive(false);
            gameControl.MainCameraEnable(false);
        }

        if (fsm != null && sdGameLevel.instance != null)
        {
            sdGameLevel.instance.sceneMovie = true;
        }
    }

    public void PlayMakerComplete()
    {
        for (int i = 0; i < fsms.Length; i++)
        {
            fsms[i].enabled = false;
        }

        WhenLeaveTrigger();

        if (gameControl != null)
        {
            gameControl.MovieSceneEnable(false);
            RPGPanelBase<sdFightUi>.instance.gameObject.SetActive(false);
            gameControl.MainCameraEnable(true);
            Singleton<LevelScoreManager>.Instance.IsFight = false;
        }

        if (sdGameLevel.instance != null)
        {
            sdGameLevel.instance.sceneMovie = false;
        }
    }
}
