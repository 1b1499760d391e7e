/*
 * Forces the current fight to fail. It clears the fight flags and, when the main character and
 * fight UI both exist, turns off the relive UI and deals damage larger than the remaining HP.
 */
using System;
using UnityEngine;
using Random = System.Random;
using DG.Tweening;

public class TuiTuFailTrigger : sdTriggerReceiver
{
    public override void OnTriggerHitted(GameObject obj, int[] param)
    {
        // Hits from the trigger show no red screen and skip the base handler.
        ForceTuituFail(false);
    }

    public static void ForceTuituFail(bool isShowResScreen = true)
    {
        Singleton<LevelScoreManager>.Instance.IsFight = false;
        Singleton<LevelScoreManager>.Instance.IsFight_Boss = false;
        if (sdGameLevel.instance.mainChar != null && RPGPanelBase<sdFightUi>.instance != null)
        {
            sdMainChar mainchar = sdGameLevel.instance.mainChar;

            int hp = int.Parse(mainchar.Property["HP"].ToString());

            mainchar.IsShowReliveUI = false;
            mainchar.IsFailShowRedScreen = isShowResScreen;
            // Example: HP 50 gives AddHP(-52), which leaves the character below zero.
            mainchar.AddHP(-(hp+2));

        }
    }

}
