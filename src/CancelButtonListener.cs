/*
 * Each frame, turns an Escape press into UIManagerExten.SendClickCancel unless cancel clicks are
 * blocked, a loading panel or mask is up, or the sdUILoading panel is active.
 */
using UnityEngine;

public class CancelButtonListener : MonoBehaviour
{
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && UIManagerExten.BlockClickCancle == 0 && !UIManagerExten.isLoadingPanel
            && !UIManagerExten.isMaskEnabled())
        {
            if (RPGPanelBase<sdUILoading>.instance == null || !RPGPanelBase<sdUILoading>.instance.gameObject.activeInHierarchy)
            {
                UIManagerExten.SendClickCancel();
            }
        }
    }
}
