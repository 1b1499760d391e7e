using System.Collections;
using UnityEngine;

// The level's goal: reached (hit by its trigger), it stops the fight clock and, once the hero is back
// to idle or walking, ends the level won.
public class sdTuiTuEnd : sdTriggerReceiver
{
    public override void OnTriggerHitted(GameObject obj, int[] param)
    {
        if (sdGameLevel.instance == null || sdGameLevel.instance.tuiTuEnd != null) return;
        Singleton<LevelScoreManager>.Instance.IsFight = false;
        Singleton<LevelScoreManager>.Instance.IsFight_Boss = false;
        sdGameLevel.instance.tuiTuEnd = this;
    }

    public void PlayerSkillEnd()
    {
        StartCoroutine(ShowWin());
    }

    // With its WinAreaParam the chest falls and sprays what was picked up, which is then collected; the level ends won.
    IEnumerator ShowWin()
    {
        WinAreaParam p = GetComponent<WinAreaParam>();
        if (p != null)
        {
            yield return new WaitForSeconds(p.FinishWaitTime);
            DropCollectionShow.CreateShowLogic(p.CollectionShowDropTime, p.CollectionShowTime);
            yield return new WaitForSeconds(p.CollectionShowDropTime + p.CollectionShowTime + p.CollectionShowWaitTime);
            DropCollectionShow.ForceCollect();
        }
        sdGameLevel.instance.EndLevel(true);
    }
}
