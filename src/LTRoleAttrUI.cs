/*
 * Drives the character attribute panel, which switches among an equipment block, a weapon block
 * and a skill block and shows the power score, advancement level and upgrade controls. Awake
 * caches every widget by object name. Refresh and DelayRefresh then run the chosen block's Init
 * method with its show flag false to prepare it, followed by that block's click handler, which
 * shows only that block and runs Init again with the flag true to fill it. Button presses reach
 * OnButtonClicked by name; paid actions go through LPayLogicExten and continue only in a callback
 * whose result code is OK. Animated actions wrap their work in ShowMask and HideMask, Update steps
 * the power-score counter prepared by InitCombatValueChangeAni, and shared state includes
 * equipItemList, curWeaponTID and the slot indices set by IsCanAdvencedEquip.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The base panel class supplies getPanelObject, the UI mask and the static instance that some
/// coroutines use to reach the live panel instead of this.
/// </summary>
public class LTRoleAttrUI : RPGPanelBase<LTRoleAttrUI>
{

    GameObject skillBlock;
    GameObject equipBlock;
    GameObject weaponBlock;
    public NumberChageAniCpnt numberChange;
    public List<AttrUIWeaponBtn> weaponBtns = new List<AttrUIWeaponBtn>();
    public List<AttrUIWeaponSkillItem> weaponSkillItem = new List<AttrUIWeaponSkillItem>();
    public GameObject weaponMaxLevelBtnClickEffect;
    public GameObject weaponGuangquanEffect;
    public float weaponMaxLevelBtnClickEffectDuration = 2.5f;
    GameObject weaponSkillInfos;
    CanvasGroup skillInfosCanvasGroup;
    Transform weaponSkillOnekey;
    public GameObject upgradeEffectBinqiu;
    public GameObject upgradeEffectExplode;
    public AnimationCurve upgradeEffectCur;
    Transform skillWeaponModelParent;
    /// <summary>
    /// Keyed by each slot button's mEquiIndex minus one and filled once in InitEquipData. Loops
    /// read keys 0 to Count-1, so the keys must form a gapless zero-based range, or the indexer
    /// throws KeyNotFoundException.
    /// </summary>
    public Dictionary<int, LTEquipItemBtn> equipItemList = new Dictionary<int, LTEquipItemBtn>();
    GameObject Item_Helmet;
    GameObject Item_Clothing;
    GameObject Item_Ring;
    GameObject Item_Cloak;
    GameObject Item_Shoes;

    EquiMergeSubUI mUIInstance;
    RawImage mImage; //用于显示角色模型
    Text mCombatValue;//战力
    public Material mGrayShader;

    public Image EquiAvdvancedStateImg;
    public GameObject EquipAdvancedEffect;
    public GameObject equipAdvModleEffect;
    private BtnBreathAni equipAdvancedBtnUIE;
    /// <summary>
    /// Stays -1 until InitEquipData or RefreshEquipUpgradeCallback copies CurAdvLevel. The pay
    /// lookups use curRoleAdvLevel + 1 as the level being bought.
    /// </summary>
    private int curRoleAdvLevel = -1;
    GameObject equipAdvBtns;
    GameObject equipOnekeyAdvBtn;
    private string equipAdvSound = "UI_sound/molong_show1";
    LoadModelCpnt ModelCpnt;
    Transform weaponAwakeEffectParent;

    EffectItemControl effectItemControl = new EffectItemControl();
    GameObject needitemParent;
    GameObject mweapomMaxLevelHint;
    RectTransform maxLevelTrans;
    RectTransform equipMaxPos;
    RectTransform weaponMaxPos;
    RectTransform skillMaxPos;
    WeaponGroup weaponGroupCurr;
    WeaponGroup weaponGroupNext;
    WeaponGroup weaponGroupMax;
    public List<LTShowNeedItemInfo> mShowNeedItemInfos = new List<LTShowNeedItemInfo>();
    GameObject weaponUpgradeBtn;
    GameObject weaponOnekeyUpgradeBtn;
    GameObject weaponUpgradeBtns;
    Text weaponMaxDes;
    GameObject onekeyUpgrdeEffect;
    Text ItemAttrTxt_1;//武器下一级
    Text ItemAttrTxt_2;
    Image needItemFirstLine;
    Image needItemSecondLine;//武器消耗进度条
    PayBtnCmpt AwakeButton;
    PayBtnCmpt OnekeyAwakeButton;//武器觉醒按钮

    Text roleLevel;
    Image roleLevelExpProgress;
    Text roleLevelExp;
    Text roleAttack;
    Text roleDefence;
    Text roleHp;
    Text roleCrit;
    Image roleAdvLevelIcon;
    Text roleAdvDes;
    Text roleExcitationDes;
    GameObject roleAttruiSubUIGo;

    BackUI mBackUI;

    /// <summary>
    /// Number of steps the power-score counter takes. For a change from 1000 to 1600 each step adds
    /// 10.
    /// </summary>
    int FrameCount = 60;
    float time;
    float dataFrom;//数据起始值
    float dataTo;//数据结束值
    /// <summary>
    /// A nonzero value means a counter animation is running; DoCombatValueChangeAni sets it back to
    /// zero when the counter reaches dataTo.
    /// </summary>
    float delt;//每帧差值

    /// <summary>
    /// Remembered so that RefreshInfoAfterSweep rebuilds the block that is currently on screen.
    /// </summary>
    RoleAttrBlock mBlock;//记录要显示的界面

    Sequence equipBtnSeq;
    public int curWeaponTID = -1;
    int preCombatValue;
    int nowCombatValue;
    /// <summary>
    /// Filled by SetWeaponNoMaxInfo. While it is null or empty, the normal weapon upgrade button
    /// does nothing.
    /// </summary>
    private List<ItemTransferData> weaponUpgradeData;
    int weaponSuitId;
    int weaponSuitIndex;
    private Tween firstNeedItemAni;
    private Tween secondNeedItemAni;
    private Sequence mWeaponSeq;
    int[] mSkillIds;
    /// <summary>
    /// Both indices use -1 for "none" and are rewritten by every IsCanAdvencedEquip call, which
    /// OnEquipAdvancedBtnClick reads straight afterwards.
    /// </summary>
    int lackEquiItemIndex = -1;
    int validEquipItemIndex = -1;
    Vector3 weaponInfosPrePos = new Vector3(-50, -50, 0);
    Vector3 weaponInfosDesPos = new Vector3(272, -50, 0);
    private float moveTime = 0.2f;

    Sequence mSeq;
    private bool isPlayingAni = false;
    public bool isCanFreeMergeEquip
    {
        get
        {
            return false;
        }
        set
        {
            LPlayerUtils.Save("isCanFreeMergeEquip", value ? 0 : 1);
        }
    }
    public bool isCanFreeMergeWeapon
    {
        get
        {
            return false;
        }
        set
        {
            LPlayerUtils.Save("isCanFreeMergeWeapon", value ? 0 : 1);
        }
    }
    /// <summary>
    /// Looks up each widget once so later methods work on cached references. Effects and the
    /// attribute sub-panel are switched off here, so they appear only when an action turns them on.
    /// </summary>
    public void Awake()
    {
        base.Awake();
        weaponSkillInfos = getPanelObject("SkillInfo").gameObject;
        skillInfosCanvasGroup = weaponSkillInfos.GetComponent<CanvasGroup>();
        weaponSkillOnekey = getPanelObject("OneKeyBtn").transform;
        numberChange = getPanelObject<NumberChageAniCpnt>("CombatValue");
        skillWeaponModelParent = getPanelObject("skill_weaponModel");
        skillBlock = getPanelObject("SkillBlock").gameObject;
        equipBlock = getPanelObject("EquipBlock").gameObject;
        weaponBlock = getPanelObject("WeaponBlock").gameObject;
        weaponAwakeEffectParent = getPanelObject("weaponAwakeEffectParent");
        Item_Helmet = getPanelObject("Item_Helmet").gameObject;
        Item_Clothing = getPanelObject("Item_Clothing").gameObject;
        Item_Ring = getPanelObject("Item_Ring").gameObject;
        Item_Cloak = getPanelObject("Item_Cloak").gameObject;
        Item_Shoes = getPanelObject("Item_Shoes").gameObject;
        mImage = getPanelObject<RawImage>("ShowRoleModel");
        mCombatValue = getPanelObject<Text>("CombatValue");

        mUIInstance = getPanelObject<EquiMergeSubUI>("EquipMergeSubUI");
        EquiAvdvancedStateImg = getPanelObject<Image>("EquipLevelIcon");
        EquipAdvancedEffect = getPanelObject("AdvancedEffect").gameObject;
        EquipAdvancedEffect.SetActive(false);
        equipAdvModleEffect = getPanelObject("EquipAdvModelEffet").gameObject;
        equipAdvModleEffect.SetActive(false);
        equipAdvancedBtnUIE = getPanelObject<BtnBreathAni>("Equip_Advanced");
        equipAdvBtns = getPanelObject("EquipAdvBtns").gameObject;
        needitemParent = getPanelObject("needItems").gameObject;
        mweapomMaxLevelHint = getPanelObject("weaponMaxLeveHit").gameObject;
        maxLevelTrans = mweapomMaxLevelHint.GetComponent<RectTransform>();
        equipMaxPos = getPanelObject("equipMaxPos").GetComponent<RectTransform>();
        weaponMaxPos = getPanelObject("weaponMaxPos").GetComponent<RectTransform>();
        skillMaxPos = getPanelObject("skillMaxPos").GetComponent<RectTransform>();
        ItemAttrTxt_1 = getPanelObject<Text>("ItemAttrTxt_1");
        ItemAttrTxt_2 = getPanelObject<Text>("ItemAttrTxt_2");
        AwakeButton = getPanelObject<PayBtnCmpt>("AwakeButton");
        OnekeyAwakeButton = getPanelObject<PayBtnCmpt>("OnekeyAwakeButton");

        weaponGroupCurr = new WeaponGroup(this, "Curr");
        weaponGroupNext = new WeaponGroup(this, "Next");
        weaponGroupMax = new WeaponGroup(this, "Max");
        // Inactive children are included and kept in hierarchy order. Index 0 and index 1 are
        // later paired with the first and second progress lines in SetWeaponNoMaxInfo.
        LTShowNeedItemInfo[] needItemInfos = needitemParent.transform.GetComponentsInChildren<LTShowNeedItemInfo>(true);
        mShowNeedItemInfos = new List<LTShowNeedItemInfo>(needItemInfos);

        weaponUpgradeBtn = getPanelObject("weaponUpgradeBtn").gameObject;
        weaponOnekeyUpgradeBtn = getPanelObject("onekeyWeaponUpgradeBtn").gameObject;
        weaponUpgradeBtns = getPanelObject("weaponUPgradeBtns").gameObject;
        weaponMaxDes = getPanelObject<Text>("WeaponDes");
        upgradeEffectBinqiu = getPanelObject("upgradeEffect_binqiu").gameObject;
        upgradeEffectBinqiu.SetActive(false);
        upgradeEffectExplode = getPanelObject("upgradeEffect_Fx_glow_click").gameObject;
        upgradeEffectExplode.SetActive(false);
        // The animation curve comes from the panel's UIPanelData under a string key rather than
        // from the scene.
        upgradeEffectCur = base.GetComponent<UIPanelData>().getValue<AnimationCurve>("skillUpgrdebinqiuAni");

        onekeyUpgrdeEffect = getPanelObject("Zhuanpan").gameObject;
        onekeyUpgrdeEffect.SetActive(false);
        equipOnekeyAdvBtn = getPanelObject("EquipOnekeyAdv").gameObject;

        string path = "uishader/DefaultGray";
        // The "as" cast leaves mGrayShader null if the resource is missing or is not a Material.
        mGrayShader = Resources.Load(path) as Material;

        roleLevel = getPanelObject<Text>("RoleLevel");
        roleLevelExpProgress = getPanelObject<Image>("RoleLevelForeground");
        roleLevelExp = getPanelObject<Text>("LevelExpText");
        roleAttack = getPanelObject<Text>("roleAttackValue");
        roleAttruiSubUIGo = getPanelObject("RoleAttrSubUI").gameObject;
        roleAttruiSubUIGo.SetActive(false);
        roleDefence = getPanelObject<Text>("roleDefenceValue");
        roleHp = getPanelObject<Text>("roleHpValue");
        roleCrit = getPanelObject<Text>("rolebaojiValue");
        roleAdvLevelIcon = getPanelObject<Image>("AdvLevelIcon");
        roleAdvDes = getPanelObject<Text>("roleAdvDes");
        roleExcitationDes = getPanelObject<Text>("ExcitationDes");
        ModelCpnt = getPanelObject<LoadModelCpnt>("RoleModelParent");
        needItemFirstLine = getPanelObject<Image>("firstLine");
        needItemSecondLine = getPanelObject<Image>("secondLine");
    }
    public void Start()
    {
        // Main-character properties are recalculated only when a main character exists, so the
        // panel can start without one.
        if (sdGameLevel.instance.mainChar != null)
        {
            sdGameLevel.instance.mainChar.RefreshProp();
        }
    }
    public override void OnEnable()//这里需要注意的是Awake只有在对象激活的时候才会调用
    {
        base.OnEnable();

    }

    /// <summary>
    /// Fills the attribute sub-panel each time it is opened. With 30 of 120 exp the bar fills to
    /// 0.25 and the text reads "30 / 120".
    /// </summary>
    public void RefreshRoleAttrSubUI()
    {
        roleLevel.text = LTRoleAttrMgr.Instance.GetRoleLevel().ToString();
        int roleCurLevelMaxExp = LTRoleAttrMgr.Instance.GetRoleCurLevelMaxExp();
        int roleCurLevelExp = LTRoleAttrMgr.Instance.GetRoleCurLevelExp();
        // A maximum of zero is treated as a full level. This check also keeps the fill calculation
        // from dividing by zero.
        if (roleCurLevelMaxExp != 0)
        {
            roleLevelExpProgress.fillAmount = roleCurLevelExp / (float)roleCurLevelMaxExp;
            roleLevelExp.text = roleCurLevelExp + " / " + roleCurLevelMaxExp;
        }
        else
        {
            roleLevelExpProgress.fillAmount = 1;
            roleLevelExp.text = LanguageManager.GetString("LevelFull");
        }
        // Attack is shown as a min ~ max range built from two separate attribute lookups.
        roleAttack.text = LTRoleAttrMgr.Instance.GetRoleAttr(PropertyIndex.AtkDmgMin.ToString()) + " ~ " + LTRoleAttrMgr.Instance.GetRoleAttr(PropertyIndex.AtkDmgMax.ToString());
        roleDefence.text = LTRoleAttrMgr.Instance.GetRoleAttr(PropertyIndex.Def.ToString()).ToString();
        roleHp.text = LTRoleAttrMgr.Instance.GetRoleAttr(PropertyIndex.MaxHP.ToString()).ToString();
        roleCrit.text = LTRoleAttrMgr.Instance.GetRoleAttr(PropertyIndex.Cri.ToString()).ToString();
    }

    /// <summary>
    /// Stores where the back button should return, closes any open merge sub-UI, then builds the
    /// requested block straight away.
    /// </summary>
    public void Refresh(RoleAttrBlock block = RoleAttrBlock.Equip, BackUI pBackUI = BackUI.None, int AdditionField = -1)
    {
        mBackUI = pBackUI;
        mUIInstance.HideMergeUI();
        DelayRefresh(block, AdditionField);
    }

    /// <summary>
    /// All three blocks are switched on first because InitSkillData searches with
    /// GetComponentsInChildren without including inactive objects. The click handler in the switch
    /// then hides the two blocks that are not chosen.
    /// </summary>
    private void DelayRefresh(RoleAttrBlock block = RoleAttrBlock.Equip, int AdditionField = -1)
    {
        HowinLog.Log("属性界面", "block:" + block, "AdditionField:" + AdditionField);
        // The score is written directly here; only upgrade paths animate it.
        mCombatValue.text = (sdConfDataMgr.Instance().NewPlayerScore()).ToString();
        skillBlock.gameObject.SetActive(true);
        weaponBlock.gameObject.SetActive(true);
        equipBlock.gameObject.SetActive(true);
        // For each block the Init method runs first with false, which only prepares data, and the
        // click handler then runs it again with true. The Weapon case does not pass AdditionField
        // to the preparing call.
        mBlock = block;
        switch (block)
        {
            case RoleAttrBlock.Equip:
                InitEquipData(false, AdditionField);
                OnEquipBlockBtnClick(AdditionField);
                break;
            case RoleAttrBlock.Skill:
                InitSkillData(false, AdditionField);
                OnSkillBlockBtnClick(AdditionField);
                break;
            case RoleAttrBlock.Weapon:
                InitWeaponData(false);
                OnWeaponBlockBtnClick(AdditionField);
                break;
        }
    }

    /// <summary>
    /// Waits two frames before rebuilding. It always uses the default AdditionField of -1 and keeps
    /// the stored back target.
    /// </summary>
    public IEnumerator DelayRefreshUI(RoleAttrBlock block = RoleAttrBlock.Equip)
    {
        yield return null;
        yield return null;
        DelayRefresh(block);
    }

    public override void OnDisable()
    {
        base.OnDisable();

    }

    /// <summary>
    /// 装备界面
    /// </summary>
    public void InitEquipData(bool isRefreshItem = false, int suitIndex = -1)
    {
        // With isRefreshItem false this only records the advance level and builds the slot map.
        // With true it also refreshes each slot, the advance buttons, level icons, percent text,
        // character dress and model.
        curRoleAdvLevel = LTRoleAttrMgr.Instance.CurAdvLevel;
        // The map is built only while it is empty. A button with mEquiIndex 1 is stored at key 0.
        // Two buttons sharing an mEquiIndex would make Add throw ArgumentException.
        if (equipItemList != null && equipItemList.Count == 0)
        {
            equipItemList.Add(Item_Helmet.GetComponent<LTEquipItemBtn>().mEquiIndex - 1, Item_Helmet.GetComponent<LTEquipItemBtn>());
            equipItemList.Add(Item_Clothing.GetComponent<LTEquipItemBtn>().mEquiIndex - 1, Item_Clothing.GetComponent<LTEquipItemBtn>());
            equipItemList.Add(Item_Cloak.GetComponent<LTEquipItemBtn>().mEquiIndex - 1, Item_Cloak.GetComponent<LTEquipItemBtn>());
            equipItemList.Add(Item_Shoes.GetComponent<LTEquipItemBtn>().mEquiIndex - 1, Item_Shoes.GetComponent<LTEquipItemBtn>());
            equipItemList.Add(Item_Ring.GetComponent<LTEquipItemBtn>().mEquiIndex - 1, Item_Ring.GetComponent<LTEquipItemBtn>());
        }
        if (isRefreshItem)
        {//如果不加这个判断，刷新的时候需要重复初始化所有装备，因为第一次初始化不是在动态加载UI之后
            int[] eIds = LTRoleAttrMgr.Instance.GetRoleCurEquipItemIDs();
            // Equip IDs are matched to slots by array position, so an array longer than the slot
            // map throws KeyNotFoundException.
            for (int i = 0; i < eIds.Length; i++)
            {
                equipItemList[i].RefreshItem(eIds[i], 0, ShowEquiItemMergeInfo);
            }
            // When every slot is ready, the advance button breathes and the one-key button is
            // hidden; otherwise the one-key button is offered and the breathing stops.
            if (IsCanAdvencedEquip())
            {
                equipOnekeyAdvBtn.SetActive(false);
                equipAdvancedBtnUIE.DoAni();
            }
            else
            {
                equipOnekeyAdvBtn.SetActive(true);
                equipAdvancedBtnUIE.StopAni();
            }
            string spriteName;
            // The icon is capped at the level-5 sprite. Level 7 uses "Equip_adv_Lv.5" and level 3
            // uses "Equip_adv_Lv.3".
            if (curRoleAdvLevel >= 5)
                spriteName = "Equip_adv_Lv.5";
            else
                spriteName = "Equip_adv_Lv." + curRoleAdvLevel;
            UIManagerExten.SetSpriteByName(roleAdvLevelIcon, "PanelAtlas/RoleAttrAtlas", spriteName, null);
            roleAdvLevelIcon.SetNativeSize();
            UIManagerExten.SetSpriteByName(EquiAvdvancedStateImg, "PanelAtlas/RoleAttrAtlas", spriteName, null);
            EquiAvdvancedStateImg.SetNativeSize();
            mUIInstance.HideMergeUI();
            float per = 0;
            if (IsLastEquipItem())
            {
                per = 99;
            }
            else
            {
                // With CurAdvLevelMax 10 and level 4, per is 100 / 10 * 4 = 40. At the final item
                // the value is fixed at 99 instead.
                per = 100f / LTRoleAttrMgr.Instance.CurAdvLevelMax * (LTRoleAttrMgr.Instance.CurAdvLevel);
            }
            roleExcitationDes.text = string.Format(LanguageManager.GetString("ScoreOvertakeTip"), (int)per);
            int suitID = LTRoleSuitManager.Instance.CurRoleSuitID;
            string name = LTRoleSuitManager.Instance.getSuitNameBySuitId(suitID);
            roleAdvDes.text = curRoleAdvLevel + " 级" + name;
            // A suit ID of -1 selects the default empty dress; any other ID is applied through its
            // string form.
            if (suitID == -1)
            {//默认皮肤
                sdGameLevel.instance.mainChar.SetPlayerEmptyDress();
            }
            else
            {
                sdGameLevel.instance.mainChar.SetDressBySid(suitID.ToString());
            }
            sdGameLevel.instance.mainChar.PlayAvatarIdleAni();
            // The same condition as OnEquipOnekeyAdvBtnClick's early exit. Here it swaps the
            // advance buttons for the shared max-level hint placed at the equipment anchor.
            if (IsLastEquipItem() && !EquipOnekeyAdvCondition())
            {
                equipAdvBtns.gameObject.SetActive(false);
                SetMaxLevelPos(equipMaxPos);
            }
            else
            {
                equipAdvBtns.gameObject.SetActive(true);
                getPanelObject("EquipOnekeyAdv").gameObject.SetActive(!isCanFreeMergeEquip);
                getPanelObject("EquipOnekeyAdv_Free").gameObject.SetActive(isCanFreeMergeEquip);
                mweapomMaxLevelHint.SetActive(false);

                if (!isCanFreeMergeEquip)
                {
                    var btn = getPanelObject("EquipOnekeyAdv").GetComponent<PayBtnCmpt>();
                    // Prices the one-key button from pay config item 5000 at the level that would
                    // be reached.
                    var payItem = LPaymentConfigManager.GetPayConfigItem(5000, curRoleAdvLevel + 1, DealPayReason.Upgrade);
                    if (btn != null)
                    {
                        btn.RefreshBtn(payItem);
                    }
                }
            }
            // The rookie guide is attached to the cloak slot and is shown only if that slot
            // carries a trigger.
            LTGuideTrigger trigger = Item_Cloak.GetComponent<LTGuideTrigger>();
            if (trigger != null)
            {

                LTRookieGuideManager.Instance.ShowGuideByManualControl(trigger);
            }
            ModelCpnt.RefreshModel(sdGameLevel.instance.mainChar.avatarNode);
        }
    }

    /// <summary>
    /// A single hint object is shared by all three blocks. Each block moves it onto its own
    /// placeholder by copying the placeholder's anchored position and size.
    /// </summary>
    private void SetMaxLevelPos(RectTransform rectTrans)
    {
        HowinLog.Log("SetMaxLevelPos");
        maxLevelTrans.anchoredPosition = rectTrans.anchoredPosition;//相对与父物体的坐标
        maxLevelTrans.sizeDelta = rectTrans.sizeDelta;
        mweapomMaxLevelHint.SetActive(true);
    }

    /// <summary>
    /// Slot key 0 decides for the whole set. The dictionary indexer throws on an empty map, so this
    /// must run after InitEquipData has built equipItemList.
    /// </summary>
    private bool IsLastEquipItem()
    {
        if (equipItemList[0] != null)
        {
            return equipItemList[0].IsLastItem();
        }
        return false;

    }

    public void SetAvatarImage(RenderTexture tex)
    {
        if (mImage != null)
        {
            mImage.texture = tex;
        }
    }

    /// <summary>
    /// 显示合成属性UI
    /// </summary>
    /// <param name="pItemID"></param>
    public void ShowEquiItemMergeInfo(string pItemID)
    {
        ShowEquiItemMergeInfo(pItemID, 1);
    }

    /// <summary>
    /// Finds the advance state of the slot holding this item; if several slots match, the last one
    /// wins. IDs that match no slot, such as a weapon ID, keep Normal. int.Parse throws
    /// FormatException on a non-numeric ID.
    /// </summary>
    public void ShowEquiItemMergeInfo(string pItemID, int classID)
    {
        mUIInstance.ShowMergeUI();
        EquipAdvanced ea = EquipAdvanced.Normal;
        for (int i = 0; i < equipItemList.Count; i++)
        {
            if (equipItemList[i].mItemId == int.Parse(pItemID))
            {
                ea = equipItemList[i].mEA;
            }
        }
        mUIInstance.RefreshShowItem(int.Parse(pItemID), classID, ea);
    }
    /// <summary>
    /// 关闭合成合界面
    /// </summary>
    public void OnCloseEquiMergeUI()
    {
        mUIInstance.HideMergeUI();
    }

    /// <summary>
    /// Returns true as soon as a slot at Advance_1 is Invalid. With IsDoAutoEquip true it also
    /// clicks each Valid slot it reaches before that point, and slots after the first match are not
    /// clicked.
    /// </summary>
    public bool EquipOnekeyAdvCondition(bool IsDoAutoEquip = false)
    {
        bool ret = false;
        for (int i = 0; i < equipItemList.Count; i++)
        {
            if (equipItemList[i].mBtnState == EquipBtnState.Valid && IsDoAutoEquip)
            {
                equipItemList[i].OnBtnClick();//隐藏合成按钮
            }

            if (equipItemList[i].mEA == EquipAdvanced.Advance_1 && equipItemList[i].mBtnState == EquipBtnState.Invalid)
            {
                ret = true;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// Each slot gets its own sequence that moves it to the state image's local position and
    /// shrinks it to 0.2 over 0.2 seconds, then restores its position. mSeq keeps only the last
    /// slot's sequence.
    /// </summary>
    public void DoEquipAdvanceAni()
    {
        Transform pParent = EquiAvdvancedStateImg.transform;
        for (int i = 0; i < equipItemList.Count; i++)
        {
            mSeq = DOTween.Sequence();
            Tweener tween = equipItemList[i].transform.DOLocalMove(pParent.localPosition, 0.2f, false);
            mSeq.Append(tween);
            tween = equipItemList[i].transform.DOScale(0.2f, 0.2f);
            mSeq.Join(tween);
            LTEquipItemBtn item = equipItemList[i];
            mSeq.OnComplete(() => { item.ResetLocalPos(); });
        }
    }

    /// <summary>
    /// Every click first lets the rookie guide check its finger prompt. Routing depends on the
    /// clicked GameObject's name, so a renamed button in the prefab no longer reaches its handler.
    /// </summary>
    public override void OnButtonClicked(Button btn)
    {
        LTRookieGuideManager.Instance.CheckFingerGuide();
        if (btn.name == "BackBtn")
        {
            OnUIBack();
        }
        else if (btn.name == "OneKeyBtn")
        {
            OnWeaponSkillOnekeyBtnClick();
        }
        else if (btn.name == "MergeUICloseBtn")
        {
            mUIInstance.HideMergeUI();
        }
        else if (btn.name == "GoGetItemBtn")
        {
            mUIInstance.OnGoGetItemBtn();
        }
        else if (btn.name == "Equip_Advanced")
        {
            OnEquipAdvancedBtnClick();
        }
        else if (btn.name == "weaponUpgradeBtn")
        {
            OnWeaponUpgradeBtnClick();
        }
        else if (btn.name == "EquipOnekeyAdv")
        {
            OnEquipOnekeyAdvBtnClick();
        }
        else if (btn.name == "EquipOnekeyAdv_Free")
        {
            OnEquipOnekeyAdvBtnClick(true);
        }
        else if (btn.name == "onekeyWeaponUpgradeBtn")
        {
            OnWeaponOnekeUpgradeBtnClick();
        }
        else if (btn.name == "onekeyWeaponUpgradeBtn_Free")
        {
            OnWeaponOnekeUpgradeBtnClick(true);
        }
        else if (btn.name == "AwakeButton")
        {
            OnWeaponAwakeButtonClicked();
        }
        else if (btn.name == "OnekeyAwakeButton")
        {
            OnOnekeyWeaponAwakeButtonClicked();
        }
        else if (btn.name == "BuyWeaponBtn" || btn.name == "BuyWeaponBtn_2")
        {
            OnBuyWeaponBtnClick();
        }
        else if (btn.name == "WeaponResItem1")
        {
            OnWeaponResItem1();
        }
        else if (btn.name == "WeaponResItem2")
        {
            OnWeaponResItem2();
        }
        else if (btn.name == "roleAttrSubuiBtn")
        {
            // The sub-panel is activated before it is filled, so the text widgets being written
            // are already visible.
            roleAttruiSubUIGo.SetActive(true);
            RefreshRoleAttrSubUI();
        }
        else if (btn.name == "CloseRoleAttrSubUIBtn")
        {
            roleAttruiSubUIGo.SetActive(false);
        }
    }

    public void OnWeaponResItem1()
    {
        mUIInstance.ShowMergeUI();
        mUIInstance.RefreshShowItem(curWeaponTID, 0, EquipAdvanced.Normal);
    }

    public void OnWeaponResItem2()
    {
        mUIInstance.ShowMergeUI();
        mUIInstance.RefreshShowItem(curWeaponTID, 0, EquipAdvanced.Normal);
    }
    public void OnWeaponSkillOnekeyBtnClick()
    {
        // The skill type is fixed to ShortWeapon, so only that case in the callback does any work.
        SkillBtnType type = SkillBtnType.ShortWeapon;

        // The suit is read from the first skill item, so weaponSkillItem must already have been
        // filled by InitSkillData, or indexing throws ArgumentOutOfRangeException.
        int suitIndex = weaponSkillItem[0].mSuitFromSkill;
        if (NoWeaponBuyRole(suitIndex))
        {
            return;
        }

        if (this.IsSkillAllMaxLevel(type))
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("LevelFull"));
            return;
        }
        // The quick-upgrade purchase uses count 10, matching the price shown by InitSkillData.
        // Skills are levelled only after a result code of OK.
        LPayLogicExten.dealQuickUpgrade(null, PayIDCustom.QuickSkillTypeToTID((int)type), 10, (result, i1, i2) =>
        {
            if (result.code == PayResultCode.OK)
            {
                switch (type)
                {
                    case SkillBtnType.None:
                        break;
                    case SkillBtnType.ShortWeapon:
                        OnShortWeaponSkillOnekeyUpgrade();
                        break;
                    case SkillBtnType.LongWeapon:
                        break;
                    case SkillBtnType.PetSkill:
                        break;
                    default:
                        break;
                }
            }
        });
    }

    public IEnumerator DelayCloseOnekeyEffect(float delayTime)
    {
        // Hides the click effect after the given delay in seconds.
        yield return new WaitForSeconds(delayTime);
        weaponMaxLevelBtnClickEffect.SetActive(false);
    }

    /// <summary>
    /// The skill block is shown before InitSkillData(true), because that method looks for the guide
    /// trigger with GetComponentInChildren, which skips inactive objects.
    /// </summary>
    public void OnSkillBlockBtnClick(int AdditionField = -1)
    {
        mBlock = RoleAttrBlock.Skill;
        skillBlock.gameObject.SetActive(true);
        weaponBlock.gameObject.SetActive(false);
        equipBlock.gameObject.SetActive(false);
        upgradeEffectExplode.SetActive(false);
        InitSkillData(true, AdditionField);
    }

    /// <summary>
    /// Unlike the skill handler, this fills the data before switching blocks.
    /// </summary>
    public void OnEquipBlockBtnClick(int AdditionField = -1)
    {
        mBlock = RoleAttrBlock.Equip;
        InitEquipData(true, AdditionField);
        skillBlock.gameObject.SetActive(false);
        weaponBlock.gameObject.SetActive(false);
        equipBlock.gameObject.SetActive(true);
        upgradeEffectExplode.SetActive(false);
    }

    public void OnWeaponBlockBtnClick(int AdditionField = -1)
    {
        mBlock = RoleAttrBlock.Weapon;
        InitWeaponData(true, AdditionField);
        skillBlock.gameObject.SetActive(false);
        weaponBlock.gameObject.SetActive(true);
        equipBlock.gameObject.SetActive(false);
        upgradeEffectExplode.SetActive(false);
    }
    /// <summary>
    /// 装备突破功能
    /// </summary>
    public void OnEquipAdvancedBtnClick()
    {
        // Stops the breathing hint and kills any running slot sequence first, so two sequences
        // cannot both raise the level.
        equipAdvancedBtnUIE.StopAni();
        if (equipBtnSeq != null)
        {
            equipBtnSeq.Kill();
            equipBtnSeq = null;
        }
        if (IsLastEquipItem())
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("LevelFull"), Color.yellow);
            return;
        }
        // With isShowMsg true, the check also writes lackEquiItemIndex and validEquipItemIndex,
        // which the else branch reads.
        if (IsCanAdvencedEquip(true))
        {
            StartCoroutine(OnEquipAdvancedAni());
        }
        else
        {//装备有材料不足的短板 极限的情况
            // Merges the first Valid slot and calls this method again, repeating until no Valid
            // slot is left. The recursion ends only if each click moves that slot out of the Valid
            // state.
            if (validEquipItemIndex != -1)
            {//将可以合成的装备合成出来
                equipItemList[validEquipItemIndex].OnBtnClick();//一键单次合成装备

                this.OnEquipAdvancedBtnClick();
            }
            else if (lackEquiItemIndex != -1)
            {//提醒缺少合成材料
                equipItemList[lackEquiItemIndex].OnBtnClick();//一键单次合成装备
            }
        }
    }

    /// <summary>
    /// Masks input, plays the advance effects for 2.5 seconds, then joins every slot's fly-in
    /// animation into one sequence. The level change happens in that sequence's OnComplete, which
    /// the coroutine does not wait for. It waits a fixed second before merging slots one per frame,
    /// refreshing and unmasking.
    /// </summary>
    private IEnumerator OnEquipAdvancedAni()
    {
        ShowMask();
        EquipAdvancedEffect.SetActive(true);
        equipAdvModleEffect.SetActive(true);
        yield return new WaitForSeconds(2.5f);
        equipBtnSeq = DOTween.Sequence();
        for (int i = 0; i < equipItemList.Count; i++)
        {
            LTEquipItemBtn eBtn = equipItemList[i];
            equipBtnSeq.Join(eBtn.DoBtnAni(EquiAvdvancedStateImg.transform));
        }
        equipBtnSeq.OnComplete(() =>
        {
            // The level is raised only after all slot animations finish. Killing equipBtnSeq
            // early, as OnEquipAdvancedBtnClick does, skips this block.
            LTRoleAttrMgr.Instance.CurAdvLevel++;
            sdGameLevel.instance.mainChar.SetPlayerEmptyDress();//增长的装备为空
            LItem item = LItemManager.Instance.GetItem(5000);
            // The advance state is stored as item 5000 with count 1 and its Level set to the new
            // advance level.
            item.Count = 1;
            item.Level = LTRoleAttrMgr.Instance.CurAdvLevel;
            item.Save();
            if (LTRookieGuideManager.Instance.IsCanShowGuideUI(10304))
            {
                LTRookieGuideManager.Instance.ManualTriggerGuide(10304);
            }
        });
        equipBtnSeq.Play();
        yield return new WaitForSeconds(1);


        for (int i = 0; i < equipItemList.Count; i++)
        {
            LTEquipItemBtn eBtn = equipItemList[i];
            eBtn.DoMergeEquip(false);
            // One slot is merged per frame, so the merges are spread over several frames.
            yield return null;
        }
        LTRoleAttrMgr.Instance.ShowRoleAttrMsg();
        this.RefreshEquipUpgradeCallback();
        EquipAdvancedEffect.SetActive(false);
        equipAdvModleEffect.SetActive(false);
        // The panel is rebuilt through the static instance, which this class's base keeps.
        RPGPanelBase<LTRoleAttrUI>.instance.InitEquipData(true);
        yield return new WaitForSeconds(0.5f);
        HideMask();
    }
    /// <summary>
    /// Shared by the advance animation to update the icon, title and percent after a level change.
    /// Each scale animation restarts from its startScale so the pop is visible even if one is
    /// already running.
    /// </summary>
    public void RefreshEquipUpgradeCallback()
    {
        curRoleAdvLevel = LTRoleAttrMgr.Instance.CurAdvLevel;
        string spriteName;
        LtScaleAni scaleAni = roleAdvLevelIcon.GetComponent<LtScaleAni>();
        if (scaleAni != null)
        {
            roleAdvLevelIcon.transform.localScale = Vector3.one * scaleAni.startScale;
            scaleAni.DoAni();
        }
        scaleAni = roleAdvDes.GetComponent<LtScaleAni>();
        if (scaleAni != null)
        {
            roleAdvDes.transform.localScale = Vector3.one * scaleAni.startScale;
            scaleAni.DoAni();
        }
        if (curRoleAdvLevel >= 5)
            spriteName = "Equip_adv_Lv.5";
        else
            spriteName = "Equip_adv_Lv." + curRoleAdvLevel;
        UIManagerExten.SetSpriteByName(roleAdvLevelIcon, "PanelAtlas/RoleAttrAtlas", spriteName, null);
        roleAdvLevelIcon.SetNativeSize();
        UIManagerExten.SetSpriteByName(EquiAvdvancedStateImg, "PanelAtlas/RoleAttrAtlas", spriteName, null);
        EquiAvdvancedStateImg.SetNativeSize();
        mUIInstance.HideMergeUI();
        string name = LTRoleSuitManager.Instance.getSuitNameBySuitId(LTRoleSuitManager.Instance.CurRoleSuitID);
        roleAdvDes.text = curRoleAdvLevel + " 级" + name;

        float per = 0;
        if (IsLastEquipItem())
        {
            per = 99;
        }
        else
        {
            // Same formula as InitEquipData: CurAdvLevelMax 5 and level 2 give 40.
            per = 100f / LTRoleAttrMgr.Instance.CurAdvLevelMax * (LTRoleAttrMgr.Instance.CurAdvLevel);
        }
        roleExcitationDes.text = string.Format(LanguageManager.GetString("ScoreOvertakeTip"), (int)per);
    }
    //一键装备突破
    public void OnEquipOnekeyAdvBtnClick(bool force = false)
    {
        // Leaves early at the top level unless some Advance_1 slot is still Invalid and could be
        // filled.
        if (IsLastEquipItem() && !EquipOnekeyAdvCondition())
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("LevelFull"), Color.yellow);
            return;
        }

        // This check also clicks Valid slots as a side effect before any payment is asked for.
        if (EquipOnekeyAdvCondition(true))
        {
            if (force && isCanFreeMergeEquip)
            {
            }
            else
            {
                // Charges pay item 5000 for the next level. The free merge coroutine starts only
                // when the result is OK.
                LPayLogicExten.dealUpgrade(null, 5000, curRoleAdvLevel + 1, (result, i1, i2) =>
                      {
                          if (result.code == PayResultCode.OK)
                          {
                              StartCoroutine(EquipOnekeyAdv());
                          }
                      });
            }
        }
        else
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("EquipFull"));
        }
    }

    /// <summary>
    /// Free-merges each slot one frame apart under the mask, then rebuilds the equipment block.
    /// </summary>
    IEnumerator EquipOnekeyAdv()
    {
        ShowMask();
        for (int i = 0; i < equipItemList.Count; i++)
        {
            LTEquipItemBtn eBtn = equipItemList[i];
            eBtn.DomergeEquipFree();
            yield return null;
        }
        RPGPanelBase<LTRoleAttrUI>.instance.InitEquipData(true);
        yield return null;
        HideMask();

    }
    public void OnWeaponUpgradeBtnClick()
    {
        // At the maximum shared level no payment or merge screen is offered.
        if (WeaponSharedLvEquipManager.isMaxLv())
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("LevelFull"));
            return;
        }
        // A suit that has not been bought opens a purchase screen and stops here.
        if (NoWeaponBuyRole(weaponSuitIndex))
        {
            return;
        }
        if (weaponUpgradeData != null && weaponUpgradeData.Count > 0)
        {//武器升级需要的材料
            // Need data is read again from the manager rather than from weaponUpgradeData, so the
            // check sees current stock.
            if (LTRoleAttrMgr.Instance.IsCanMergeItem(WeaponSharedLvEquipManager.getEquipItemByWeapon(curWeaponTID).NeedItemData))
            {
                // The score before the upgrade is stored for UpgradeWeapon's counter animation,
                // which starts from it.
                preCombatValue = sdConfDataMgr.Instance().NewPlayerScore();
                this.UpgradeWeapon();

            }
            else
            {
                // When materials are short, the merge screen for the weapon opens with class 0,
                // and the message line explains why.
                this.ShowEquiItemMergeInfo(curWeaponTID + "", 0);
                Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("NoStuff"), Color.yellow);
            }
        }
    }

    public void OnWeaponOnekeUpgradeBtnClick(bool force = false)
    {
        if (WeaponSharedLvEquipManager.isMaxLv())
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("LevelFull"));
            return;
        }

        if (NoWeaponBuyRole(weaponSuitIndex))
        {
            return;
        }

        if (force && isCanFreeMergeWeapon)
        {
        }
        else
        {
            if (IsCanWeaponOnekeyUpgrade())
            {
                // The one-key upgrade is priced as pay item 5005 at the next shared level and
                // applies the upgrade only on an OK result.
                LPayLogicExten.dealUpgrade(null, 5005, WeaponSharedLvEquipManager.curUpgradeLv + 1, (result, i1, i2) =>
                    {
                        if (result.code == PayResultCode.OK)
                        {
                            this.OnekeyUpgradeWeapon();
                        }
                    });
            }
            else
            {
                Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("NoDiamond"));
            }
        }
    }

    private bool IsCanWeaponOnekeyUpgrade()
    {
        return true;
    }

    /// <summary>
    /// Steps the power-score counter once per frame while an animation is pending.
    /// </summary>
    public void Update()
    {
        DoCombatValueChangeAni();
    }

    public void DoCombatValueChangeAni()
    {
        // The first 0.1 seconds pass without a step. time is reset only when the counter lands, so
        // after that delay every frame adds one step.
        if (delt != 0)
        {
            time += Time.deltaTime;
            if (time < 0.1f)
            {
                return;
            }
            dataFrom += delt;
            // The clamp makes the last step land exactly on dataTo, so the equality test below can
            // end the animation. For a delt of 10 moving toward 1595, 1590 + 10 is clamped to
            // 1595.
            if (delt > 0)
            {//表示大于
                if (dataFrom > dataTo)
                {
                    dataFrom = dataTo;
                }
            }
            else
            {//表示小于
                if (dataFrom < dataTo)
                {
                    dataFrom = dataTo;
                }
            }
            mCombatValue.text = ((int)dataFrom).ToString();
            if (dataFrom == dataTo)
            {
                delt = 0;
                time = 0;
                // Clearing playerScore on sdUICharacter marks the score change as shown.
                Singleton<sdUICharacter>.Instance.playerScore = 0;
            }
        }

    }

    /// <summary>
    /// 初始化战力数值变化效果
    /// </summary>
    /// <param name="from"></param>
    /// <param name="to"></param>
    public void InitCombatValueChangeAni(int from, int to)
    {
        dataFrom = from;
        dataTo = to;
        // Changing from 1000 to 1030 gives delt 0.5 over 60 steps, and changing from 1200 to 1140
        // gives -1.
        delt = (dataTo - dataFrom) / FrameCount;
        if (delt == 0)
        {
            // An unchanged score still gets a step of 1. The first step, such as 1000 + 1, is
            // clamped back to 1000 and ends the animation in one step.
            delt = 1;//表示武器层级升级后无法改变战力数值
        }
    }

    public void InitWeaponData(bool pIsShow, int suitIndex = -1)
    {
        // The suit index is kept for the NoWeaponBuyRole checks done by the weapon buttons.
        weaponSuitIndex = suitIndex;
        // Both the weapon index and its item template ID come from WeaponTemplateManager, so
        // curWeaponTID follows the selection made there.
        weaponSuitId = Singleton<WeaponTemplateManager>.Instance.CurWeaponIndex;//如果没有选择过时武器的主界面，需新加一项默认设置，不然武器一开始出不来
        curWeaponTID = Singleton<WeaponTemplateManager>.Instance.GetWeaponItemTempIdByIndex(weaponSuitId);

        HowinLog.Log("武器", suitIndex, curWeaponTID);
        // The preparing call stops here; only the show call places the guide and fills the
        // widgets.
        if (!pIsShow)
        {
            return;
        }
        LTGuideTrigger trigger = weaponUpgradeBtn.GetComponent<LTGuideTrigger>();
        if (trigger != null)
        {
            LTRookieGuideManager.Instance.ShowGuideByManualControl(trigger);
        }
        SetWeaponInfo();
    }

    public bool NoWeaponBuyRole(int index)
    {
        // Suits with no data, or suits already bought, pass the check and return false.
        SuitSimpleData ssd = LTRoleSuitManager.Instance.GetSuitData(index);
        if (ssd != null)
        {
            if (!LTRoleSuitManager.Instance.IsBuyCurSuit(ssd.suitID))
            {
                int payTID = PayIDCustom.SuitIDToTID(ssd.suitID);
                // Pay template 2004 opens the VIP screen instead of the single-item push screen.
                if (payTID == 2004)
                {
                    Singleton<sdUICharacter>.Instance.ShowLTVipUI(null);
                    return true;
                }
                ItemPushData pushData = new ItemPushData();
                pushData.mUserData = ssd.Index;
                pushData.mType = DisplayItemType.RoleSuit;
                Singleton<sdUICharacter>.Instance.ShowLTSingleItemPushUI(pushData);
                return true;
            }
        }
        return false;
    }

    public void OnBuyWeaponBtnClick()
    {

        // Buys one weapon. On OK the item is added offline, equipped if the bag returns an item
        // UID for it, and then displayed.
        LPayLogicExten.dealBuy(null, PayIDCustom.WeaponTIDtoItemID(curWeaponTID), 1, true, (result, i1, i2) =>
            {
                if (result.code == PayResultCode.OK)
                {
                    sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, curWeaponTID, 1);

                    ulong uuid = Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(curWeaponTID);
                    // The code treats ulong.MaxValue as "no item with this template ID in the
                    // bag", and equips and refreshes only otherwise.
                    if (uuid != ulong.MaxValue)
                    {
                        sdItemMsg.notifyEquipItem(uuid.ToString(), 1);
                        this.RefreshWeaponUI();
                    }

                    DisPlayItemData data = new DisPlayItemData();
                    data.mPetTemplateID = curWeaponTID;
                    data.mType = DisplayItemType.WEAPON;
                    Singleton<sdUICharacter>.Instance.ShowLTItemDisplayUI(data);
                }
            });

    }
    public void RefreshWeaponUI()
    {
        SetWeaponInfo();
    }

    /// <summary>
    /// A weapon with no merge formula counts as fully awakened and shows five stars. Otherwise
    /// AwakeLv from the formula sets the star count; "3" lights stars 0 to 2. AwakeLvStar needs at
    /// least five children.
    /// </summary>
    private void SetWeaponInfo()
    {
        int Level = 0;
        bool isMax = false;
        Hashtable formula = sdConfDataMgr.Instance().GetFormula(curWeaponTID + "");
        if (formula == null)
        {
            Level = 5;
            isMax = true;
        }
        else
        {
            Level = int.Parse(formula["AwakeLv"] as string);
        }
        Transform star = getPanelObject("AwakeLvStar");
        for (int i = 0; i < 5; i++)
        {
            star.GetChild(i).gameObject.SetActive(i < Level);
        }
        Hashtable item = sdConfDataMgr.Instance().GetItemById(curWeaponTID + "");

        // The shared upgrade level is separate from the awake level shown by the stars.
        int upgradeLevel = WeaponSharedLvEquipManager.curUpgradeLv;

        ItemAttrTxt_2.text = upgradeLevel + LanguageManager.GetString("WeaponLevel");
        // At full awakening only the Max group shows a weapon. Otherwise Curr shows the current
        // weapon and Next shows the formula's P1.ItemID product.
        if (isMax)
        {
            weaponGroupMax.SetWeapon(curWeaponTID);
            weaponGroupCurr.SetWeapon(-1);
            weaponGroupNext.SetWeapon(-1);
        }
        else
        {

            weaponGroupMax.SetWeapon(-1);
            weaponGroupCurr.SetWeapon(curWeaponTID);
            weaponGroupNext.SetWeapon(int.Parse(formula["P1.ItemID"].ToString()));
        }
        AwakeButton.gameObject.SetActive(!isMax);
        OnekeyAwakeButton.gameObject.SetActive(!isMax);
        if (!isMax)
        {
            // The awake button is priced at the weapon's item level + 1. The one-key awake button
            // is priced with count 1 and the Awake reason.
            var payItem = LPaymentConfigManager.GetPayConfigItem(PayIDCustom.WeaponTIDtoItemID(curWeaponTID), PayIDCustom.WeaponTIDtoItemLevel(curWeaponTID) + 1, DealPayReason.Upgrade);
            AwakeButton.RefreshBtn(payItem);
            payItem = LPaymentConfigManager.GetPayConfigItem(PayIDCustom.WeaponTIDtoItemID(curWeaponTID), 1, DealPayReason.Awake);
            OnekeyAwakeButton.RefreshBtn(payItem);
        }
        // At the maximum shared level the material widgets and upgrade buttons are replaced by the
        // max hint at the weapon anchor and the item description.
        if (WeaponSharedLvEquipManager.isMaxLv())
        {
            for (int i = 0; i < mShowNeedItemInfos.Count; i++)
            {
                mShowNeedItemInfos[i].gameObject.SetActive(false);
            }
            SetMaxLevelPos(weaponMaxPos);

            weaponUpgradeBtns.SetActive(false);
            weaponMaxDes.gameObject.SetActive(true);
            weaponMaxDes.text = item["Description"].ToString();

            if (curWeaponTID != 0)
            {
                ItemAttrTxt_1.gameObject.SetActive(false);
            }

        }
        else
        {
            this.SetWeaponNoMaxInfo();
        }
    }

    private void SetWeaponNoMaxInfo()
    {
        // Hides the max hint, because the shared hint may still be placed from another block.
        mweapomMaxLevelHint.SetActive(false);//不是顶级武器的情况下，武器顶级图片隐藏起来，要显示升级界面
        weaponUpgradeBtns.SetActive(true);
        getPanelObject("onekeyWeaponUpgradeBtn").gameObject.SetActive(!isCanFreeMergeWeapon);
        getPanelObject("onekeyWeaponUpgradeBtn_Free").gameObject.SetActive(isCanFreeMergeWeapon);
        weaponMaxDes.gameObject.SetActive(false);

        if (!isCanFreeMergeWeapon)
        {
            var btn = getPanelObject("onekeyWeaponUpgradeBtn").GetComponent<PayBtnCmpt>();
            var payItem = LPaymentConfigManager.GetPayConfigItem(5005, WeaponSharedLvEquipManager.curUpgradeLv + 1, DealPayReason.Upgrade, false);
            if (btn != null)
            {
                btn.RefreshBtn(payItem);
            }
        }

        if (curWeaponTID != 0)
        {
            // Need data is indexed by widget position, so it must have at least as many entries as
            // mShowNeedItemInfos, or indexing throws ArgumentOutOfRangeException.
            weaponUpgradeData = WeaponSharedLvEquipManager.getEquipItemByWeapon(curWeaponTID).NeedItemData;
            ItemAttrTxt_1.gameObject.SetActive(true);
            ItemAttrTxt_1.text = LanguageManager.GetString("WeaponNextLevel") + " +" + WeaponSharedLvEquipManager.getNextLvAddAtk(curWeaponTID);

            bool isCanUpgrade = true;
            if (mShowNeedItemInfos != null && mShowNeedItemInfos.Count > 0)
            {
                for (int i = 0; i < mShowNeedItemInfos.Count; i++)
                {
                    ItemTransferData info = weaponUpgradeData[i];
                    HowinLog.Log("材料", i, info.ItemtTID, info.ItemCount);
                    mShowNeedItemInfos[i].gameObject.SetActive(true);
                    mShowNeedItemInfos[i].RefreshNeedItem(info.ItemtTID, -1, info.ItemCount);
                    // Only widgets 0 and 1 drive progress lines and the upgrade decision; any
                    // further widgets are only refreshed. If either of the first two cannot merge,
                    // the one-key upgrade button replaces the normal one.
                    if (i == 0)
                    {
                        if (mShowNeedItemInfos[i].IsCanMerge)
                        {
                            needItemFirstLine.gameObject.SetActive(true);
                            DoFirstNeedItemAni();
                        }
                        else
                        {
                            isCanUpgrade = false;
                            needItemFirstLine.gameObject.SetActive(false);
                        }
                    }
                    if (i == 1)
                    {
                        if (mShowNeedItemInfos[i].IsCanMerge)
                        {
                            needItemSecondLine.gameObject.SetActive(true);
                            DosecondNeedItemAni();
                        }
                        else
                        {
                            isCanUpgrade = false;
                            needItemSecondLine.gameObject.SetActive(false);
                        }
                    }

                }
            }

            weaponUpgradeBtn.SetActive(isCanUpgrade);
            weaponOnekeyUpgradeBtn.SetActive(!isCanUpgrade);
        }
    }
    /// <summary>
    /// 武器升级按钮
    /// </summary>
    private void OnWeaponAwakeButtonClicked()
    {
        // Charges the upgrade from the weapon's current item level to the next and awakens by one
        // step on an OK result.
        if (NoWeaponBuyRole(weaponSuitIndex)) { return; }
        LPayLogicExten.dealUpgrade(null, PayIDCustom.WeaponTIDtoItemID(curWeaponTID), PayIDCustom.WeaponTIDtoItemLevel(curWeaponTID) + 1, (r, i1, i2) =>
            {
                if (r.code == PayResultCode.OK)
                {
                    WeaponAwake();
                }
            }
        );
    }

    private void OnOnekeyWeaponAwakeButtonClicked()
    {
        if (NoWeaponBuyRole(weaponSuitIndex)) { return; }
        // The quick upgrade is bought with count 1 and leads to a full awakening chain in
        // OnekeyWeaponAwake.
        LPayLogicExten.dealQuickUpgrade(null, PayIDCustom.WeaponTIDtoItemID(curWeaponTID), 1, (r, i1, i2) =>
        {
            if (r.code == PayResultCode.OK)
            {
                OnekeyWeaponAwake();
            }
        }
        );
    }

    public void WeaponAwake()
    {
        // Attack is read from the item config as a string and parsed, so the shown gain is based
        // on config values. A preAtk of 120 and a new 150 print "+30".
        int preAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(curWeaponTID + "")["AtkDmgMax"].ToString());
        int newId = LTRoleAttrMgr.Instance.GetMergeProductItemId(curWeaponTID);
        if (newId != 0)
        {
            // The merge is sent only when a product ID exists.
            sdItemMsg.MergeEquipMent(curWeaponTID, newId, null);
        }
        ulong uuid = Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(newId);
        if (uuid != ulong.MaxValue)
            sdItemMsg.notifyEquipItem(uuid.ToString(), 1);
        int newAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(newId + "")["AtkDmgMax"].ToString());
        Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("AwakeTipAdd"));
        // The attack gain appears 0.8 seconds after the awaken tip so the two message lines do not
        // overlap.
        CoroutineHelper.StartYieldWaitSecondsCallback(0.8f, () =>
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("AttrAtkDmg") + " +" + (newAtk - preAtk));
        });

        // The panel then follows the new weapon and plays the upgrade effect under its parent.
        curWeaponTID = newId;
        RefreshWeaponUI();
        effectItemControl.Show("Effect/UI/WeaponUpgrade", weaponAwakeEffectParent);
    }

    /// <summary>
    /// 一键武器觉醒
    /// </summary>
    public void OnekeyWeaponAwake()
    {
        int preAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(curWeaponTID + "")["AtkDmgMax"].ToString());
        int newId = LTRoleAttrMgr.Instance.GetMergeProductItemId(curWeaponTID);
        // Follows the merge chain until a product of 0. For A to B to C to 0, lastId ends as C and
        // A is merged straight into C in one message.
        int lastId = newId;
        while (newId != 0)
        {
            lastId = newId;
            newId = LTRoleAttrMgr.Instance.GetMergeProductItemId(newId);
        }
        sdItemMsg.MergeEquipMent(curWeaponTID, lastId, null);

        ulong uuid = Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(lastId);
        if (uuid != ulong.MaxValue)
            sdItemMsg.notifyEquipItem(uuid.ToString(), 1);
        int newAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(lastId + "")["AtkDmgMax"].ToString());
        Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("AwakeTipFull"));
        CoroutineHelper.StartYieldWaitSecondsCallback(0.8f, () =>
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("AttrAtkDmg") + " +" + (newAtk - preAtk));
        });

        curWeaponTID = lastId;
        RefreshWeaponUI();
        effectItemControl.Show("Effect/UI/WeaponUpgrade", weaponAwakeEffectParent);
    }

    public void DoFirstNeedItemAni()
    {
        // Kills the previous tween before restarting so the two fills do not fight over
        // fillAmount.
        if (firstNeedItemAni != null)
        {
            firstNeedItemAni.Kill(false);
        }
        if (needItemFirstLine != null)
        {
            needItemFirstLine.fillAmount = 0;
            // Fills from 0 to 1 over one second. SetAutoKill(false) keeps the finished tween alive
            // so the reference stays valid for the next Kill.
            firstNeedItemAni = needItemFirstLine.DOFillAmount(1, 1).SetAutoKill(false);
        }
    }

    public void DosecondNeedItemAni()
    {
        if (secondNeedItemAni != null)
        {
            secondNeedItemAni.Kill(false);
        }
        if (needItemSecondLine != null)
        {
            needItemSecondLine.fillAmount = 0;
            secondNeedItemAni = needItemSecondLine.DOFillAmount(1, 1).SetAutoKill(false);
        }
    }

    /// <summary>
    /// 武器升级
    /// </summary>
    private void UpgradeWeapon()
    {
        // Any running sequence is killed first. Every material widget then flies toward the
        // ItemAttrTxt_1 world position in one joined sequence, with input masked until it ends.
        if (curWeaponTID != -1)
        {
            if (mWeaponSeq != null)
            {
                mWeaponSeq.Kill();
                mWeaponSeq = null;
            }
            mWeaponSeq = DOTween.Sequence();
            for (int i = 0; i < mShowNeedItemInfos.Count; i++)
            {
                LTShowNeedItemInfo ins = mShowNeedItemInfos[i];
                mWeaponSeq.Join(ins.DoMoveAni(getPanelObject("ItemAttrTxt_1").position));
            }

            mWeaponSeq.OnComplete(
                () =>
                {
                    //消费材料
                    sdItemMsg.ConsumeItems(WeaponSharedLvEquipManager.getEquipItemByWeapon(curWeaponTID).NeedItemData);
                    WeaponSharedLvEquipManager.UpgradeSharedLv();
                    if (RPGPanelBase<LTRoleAttrUI>.instance != null)
                    {
                        nowCombatValue = sdConfDataMgr.Instance().NewPlayerScore();
                        InitCombatValueChangeAni(preCombatValue, nowCombatValue);
                        this.RefreshWeaponUI();
                    }
                    HideMask();
                }
                );
            ShowMask();
            mWeaponSeq.Play();
        }
    }

    private void OnekeyUpgradeWeapon()
    {

        // Raises the shared level once and reports the score gain measured around that single
        // call.
        int preCom = sdConfDataMgr.Instance().NewPlayerScore();
        WeaponSharedLvEquipManager.UpgradeSharedLv();
        int nowCom = sdConfDataMgr.Instance().NewPlayerScore();
        Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("ScoreAddTip") + (nowCom - preCom));
        onekeyUpgrdeEffect.SetActive(true);
        // The turntable effect stays on for its full particle duration. ShowEffect then hides it
        // and refreshes the weapon UI.
        float totalTime = ToolsExtend.GetParticleTotalTime(onekeyUpgrdeEffect.transform);
        StartCoroutine(ShowEffect(onekeyUpgrdeEffect, totalTime, RefreshWeaponUpgradeCallback));
    }
    public void RefreshWeaponUpgradeCallback()
    {
        RefreshWeaponUI();
        LtScaleAni scaleAni = this.getPanelObject<LtScaleAni>("WeaponAtkText");
        if (scaleAni != null)
        {
            scaleAni.DoAni();
        }
    }

    /// <summary>
    /// Masks input for the effect's duration so no other action starts before the callback runs.
    /// </summary>
    private IEnumerator ShowEffect(GameObject effect, float time, CallBack_Void callback)
    {
        ShowMask();
        yield return new WaitForSeconds(time);
        effect.SetActive(false);
        if (callback != null)
        {
            callback();
        }
        HideMask();
    }


    public void LoadWeaponModel(int weaponTid, Transform parentTrans)
    {
        Hashtable item = sdConfDataMgr.Instance().GetItemById(weaponTid + "");
        string path = item["Filename"].ToString();
        string effectPath = item["EffectPathWeaponUI"].ToString();
        // The weapon ID, effect path and target parent travel to OnLoadWeaponModel inside the load
        // parameters.
        ResLoadParams param = new ResLoadParams();
        param.info = path;
        param.userdata0 = weaponTid + "";//角色武器ID编号
        param.userdata1 = effectPath + "";
        param.userdata2 = parentTrans;
        ResourceMgr.Instance.LoadModel(path, this.OnLoadWeaponModel, param);
    }
    public void OnLoadWeaponModel(ResLoadParams param, GameObject obj)
    {
        if (obj != null)
        {
            GameObject go = GameObject.Instantiate(obj);
            Transform parentTrans = param.userdata2 as Transform;
            // The clone is reset under the parent and moved to the UI layer so the UI camera
            // renders it.
            HowinMonoUtil.ResetLocal(go.transform, parentTrans);
            go.SetLayer(LayerMask.NameToLayer("UI"));
            if (!string.IsNullOrEmpty(param.userdata1 as string) && go != null)//将武器光圈放置到光圈UI上
            {
                this.LoadWeaponEffect(param.userdata1 as string, go);
            }
            UIDepth depth = parentTrans.GetComponent<UIDepth>();
            if (depth != null)
            {
                // Depth is applied one frame after the load, once the clone and its effect are in
                // the hierarchy.
                CoroutineHelper.StartYieldWaitFramesCallback(1, () =>
                    {
                        depth.setDepth();
                    });
            }
        }
    }
    /// <summary>
    /// The effect is parented to the model's first child, so the model must have at least one
    /// child. It is given UI depth order 21 on the UI layer.
    /// </summary>
    public void LoadWeaponEffect(string path, GameObject effectParent)
    {
        GameObject effect = Singleton<ResourceMgr>.Instance.LoadEffect(path);
        GameObject effectIns = GameObject.Instantiate(effect);
        effectIns.transform.SetParent(effectParent.transform.GetChild(0));//转轮添加到武器身上
        effectIns.transform.localPosition = Vector3.zero;
        effectIns.transform.localScale = Vector3.one;
        effectIns.transform.localEulerAngles = Vector3.zero;
        UIDepth depth = effectIns.AddComponent<UIDepth>();
        depth.isUI = false;
        depth.order = 21;
        effectIns.SetLayer(LayerMask.NameToLayer("UI"));

    }

    /// <summary>
    /// 销毁一个Transform下的所有子节点
    /// </summary>
    /// <param name="tr"></param>
    private void DestroyChild(Transform tr)
    {
        // A null transform or one without children is left alone.
        if (tr == null)
        {
            return;
        }
        if (tr.childCount == 0)
        {
            return;
        }
        // Children are removed from the last index down.
        for (int i = tr.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(tr.GetChild(i).gameObject);
        }
    }


    /// <summary>
    /// 初始技能界面
    /// </summary>
    public void InitSkillData(bool pIsShow, int SuitIndex = -1)
    {
        // The preparing call caches only the active skill items, once, from the whole panel, and
        // prices the one-key button with count 10 and the Awake reason.
        if (!pIsShow)
        {//只是为能隐藏做准备
            if (weaponSkillItem.Count == 0)
            {
                AttrUIWeaponSkillItem[] skillItems = this.GetComponentsInChildren<AttrUIWeaponSkillItem>();
                weaponSkillItem = new List<AttrUIWeaponSkillItem>(skillItems);
            }
            SkillBtnType btnType = SkillBtnType.ShortWeapon;
            PayBtnCmpt btn = weaponSkillOnekey.GetComponent<PayBtnCmpt>();
            LPayItem itemPayHint = LPaymentConfigManager.GetPayConfigItem(PayIDCustom.QuickSkillTypeToTID((int)btnType), 10, DealPayReason.Awake);
            if (btn != null)
            {
                btn.RefreshBtn(itemPayHint);
            }
        }
        else
        {
            LTGuideTrigger trigger = skillBlock.GetComponentInChildren<LTGuideTrigger>();
            if (trigger != null)
            {
                LTRookieGuideManager.Instance.ShowGuideByManualControl(trigger);
            }
            // -1 means the role's current suit.
            if (SuitIndex == -1)
            {
                SuitIndex = LTRoleSuitManager.Instance.CurRoleSuitIndex;
            }

            // Suit index 0 always uses the fixed weapon ID 1011001; other suits take
            // relevantWeaponID from their suit data.
            int relevantWeaponID = SuitIndex == 0 ? //特殊处理被动技能
                1011001 : LTRoleSuitManager.Instance.GetSuitData(SuitIndex).relevantWeaponID;

            // When the weapon ID is -1, mSkillIds keeps the order from the previous call.
            if (relevantWeaponID != -1)
            {
                mSkillIds = Singleton<sdGameSkillMgr>.Instance.getSkillUIOrder_WithWeaponItemTID(relevantWeaponID);
            }
            if (mSkillIds != null)
            {
                // Skill IDs are paired with items by position, so the order array must be at least
                // as long as weaponSkillItem.
                for (int b = 0; b < weaponSkillItem.Count; b++)
                {
                    weaponSkillItem[b].RefreshInfo(mSkillIds[b], SkillBtnType.ShortWeapon, SuitIndex);
                }
            }

            this.RefreshOnekeySkillArea(SuitIndex);

            this.RefreshSkillOnekeyBtn();
        }
    }

    private void RefreshOnekeySkillArea(int SuitIndex)
    {
        // The title is the suit name followed by the suffix "技能". Each copy icon CopySkillList0,
        // CopySkillList1 and so on takes the sprite of the item at the same index.
        this.getPanelObject<Text>("Skill_NameTitle").text = LTRoleSuitManager.Instance.getSuitNameBySuitIndex(SuitIndex) + "技能";
        for (int i = 0; i < weaponSkillItem.Count; i++)
        {
            Image image = this.getPanelObject<Image>("CopySkillList" + i);
            image.sprite = weaponSkillItem[i].skillIcon.sprite;
        }
    }

    public void RefreshSkillOnekeyBtn()
    {
        SkillBtnType btnType = SkillBtnType.ShortWeapon;
        // The shared hint is hidden first and is placed at the skill anchor only when every skill
        // is at its maximum level.
        mweapomMaxLevelHint.SetActive(false);
        if (IsSkillAllMaxLevel(btnType))
        {
            SetMaxLevelPos(skillMaxPos);
            weaponSkillOnekey.gameObject.SetActive(false);
        }
        else
        {
            mweapomMaxLevelHint.SetActive(false);
            weaponSkillOnekey.gameObject.SetActive(true);
        }
    }

    public void OnLoadSkillUIWeapopnModel(ResLoadParams param, GameObject obj)
    {
        // Replaces the model under skillWeaponModelParent and sets depth in the same frame, unlike
        // OnLoadWeaponModel, which waits one frame.
        if (obj != null)
        {
            // The old model goes before the new one is parented, so that only the old one is destroyed.
            DestroyChild(skillWeaponModelParent);
            GameObject go = GameObject.Instantiate(obj);
            go.transform.SetParent(skillWeaponModelParent);
            go.transform.localPosition = Vector3.zero;
            go.SetLayer(LayerMask.NameToLayer("UI"));
            UIDepth depth = skillWeaponModelParent.GetComponent<UIDepth>();
            if (depth != null)
            {
                depth.setDepth();
            }
        }
    }

    public void OnShortWeaponSkillOnekeyUpgrade()
    {
        for (int i = 0; i < weaponSkillItem.Count; i++)
        {
            // Repeats ForceSkillUpgrade until the item reports isMax, so each call must bring the
            // skill closer to its cap or the loop does not end.
            while (!weaponSkillItem[i].isMax)
            {
                weaponSkillItem[i].ForceSkillUpgrade();
            }
        }
    }

    public bool IsSkillAllMaxLevel(SkillBtnType pType)
    {
        // An empty item list counts as all skills at maximum.
        bool ret = true;

        for (int i = 0; i < weaponSkillItem.Count; i++)
        {
            if (!weaponSkillItem[i].isMax)
            {
                ret = false;
                break;
            }
        }

        return ret;
    }

    /// <summary>
    /// 是否可以进阶
    /// </summary>
    /// <param name="isShowMsg"></param>
    /// <returns></returns>
    public bool IsCanAdvencedEquip(bool isShowMsg = false)
    {
        // The slot indices are cleared first, so values from an earlier call never survive.
        lackEquiItemIndex = -1;
        validEquipItemIndex = -1;

        if (IsLastEquipItem())
        {
            if (isShowMsg)
                Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("LevelFull"), Color.yellow);
            return false;
        }
        bool canAdvance = true;
        for (int i = 0; i < equipItemList.Count; i++)
        {
            LTEquipItemBtn ins = equipItemList[i];
            // Advancing is allowed only when no slot is Advance_1 and every slot is merged (Equiped).
            if (ins.mEA == EquipAdvanced.Advance_1 || ins.mBtnState != EquipBtnState.Equiped)//判断是否全部装备都满级 ,在满级的情况下canmerge为红色
            {
                canAdvance = false;
                break;
            }
        }

        // When advancing is blocked, the first Invalid and first Valid slots are recorded. States
        // Equiped, Valid, Invalid, Equiped, Valid give lackEquiItemIndex 2 and validEquipItemIndex
        // 1.
        if (!canAdvance)
        {//判断哪些装备可以合成

            for (int j = 0; j < equipItemList.Count; j++)
            {
                LTEquipItemBtn ins = equipItemList[j];
                if (ins.mBtnState == EquipBtnState.Invalid)
                {
                    lackEquiItemIndex = j;
                    break;
                }
            }

            for (int k = 0; k < equipItemList.Count; k++)
            {
                LTEquipItemBtn ins = equipItemList[k];
                if (ins.mBtnState == EquipBtnState.Valid)
                {
                    validEquipItemIndex = k;
                    break;
                }
            }
        }
        return canAdvance;
    }

    /// <summary>
    /// 技能进阶动画
    /// </summary>
    /// <param name="pState"></param>
    public void DoAni(RotateState pState)
    {

    }

    public void SkillInfoFadeOutAni(float duration)
    {
        if (skillInfosCanvasGroup != null)
        {
            skillInfosCanvasGroup.alpha = 1;
        }
        skillInfosCanvasGroup.DOFade(0, duration);
    }

    public void HideWeaponSkillInfos()
    {
        // Hides the skill info at once by setting alpha to 0, without a tween.
        if (skillInfosCanvasGroup != null)
        {
            skillInfosCanvasGroup.alpha = 0;
        }
    }

    /// <summary>
    /// Thin wrappers over the base panel's mask, used to block input during animations and effects.
    /// </summary>
    public void ShowMask()
    {
        ShowUIMask();
    }

    public void HideMask()
    {
        HideUIMask();
    }

    public void OnUIBack()
    {
        // Any target other than the level map returns to the role select screen; the panel hides
        // itself afterward.
        switch (mBackUI)
        {
            case BackUI.selectroleUI:
                Singleton<sdUICharacter>.Instance.ShowLTSelectRoleUI();
                break;
            case BackUI.levelMapUI:
                Singleton<sdUICharacter>.Instance.ShowLTLevelMapUI();
                break;
            default:
                Singleton<sdUICharacter>.Instance.ShowLTSelectRoleUI();
                break;
        }
        Singleton<sdUICharacter>.Instance.HideLTRoleAttrUI();
    }

    public void RefreshInfoAfterSweep()
    {

        // Rebuilds the block in view with default arguments, dropping any earlier AdditionField.
        switch (mBlock)
        {
            case RoleAttrBlock.Equip:
                this.InitEquipData(true);
                break;
            case RoleAttrBlock.Skill:
                this.InitSkillData(true);
                break;
            case RoleAttrBlock.Weapon:
                this.InitWeaponData(true);
                break;
            default:
                break;
        }
        // The merge sub-UI is refreshed only while it is visible in the hierarchy.
        if (mUIInstance.gameObject.activeInHierarchy)
        {
            mUIInstance.RefreshPreInfo();
        }
    }
}
