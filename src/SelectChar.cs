using UnityEngine;

// The select-role scene's controller: sets up the scene's level (the hero's avatar) and opens the page the
// player comes back to (the hub by default).
public class SelectChar : MonoBehaviour
{
    public const string SceneName = "SelectRole";

    void Awake()
    {
        sdGameLevel.Create(SceneName);
        sdUICharacter ui = sdUICharacter.Instance;
        if (ui.mBackType == BackRoleSelectUIType.EQUITMENT)
            ui.ShowLTRoleAttrUI(RoleAttrBlock.Equip, BackUI.levelMapUI);
        else if (ui.mBackType == BackRoleSelectUIType.PARTNER)
            ui.ShowLTPartnerUI();
        else if (ui.IsFromGameScene)
            ui.ShowLTLevelMapUI();
        else
            ui.ShowLTSelectRoleUI();
        if (ui.tBag != null && !Singleton<LTRookieGuideManager>.Instance.IsHideShowLevelReward())
            ui.ShowLTDisplayLevelRewardItemUI();
        ui.mBackType = BackRoleSelectUIType.NONE;
        ui.IsFromGameScene = false;
    }
}
