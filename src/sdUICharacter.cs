using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The UI hub: opens and closes the panels, shows toast lines and message boxes, and keeps the UI state
// that lives across scenes (the level being played, the state before it, where to return).
public class sdUICharacter : Singleton<sdUICharacter>
{
    const string MsgLineView = "LocalUIPrefab/MsgLine";
    const float MsgLineTime = 2f;

    public string lastTipId;
    public RoleAttrBlock mOpenBlock;
    public int playerScore;
    public bool isReady;
    public bool IsFromGameScene;
    public bool isFromSelectRole;
    public bool bBossMovie;
    public int iCurrentLevelID;
    public bool bCampaignLastLevel;
    public int oldExp;
    public int oldLevel;
    public int petOldLevel;
    public ulong petOldExp;
    public int fightScore;
    public BackRoleSelectUIType mBackType;
    public TempBag tBag;
    public List<stDialogueCharacter> DialogueCharacterList = new List<stDialogueCharacter>();
    CallBack_Void onMaskHidden;

    // In the UI scenes, not in a fight.
    public bool isUI
    {
        get { return RPGPanelBase<sdFightUi>.instance == null; }
    }

    static void Show<T>(Action<T> refresh) where T : RPGPanelBase<T>
    {
        UIManagerExten.LoadPanel<T>(go => refresh(go.GetComponent<T>()));
    }

    static void Hide<T>() where T : RPGPanelBase<T>
    {
        if (RPGPanelBase<T>.instance != null)
            RPGPanelBase<T>.instance.gameObject.SetActive(false);
    }

    // The hub; with the reward, the daily login reward may be offered on top.
    public void ShowLTSelectRoleUI(bool withReward = true)
    {
        Show<LTSelectRoleUI>(p => { if (withReward) p.RefreshUI(); else p.RefreshUINoReward(); });
    }

    public void HideLTSelectRoleUI() { Hide<LTSelectRoleUI>(); }

    // No title screen in this game: leaving the hub asks whether to quit.
    public void ShowLTMainUI()
    {
        ShowOkCanelMsg(LanguageManager.GetString("ExitGameTip"), Application.Quit, () => ShowLTSelectRoleUI(false));
    }

    public void ShowLTRoleAttrUI(RoleAttrBlock block, BackUI back, int suitIndex = -1)
    {
        Show<LTRoleAttrUI>(p => p.Refresh(block, back, suitIndex));
    }

    public void HideLTRoleAttrUI() { Hide<LTRoleAttrUI>(); }

    public void ShowWeaponAwakeUI(int weaponTid) { Show<WeaponAwakeUI>(p => p.Refresh(weaponTid)); }

    // The long-press tip of an item, next to the pressed item (its position).
    public void ShowLTPressTipUI(int itemId, Vector3 pos) { Show<LTPressTipUI>(p => p.RefreshUI(itemId, pos)); }

    public void HideLTPressTipUI() { Hide<LTPressTipUI>(); }

    public void ShowLTPartnerUI() { Show<LTPartnerUI>(p => p.RefreshPets()); }

    public void HideLTPartnerUI() { Hide<LTPartnerUI>(); }

    public void ShowReadyWarUI() { Show<ReadyWarUI>(p => p.RefreshData()); }

    public void ShowLTLevelMapUI() { Show<LTLevelMapUI>(p => p.RefreshUI()); }

    public void HideLTLevelMapUI() { Hide<LTLevelMapUI>(); }

    public void ShowLTLevelTargetUI(int levelId, int levelIndex, GameObject highlight = null)
    {
        Show<LTLevelTargetUI>(p => p.RefreshInf(levelId, levelIndex, highlight));
    }

    public void HideLTLevelTargetUI() { Hide<LTLevelTargetUI>(); }

    public void ShowLTShopUI() { Show<LTShopUI>(p => p.RefreshUI()); }

    public void HideLTShopUI() { Hide<LTShopUI>(); }

    // The diamond gift entrance in a fight opens the shop, where diamonds are sold.
    public void ShowDiamondUI(bool show)
    {
        if (show) ShowLTShopUI(); else HideLTShopUI();
    }

    public void ShowLTItemPackageUI(ItemIDCustom type) { Show<LTItemPackageUI>(p => p.RefreshUI(type)); }

    public void ShowLTVipUI(vipUIData data = null) { Show<LTVipUI>(p => p.RefreshUI(data)); }

    public void ShowLTSingleItemPushUI(ItemPushData data) { Show<LTSingleItemPushUI>(p => p.RefreshInfo(data)); }

    public void HideLTSingleItemPushUI() { Hide<LTSingleItemPushUI>(); }

    public void ShowLTItemDisplayUI(DisPlayItemData data) { Show<LTItemDisplayUI>(p => p.RefreshInfo(data)); }

    public void HideLTItemDisplayUI() { Hide<LTItemDisplayUI>(); }

    public void ShowLTDisplayRewardItemUI(QuickEndResultData data) { Show<LTShowRewardItemUI>(p => p.RefreshUI(data)); }

    public void HideLTDisplayRewardItemUI() { Hide<LTShowRewardItemUI>(); }

    // The items a won level brought (tBag) fly to their buttons.
    public void ShowLTDisplayLevelRewardItemUI() { Show<LTLeveRewardItemUI>(p => p.RefreshUI(tBag)); }

    public void HideLTDisplayLevelRewardItemUI() { Hide<LTLeveRewardItemUI>(); }

    public void ShowLTRedeemCodeUI() { Show<LTRedeemCodeUI>(p => { }); }

    public void HideLTRedeemCodeUI() { Hide<LTRedeemCodeUI>(); }

    public void HideLTCompanyServiceUI() { Hide<LTCompanyServiceUI>(); }

    public void ShowLTRookieGuideUI(LTRookieGuideInfo info) { Show<LTRookieGuideUI>(p => p.RefreshUI(info)); }

    public void HideLTRookieGuideUI() { Hide<LTRookieGuideUI>(); }

    // Makes sure the panel's close button shows, and hands it back.
    public Button CheckCloseBtn<T>(RPGPanelBase<T> panel, string name)
    {
        Button btn = panel.getPanelObject<Button>(name);
        if (btn != null)
            btn.gameObject.SetActive(true);
        return btn;
    }

    // The offer's buy button: pet, weapon or suit at its pay id; once paid the offer closes and confirms.
    public void LTSingleItemOK(ItemPushData data, bool needConfirm)
    {
        int payId;
        if (data.mType == DisplayItemType.PET)
            payId = PayIDCustom.PetIDToTID(data.mUserData);
        else if (data.mType == DisplayItemType.WEAPON)
            payId = PayIDCustom.WeaponTIDtoItemID(data.mUserData);
        else
            payId = PayIDCustom.SuitIDToTID(Singleton<LTRoleSuitManager>.Instance.GetRoleSuitIdByIndex(data.mUserData));
        LPayLogicExten.dealBuy(null, payId, 1, needConfirm, (result, id, count) =>
        {
            if (result.code != PayResultCode.PAYED)
                return;
            HideLTSingleItemPushUI();
            if (data.confirmCallback != null)
                data.confirmCallback();
        });
    }

    public void CreateEffectCamera(GameObject target)
    {
        if (target.GetComponentInChildren<Camera>() == null)
            new GameObject("EffectCamera", typeof(Camera)).transform.SetParent(target.transform, false);
    }

    public void ShowMsgLine(string text)
    {
        ShowMsgLine(text, Color.white);
    }

    public void ShowMsgLine(string text, MSGCOLOR color)
    {
        ShowMsgLine(text, color == MSGCOLOR.Yellow ? Color.yellow : Color.white);
    }

    // A toast line at pos for seconds (-1: the usual time).
    public void ShowMsgLine(string text, Color color, float seconds = -1f, Vector3 pos = default(Vector3))
    {
        GameObject line = (GameObject)UnityEngine.Object.Instantiate(ResourceMgr.Instance.LoadUIResourceNow(MsgLineView), UIManagerExten.getRootCanvas().transform, false);
        line.name = "MsgLine";
        line.transform.localPosition = pos;
        Text label = line.GetComponent<Text>();
        label.text = text;
        label.color = color;
        UnityEngine.Object.Destroy(line, seconds > 0f ? seconds : MsgLineTime);
    }

    // A toast that comes in over aniTime and then stays for showTime.
    public void ShowMsLineAniTime(string text, float aniTime, float showTime, Vector3 pos)
    {
        ShowMsgLine(text, Color.white, aniTime + showTime, pos);
    }

    public void ShowOkMsg(string text, sdMsgBox.OnConfirm ok)
    {
        Show<sdMsgBox>(box => box.Show(text, ok, null, false, null, null));
    }

    public void ShowOkCanelMsg(string text, sdMsgBox.OnConfirm ok, sdMsgBox.OnCancel cancel = null, string okText = null, string cancelText = null)
    {
        Show<sdMsgBox>(box => box.Show(text, ok, cancel, true, okText, cancelText));
    }

    // The fight screen of the level being played.
    public GameObject GetFightUi()
    {
        return RPGPanelBase<sdFightUi>.instance != null ? RPGPanelBase<sdFightUi>.instance.gameObject : null;
    }

    public void ShowFight(bool show)
    {
        GameObject fight = GetFightUi();
        if (fight != null)
            fight.SetActive(show);
    }

    public void HideFightUi() { ShowFight(false); }

    public void ShowComboWnd(bool show, int combo)
    {
        if (RPGPanelBase<sdFightUi>.instance != null)
            RPGPanelBase<sdFightUi>.instance.ShowComboWnd(show, combo);
    }

    // A screen mask (e.g. over a level movie): input waits, Escape is blocked until HideMask.
    public void ShowMask(bool showImage, CallBack_Void onHidden)
    {
        UIManagerExten._uimask.GetComponent<Image>().enabled = showImage;
        UIManagerExten._uimask.gameObject.SetActive(true);
        onMaskHidden = onHidden;
    }

    public void HideMask()
    {
        UIManagerExten._uimask.GetComponent<Image>().enabled = true;
        if (UIManagerExten._uimaskCount <= 0)
            UIManagerExten._uimask.gameObject.SetActive(false);
        CallBack_Void hidden = onMaskHidden;
        onMaskHidden = null;
        if (hidden != null)
            hidden();
    }

    // Touch control of the hero is off while a result screen is up.
    public void SetFingtTrigger(bool isOff)
    {
        if (sdGameLevel.instance != null)
            sdGameLevel.instance.SetFingerObjectActive(!isOff);
    }

    public void showDefendRoundTip(int round, int maxRound, string text)
    {
        ShowMsgLine(text + " " + round + "/" + maxRound, Color.yellow);
    }

    public void ShowRescueCompanionTip(int count)
    {
        ShowMsgLine(string.Format(LanguageManager.GetString("RescueCompanionTip"), count), Color.yellow);
    }

    // Leaves the level for the select-role scene, which opens the page that mBackType names.
    public void TuiTu_To_WorldMap()
    {
        IsFromGameScene = true;
        ResourceMgr.Instance.LoadLevel(SelectChar.SceneName);
    }
}
