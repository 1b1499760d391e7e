/*
 * Pauses the fight UI when the application is paused, and does nothing on resume or when no fight
 * panel instance exists.
 */
using UnityEngine;

public class AppEventHandler : MonoBehaviour {

    private void OnApplicationPause(bool pause)
    {
        Debug.Log("游戏暂停:" + pause);
        if(pause)
        {
            FightPause();
        }
    }

    void FightPause()
    {
        sdFightUi ui = RPGPanelBase<sdFightUi>.instance;
        if(ui == null)
        {
            return;
        }

        ui.AppGamePause();
    }
}
