/*
 * Scene object that plays a PlayMaker movie when enabled, at most once per role and level when
 * PlayOnce is set. Awake registers the object in the guide manager's hide list and may start it
 * inactive. Each enable checks a saved role setting and either starts the movie, which waits for
 * the fight UI and then hides it, or deactivates the object. FinishPlayMovie restores the fight UI
 * and saves the played flag.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Random = System.Random;
using System.Collections;

public class LevelSceneItem : LevelGameObjectActive
{
    public bool PlayOnAwake = true;
    public bool PlayOnce = true;

    void Awake()
    {
        // Registration is by name, so a later object with the same name replaces the earlier one
        // in the list.
        if (Singleton<sdGuideMgr>.Instance.hideList.Contains(this.name))
        {
            Singleton<sdGuideMgr>.Instance.hideList[this.name] = this.gameObject;
        }
        else
        {
            Singleton<sdGuideMgr>.Instance.hideList.Add(this.name, this.gameObject);
        }

        if (!PlayOnAwake)
        {
            gameObject.SetActive(false);
        }
    }

    public void OnEnable()
    {
        TryPlay();
    }
    
    void TryPlay()
    {
        sdPlayerInfo playerInfo = SDNetGlobal.playerList[SDNetGlobal.lastSelectRole];
        if (playerInfo != null)
        {
            string finished = sdConfDataMgr.Instance().GetRoleSetting("playMakerMovie" + playerInfo.mRoleName + Singleton<sdUICharacter>.Instance.iCurrentLevelID);
            // Plays when PlayOnce is off, when no setting is saved yet, or when the saved value is
            // zero or less. FinishPlayMovie writes "1", which blocks later plays.
            if (!PlayOnce || finished.Length == 0 || int.Parse(finished) <= 0)
            {
                StartCoroutine(PlayMovie());
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    IEnumerator PlayMovie()
    {
        gameObject.SetActive(true);
        GetComponent<PlayMakerFSM>().enabled = true;
        // Polls once per frame until the fight UI exists, so the hide below acts on a UI that has
        // been built.
        while (Singleton<sdUICharacter>.Instance.GetFightUi() == null)
        {
            yield return null;
        }

        Singleton<sdUICharacter>.Instance.ShowMask(false, null);
        Singleton<sdUICharacter>.Instance.HideFightUi();
    }

    /// <summary>
    /// 播放面板关闭等
    /// </summary>
    public void FinishPlayMovie()
    {
        Singleton<sdUICharacter>.Instance.HideMask();
        Singleton<sdUICharacter>.Instance.ShowFight(true);
        if (PlayOnce)
        {
            sdConfDataMgr.Instance().SetRoleSetting("playMakerMovie" + SDNetGlobal.playerList[SDNetGlobal.lastSelectRole].mRoleName + Singleton<sdUICharacter>.Instance.iCurrentLevelID, "1");
        }
    }

    /// <summary>
    /// Keeps the base behaviour, where parameter 3 set to 1 activates the object and so runs
    /// OnEnable and TryPlay.
    /// </summary>
    public override void OnTriggerHitted(GameObject obj, int[] param)
    {
        base.OnTriggerHitted(obj, param);
    }

    [ContextMenu("播放动画")]
    private void Debug_Play()
    {
        StartCoroutine(PlayMovie());
    }
}
