/*
 * Shows the VIP panel. Non-VIP players see a purchase offer, and VIP players see the daily reward
 * claim, both with the level-1 reward items and a 3D copy of the player's avatar in the VIP suit.
 * RefreshUI sets the buttons from LTVipManager state, fills the item slots and refreshes the model
 * preview. RefreshModel starts the entrance animation and arms a timer that Update uses to switch
 * the weapon glow on once the entrance has played. Buttons are dispatched by name; a successful
 * payment grants VIP through LTVipManager and refreshes this panel and one other open panel.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// VIPUI界面
/// </summary>
public class LTVipUI : RPGPanelBase<LTVipUI>
{

    private GameObject oncloseBtn;
    private GameObject buyBtn;
    private GameObject getBtn;
    private GameObject getDes;
    public RawImage roleImg;
    public Text des;

    /// <summary>
    /// Every LTVipItem under the panel, in hierarchy order; slot i shows reward i of the level-1
    /// list.
    /// </summary>
    private LTVipItem[] vipItems;

    private GameObject modelParenrt;

    private RoleScaleShowAni showAni;

    /// <summary>
    /// Options from the last RefreshUI call; its cancel callback runs when the panel is closed.
    /// </summary>
    private vipUIData mData;

    /// <summary>
    /// The cloned avatar. The first RefreshModel builds it, and later calls reuse it.
    /// </summary>
    private GameObject modelGo;

    private GameObject weaponEffect;

    /// <summary>
    /// While true, Update adds frame time to delayshowTimer until it reaches delayShowTime, then
    /// turns the glow on once.
    /// </summary>
    private bool isEzWeaponEffect = false;

    private float delayshowTimer = 0f;

    private bool isShowAni = false;

    /// <summary>
    /// For non-VIP players this is replaced by the entrance clip length; VIP players keep the last
    /// value, which is 5 at first.
    /// </summary>
    private float delayShowTime = 5f;

    public void Awake()
    {
        base.Awake();
        des = getPanelObject<Text>("description");
        getBtn = getPanelObject("GetVipReward").gameObject;
        getDes = getPanelObject("desGet").gameObject;
        buyBtn = getPanelObject("BuyVip").gameObject;
        vipItems = GetComponentsInChildren<LTVipItem>();
        modelParenrt = getPanelObject("ModelParenrt").gameObject;
        // Found through the character UI helper rather than by panel name. RefreshUI toggles it to
        // hold a VIP player on the panel until the reward is claimed.
        oncloseBtn = Singleton<sdUICharacter>.Instance.CheckCloseBtn(this, "CloseBtn").gameObject;
        showAni = modelParenrt.GetComponent<RoleScaleShowAni>();
    }

    public void RefreshUI(vipUIData data = null)
    {
        // The purchase and claim paths pass null, which drops any cancel callback set by an
        // earlier call.
        mData = data;
        if (Singleton<LTVipManager>.Instance.IsVipPlayer())
        {
            buyBtn.SetActive(false);
            des.text = LanguageManager.GetString("NoLocking");
            // A VIP player who has not claimed today gets no visible close button. The close
            // handler ignores inactive buttons, so the panel stays open until the reward is taken.
            if (Singleton<LTVipManager>.Instance.IsGetTodayReward)
            {
                oncloseBtn.SetActive(true);
                getBtn.SetActive(false);
                getDes.SetActive(true);
            }
            else
            {
                oncloseBtn.SetActive(false);
                getBtn.SetActive(true);
                getDes.SetActive(false);
            }
        }
        else
        {
            // Price data for the VIP product is fetched here only to fill the pay button, and only
            // when it has a PayBtnCmpt.
            var payConfigItem = LPaymentConfigManager.GetPayConfigItem(5001, 1, DealPayReason.BuyVip);

            PayBtnCmpt payBtnCmpt = buyBtn.GetComponent<PayBtnCmpt>();
            if (payBtnCmpt != null)
            {
                payBtnCmpt.RefreshBtn(payConfigItem);
            }


            des.text = LanguageManager.GetString("NeedBuyVip");
            buyBtn.SetActive(true);

            getDes.SetActive(false);
            getBtn.SetActive(false);
            // The VIP suit's entry sound plays only when its config has a sound path.
            SuitSimpleData vipSuitData = Singleton<LTRoleSuitManager>.Instance.GetSuitDataBySuitID(PayIDCustom.SuitIDToTID(2004, true));
            if (!string.IsNullOrEmpty(vipSuitData.suitPushUISoundPath))
            {
                Singleton<LTPlayUISoundMgr>.Instance.PlayOneShotWithStopPreMusic(vipSuitData.suitPushUISoundPath);
            }
        }
        RefreshVipItem();
        // The level-1 suit is put on the live character before the clone is made, so the first
        // preview shows it.
        sdGameLevel.instance.mainChar.SetDressBySid(Singleton<LTVipManager>.Instance.vipList[1].suitID.ToString(), false);
        RefreshModel(sdGameLevel.instance.mainChar.avatarNode);

    }


    public void RefreshVipItem()
    {
        var vipData = Singleton<LTVipManager>.Instance.GetVipData();

        var showIcount = vipData.ItemIDs.Length;


        var itemTable = sdConfDataMgr.Instance().GetItemTable();
        // Slots past the reward list are hidden, and rewards past the slot count are not shown.
        // For example, 3 rewards and 4 slots show slots 0 to 2 and hide slot 3.
        for (int i = 0; i < vipItems.Length; i++)
        {
            var item = vipItems[i];
            if (i < showIcount)
            {
                item.gameObject.SetActive(true);
                // Each item id must be a key of the item table, whose rows give ShowName and
                // IconPath. A count of 5 produces text such as "Name X5".
                var itemConfig = itemTable[vipData.ItemIDs[i].ToString()] as Hashtable;
                var showName = itemConfig["ShowName"].ToString();
                vipItems[i].showDes.text = showName + " X" + vipData.ItemCounts[i];

                var iconName = itemConfig["IconPath"].ToString();
                UIManagerExten.SetSpriteByName(vipItems[i].itemImg, iconName);
            }
            else
            {
                item.gameObject.SetActive(false);
            }
        }
    }


    public void RefreshModel(GameObject go)
    {

        // Only the first call clones go; later calls reuse that clone and ignore the argument.
        if (modelGo == null)
        {
            var temp = Instantiate(go);
            temp.transform.parent = modelParenrt.transform;
            // Scaled by 90, placed at z -500 under the model parent, and moved to the UI layer
            // together with its children.
            temp.transform.localScale = Vector3.one * 90;
            temp.transform.localPosition = new Vector3(0, 0, -500);

            HowinMonoUtil.SetLayer(temp, LayerMask.NameToLayer("UI"));
            modelGo = temp;
        }

        // Re-applies the parent's sorting setup after the clone is added; in renderer mode this
        // also covers the clone's renderers.
        var depth = modelParenrt.GetComponent<UIDepth>();
        if (depth != null)
        {
            depth.setDepth();
        }

        // Every refresh restarts the glow timer, so the glow comes on again after the delay.
        delayshowTimer = 0;
        isEzWeaponEffect = true;

        var weaponNode = ToolsExtend.FindChildByName(modelGo.transform, "dummy_right_weapon_at").gameObject;
        // Keeps the first child whose name contains the glow name. If no child matches, it ends as
        // null; if the node has no children, the earlier value stays.
        for (int i = 0; i < weaponNode.transform.childCount; i++)
        {
            var child = weaponNode.transform.GetChild(i).gameObject;
            if (child.name.Contains("Fx_guangjian_glow_UI_01"))
            {
                weaponEffect = child;
                break;
            }
            else
            {
                weaponEffect = null;
            }
        }
        int suitId = PayIDCustom.SuitIDToTID(2004, true);

        var shortShowName = Singleton<LTRoleSuitManager>.Instance.GetRoleShowName(suitId);
        var shortIdleName = Singleton<LTRoleSuitManager>.Instance.GetRoleIdleName(suitId);
        var aniTime = Singleton<LTRoleSuitManager>.Instance.GetSuitDataBySuitID(suitId).EnterAniScaleTime;
        //播放主角入场动画
        var anim = modelGo.GetComponent<Animation>();
        // Non-VIP players see the full entrance: the parent scales up over the suit's
        // EnterAniScaleTime, the show clip plays, and idle is queued after it, with the glow
        // waiting for the show clip's length. VIP players go straight to idle, and only if the
        // show clip exists.
        if (!Singleton<LTVipManager>.Instance.IsVipPlayer())
        {
            if (anim != null)
            {

                var aniState = anim[shortShowName];
                if (aniState != null)
                {
                    showAni.aniTime = aniTime;
                    delayShowTime = aniState.length;

                    showAni.DoAni();

                    anim.Play(shortShowName);

                    anim.PlayQueued(shortIdleName);
                }
            }
        }
        else
        {
            if (anim != null)
            {
                var aniState = anim[shortShowName];
                if (aniState != null)
                {
                    anim.Play(shortIdleName);
                }
            }
        }
    }

    public void Update()
    {
        if (isEzWeaponEffect)
        {
            // For example, with a 2.5 second show clip the glow turns on in the first frame where
            // the summed deltaTime reaches 2.5, and clearing the flag stops further checks.
            delayshowTimer += Time.deltaTime;

            if (delayshowTimer >= delayShowTime)
            {
                isEzWeaponEffect = false;

                if (weaponEffect != null)
                {
                    weaponEffect.SetActive(true);
                }
            }
        }
    }

    public override void OnButtonClicked(UnityEngine.UI.Button btn)
    {
       
        if (btn.name == "CloseBtn")
        {
            // A hidden close button is ignored; this keeps the panel open while a VIP reward is
            // unclaimed.
            if (!btn.gameObject.activeInHierarchy) return;
            
            // The caller's cancel callback runs before the panel's end animation starts.
            if (mData != null && mData.cancleCallback != null)
            {
                mData.cancleCallback();
            }
            
            instance.PlayDoozyuiEndAni();
        }
        else if (btn.name == "BuyVip")
        {
            OnBuyVipBtnClick();
        }else if(btn.name == "GetVipReward")
        {
            OnGetVipRewardBtnClick();
        }
    }

    /// <summary>
    /// 购买vip按钮
    /// </summary>
    public void OnBuyVipBtnClick()
    {
        var payConfigItem = LPaymentConfigManager.GetPayConfigItem(5001, 1, DealPayReason.BuyVip);
        // Only a BIZ_SUCC result grants VIP; any other result leaves the panel unchanged.
        LPayLogicExten.dealBuy(null, 5001, 1, true, delegate (PayResult payResult, int num, int ydkLeftNum)
        {
            if (payResult.code == PayResultCode.BIZ_SUCC)
            {
                onBuyVIP();
            }
        });
    }

    private void onBuyVIP()
    {
        // Granting first raises VipLevel, so the RefreshUI right after it switches the panel to
        // the claim state.
        Singleton<LTVipManager>.Instance.GiveBuyVipGift();
        RefreshUI(null);

        // At most one other panel is refreshed: the role-select panel if it is active, otherwise
        // the level-target panel.
        if (RPGPanelBase<LTSelectRoleUI>.instance != null && RPGPanelBase<LTSelectRoleUI>.instance.gameObject.activeInHierarchy)
        {
            RPGPanelBase<LTSelectRoleUI>.instance.RefreshBuyBtn();

        }
        else if (RPGPanelBase<LTLevelTargetUI>.instance != null && RPGPanelBase<LTLevelTargetUI>.instance.gameObject.activeInHierarchy)
        {
            RPGPanelBase<LTLevelTargetUI>.instance.RefreshModel();
        }

        //显示获得VIP
        Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("HaveTip") + "VIP!");

        // Listeners hear about the purchase last, after every panel has been refreshed.
        Singleton<LTVipManager>.Instance.OnbuyVipCallback();
    }

    /// <summary>
    /// 领取vip按钮
    /// </summary>
    public void OnGetVipRewardBtnClick()
    {
        // A non-VIP player pressing claim is sent to the purchase flow instead.
        if (Singleton<LTVipManager>.Instance.IsVipPlayer())
        {
            Singleton<LTVipManager>.Instance.GetVipEverydayGift();
           

            // Every slot spawns a flying copy, hidden slots included. RefreshUI then hides the
            // claim button and shows the claimed note.
            if (vipItems != null && vipItems.Length > 0)
            {
                //飞行动画
                isShowAni = true;
                for (int i = 0; i < vipItems.Length; i++)
                {
                    vipItems[i].DoAni();
                }
            }

            RefreshUI(null);
        }
        else
        {
            OnBuyVipBtnClick();
        }
    }

    public void SetAvatarImage(RenderTexture tex)
    {
    }
}


/// <summary>
/// Options passed to RefreshUI; cancleCallback runs when the close button is pressed.
/// </summary>
public class vipUIData
{
    public CallBack_Void cancleCallback;
    public CallBack_Void confirmCallback;
}
