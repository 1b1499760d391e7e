/*
 * A panel showing weapon awakening: the current weapon and its next form side by side, with star
 * rows, attack bars, the attack gain, and paid buttons for one step or full awakening. Refresh
 * builds everything from config for a weapon TID; with no formula row the weapon is treated as
 * maxed and only a centred current model is shown. After a successful payment the item is merged
 * to its next or final product and equipped, messages show, and DoAwakeAni shrinks both slots,
 * refreshes with the new TID and grows them back. Clicks are blocked while isPlayingAni is set.
 * Models load asynchronously into slot 0 or 1, replacing the slot's previous model.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
public class WeaponAwakeUI : RPGPanelBase<WeaponAwakeUI>
{
    /// <summary>
    /// Read by the button handlers and their payment callbacks to build pay ids and the merge
    /// source, so it must be set by Refresh before any click.
    /// </summary>
    private int mWeaponTID;
    private bool isPlayingAni;
    /// <summary>
    /// Slot parents: index 0 holds the current weapon, index 1 the next form.
    /// </summary>
    Transform[] mWeaponModelParent;
    /// <summary>
    /// Per-slot instances, destroyed when the slot loads a new model.
    /// </summary>
    GameObject[] mWeaponModel = new GameObject[2];
    GameObject[] mWeaponEffect = new GameObject[2];
    public override void Awake()
    {
        base.Awake();
        mWeaponModelParent = new Transform[2];
        mWeaponModelParent[0] = getPanelObject("WeaponModel_0").transform;
        mWeaponModelParent[1] = getPanelObject("WeaponModel_1").transform;
    }
    public void Refresh(int WeaponTID)
    {
        mWeaponTID = WeaponTID;
        string suitName = Singleton<LTRoleSuitManager>.Instance.getSuitNameByRelevantWeapon(WeaponTID);
        string weaponName = sdConfDataMgr.Instance().GetItemById(mWeaponTID.ToString())["ShowName"].ToString();
        getPanelObject<Text>("TitleText").text = weaponName + "[" + suitName + LanguageManager.GetString("WeaponOwned")  +"]";
        Hashtable formulaData = sdConfDataMgr.Instance().GetFormula(WeaponTID.ToString());
        // A missing formula means there is no next step: slot 0 moves to the middle, the second
        // slot and both buttons hide, and all five stars and the full bar show.
        if (formulaData == null)
        {
            getPanelObject("Weapon_0").transform.position = getPanelObject("Middle").position;
            getPanelObject("Weapon_1").gameObject.SetActive(false);

            getPanelObject("AwakeButton").gameObject.SetActive(false);
            getPanelObject("OnekeyAwakeButton").gameObject.SetActive(false);
            getPanelObject("MaxLvTip").gameObject.SetActive(true);
            getPanelObject("NextTip").gameObject.SetActive(false);
            Transform parent = getPanelObject("AwakeLvStar_0");
            for (int i = 0; i < 5; i++)
            {
                parent.GetChild(i).gameObject.SetActive(true);
            }
            getPanelObject<Image>("AtkProgress_0").fillAmount = 1;
            LoadWeaponModel(WeaponTID, 0);
            return;
        }
        getPanelObject("Weapon_1").gameObject.SetActive(true);
        getPanelObject("AwakeButton").gameObject.SetActive(true);
        getPanelObject("OnekeyAwakeButton").gameObject.SetActive(true);
        getPanelObject("MaxLvTip").gameObject.SetActive(false);
        getPanelObject("NextTip").gameObject.SetActive(true);
        getPanelObject("Weapon_0").transform.position = getPanelObject("Left").position;
        getPanelObject("Weapon_1").transform.position = getPanelObject("Right").position;
        // The single-step button is priced for the weapon's item level plus one; the one-key
        // button uses level 1 with the Renewal reason.
        LPayItem item = LPaymentConfigManager.GetPayConfigItem(PayIDCustom.WeaponTIDtoItemID(WeaponTID), PayIDCustom.WeaponTIDtoItemLevel(WeaponTID) + 1, DealPayReason.QuickUpgrade, false);
        getPanelObject<PayBtnCmpt>("AwakeButton").RefreshBtn(item);
        item = LPaymentConfigManager.GetPayConfigItem(PayIDCustom.WeaponTIDtoItemID(WeaponTID), 1, DealPayReason.Renewal, false);
        getPanelObject<PayBtnCmpt>("OnekeyAwakeButton").RefreshBtn(item);
        // Stars and bars come from the awake level, with slot 1 one step ahead: for AwakeLv 2,
        // slot 0 lights stars 0 and 1 with fill 0.4, and slot 1 lights stars 0 to 2 with fill 0.6.
        // Five stars make the bar full at level 5.
        int AwakeLv = int.Parse(formulaData["AwakeLv"] as string);
        for (int j = 0; j < 2; j++)
        {
            Transform lvParent = getPanelObject("AwakeLvStar_" + j);
            for (int i = 0; i < 5; i++)
            {
                lvParent.GetChild(i).gameObject.SetActive(i < AwakeLv + j);
            }
            getPanelObject<Image>("AtkProgress_" + j).fillAmount = (AwakeLv + j) * 0.2f;
        }
        // The gain is the next form's AtkDmgMax minus the current one: 120 and 150 display "+30".
        int nextTid = int.Parse(formulaData["P1.ItemID"] as string);
        int curAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(WeaponTID.ToString())["AtkDmgMax"].ToString());
        int nextAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(nextTid.ToString())["AtkDmgMax"].ToString());
        getPanelObject<Text>("AtkValue_1").text = "+" + (nextAtk - curAtk).ToString();
        LoadWeaponModel(WeaponTID, 0);
        LoadWeaponModel(nextTid, 1);
    }
    public void OnClickBack()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Buttons are dispatched by GameObject name, and all are ignored while ClickAble is false.
    /// </summary>
    public override void OnButtonClicked(Button btn)
    {
        if (ClickAble() == false)
        {
            return;
        }
        if (btn.name == "BackBtn")
        {
            OnClickBack();
        }
        else if (btn.name == "AwakeButton")
        {
            OnWeaponAwakeButtonClicked();
        }
        else if (btn.name == "OnekeyAwakeButton")
        {
            OnOnekeyWeaponAwakeButtonClicked();
        }
    }
    /// <summary>
    /// Merging and the animation run only when the payment result is OK; any other code leaves the
    /// panel unchanged.
    /// </summary>
    void OnWeaponAwakeButtonClicked()
    {
        LPayLogicExten.dealUpgrade(null,
            PayIDCustom.WeaponTIDtoItemID(mWeaponTID)
            , PayIDCustom.WeaponTIDtoItemLevel(mWeaponTID) + 1, (r, i1, i2) =>
            {
                if (r.code == PayResultCode.OK)
                {
                    int newTid = WeaponAwake(mWeaponTID);
                    DoAwakeAni(newTid);
                }
            });
    }
    void DoAwakeAni(int newTID)
    { 
        // Each slot shrinks for one second, Refresh (once, on slot 0's shrink: it rebuilds both)
        // swaps in the new data while they are invisible, then they grow back over the next
        // second; the flag clears when the grow ends.
        isPlayingAni = true;
        for (int i = 0; i < 2; i++)
        {
            Tweener shrink = getPanelObject("ScaleParent_" + i).DOScale(0.0f, 1f);
            if (i == 0)
                shrink.OnComplete(() => { Refresh(newTID); });
            getPanelObject("ScaleParent_" + i).DOScale(1.0f, 1f).SetDelay(1.0f).OnComplete(() => { isPlayingAni = false; });
        }
        // The effect marks the star just reached: the new formula's AwakeLv minus one, or 4, the
        // last star index, when the new weapon has no formula. AwakeLv 3 gives index 2.
        Hashtable formulaData = sdConfDataMgr.Instance().GetFormula(newTID.ToString());
        int curAwakeLevel = 0;
        if (formulaData != null)
        {
            curAwakeLevel = int.Parse(formulaData["AwakeLv"] as string) - 1;
        }
        else
        {
            curAwakeLevel = 4;
        }
        for (int i = 0; i < 2; i++)
        {
            // Each bar effect sits at 8.4 + 15.0222 × (level × 2 + i): for level 2 that is 68.4888
            // for i = 0 and 83.511 for i = 1; they play with arguments 0.5 and 1.0.
            getPanelObject("ProgressScaleAni_0_" + i).localPosition = new Vector3(8.4f + 15.0222f * (curAwakeLevel * 2 + i), 0, 0);
            getPanelObject<LtScaleAni>("ProgressScaleAni_0_" + i).PlayAni(0.5f * (i + 1));
        }
        getPanelObject("ProgressScaleAni_0_2").position = getPanelObject("AwakeLvStar_0").GetChild(curAwakeLevel).position;
        getPanelObject<LtScaleAni>("ProgressScaleAni_0_2").PlayAni(0.5f);
    }
    /// <summary>
    /// The one-key path merges straight to the last product in the chain rather than one step.
    /// </summary>
    void OnOnekeyWeaponAwakeButtonClicked()
    {
        LPayLogicExten.dealQuickUpgrade(null,
            PayIDCustom.WeaponTIDtoItemID(mWeaponTID),
            1, (r, i1, i2) =>
            {
                if (r.code == PayResultCode.OK)
                {
                    int newTid = OnekeyWeaponAwake(mWeaponTID);
                    DoAwakeAni(newTid);
                }
            });
    }
    /// <summary>
    /// Reads the attack before merging, merges into the product when one exists, and equips it when
    /// the item manager returns a uid other than ulong.MaxValue. It then shows the awake tip and,
    /// 0.8 seconds later, the attack gain, and refreshes the role attribute panel if it is active.
    /// The returned TID drives the animation and the next Refresh.
    /// </summary>
    public int WeaponAwake(int curWeaponTID)
    {
        int preAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(curWeaponTID.ToString())["AtkDmgMax"].ToString());
        int targetItemID = Singleton<LTRoleAttrMgr>.Instance.GetMergeProductItemId(curWeaponTID);
        if (targetItemID != 0)
            sdItemMsg.MergeEquipMent(curWeaponTID, targetItemID, null, EquipAdvanced.Normal);
        ulong uid = Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(targetItemID);
        if (uid != ulong.MaxValue)
            sdItemMsg.notifyEquipItem(uid.ToString(), 1);

        int newAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(targetItemID.ToString())["AtkDmgMax"].ToString());
        Singleton<sdUICharacter>.Instance.ShowMsgLine( LanguageManager.GetString("AwakeTipAdd") );
        CoroutineHelper.StartYieldWaitSecondsCallback(0.8f, () =>
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("AttrAtkDmg") + " +" + (newAtk - preAtk));
        });        
        if (RPGPanelBase<LTRoleAttrUI>.instance.gameObject.activeInHierarchy)
        {
            RPGPanelBase<LTRoleAttrUI>.instance.RefreshWeaponUI();
        }
        return targetItemID;
    }
    public int OnekeyWeaponAwake(int curWeaponTID)
    {
        int preAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(curWeaponTID.ToString())["AtkDmgMax"].ToString());
        int targetItemID = Singleton<LTRoleAttrMgr>.Instance.GetMergeProductItemId(curWeaponTID);
        int maxTid = targetItemID;
        // Follows the merge chain until it returns 0, keeping the last non-zero TID: for A → B → C
        // → 0, maxTid ends as C.
        while (targetItemID != 0)
        {
            maxTid = targetItemID;
            targetItemID = Singleton<LTRoleAttrMgr>.Instance.GetMergeProductItemId(targetItemID);
        }
        sdItemMsg.MergeEquipMent(curWeaponTID, maxTid, null, EquipAdvanced.Normal);
        ulong uid = Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(maxTid);
        if (uid != ulong.MaxValue)
            sdItemMsg.notifyEquipItem(uid.ToString(), 1);
        int newAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(maxTid.ToString())["AtkDmgMax"].ToString());
        Singleton<sdUICharacter>.Instance.ShowMsgLine( LanguageManager.GetString("AwakeTipFull") );
        CoroutineHelper.StartYieldWaitSecondsCallback(0.8f, () =>
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("AttrAtkDmg") + " +" + (newAtk - preAtk));
        });       
        if (RPGPanelBase<LTRoleAttrUI>.instance.gameObject.activeInHierarchy)
        {
            RPGPanelBase<LTRoleAttrUI>.instance.RefreshWeaponUI();
        }
        return maxTid;
    }
    /// <summary>
    /// The slot's old model and effect are destroyed before the asynchronous load starts; the TID,
    /// effect path and slot index travel in the load params for the callback.
    /// </summary>
    public void LoadWeaponModel(int pTid,int index)
    {
        string weaponPath = sdConfDataMgr.Instance().GetItemById(pTid.ToString())["Filename"].ToString();
        string effectPath = sdConfDataMgr.Instance().GetItemById(pTid.ToString())["EffectPathWeaponUI"].ToString();
        DestroyWeaponModel(index);
        ResLoadParams param = new ResLoadParams();
        param.info = weaponPath;
        param.userdata0 = pTid.ToString();
        param.userdata1 = effectPath;
        param.userdata2 = index;
        Singleton<ResourceMgr>.Instance.LoadModel(weaponPath, OnLoadWeaponModel, param);
    }
    /// <summary>
    /// Does nothing when the load returns no object.
    /// </summary>
    public void OnLoadWeaponModel(ResLoadParams param, UnityEngine.GameObject obj)
    {
        if (obj != null)
        {
            int index = (int)param.userdata2;
            mWeaponModel[index] = GameObject.Instantiate(obj);
            Vector3 pOriScale = mWeaponModel[index].transform.lossyScale;
            Vector3 parentscale = getPanelObject("ScaleParent_" + index ).transform.parent.lossyScale;

            float scale = UIManagerExten.getRootCanvas().scaleFactor;
            mWeaponModel[index].transform.SetParent(mWeaponModelParent[index]);
            // Dividing by the parent's world scale keeps the prefab's original world size; only
            // the parent's x component is used. A prefab at scale 1 under a parent at 0.01 gets
            // local scale 100.
            mWeaponModel[index].transform.localScale = pOriScale / parentscale.x;
            mWeaponModel[index].transform.localPosition = Vector3.zero;
            HowinMonoUtil.SetLayer(mWeaponModel[index], LayerMask.NameToLayer("UI"));

            // An effect is added only when the item config gives a non-empty effect path.
            if (!string.IsNullOrEmpty(param.userdata1 as string) && mWeaponModel != null)
            {
                LoadWeaponEffect(param.userdata1 as string, mWeaponEffect[index], mWeaponModel[index]);
            }
            var depth = mWeaponModelParent[index].GetComponent<UIDepth>();
            if (depth != null)
            {
                // Depth is applied one frame later, after the new model has been parented under
                // the slot.
                CoroutineHelper.StartYieldWaitFramesCallback(1, () =>
                {
                    depth.setDepth();
                });
            }
        }
    }
    void DestroyWeaponModel(int index)
    {
        if (mWeaponModel[index] != null)
        {         
            GameObject.Destroy(mWeaponModel[index]);
        }
        mWeaponModel[index] = null;
        if (mWeaponEffect[index] != null)
        {
            Destroy(mWeaponEffect[index]);
        }
        mWeaponEffect[index] = null;
    }
    /// <summary>
    /// The effect is placed under the model's first child, so the model must have at least one
    /// child. It gets a zeroed local transform, a non-UI UIDepth with order 21, and the UI layer.
    /// </summary>
    public void LoadWeaponEffect(string path, GameObject efectGo,GameObject effectParent)
    {
        GameObject prefab = Singleton<ResourceMgr>.Instance.LoadEffect(path);
        efectGo = GameObject.Instantiate(prefab);
        efectGo.transform.SetParent(effectParent.transform.GetChild(0));
        efectGo.transform.localPosition = Vector3.zero;
        efectGo.transform.localScale = Vector3.one;
        efectGo.transform.localEulerAngles = Vector3.zero;
        UIDepth depth = efectGo.AddComponent<UIDepth>();
        depth.isUI = false;
        depth.order = 21;
        HowinMonoUtil.SetLayer(efectGo, LayerMask.NameToLayer("UI"));
    }
    /// <summary>
    /// Clicks need both the base panel's check and no awakening animation in progress.
    /// </summary>
    public override bool ClickAble()
    {
        if(base.ClickAble() == false)
        {
            return false;
        }
        return isPlayingAni==false;
    }
}
