/*
 * Drop item that, when clicked during a fight, opens the diamond UI and hides itself.
 */
using UnityEngine;

public class UIDropItem_DiamondGiftEntrence : UIDropPushItem
{

    protected override void OnClicked()
    {
        if (RPGPanelBase<sdFightUi>.instance != null)
        {
            Singleton<sdUICharacter>.Instance.ShowDiamondUI(true);
            gameObject.SetActive(false);
        }
    }

}
