/*
 * Runs the role-selection panel. The player cycles through dress suits by index, the main
 * character is dressed to match, and its avatar is cloned into a UI model slot that plays show and
 * idle animations. Buy, star-upgrade and VIP buttons are set from suit ownership and payment
 * config. Awake caches child objects, OnEnable and OnDisable add and remove the VIP countdown and
 * buy-suit subscriptions, and RefreshUI or SwitchSuit rebuild the view from mCurSuitIndex through
 * dressing, RefreshModel, attInfoPanel.ShowData and SetRoleStar. Actions that need an owned suit
 * pass through CheckNoBuyRole, which can revert to the last bought suit before running them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
public class LTSelectRoleUI : RPGPanelBase<LTSelectRoleUI>
{
     /// <summary>
     /// Index of the suit shown now. Index 0 is handled everywhere as the empty dress, with the
     /// upgrade buttons shown and no suit dressed.
     /// </summary>
     private int mCurSuitIndex = 0;

    //购买角色按钮.
    private GameObject mBuyRoleSuitBtn;

    public Text ExpNum = null;

    public Image ExpBar = null;

    private RawImage mImage;

    private float LastExp = -1;

    /// <summary>
    /// Starts at 3 and is replaced in Start by the manager's suit count plus one, so the index
    /// range also covers slot 0. SwitchSuit wraps indexes inside 0 to mSuitCount - 1.
    /// </summary>
    private int mSuitCount = 3;

    /// <summary>
    /// Every lookup below uses a fixed child name. If a name is missing, the call that follows
    /// fails, so renaming objects in the prefab needs a matching change here.
    /// </summary>
    public void Awake()
    {
        base.Awake();
        roleSuitoGiftBtn = getPanelObject("RoleSuitGiftBtn").gameObject;
        partnerGiftBtn = getPanelObject("PartnerGiftBtn").gameObject;
        //背景图最为一个贴片.
        mImage = getPanelObject("RawImage").GetComponent<RawImage>();
        effecta = getPanelObject("effectadvgo").gameObject;
        mBuyRoleSuitBtn = getPanelObject("BuyRoleSuitBtn").gameObject;
        buyRoleSuit = mBuyRoleSuitBtn.GetComponent<PayBtnCmpt>();
        roleUpgradeBtn = getPanelObject("RoleUpgradeBtn").GetComponent<PayBtnCmpt>();
        roleOneUpgradeBtn = getPanelObject("RoleOneUpgradeBtn").GetComponent<PayBtnCmpt>();

        roleStarGroup = getPanelObject("StarLvProgress");
        roleStarPro = getPanelObject("AwakeLvStar_0");
		roleEffectParent = getPanelObject ("roleEffectParent");
        roleUpgradeEffectParent = getPanelObject("roleUpgradeEffectParent");

        roleSuitIndexPre = getPanelObject("indexPre").gameObject;
        switchLeftBtn = getPanelObject("switch_stui_Left").gameObject;
        switchRightBtn = getPanelObject("switch_stui_Right").gameObject;
        TestImg = getPanelObject("TestImg");

        //角色红点
        roleRedPoint = getPanelObject("roleRedPoint").gameObject;

        weaponRedPoint = getPanelObject("weaponRedPoint").gameObject;
        // The weapon, skill and pet red points start hidden. RefreshUINoReward later sets them
        // from the managers' flags.
        weaponRedPoint.SetActive(false);

        skillRedPoint = getPanelObject("skillRedPoint").gameObject;
        skillRedPoint.SetActive(false);

        petRedPoint = getPanelObject("petRedPoint").gameObject;
        petRedPoint.SetActive(false);
        //vip剩余时间
        vipCountdown = getPanelObject<Text>("vipCountdown");

        modelParenrt = getPanelObject("roleModel").gameObject;

        weaponButton = getPanelObject("WeanponBtn").gameObject;

        //角色姓名.
        RoleNameTxt = getPanelObject<Text>("RoleName");

        // The attribute panel is a plain object, not a component. It gets this panel through
        // SetUIPanel before ShowData or RefreshCombat is called on it.
        attInfoPanel = new RoleAttInfoPanel();
        attInfoPanel.SetUIPanel(this);

		petGuideTrigger = getPanelObject ("PetBtn").GetComponent<LTGuideTrigger> ();
		startGuideTrigger = getPanelObject ("StartGameBtn").GetComponent<LTGuideTrigger> ();

		// Runs here and again in every OnEnable, so guide triggers are pruned against the current
		// guide and level progress each time the panel opens.
		InitGuidTrigger ();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // The countdown text is registered on enable and cancelled in OnDisable, so the VIP
        // manager only updates it while the panel is active.
        Singleton<LTVipManager>.Instance.RegisterVipCountDown(vipCountdown);

        // Subscribed on enable and removed in OnDisable. This keeps a hidden panel from receiving
        // buy-suit notifications and avoids adding the handler twice across enable cycles.
        Singleton<LTRoleSuitManager>.Instance.buySuitCallback += OnbuyRefreshUI;
		InitGuidTrigger ();
    }

	/// <summary>
	/// Destroys the guide trigger components that do not apply yet. If the pet-upgrade guide flag
	/// is set or the first pet is above level 1, both triggers are removed and the forced guide
	/// group is raised to at least 3. Otherwise, below level index 2 only the pet trigger goes, and
	/// from level index 2 on only the start-game trigger goes.
	/// </summary>
	void InitGuidTrigger()
	{
		var guideMgr = Singleton<LTRookieGuideManager>.Instance;

		if (guideMgr.GetShowGuideFlag (LTGuideID.PET_UPGRADE)
		    || Singleton<sdNewPetMgr>.Instance.GetFirstPetLevel () > 1) {
			// The null checks matter because a trigger may already have been destroyed by an
			// earlier call.
			if (startGuideTrigger != null) {
				GameObject.Destroy (startGuideTrigger);
			}

			if (petGuideTrigger != null) {
				GameObject.Destroy (petGuideTrigger);
			}

			if (guideMgr.ForceGuideGroupIndex < 3) {
				guideMgr.ForceGuideGroupIndex = 3;
			}
		} else if (Singleton<NewLevelManger>.Instance.LevelIndex < 2) {
			if (petGuideTrigger != null) {
				GameObject.Destroy (petGuideTrigger);
			}
		} else {
			if (startGuideTrigger != null) {
				GameObject.Destroy (startGuideTrigger);
			}
		}
	}

	void Start ()
    {
        //可以检查的时机.
        if (sdUICharacter.Instance != null)
        {
            sdUICharacter.Instance.isReady = true;
        }
        if (sdGameLevel.instance.mainChar != null)
        {
            sdGameLevel.instance.mainChar.RefreshProp();
        }

        // Adds one slot for index 0. For example, a count of 3 gives mSuitCount 4 and valid
        // indexes 0 to 3.
        mSuitCount = Singleton<LTRoleSuitManager>.Instance.GetRoleSuitCount() + 1;
  

        if (sdGameLevel.instance.mainChar != null)
        {
            sdGameLevel.instance.mainChar.RefreshAvatar();
        }

        // The listener looks up the MailCount text on each call. A count of 0 hides its parent
        // badge; any other count, such as 5, writes "5" and shows the badge.
        LAldenia.Instance.SetMailCountListener(count =>
        {
            Text Mail = getPanelObject<Text>("MailCount");
            if (count != 0)
            {
                Mail.text = count.ToString();
                Mail.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                Mail.transform.parent.gameObject.SetActive(false);
            }
        });
    }

    // Update is called once per frame
    public void Update()
    {
        // Counts up after RefreshModel has hidden the weapon effect. Once delayShowTime (set to
        // the show animation's length) has passed, the effect is switched back on, and this runs
        // only once per RefreshModel.
        if (isEzWeaponEffect)
        {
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

    #region 外国UI调用接口

   
    /// <summary>
    /// 显示角色详情数据.
    /// </summary>
    public void ShowRoleAttData()
    {

    }
    /// <summary>
    /// Tries the seven-day reward popup only while no rookie guide is showing on this panel, then
    /// does the full refresh either way.
    /// </summary>
    public void RefreshUI()
    {
        //如果有新手引导显示的时候不发奖.
        if (!Singleton<LTRookieGuideManager>.Instance.IsShowGuideInSelectUI())
        {
            SevenDayRewardManager.tryShowSevenDayReward();
        }
        RefreshUINoReward();
    }
    /// <summary>
    /// Rebuilds the whole panel from the current suit choice, the payment config and the manager
    /// flags.
    /// </summary>
    public void RefreshUINoReward()
    {
        //刷新vip剩余时间.
        vipCountdown.text = Singleton<LTVipManager>.Instance.Countdown;
  
        // Each of the two gift buttons is shown only while the item package manager reports its
        // package push as enabled.
        roleSuitoGiftBtn.SetActive(Singleton<ItemPackageMgr>.Instance.isPackagePushEnabled(701));
        partnerGiftBtn.SetActive(Singleton<ItemPackageMgr>.Instance.isPackagePushEnabled(702));
        roleRedPoint.SetActive(Singleton<LTRoleAttrMgr>.Instance.IsRoleBtnFlag());

        weaponRedPoint.SetActive(Singleton<LTRoleAttrMgr>.Instance.IsWeanponBtnFlag());
        skillRedPoint.SetActive(Singleton<LTRoleAttrMgr>.Instance.IsSkillBtnFlag());
        petRedPoint.SetActive(Singleton<sdNewPetMgr>.Instance.IsPetBtnFlag());

        // With random-role push enabled, the push manager picks a suit id, which is converted to
        // an index below. Otherwise -1 keeps the manager's current suit index.
        int pushIndex = Singleton<ServerDataManager>.Instance.IsRandomRole() ? Singleton<LTPushManager>.Instance.RandomPushSuit() : -1;
        
        if (pushIndex == -1)
        {
            mCurSuitIndex = Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex;
        }
        else
        {
            mCurSuitIndex = Singleton<LTRoleSuitManager>.Instance.GetIndexBySuitId(pushIndex);
        }
        
        int sid = GetSuitIdByIndex(mCurSuitIndex);
        
        // Index 0 clears the dress and notifies "-1". Other indexes dress the character by suit id
        // and show upgrade buttons only if the suit is owned, or the buy button if not.
        if (mCurSuitIndex == 0)
        {
            SetRoleUpgradeBtn(true);
            sdItemMsg.notifyDressItem("-1", true);
            sdGameLevel.instance.mainChar.SetPlayerEmptyDress();
        }
        else
        {
            bool isWear = IsBuyCurSuit(sid);
            SetRoleUpgradeBtn(isWear);
            sdGameLevel.instance.mainChar.SetDressBySid(sid.ToString(), true);
        }
		
        // Records whether the shown suit is owned, for the attribute panel call at the end.
        bool iaSuitwear = false;
        if (IsBuyCurSuit(sid))
        {
            sdItemMsg.notifyDressItem(sid.ToString(), true);
            iaSuitwear = true;
        }
        int payId = PayIDCustom.SuitIDToTID(sid);
        // A pay id of 2004 hides the prices and shows a VIP label raised to y 4.73. Any other id
        // loads the BUY pay item for one unit and places the label at y -12.3 below the price.
        if (payId == 2004)
        {
            buyRoleSuit.HideAllPrice();
            buyRoleSuit.payDes.text = "VIP赠送";
            buyRoleSuit.payDes.rectTransform.anchoredPosition = new Vector2(-1.00011f, 4.73f);
        }
        else
        {
            LPayItem item = LPaymentConfigManager.GetPayConfigItem(payId, 1, DealPayReason.BUY);
            buyRoleSuit.payDes.rectTransform.anchoredPosition = new Vector2(-1.00011f, -12.3f);
            buyRoleSuit.RefreshBtn(item);
        }

        // The suit entry music plays only when the panel was not opened from the game scene.
        if (!sdUICharacter.Instance.IsFromGameScene)
        {
            Singleton<LTRoleSuitManager>.Instance.PlaySuitEnterMusic(mCurSuitIndex);
        }

        // Repeats the dress step above with the same inputs before the model is cloned.
        if (mCurSuitIndex == 0)
        {
            SetRoleUpgradeBtn(true);
            sdItemMsg.notifyDressItem("-1", true);
            sdGameLevel.instance.mainChar.SetPlayerEmptyDress();
        }
        else
        {
            bool isWear = IsBuyCurSuit(sid);
            SetRoleUpgradeBtn(isWear);
            sdGameLevel.instance.mainChar.SetDressBySid(sid.ToString(), true);
        }
        if (IsBuyCurSuit(sid))
        {
            sdItemMsg.notifyDressItem(sid.ToString(), true);
        }
        // The avatar node is cloned after dressing, so the UI model shows the suit that was just
        // applied.
        RefreshModel(sdGameLevel.instance.mainChar.avatarNode);
        RefreshRoleSuitToggle();
        attInfoPanel.ShowData(iaSuitwear, sid);
        SetRoleStar(sid);
    }

    /// <summary>
    /// Upgrade and one-step upgrade buttons always take the opposite visibility of the buy button.
    /// true means the suit can be upgraded and needs no purchase.
    /// </summary>
    public void SetRoleUpgradeBtn(bool isShow)
    {
        roleUpgradeBtn.gameObject.SetActive(isShow);
        roleOneUpgradeBtn.gameObject.SetActive(isShow);
        mBuyRoleSuitBtn.SetActive(!isShow);
    }
    GameObject roleSuitIndexPre;

    Transform roleStarGroup;
    Transform roleStarPro;
    PayBtnCmpt roleUpgradeBtn;
    PayBtnCmpt roleOneUpgradeBtn;
	Transform roleEffectParent;
    Transform roleEffect;
    Transform roleUpgradeEffectParent;

    GameObject switchRightBtn;
    GameObject switchLeftBtn;
    GameObject weaponButton;

    GameObject roleRedPoint;

    GameObject weaponRedPoint;

    GameObject skillRedPoint;

    GameObject petRedPoint;

    GameObject roleSuitoGiftBtn;
    GameObject partnerGiftBtn;

    /// <summary>
    /// Star level and suit id of the suit shown last. The upgrade callbacks use them to know which
    /// suit to raise.
    /// </summary>
    private int roleStarLevel = 0;
    private int roleStarSuitId = 0;
    PayBtnCmpt buyRoleSuit;
    Transform TestImg;
    Text RoleNameTxt;
    public GameObject effecta;

    /// <summary>
    /// Indexed by suit index from 0. RefreshRoleSuitToggle reads keys 0 to Count - 1, so the keys
    /// must be contiguous from 0.
    /// </summary>
    private Dictionary<int, GameObject> roleSuitToggle = new Dictionary<int, GameObject>();

    Text vipCountdown;

    RoleScaleShowAni showScaleAni;
    RoleAttInfoPanel attInfoPanel;
    LTGuideTrigger petGuideTrigger;
    LTGuideTrigger startGuideTrigger;
    public bool isPushed;
    GameObject modelParenrt;
    RoleScaleShowAni ani;
    bool isEzWeaponEffect;
    float delayshowTimer;
    GameObject weaponEffect;
    public string[] preShowAniFilepath;
    CallBack_Void checkCallback;
    GameObject weaponBone;
    private string roleCommonIdelAniName = "heroUI_idle";
    private string roleCommonShowAniName = "heroUI_idle";
    /// <summary>
    /// Defaults to 5 seconds. RefreshModel overwrites it with the show animation's length before
    /// starting the weapon effect delay.
    /// </summary>
    private float delayShowTime = 5f;
    private string roleShowAni = string.Empty;
    private string roleIdleAni = string.Empty;

	EffectItemControl effectItemControl = new EffectItemControl();

    /// <summary>
    /// Reads the suit's star level from config and turns on that many of the first five star
    /// children. For example, level 3 shows stars 0 to 2 and prices the upgrade button for level 4.
    /// At level 5 both upgrade buttons are hidden.
    /// </summary>
    private void SetRoleStar(int suitId)
    {
        roleStarSuitId = suitId;
        roleStarLevel = sdConfDataMgr.Instance().GetRoleStarLevel(roleStarSuitId);

        for (int i = 0; i < 5; i++)
        {
            roleStarPro.GetChild(i).gameObject.SetActive(i < roleStarLevel);
        }
        if (roleStarLevel == 5)
        {
            roleUpgradeBtn.gameObject.SetActive(false);
            roleOneUpgradeBtn.gameObject.SetActive(false);
        }
        else
        {
            // Tier 1 of the quick-upgrade config prices the one-step upgrade to full stars,
            // whatever the current level.
            LPayItem item1 = LPaymentConfigManager.GetPayConfigItem(5006, roleStarLevel + 1, DealPayReason.UPGRADE);
            roleUpgradeBtn.RefreshBtn(item1);

            LPayItem item2 = LPaymentConfigManager.GetPayConfigItem(5006, 1, DealPayReason.QUICK_UPGARDE);
            roleOneUpgradeBtn.RefreshBtn(item2);   
        }
        // The aura effect is created once and reused. Later calls only change how many of its
        // children are active for the new level.
        if (roleEffect == null)
        {
            roleEffect = SetModelEffectState(roleEffectParent,roleStarLevel);
        }
        SetModelEffectActive(roleEffect, roleStarLevel);
    }



    /// <summary>
    /// Saves the index to return to when the VIP popup is cancelled. For a VIP player that is the
    /// manager's current suit; otherwise it is the suit shown now. SwitchSuit then redraws with it.
    /// </summary>
    private void OnClickVIP()
    {
        vipUIData data = null;
        int ind = Singleton<LTVipManager>.Instance.IsVipPlayer() ? Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex : mCurSuitIndex;
        data = new vipUIData()
        {
            cancleCallback = () =>
            {
                mCurSuitIndex = ind;
                SwitchSuit();
            }
        };
        sdUICharacter.Instance.ShowLTVipUI(data);
    }
    /// <summary>
    /// Pays for the next star level with pay id 5006. Only a PAYED result raises the star level by
    /// one, redraws the stars, shows a tip, refreshes combat power and plays the upgrade effect.
    /// </summary>
    private void OnClickRoleStart()
    {
        LPayLogicExten.dealUpgrade(null, 5006, roleStarLevel + 1, (result, i1, i2) =>
        {
            if (result.code == PayResultCode.PAYED)
            {
                sdConfDataMgr.Instance().AddRoleStarLevel(roleStarSuitId);
                SetRoleStar(roleStarSuitId);
                sdUICharacter.Instance.ShowMsgLine(LanguageManager.GetString("StarTipAdd"));
                attInfoPanel.RefreshCombat();
                effectItemControl.Show("Effect/UI/RoleUpgrade",roleUpgradeEffectParent);
            }
        });
    }
    /// <summary>
    /// A PAYED quick upgrade sets the stored star level straight to 5, so SetRoleStar then hides
    /// both upgrade buttons.
    /// </summary>
    private void OnClickOneRoleStar()
    {
        LPayLogicExten.dealQuickUpgrade(null, 5006, 1, (result, i1, i2) =>
        {
            if (result.code == PayResultCode.PAYED)
            {
                sdConfDataMgr.Instance().SetRoleStarLevel(roleStarSuitId, 5);
                SetRoleStar(roleStarSuitId);
                sdUICharacter.Instance.ShowMsgLine(LanguageManager.GetString("StarTipFull"));
                attInfoPanel.RefreshCombat();
                effectItemControl.Show("Effect/UI/RoleUpgrade",roleUpgradeEffectParent);
            }
        });
    }

    /// <summary>
    /// Loads the aura effect prefab, creates an instance on the UI layer, and parents it under the
    /// given transform with its position, rotation and scale reset, so it sits exactly on the
    /// parent.
    /// </summary>
    private Transform SetModelEffectState(Transform parentTrans,int level)
    {
		string effectPath = "Effect/MainChar/Buff/TX_nuqi_004";
		GameObject ef = Singleton<ResourceMgr>.Instance.LoadEffect(effectPath);
		GameObject go = GameObject.Instantiate(ef) as GameObject;
        HowinMonoUtil.SetLayer(go,LayerMask.NameToLayer("UI"));
        Transform trans = go.transform;
        trans.SetParent(parentTrans);
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = Vector3.one * 1f;
        return trans;
    }

    GameObject roleModel;

    /// <summary>
    /// Turns on the first level children of the effect and turns off the rest. For example, level 2
    /// on a four-child effect gives children 0 and 1 on, 2 and 3 off.
    /// </summary>
    private void SetModelEffectActive(Transform effectTrans ,int level)
    {
        for (int i = 0; i < effectTrans.childCount; i++)
        {
            effectTrans.GetChild(i).gameObject.SetActive(i < level);
        }
    }

    /// <summary>
    /// Replaces the displayed model with a fresh clone of the given avatar. It destroys the old
    /// clone, scales the new one by 100 under the model slot and moves it to the UI layer. It then
    /// looks up the suit's weapon effect and starts the suit's show then idle animations.
    /// </summary>
    public void RefreshModel(GameObject go)
    {
        if (roleModel != null)
        {
            Destroy(roleModel);
            roleModel = null;
        }
        GameObject roleGo = GameObject.Instantiate(go) as GameObject;
        roleGo.transform.parent = modelParenrt.transform;
        roleGo.transform.localScale = Vector3.one * 100;
        roleGo.transform.localPosition = Vector3.zero;
        HowinMonoUtil.SetLayer(roleGo, LayerMask.NameToLayer("UI"));
        roleModel = roleGo;
        // The listed child paths are stripped from the clone. The array is then set to null, so
        // only the first refresh after it is assigned removes them.
        if (this.preShowAniFilepath != null && this.preShowAniFilepath.Length > 0)
        {
            Transform tempTrans = roleGo.transform;
            for (int i = 0; i < this.preShowAniFilepath.Length; i++)
            {
                Transform needDeleteTemp = tempTrans.FindChild(this.preShowAniFilepath[i]);
                if (needDeleteTemp != null)
                {
                    GameObject.Destroy(needDeleteTemp.gameObject);
                }
            }
            this.preShowAniFilepath = null;
        }
        string ShowAni = GetRoleShowName();
        string IdleAni = GetRoleIdleName();
        Animation anim = roleModel.GetComponent<Animation>();
        if (ani == null)
        {
            ani = modelParenrt.GetComponent<RoleScaleShowAni>();
        }
        SuitSimpleData suitData = Singleton<LTRoleSuitManager>.Instance.GetSuitData(mCurSuitIndex);
        // Resets the scale animation and cancels any pending weapon effect delay from the previous
        // model before a new one may start.
        ani.ReSetTrans();
        isEzWeaponEffect = false;
        string effectName = "Fx_guangjian_glow_UI_01";
        // A suit with data uses its weapon's effect name and its name. Without data, the effect
        // name is emptied and the empty-dress name from the language table is used.
        if (suitData != null)
        {
            effectName = Singleton<sdGameItemMgr>.Instance.GetWeaponEffectName(suitData.relevantWeaponID);
            RoleNameTxt.text = suitData.suitName;
        }
        else
        {
            effectName = string.Empty;
            RoleNameTxt.text = LanguageManager.GetString("EmptyDressName");
        }
        if (!string.IsNullOrEmpty(effectName))
        {
            GameObject weaponParent = roleGo.transform.FindChildByName("dummy_right_weapon_at").gameObject;

            // Keeps the first child under the right-weapon bone whose name contains the effect
            // name, or null if none matches. If the bone has no children, the loop does not run
            // and weaponEffect keeps its earlier value.
            for (int i = 0; i < weaponParent.transform.childCount; i++)
            {
                GameObject child = weaponParent.transform.GetChild(i).gameObject;
                if (child.name.Contains(effectName))
                {
                    weaponEffect = child;
                    break;
                }
                else
                {
                    weaponEffect = null;
                }
            }
        }
        else
        {
            weaponEffect = null;
        }
        // Reapplies sorting depth on the model slot so the new clone follows the slot's UI depth
        // setting.
        UIDepth tempUID = modelParenrt.GetComponent<UIDepth>();
        if (tempUID)
        {
            tempUID.setDepth();
        }

        if (anim != null)
        {
            AnimationState asi = anim[IdleAni];
            if (asi != null)
            {
                // For an owned suit whose current weapon matches it, the suit's own show and idle
                // animations play, with the optional perspective scale-in. When the weapon does
                // not match, the suit's model effects are hidden and the common hero UI animations
                // play instead.
                if (IsBuyCurSuit(GetSuitIdByIndex(mCurSuitIndex)))
                {
                    if(Singleton<LTRoleSuitManager>.Instance.IsCurWeaponMathWithCurSuit())
                    {
                        if (suitData != null && suitData.IsPerspectiveEffect)
                        {
                            if (ani != null)
                            {
                                ani.aniTime = suitData.EnterAniScaleTime;
                                ani.DoAni();
                            }
                            if (weaponEffect != null)
                            {
                                // The weapon effect is hidden for the length of the show
                                // animation. Update turns it back on when that time has passed.
                                float temValue = anim[ShowAni].length;
                                weaponEffect.SetActive(false);
                                this.delayShowTime = temValue;
                                isEzWeaponEffect = true;
                                delayshowTimer = 0;
                            }
                        }
                        anim.Play(ShowAni);
                        anim.PlayQueued(IdleAni);
                    } 
                    else
                    {
                        Singleton<LTRoleSuitManager>.Instance.HideSuitModelEffect(GetSuitIdByIndex(mCurSuitIndex), roleModel);
                        anim.Play(roleCommonShowAniName);
                        anim.PlayQueued(roleCommonIdelAniName);
                    }
                }
                else
                {
                    // A suit that is not owned is previewed with its own show and idle animations
                    // and the same delayed weapon effect.
                    if (suitData.IsPerspectiveEffect)
                    {
                        if (ani != null)
                        {
                            ani.aniTime = suitData.EnterAniScaleTime;
                            ani.DoAni();
                        }
                        if (weaponEffect != null)
                        {
                            float temValue = anim[ShowAni].length;
                            weaponEffect.SetActive(false);
                            this.delayShowTime = temValue;
                            isEzWeaponEffect = true;
                            delayshowTimer = 0;
                        }
                    }
                    anim.Play(ShowAni);
                    anim.PlayQueued(IdleAni);
                }
            }
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (Singleton<LTVipManager>.Instance != null)
        {
            Singleton<LTVipManager>.Instance.CancellationVipCountDown(vipCountdown);
        }
        // Stops any RepeatPlayAni that was scheduled by name, then removes the buy-suit handler.
        // The null checks guard against the singletons being gone during teardown.
        CancelInvoke("RepeatPlayAni");
        if (Singleton<LTRoleSuitManager>.Instance != null)
        {
            Singleton<LTRoleSuitManager>.Instance.buySuitCallback -= OnbuyRefreshUI;
        }

        
    }

    /// <summary>
    /// Turns off sorting override on every Canvas found on guide triggers under this panel, so
    /// those buttons go back to the normal draw order once a guide is finished.
    /// </summary>
    public void ReSetGuideBtnHierarchy()
    {
        LTGuideTrigger[] guideTrigger = GetComponentsInChildren<LTGuideTrigger>();

        for(int i=0;i<guideTrigger.Length;i++)
        {
            Canvas guideCanvas = guideTrigger[i].GetComponent<Canvas>();

            if(guideCanvas != null)
            {
                guideCanvas.overrideSorting = false;
            }
        }
    }
    #endregion

    /// <summary>
    /// Colours the entry at the current index yellow and all others white. When the dictionary is
    /// empty, nothing changes.
    /// </summary>
    public void RefreshRoleSuitToggle()
    {
        if (roleSuitToggle.Count > 0)
        {
            for (int i = 0; i < roleSuitToggle.Count; i++)
            {
                GameObject go = roleSuitToggle[i];
                if (i == mCurSuitIndex)
                {
                    go.transform.FindChild("Image").GetComponent<Image>().color = Color.yellow;
                }
                else
                {
                    go.transform.FindChild("Image").GetComponent<Image>().color = Color.white;
                }
            }

        }
    }
    /// <summary>
    /// Sends clicks by button name. Start game, weapon, skill and pet go through CheckNoBuyRole, so
    /// they only run after the shown suit is confirmed as owned or the view has been reset.
    /// </summary>
    public override void OnButtonClicked(Button btn)
    {
        if (btn.name == "BackBtn")
        {
            OnBackBtnClick();
        }
        else if (btn.name == "StartGameBtn")
        {
            CheckNoBuyRole(OnStartGameBtn);
        }
        else if (btn.name == "RoleSuitGiftBtn")
        {
            sdUICharacter.Instance.ShowLTItemPackageUI(ItemIDCustom.RoleSuitPackage);
        }
        else if (btn.name == "WeanponBtn")
        {
            CheckNoBuyRole(OnWeaponBtnClick);
        }
        else if (btn.name == "RoleAttr")
        {
            OnRoleAttrBtnClick();
        }
        else if (btn.name == "WeaponSkill")
        {
            CheckNoBuyRole(OnSkillBtnClick);
        }
        else if (btn.name == "PetBtn")
        {
            CheckNoBuyRole(OnPetBtnClick);
        }
        else if (btn.name == "switch_stui_Left")
        {
            OnSwitchSuitLeftBtnClick();
        }
        else if (btn.name == "switch_stui_Right")
        {
            OnSwitchSuitRightBtnClick();
        }
        else if (btn.name == "BuyRoleSuitBtn")
        {
            OnBuyRoleSuitBtnClick();
        }
        else if(btn.name == "RoleUpgradeBtn")
        {
            OnClickRoleStart();
        }
        else if(btn.name == "RoleOneUpgradeBtn")
        {
            OnClickOneRoleStar();
        }
        else if (btn.name == "RedeemCodeBtn")
        {
            sdUICharacter.Instance.ShowLTRedeemCodeUI();
        }
        else if (btn.name == "MailBtn")
        {
            LAldenia.Instance.ShowMailDialog("normal");   

        }
        else if (btn.name == "vipBtn")
        {
            OnClickVIP();
        }
        else if (btn.name == "PartnerGiftBtn")
        {
            sdUICharacter.Instance.ShowLTItemPackageUI(ItemIDCustom.PetPackage);
        }
    }

    private void OnStartGameBtn()
    {
        sdUICharacter.Instance.HideLTSelectRoleUI();
        sdUICharacter.Instance.ShowReadyWarUI();
    }

    // back for Main UI
    public void OnBackBtnClick()
    {
        sdUICharacter.Instance.HideLTSelectRoleUI();
        sdUICharacter.Instance.ShowLTMainUI();
    }

    private void OnPetBtnClick()
    {
        sdUICharacter.Instance.ShowLTPartnerUI();
    }

    /// <summary>
    /// Keeps the action in checkCallback, so popup callbacks can run it later. An owned suit runs
    /// it at once. Otherwise the next step depends on push settings, and each path ends by calling
    /// the action, either directly or from a popup's cancel or confirm.
    /// </summary>
    private void CheckNoBuyRole(CallBack_Void callback)
    {
        checkCallback = callback;
        int suitId = GetSuitIdByIndex(mCurSuitIndex);
        int payId = PayIDCustom.SuitIDToTID(suitId);
        if(IsBuyCurSuit(suitId))
        {
            checkCallback();
        }
        else 
        {
            bool isOp = Singleton<ServerDataManager>.Instance.IsOperators;
            bool isNoPush = !Singleton<ServerDataManager>.Instance.IsRandomRole();
            Debug.Log("推送：" + isOp + " " + isNoPush);
            // With operator mode on or random-role push off, no popup is shown: the view goes back
            // to the last bought suit and the action runs.
            if (isOp || isNoPush)
            {
                NoBuyPushRole();
            }
            else if (payId == 2004)
            {
                vipUIData data = new vipUIData()
                {
                    cancleCallback = NoBuyPushRole
                };
                sdUICharacter.Instance.ShowLTVipUI(data);
            }
            else
            {
                ItemPushData info = new ItemPushData()
                {
                    mUserData = mCurSuitIndex,
                    mType = DisplayItemType.RoleSuit,
                    cancleCallback = NoBuyPushRole,
                    confirmCallback = PushSuitConfirmCallback
                };
                sdUICharacter.Instance.ShowLTSingleItemPushUI(info);
            }

        }

    }
    /// <summary>
    /// Clamps the last bought index into range. For example, 7 with mSuitCount 4 gives 3, and -1
    /// gives 0. It redraws with that suit and then runs the action kept by CheckNoBuyRole.
    /// </summary>
    private void NoBuyPushRole()
    {
        int lastBuyIndex = Singleton<LTRoleSuitManager>.Instance.GetBuyLastSuitIndex();
        mCurSuitIndex = Mathf.Clamp(lastBuyIndex, 0, mSuitCount - 1);
        SwitchSuit();
        HowinLog.Log(new object[] { "取消未购买角色", mCurSuitIndex, Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex, sdGameLevel.instance.mainChar });
        checkCallback();
    }
    /// <summary>
    /// Confirm path of the suit push popup. It resets the upgrade and buy buttons from current
    /// ownership, shows the suit display popup and runs the action.
    /// </summary>
    public void PushSuitConfirmCallback()
    {
        int suitId = GetSuitIdByIndex(mCurSuitIndex);
        bool isWear = IsBuyCurSuit(suitId);
        SetRoleUpgradeBtn(isWear);
        DisPlayItemData data = new DisPlayItemData()
        {
            mType = DisplayItemType.RoleSuit,
            mPetTemplateID = mCurSuitIndex
        };
        sdUICharacter.Instance.ShowLTItemDisplayUI(data);
        checkCallback();
    }

    // open mall UI
    public void OnShoppingMallBtnClick()
    {
        // The flag records that the mall was opened from this panel before the panel is hidden.
        sdUICharacter.Instance.isFromSelectRole = true;
        gameObject.SetActive(false);
        Singleton<sdMallManager>.Instance.ActiveMainPanel(null, false);
    }

    public void SetAvatarImage(RenderTexture tex)
    {
        sdUICharacter.Instance.CreateEffectCamera(effecta);
    }

    // open sign UI
    public void OnSignBtnClick()
    {
        sdUICharacter.Instance.isFromSelectRole = true;
        gameObject.SetActive(false);
    }

    public void OnRoleAttrBtnClick()
    {
        sdUICharacter.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Equip, BackUI.selectroleUI, mCurSuitIndex);
    }

    public void OnSkillBtnClick()
    {
        sdUICharacter.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Skill, BackUI.selectroleUI, mCurSuitIndex);
    }

    public void OnWeaponBtnClick()
    {
        sdUICharacter.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Weapon, BackUI.selectroleUI, mCurSuitIndex);
    }

    /// <summary>
    /// Stepping may go to -1 or to mSuitCount. SwitchSuit wraps both ends.
    /// </summary>
    public void OnSwitchSuitLeftBtnClick()
    {
        mCurSuitIndex--;
        SwitchSuit();
    }

    public void OnSwitchSuitRightBtnClick()
    {
        mCurSuitIndex++;
        SwitchSuit();
    }

    // 购买角色.
    public void OnBuyRoleSuitBtnClick()
    {
        int payId = PayIDCustom.SuitIDToTID(GetSuitIdByIndex(mCurSuitIndex));
        if (payId == 2004)
        {
            sdUICharacter.Instance.ShowLTVipUI(null);
        }
        else
        {
            LPayLogicExten.dealBuy(null, payId, 1, true, (payResult, i1, i2) =>
            {
                if (payResult.code == PayResultCode.PAYED)
                {
                    // The offline suit-enter message runs first, so the ownership checks just
                    // below see the new suit. When the suit is owned, it is dressed and becomes
                    // the manager's current suit.
                    sdItemMsg.msg_SCID_ROLE_DRESS_SUITENTER_NTF_Offline(GetSuitIdByIndex(mCurSuitIndex));
                    int suitId= GetSuitIdByIndex(mCurSuitIndex);
                    bool isWear = IsBuyCurSuit(suitId);
                    SetRoleUpgradeBtn(isWear);
                    if (IsBuyCurSuit(GetSuitIdByIndex(mCurSuitIndex)))
                    {
                        sdItemMsg.notifyDressItem(GetSuitIdByIndex(mCurSuitIndex).ToString(), false);
                        Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex = mCurSuitIndex;
                    }

                    SuitSimpleData suitData = Singleton<LTRoleSuitManager>.Instance.GetSuitData(mCurSuitIndex);
                    // A relevant weapon id of -1 means no linked weapon. Otherwise the weapon is
                    // added to the bag if missing, and it is equipped and made current only when a
                    // valid uid is found (not ulong.MaxValue).
                    if (suitData.relevantWeaponID != -1)
                    {
                        if (!Singleton<WeaponTemplateManager>.Instance.IsGetWeaponByTid(suitData.relevantWeaponID))
                        {
                            sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, suitData.relevantWeaponID, 1);
                        }
                        ulong uid = Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(suitData.relevantWeaponID);
                        if (uid != ulong.MaxValue)
                        {
                            sdItemMsg.notifyEquipItem(uid.ToString(), 1);
                            Singleton<sdGameItemMgr>.Instance.CurWeaponTID = suitData.relevantWeaponID;
                            Singleton<WeaponTemplateManager>.Instance.CurWeaponIndex = Singleton<WeaponTemplateManager>.Instance.GetWeaponIndexByTempId(suitData.relevantWeaponID);
                        }
                    }
                    // Fires the manager's buy callback. While the panel is enabled this also runs
                    // OnbuyRefreshUI through the subscription made in OnEnable.
                    Singleton<LTRoleSuitManager>.Instance.OnBuySuitCallBack();
                    DisPlayItemData data = new DisPlayItemData()
                    {
                        mPetTemplateID = mCurSuitIndex,
                        mType = DisplayItemType.RoleSuit
                    };
                    sdUICharacter.Instance.ShowLTItemDisplayUI(data);
                    SetRoleStar(suitId);
                    attInfoPanel.ShowData(true, suitId);
                }
            });
        }
    }
    /// <summary>
    /// After any suit purchase, only the suit gift button is updated, because its push state may
    /// change.
    /// </summary>
    public void OnbuyRefreshUI()
    {
        roleSuitoGiftBtn.SetActive( Singleton<ItemPackageMgr>.Instance.isPackagePushEnabled(701));

    }
    /// <summary>
    /// isSuccess becomes true only if dealBuy runs the callback with PAYED before it returns. The
    /// pay item lookup does not affect the result.
    /// </summary>
    public bool BuyRoleSuit(int pSuitIndex)
    {
        int payId = PayIDCustom.SuitIDToTID(GetSuitIdByIndex(pSuitIndex));

        LPayItem item = LPaymentConfigManager.GetPayConfigItem(payId, 1, DealPayReason.BUY);

        bool isSuccess = false;
        LPayLogicExten.dealBuy(null, payId, 1, true, (payResult, i1, i2) =>
        {
            if (payResult.code == PayResultCode.PAYED)
            {
                isSuccess = true;
            }
        });

        return isSuccess;
    }
    // Switch Role Dress.
    public void SwitchSuit()
    {
        // Wraps the index at both ends. With mSuitCount 4, -1 becomes 3 and 4 becomes 0.
        if (mCurSuitIndex < 0)
        {
            mCurSuitIndex = mSuitCount - 1;
        }
        else if (mCurSuitIndex >= mSuitCount)
        {
            mCurSuitIndex = 0;
        }

        int mSid = GetSuitIdByIndex(mCurSuitIndex);
        HowinLog.Log(new object[] { "角色", mCurSuitIndex, mSid });
        if (mCurSuitIndex == 0)
        {
            SetRoleUpgradeBtn(true);
            sdItemMsg.notifyDressItem("-1", true);
            sdGameLevel.instance.mainChar.SetPlayerEmptyDress();
        }
        else
        {
            bool isWear = IsBuyCurSuit(mSid);
            SetRoleUpgradeBtn(isWear);
            sdGameLevel.instance.mainChar.SetDressBySid(mSid.ToString(), true);
        }

        RefreshRoleSuitToggle();
        bool isPay = false;
        // Viewing an owned suit also makes it the manager's current suit, so later refreshes and
        // RefreshBuyBtn return to it.
        if (IsBuyCurSuit(mSid))
        {
            sdItemMsg.notifyDressItem(mSid.ToString(), true);
            Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex = mCurSuitIndex;
            isPay = true;
        }

        int payId = PayIDCustom.SuitIDToTID(mSid);
        if (payId == 2004)
        {
            buyRoleSuit.HideAllPrice();
            buyRoleSuit.payDes.text = "VIP赠送";
            buyRoleSuit.payDes.rectTransform.anchoredPosition = new Vector2(-1.00011f, 4.73f);
        }
        else
        {
            LPayItem item = LPaymentConfigManager.GetPayConfigItem(payId, 1, DealPayReason.BUY);
            buyRoleSuit.RefreshBtn(item);
            buyRoleSuit.payDes.rectTransform.anchoredPosition = new Vector2(-1.00011f, -12.3f);
        }

        // Unlike RefreshUINoReward, the entry music here plays on every switch.
        Singleton<LTRoleSuitManager>.Instance.PlaySuitEnterMusic(mCurSuitIndex);

        RefreshModel(sdGameLevel.instance.mainChar.avatarNode);

        attInfoPanel.ShowData(isPay, mSid);
        SetRoleStar(mSid);
    }

    //购买武器 技能后 刷新购买范,是否显示升级按钮
    public void RefreshBuyBtn()
    {
        if (mCurSuitIndex == 0)
        {
            SetRoleUpgradeBtn(true);
            SetRoleStar(0);
        }
        else
        {
            int sid = GetSuitIdByIndex(mCurSuitIndex);
            bool isWear = IsBuyCurSuit(sid);
            SetRoleUpgradeBtn(isWear);
            attInfoPanel.ShowData(true, sid);
            if (isWear)
            {
                sdItemMsg.notifyDressItem(sid.ToString(), true);
                Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex = mCurSuitIndex;
            }
        }
        mCurSuitIndex = Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex;
        SwitchSuit();
    }

    public int GetSuitIdByIndex(int pIndex)
    {
        return Singleton<LTRoleSuitManager>.Instance.GetRoleSuitIdByIndex(pIndex);
    }

    /// <summary>
    /// 当前衣服是否已经购买,本地数据.
    /// </summary>
    public bool IsBuyCurSuit(int suitid)
    {
        if (suitid == -1)
        {
            return true;
        }
        Hashtable ownSuits = TSingletonI<LocalRecordMgr>.Instance.getOwnDressSuits();
        if (ownSuits != null)
        {
            if (ownSuits.ContainsKey(suitid.ToString()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }



    /// <summary>
    /// Passes -1 as the suit index, unlike the other attribute buttons, which pass mCurSuitIndex.
    /// </summary>
    public void OnEquipBtnClick()
    {
        sdUICharacter.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Equip, BackUI.selectroleUI, -1);
    }

    // Goto level
    public void GoLevelOneScene()
    {
        sdUILoading.ActiveLoadingUI(string.Empty, string.Empty);
        Singleton<sdNewPetMgr>.Instance.OnEnterLevel();
        // Always enters the fixed level 11011 at index 1 with difficulty 0, after it resets score
        // and level state and sends the offline level ack.
        int levelIndex = 1;
        int levelId = 11011;
        Singleton<sdGlobalDatabase>.Instance.globalData["LevelDifficulty"] = 0;
        sdLevelInfo.SetCurLevelId(levelId);
        Singleton<LevelScoreManager>.Instance.Reset();
        Singleton<sdUICharacter>.Instance.iCurrentLevelID = levelId;
        Singleton<NewLevelManger>.Instance.iCurrentLevelIndex = levelIndex;
        sdLevelMsg.OnMessage_SCID_LEVEL_ACK_Offline(levelId);
        Singleton<sdUICharacter>.Instance.bCampaignLastLevel = false;
        // The tens digit marks the level checked for the last-campaign flag. For 11011, 11011 / 10
        // = 1101 and 1101 % 10 = 1, so this branch is skipped and the flag stays false.
        if (levelId / 10 % 10 == 6)
        {
            for (int i = 0; i < sdLevelInfo.levelInfos.Length; i++)
            {
                if (sdLevelInfo.levelInfos[i].levelID == levelId)
                {
                    if (sdLevelInfo.levelInfos[i].crystal == 0)
                    {
                        Singleton<sdUICharacter>.Instance.bCampaignLastLevel = true;
                    }
                    break;
                }
            }
        }
        string scene = string.Empty;
        // The scene name comes from the matching level entry's "Scene" property. If no entry
        // matches, an empty name is passed to LoadLevel.
        for (int i = 0; i < sdLevelInfo.levelInfos.Length; i++)
        {
            if (sdLevelInfo.levelInfos[i].levelID == levelId)
            {
                scene = (string)sdLevelInfo.levelInfos[i].levelProp["Scene"];
                break;
            }
        }
        Singleton<ResourceMgr>.Instance.LoadLevel(scene);
    }

    public void PlayRoleAni()
    {
        RepeatPlayAni();
    }
    /// <summary>
    /// Stops the coroutine by its string name before starting it, so only one animation sequence
    /// runs at a time. CancelInvoke in OnDisable refers to this same method by name.
    /// </summary>
    public void RepeatPlayAni()
    {
        StopCoroutine("PlayroleAni");
        StartCoroutine("PlayroleAni");
    }

    /// <summary>
    /// Index 0, or a suit with no show animation name set, falls back to "warrior_idle_01".
    /// </summary>
    public string GetRoleShowName()
    {
        if(mCurSuitIndex == 0)
        {
            return "warrior_idle_01";
        }
        string temp = Singleton<LTRoleSuitManager>.Instance.GetSuitData(mCurSuitIndex).ShowAniName;
        if (string.IsNullOrEmpty(temp))
        {
            temp = "warrior_idle_01";
        }
        return temp;
    }

    /// <summary>
    /// Uses the same fallback as GetRoleShowName, but reads the suit's idle animation name.
    /// </summary>
    public string GetRoleIdleName()
    {
        if (mCurSuitIndex == 0)
        {
            return "warrior_idle_01";
        }
        string temp = Singleton<LTRoleSuitManager>.Instance.GetSuitData(mCurSuitIndex).IdelAniName;
        if (string.IsNullOrEmpty(temp))
        {
            temp = "warrior_idle_01";
        }
        return temp;
    }

    /// <summary>
    /// An owned suit goes straight to idle. A suit that is not owned plays the show animation,
    /// waits for the length ShowAvatarAni returns, then switches to idle.
    /// </summary>
    IEnumerator PlayroleAni()
    {
        string ShowAni = GetRoleShowName();
        string IdleAni = GetRoleIdleName();
       
            if (IsBuyCurSuit(GetSuitIdByIndex(mCurSuitIndex)))
            {
                sdGameLevel.instance.mainChar.ShowAvatarAni(IdleAni);
            }
            else
            {
                float time = sdGameLevel.instance.mainChar.ShowAvatarAni(ShowAni);
                yield return new WaitForSeconds(time);
                sdGameLevel.instance.mainChar.ShowAvatarAni(IdleAni);
            }
    }

    /// <summary>
    /// Adds the current suit id to the base panel's log line.
    /// </summary>
    protected override string getExtralLogString()
    {
        return GetSuitIdByIndex(mCurSuitIndex).ToString();
    }
}
