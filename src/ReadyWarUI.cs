/*
 * Runs the pre-battle panel: the current role suit with its star level, a pet offer, and one extra
 * section picked from weapon awakening, weapon upgrade and skill upgrade, each with pay buttons.
 * RefreshData builds everything. Each Check* method both tests whether its section applies and
 * fills that section's widgets and models. SetOtherData tries these methods in the order held in
 * otherIndx. Pay buttons go through LPayLogicExten, and only a payCompleted result applies the
 * upgrade and rebuilds the affected widgets. StartGame and BackBtn destroy the spawned models
 * before the panel hides.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;



public class ReadyWarUI : RPGPanelBase<ReadyWarUI>
{
    //武器觉醒
    private GameObject WeaponAwakeGroup;

    private Transform WeaponAwakeParent;
    private Text WeaponName;
    private Transform AwakeLvStar;
    private PayBtnCmpt OnekeyAwakeButton;
    //武器讲阶
    private GameObject WeaponUpgradeGroup;
    private Transform WeaponUpgradeParent;
    private Text WeaponUpgradeName;
    private PayBtnCmpt onekeyWeaponUpgradeBtn;
    private Transform WeaponUpgradeEffectParent;
    private GameObject WeaponUpgradeMax;
    //技能
    private GameObject SkillGroup;

    private PayBtnCmpt OneKeySkillBtn;
    private Text Skill_NameTitle;
    private Image[] skillIcon;

    //角色
    private Transform RoleParent;
    private Text RoleNameTxt;
    private Transform roleStarPro;
    private PayBtnCmpt roleUpgradeBtn; //升星
    private PayBtnCmpt roleOneUpgradeBtn; //一键升星

    private Transform roleEffectParent;
    private Transform roleStarEffect; //升星特效
    private Transform roleUpgradeEffectParent;        

    //出战宠物
    private Transform PetParent;

    private GameObject PetBtn;
    private Text PetNameTxt;
    private Transform PetEffectParent;

    private SuitSimpleData roleSuitData;
    private int roleStarLevel;
    private int roleStarSuitId;

    private Hashtable petData;
    private int petId;
    private int petItemId;

    private int weaponSuitId;
    /// <summary>
    /// Weapon item template id set by InitWeaponData and -1 until then; the weapon pay handlers use
    /// whatever value the last section check left here.
    /// </summary>
    public int curWeaponTID = -1;
    private Hashtable weaponInfo;

    /// <summary>
    /// Order in which CheckOther tries the sections: 0 is awakening, 1 weapon upgrade, 2 skills. An
    /// entry set to -1 is skipped on later passes.
    /// </summary>
    private int[] otherIndx = new int[3];
    /// <summary>
    /// Skill ids from the last CheckSkill, reused when the one-key skill payment completes.
    /// </summary>
    private int[] mSkillIds;
    private enum OtherType { None, WeaponAwake, WeaponUpgrade, Skill };

    private EffectItemControl effectItemControl = new EffectItemControl();

    /// <summary>
    /// Looks up every widget once by name; several results are dereferenced at once, so those named
    /// children must exist in the panel.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        //武器觉醒
        WeaponAwakeGroup = getPanelObject("WeaponAwakeGroup").gameObject;
        WeaponAwakeParent = getPanelObject("WeaponAwakeParent");
        WeaponName = getPanelObject<Text>("WeaponName");
        AwakeLvStar = getPanelObject("AwakeLvStar");
        OnekeyAwakeButton = getPanelObject<PayBtnCmpt>("OnekeyAwakeButton");
        //武器升阶
        WeaponUpgradeGroup = getPanelObject("WeaponUpgradeGroup").gameObject;
        WeaponUpgradeParent = getPanelObject("WeaponUpgradeParent");
        WeaponUpgradeName = getPanelObject<Text>("WeaponUpgradeName");
        onekeyWeaponUpgradeBtn = getPanelObject<PayBtnCmpt>("onekeyWeaponUpgradeBtn");
        WeaponUpgradeEffectParent = getPanelObject("WeaponUpgradeEffectParent");
        WeaponUpgradeMax = getPanelObject("WeaponUpgradeMax").gameObject;


        //技能
        SkillGroup = getPanelObject("SkillGroup").gameObject;
        OneKeySkillBtn = getPanelObject<PayBtnCmpt>("OneKeySkillBtn");
        Skill_NameTitle = getPanelObject<Text>("Skill_NameTitle");
        // Four icon slots that CheckSkill fills in order, one per skill id.
        skillIcon = new Image[] { getPanelObject<Image>("CopySkillList0"), getPanelObject<Image>("CopySkillList1"), getPanelObject<Image>("CopySkillList2"), getPanelObject<Image>("CopySkillList3") };

        //角色
        RoleParent = getPanelObject("RoleParent");
        RoleNameTxt = getPanelObject<Text>("RoleNameTxt");
        roleUpgradeBtn = getPanelObject("RoleUpgradeBtn").GetComponent<PayBtnCmpt>();
        roleOneUpgradeBtn = getPanelObject("RoleOneUpgradeBtn").GetComponent<PayBtnCmpt>();
        roleStarPro = getPanelObject("AwakeLvStar_0");

        roleEffectParent = getPanelObject("roleEffectParent");
        roleUpgradeEffectParent = getPanelObject("roleUpgradeEffectParent");
        //宠物
        PetParent = getPanelObject("PetParent");
        PetBtn = getPanelObject("PetBtn").gameObject;
        PetNameTxt = getPanelObject<Text>("PetNameTxt");
        PetEffectParent = getPanelObject("PetEffectParent");
    }

    public void Start()
    {
        if (sdGameLevel.instance.mainChar != null)
        {
            sdGameLevel.instance.mainChar.RefreshProp();
        }

    }

    #region Btn clicked
    public override void OnButtonClicked(Button btn)
    {

        // Dispatches on the clicked button's GameObject name, so renaming a button in the scene
        // stops its case from matching.
        switch (btn.name)
        {
            case "StartGame":

                // Destroys the role, pet and weapon models first so the next RefreshData does not
                // add copies next to the old ones.
                ClearUI();
                gameObject.SetActive(false);
                Singleton<sdUICharacter>.Instance.ShowLTLevelMapUI();
                break;
            case "BackBtn":
                ClearUI();
                gameObject.SetActive(false);
                Singleton<sdUICharacter>.Instance.ShowLTSelectRoleUI(false);
                break;
            case "PetBtn":
                OnPetClick();
                break;
            case "OnekeyAwakeButton":
                OnClickOneKeyWeaponAwake();
                break;
            case "onekeyWeaponUpgradeBtn":
                OnClickOneKeyWeaponUpgrade();
                break;
            case "OneKeySkillBtn":
                OnClickOneKeySkill();
                break;
            case "RoleUpgradeBtn":
                OnClickRoleStart();
                break;
            case "RoleOneUpgradeBtn":
                OnClickOneRoleStar();
                break;
            default:
                break;
        }
    }
    #endregion

    #region 清空
    private void ClearChild(Transform trans)
    {
        if (trans == null) return;
        // Walks from the last child back to the first.
        for (int i = trans.childCount - 1; i >= 0; i--)
        {
            Destroy(trans.GetChild(i).gameObject);
        }
    }

    private void ClearUI()
    {
        ClearPet();
        ClearRole();
        ClearWeapon();
    }
    #endregion

    #region 设置模块
    public void RefreshData()
    {
        // Order: role, then pet, then the extra section with a new random order.
        SetRoleData();
        SetPetData();
        SetOtherData(true);
    }

    private void SetOtherData(bool isRandom)
    {
        // In operator mode, or when the close-all flag is set, the weapon upgrade section is
        // forced and is shown even at max level.
        if (Singleton<ServerDataManager>.Instance.IsOperators || Singleton<ServerDataManager>.Instance.IsCloseAll())
        {
            CheckWeaponUpgradeNoMax();
            SetOtherActive(OtherType.WeaponUpgrade);
        }
        else
        {
            if (isRandom)
            {
                // Refills the section order; with isRandom false the previous order, including its
                // -1 marks, is reused.
                HowinInstanceEasy<HowinMathUtil>.Instance.RandomArrayInRange(0, 3, otherIndx);
            }
            OtherType ind = CheckOther();
            if (ind != OtherType.None)
            {
                SetOtherActive(ind);
            }
            else
            {
                // When no section applies, the weapon upgrade section is shown anyway; at max
                // level it shows its max marker instead of the pay button.
                CheckWeaponUpgradeNoMax();
                SetOtherActive(OtherType.WeaponUpgrade);
            }
        }
        
    }

    private OtherType CheckOther()
    {
        // Tries sections in otherIndx order and returns the first whose check passes; that check
        // has already filled the section's widgets.
        for (int i = 0; i < otherIndx.Length; i++)
        {
            int ind = otherIndx[i];
            if (ind < 0) continue;
            switch (ind)
            {
                case 0:
                    if (CheckWeaponAwake()) return OtherType.WeaponAwake;
                    break;
                case 1:
                    if (CheckWeaponUpgrade()) return OtherType.WeaponUpgrade;
                    break;
                case 2:
                    if (CheckSkill()) return OtherType.Skill;
                    break;
                default:
                    break;
            }
            // Only a failing entry is marked, so a passing one is tried first again on the next
            // non-random pass. Example: with {1,2,0} and an upgrade available, WeaponUpgrade is
            // returned and the array stays as it was.
            otherIndx[i] = -1;
        }
        return OtherType.None;
    }

    private void SetOtherActive(OtherType ind)
    {
        // Exactly one group is visible for a real section; None would hide all three.
        WeaponAwakeGroup.SetActive(ind == OtherType.WeaponAwake);
        WeaponUpgradeGroup.SetActive(ind == OtherType.WeaponUpgrade);
        SkillGroup.SetActive(ind == OtherType.Skill);
    }
    #endregion

    #region 设置角色相关

    private void RefreshCombat()
    {
    }

    private void SetRoleData()
    {
        HowinLog.Log("备战", Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex, sdGameLevel.instance.mainChar);
        int roleIndex = Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex;
        // Can be null when no suit is set; then suitID becomes -1 and the name falls back to
        // EmptyDressName.
        roleSuitData = Singleton<LTRoleSuitManager>.Instance.GetSuitData(roleIndex);

        roleStarSuitId = roleSuitData == null ? -1 : roleSuitData.suitID;
        // Clones the main character's avatar as the preview model under RoleParent, with its local
        // transform reset and its layer set to UI.
        GameObject go = Instantiate(sdGameLevel.instance.mainChar.avatarNode) as GameObject;
        go.transform.parent = RoleParent;
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        HowinMonoUtil.SetLayer(go, LayerMask.NameToLayer("UI"));

        RoleNameTxt.text = roleSuitData == null ?
                 LanguageManager.GetString("EmptyDressName") : roleSuitData.suitName;

        Animation anim = go.GetComponent<Animation>();
        if (anim != null)
        {
            string clip_Idle = GetRoleIdleName();
            // Queues the idle clip only when the Animation component actually holds a clip of that
            // name.
            AnimationState animationState = anim[clip_Idle];
            if (animationState != null)
            {
                anim.PlayQueued(clip_Idle);
            }
        }
        int lv = sdConfDataMgr.Instance().GetRoleStarLevel(roleStarSuitId);
        // Keeps the star effect so later upgrades can light more of its children.
        roleStarEffect = SetPetModelEffectState(roleEffectParent, lv);
        SetRoleStar(roleStarSuitId);

    }
    string GetRoleIdleName()
    {
        // A missing suit, suit Index 0 or an empty idle name all fall back to warrior_idle_01.
        if (roleSuitData == null || roleSuitData.Index == 0)
        {
            return "warrior_idle_01";
        }

        string idelName = roleSuitData.IdelAniName;
        if (string.IsNullOrEmpty(idelName))
        {
            idelName = "warrior_idle_01";
        }
        return idelName;
    }

    private void ClearRole()
    {
        ClearChild(RoleParent);
        ClearChild(roleEffectParent);
    }

    private void SetRoleStar(int suitId)
    {
        roleStarSuitId = suitId;
        roleStarLevel = sdConfDataMgr.Instance().GetRoleStarLevel(roleStarSuitId);

        // Lights the first roleStarLevel of five star children (level 3 lights children 0–2), so
        // roleStarPro needs at least five children.
        for (int i = 0; i < 5; i++)
        {
            roleStarPro.GetChild(i).gameObject.SetActive(i < roleStarLevel);
        }

        // At 5 stars both buttons hide. Otherwise the single button is priced for the next level
        // under pay id 5006 and the one-key button for the full upgrade.
        if (roleStarLevel == 5)
        {
            roleUpgradeBtn.gameObject.SetActive(false);
            roleOneUpgradeBtn.gameObject.SetActive(false);
        }
        else
        {
            LPayItem item = LPaymentConfigManager.GetPayConfigItem(5006,roleStarLevel + 1);
            roleUpgradeBtn.RefreshBtn(item);
            LPayItem rItem = LPaymentConfigManager.GetPayConfigItem(5006,1,DealPayReason.OneKeyUpgrade);
            roleOneUpgradeBtn.RefreshBtn(rItem);
        }
    }

    private void OnClickRoleStart()
    {

        // Pays for level roleStarLevel + 1; the level changes only in the callback on
        // payCompleted, and any other result leaves everything as it was.
        LPayLogicExten.dealUpgrade(null, 5006, roleStarLevel + 1, (result, arg1, arg2) =>
        {
            if (result.code == PayResultCode.payCompleted)
            {
                // The stored level is raised first so that SetRoleStar and the effect read the new
                // value.
                sdConfDataMgr.Instance().AddRoleStarLevel(roleStarSuitId);
                SetRoleStar(roleStarSuitId);
                SetPetModelEffectActive(roleStarEffect, roleStarLevel);
                Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("StarTipAdd"));
                RefreshCombat();
                effectItemControl.Show("Effect/UI/RoleUpgrade", roleUpgradeEffectParent);
            }
        });
    }
    
    private void OnClickOneRoleStar()
    {

        LPayLogicExten.dealQuickUpgrade(null, 5006, 1, (result, arg1, arg2) =>
        {
            if (result.code == PayResultCode.payCompleted)
            {        
                // Jumps straight to 5 stars, and SetRoleStar then hides both buttons.
                sdConfDataMgr.Instance().SetRoleStarLevel(roleStarSuitId, 5);               
                SetRoleStar(roleStarSuitId);
                SetPetModelEffectActive(roleStarEffect, roleStarLevel);
                Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("StarTipFull"));
                RefreshCombat();
                effectItemControl.Show("Effect/UI/RoleUpgrade", roleUpgradeEffectParent);
            }
        });
    }

    #endregion

    #region 设置宠物相关

    private void SetPetData()
    {
        // A positive id is a pet to offer, and only then is the buy button shown. A negative id
        // falls back to the active pet for display. Zero keeps the button hidden with no fallback.
        petId = Singleton<LTPushManager>.Instance.RandomPushPet();
        PetBtn.SetActive(petId > 0);
        if (petId < 0)
        {
            petId = sdNewPetMgr.Instance.ActivePetId;
        }
        Hashtable petTable = sdConfDataMgr.Instance().GetPetTemplateTable();
        petData = (Hashtable)petTable[petId.ToString()];

        // An id with no template leaves the name, model and effect untouched.
        if (petData == null) return;

        petItemId = PayIDCustom.PetIDToTID(petId);

        PetNameTxt.text = petData["Name"].ToString();

        string modelName = petData["Res"].ToString() + "_UI";

        ResLoadParams param = new ResLoadParams();

        // The model is placed by PetLoadInstantiate when the load finishes.
        Singleton<ResourceMgr>.Instance.LoadPet(modelName, PetLoadInstantiate, param);

        bool hasPet = sdNewPetMgr.Instance.hasPet(petId.ToString());
        // An owned pet shows the effect at its skill level and stores that level as
        // CarryPetSkillLevel; any other pet shows level 1.
        if (hasPet)
        {
            SClientPetInfo petInfo = sdNewPetMgr.Instance.GetPetInfoByTemplateID(petId);
            int level = petInfo.m_PetZXCSkillLevel;

            sdNewPetMgr.Instance.CarryPetSkillLevel = level;
            SetPetModelEffectState(PetEffectParent, level);
        }
        else
        {
            SetPetModelEffectState(PetEffectParent, 1);
        }
        
    }

    /// <summary>
    /// Shared by role and pet: instantiates the buff effect at the local origin of parentTrans on
    /// the UI layer and lights the first level children. The returned transform lets callers
    /// relight it later.
    /// </summary>
    private Transform SetPetModelEffectState(Transform parentTrans, int level)
    {        
        string effectPath = "Effect/MainChar/Buff/TX_nuqi_004";
        GameObject em = Singleton<ResourceMgr>.Instance.LoadEffect(effectPath);
        GameObject go_em = Instantiate(em) as GameObject;
        HowinMonoUtil.SetLayer(go_em, LayerMask.NameToLayer("UI"));
        Transform go_t = go_em.transform;
        go_t.SetParent(parentTrans);
        go_t.localPosition = Vector3.zero;
        go_t.localRotation = Quaternion.identity;
        go_t.localScale = Vector3.one;
        SetPetModelEffectActive(go_t, level);
        return go_t;
    }

    private void SetPetModelEffectActive(Transform effectTrans, int level)
    {
        // Child i is active when i < level, so level 0 hides all children and a level above the
        // child count lights all of them.
        for (int i = 0; i < effectTrans.childCount; i++)
        {
            effectTrans.GetChild(i).gameObject.SetActive(i < level);
        }
    }

    public void PetLoadInstantiate(ResLoadParams param, GameObject obj)
    {
        // A failed load places nothing.
        if (obj == null) return;
        GameObject go = Instantiate(obj) as GameObject;
        go.name = "PetPropModel_" + petId;
        go.transform.parent = PetParent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        HowinMonoUtil.SetLayer(go, LayerMask.NameToLayer("UI"));
        go.SetActive(true);
        sdConfDataMgr.Instance().OnModelPlayIdleAnm(go);
    }

    private void OnPetClick()
    {
        // If the pet is already owned, the button simply hides. Otherwise the push dialog opens,
        // and its confirm callback shows the pet display.
        bool hasPet = sdNewPetMgr.Instance.hasPet(petId.ToString());
        if (hasPet)
        {
            PetBtn.SetActive(false);
            return;
        }
        ItemPushData item = new ItemPushData();
        item.mType = DisplayItemType.PET;
        item.mUserData = petId;
        item.confirmCallback = PetBuySuccess;
        Singleton<sdUICharacter>.Instance.ShowLTSingleItemPushUI(item);
    }

    private void PetBuySuccess()
    {
        DisPlayItemData disPlayData = new DisPlayItemData();
        disPlayData.mType = DisplayItemType.PET;
        disPlayData.mPetTemplateID = petId;

        Singleton<sdUICharacter>.Instance.ShowLTItemDisplayUI(disPlayData);
    }

    private void ClearPet()
    {
        ClearChild(PetParent);
        ClearChild(PetEffectParent);
    }

    #endregion

    #region 武器相关

    private void InitWeaponData()
    {
        // Resolves the current weapon slot to its item template id and that item's config row;
        // every weapon section check calls this first.
        weaponSuitId = Singleton<WeaponTemplateManager>.Instance.CurWeaponIndex;

        curWeaponTID = Singleton<WeaponTemplateManager>.Instance.GetWeaponItemTempIdByIndex(weaponSuitId);

        HowinLog.Log("武器", weaponSuitId, curWeaponTID);
        weaponInfo = sdConfDataMgr.Instance().GetItemById(curWeaponTID.ToString());
    }
    private void LoadWeaponModel(Transform parentTr)
    {
        string modelName = weaponInfo["Filename"].ToString();
        string effectPath = weaponInfo["EffectPathWeaponUI"].ToString();

        ResLoadParams param = new ResLoadParams();
        // Carries the parent and effect path in the load params so the callback knows where to put
        // the model and which effect to add.
        param.info = modelName;
        param.userdata0 = parentTr;
        param.userdata1 = effectPath;
        Singleton<ResourceMgr>.Instance.LoadModel(modelName, OnLoadWeaponModel, param);
    }


    public void OnLoadWeaponModel(ResLoadParams param, GameObject obj)
    {
        if (obj == null) return;
        GameObject go = Instantiate(obj) as GameObject;
        HowinMonoUtil.SetLayer(go, LayerMask.NameToLayer("UI"));
        Transform goT = go.transform;
        goT.SetParent((Transform)param.userdata0);
        goT.localPosition = Vector3.zero;
        goT.localScale = Vector3.one;
        goT.localRotation = Quaternion.identity;

        GameObject em = Singleton<ResourceMgr>.Instance.LoadEffect(param.userdata1.ToString());
        GameObject go_em = Instantiate(em) as GameObject;
        // The effect is attached to the model's first child, so every weapon model needs at least
        // one child.
        go_em.transform.SetParent(goT.GetChild(0));
        go_em.transform.localPosition = Vector3.zero;
        go_em.transform.localScale = Vector3.one;
        go_em.transform.localEulerAngles = Vector3.zero;
        UIDepth uiDepth = go_em.AddComponent<UIDepth>();
        uiDepth.isUI = false;
        // Sort order 21 on a non-UI renderer; UIDepth is used on the effect only.
        uiDepth.order = 21;
        HowinMonoUtil.SetLayer(go_em, LayerMask.NameToLayer("UI"));             
    }

    private void ClearWeapon()
    {
        // Effects under the weapon models are destroyed along with the models.
        ClearChild(WeaponAwakeParent);
        ClearChild(WeaponUpgradeParent);
    }

    #region 觉醒

    /// <summary>
    /// Also sets up the awakening section: it returns false only when the weapon has no formula,
    /// and otherwise fills the name, stars, price and model and returns true.
    /// </summary>
    private bool CheckWeaponAwake()
    {
        InitWeaponData();



        Hashtable table = sdConfDataMgr.Instance().GetFormula(curWeaponTID.ToString());
        if (table == null) return false;
        // AwakeLv has to be stored as a numeric string, because int.Parse throws on null or
        // non-numeric text.
        int awakeLv = int.Parse(table["AwakeLv"] as string);

        WeaponName.text = weaponInfo["ShowName"].ToString();
        for (int i = 0; i < 5; i++)
        {
            AwakeLvStar.GetChild(i).gameObject.SetActive(i < awakeLv);
        }
        LPayItem item = LPaymentConfigManager.GetPayConfigItem(PayIDCustom.WeaponTIDtoItemID(curWeaponTID),1,DealPayReason.OneKeyUpgrade);
        OnekeyAwakeButton.RefreshBtn(item);
        LoadWeaponModel(WeaponAwakeParent);
        return true;
    }

    private void OnClickOneKeyWeaponAwake()
    {
        LPayLogicExten.dealQuickUpgrade(null, PayIDCustom.WeaponTIDtoItemID(curWeaponTID), 1, (r, arg1, arg2) =>
        {
            if (r.code == PayResultCode.payCompleted)
            {
                OnekeyWeaponAwake();
            }
        });
    }

    public void OnekeyWeaponAwake()
    {
        Hashtable wf = sdConfDataMgr.Instance().GetItemById(curWeaponTID.ToString());
        int attrTid = int.Parse(wf["AtkDmgMax"].ToString());
        // Follows the merge chain to its last product. If cur→A→B and B has no product (0), the
        // weapon merges straight into B. If curWeaponTID itself has no product, originalTid stays
        // 0.
        int productTid = Singleton<LTRoleAttrMgr>.Instance.GetMergeProductItemId(curWeaponTID);
        int originalTid = productTid;
        while (productTid != 0)
        {
            originalTid = productTid;
            productTid = Singleton<LTRoleAttrMgr>.Instance.GetMergeProductItemId(productTid);
        }
        sdItemMsg.MergeEquipMent(curWeaponTID, originalTid, null, EquipAdvanced.Normal);


        ulong uid = Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(originalTid);
        // MaxValue means no item with that id was found, so nothing is equipped.
        if( uid != ulong.MaxValue ){
			sdItemMsg.notifyEquipItem(uid.ToString(), 1);
		}
		
		Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("AwakeTipFull"));

        ClearWeapon();
        // Re-evaluates with the kept order; the awakening entry is tried first again and stays
        // while a formula still exists.
        SetOtherData(false);
    }


    /// <summary>
    /// Runs from the component's context menu in the Unity inspector to clear the weapon models and
    /// roll a new section order.
    /// </summary>
    [ContextMenu("TestSetOther")]
    private void TestSetOther()
    {
        ClearWeapon();
        SetOtherData(true);

    }
    #endregion

    #region 升阶
    private bool CheckWeaponUpgrade()
    {
        InitWeaponData();
        // Returns false at max shared level so CheckOther can move on to another section.
        bool isMaxLv = WeaponSharedLvEquipManager.isMaxLv();
        if (isMaxLv) return false;
        CheckWeaponUpgradeData();
        return true;
    }

    private bool CheckWeaponUpgradeNoMax()
    {
        InitWeaponData();
        CheckWeaponUpgradeData();
        return true;
    }

    private void CheckWeaponUpgradeData()
    {
        // Maps the weapon id to the first id in its block of 100: 1011005 / 100 = 10110, ×100 + 1
        // = 1011001. That item's ShowName plus the shared level form the title.
        int basicTid = Mathf.FloorToInt(curWeaponTID / 100) * 100 + 1;
        Hashtable basicWeaponInfo = sdConfDataMgr.Instance().GetItemById(basicTid.ToString());
        WeaponUpgradeName.text = basicWeaponInfo["ShowName"].ToString() +
                                  WeaponSharedLvEquipManager.curUpgradeLv +
                                  LanguageManager.GetString("WeaponLevel");
        bool isMaxLv = WeaponSharedLvEquipManager.isMaxLv();
        // At max level the pay button is hidden and the max marker is shown instead.
        onekeyWeaponUpgradeBtn.gameObject.SetActive(!isMaxLv);
        WeaponUpgradeMax.SetActive(isMaxLv);
        if (!isMaxLv)
        {
            // Pay id 5005 is priced by the next shared level.
            LPayItem item = LPaymentConfigManager.GetPayConfigItem(5005, WeaponSharedLvEquipManager.curUpgradeLv + 1);
            onekeyWeaponUpgradeBtn.RefreshBtn(item);
        }
        LoadWeaponModel(WeaponUpgradeParent);
    }

    private void OnClickOneKeyWeaponUpgrade()
    {
        // Pays for the next shared level; the upgrade runs only on payCompleted.
        LPayLogicExten.dealUpgrade(null, 5005, WeaponSharedLvEquipManager.curUpgradeLv + 1, (result, arg1, arg2) =>
        {
            if (result.code == PayResultCode.payCompleted)
            {
                OnekeyUpgradeWeapon();           

            }
        });
    }

    private void OnekeyUpgradeWeapon()
    {
        // The effect plays before the level rises; the section is then rebuilt from the new level.
        effectItemControl.Show("Effect/UI/RoleUpgrade", WeaponUpgradeEffectParent);
        WeaponSharedLvEquipManager.UpgradeSharedLv();
        Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("WeaponUpgradeTip"));
        ClearWeapon();
        SetOtherData(false);
    }
    #endregion


    #endregion

    #region 技能相关

    private bool CheckSkill()
    {
        int roleIndex = Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex;
        // With suit index 0 or less, skills come from weapon 1011001; a negative relevantWeaponID
        // turns off the section.
        int suitWpid = roleIndex > 0 ? Singleton<LTRoleSuitManager>.Instance.GetSuitData(roleIndex).relevantWeaponID : 1011001;
        if (suitWpid < 0) return false;
        mSkillIds = Singleton<sdGameSkillMgr>.Instance.getSkillUIOrder_WithWeaponItemTID(suitWpid);
        // The section applies if any skill is below max; an empty skill list counts as all max.
        bool isMax = true;
        for (int i = 0; i < mSkillIds.Length; i++)
        {
            int skillId = mSkillIds[i];
            if (!Singleton<sdGameSkillMgr>.Instance.IsMaxSkillLevel(skillId))
            {
                isMax = false;                
            }

        }
        if (isMax) return false;
        Skill_NameTitle.text = Singleton<LTRoleSuitManager>.Instance.getSuitNameBySuitIndex(roleIndex) + LanguageManager.GetString("SkillText");

        for (int i = 0; i < mSkillIds.Length; i++)
        {
            int skillId = mSkillIds[i];            
            Hashtable skillData = sdConfDataMgr.Instance().GetSkill(skillId.ToString());
            UIManagerExten.SetSpriteByName(skillIcon[i],skillData["icon"].ToString());
        }
        // The same pay item (quick skill type 1, value 10) is the one OnClickOneKeySkill pays
        // through.
        LPayItem item = LPaymentConfigManager.GetPayConfigItem(PayIDCustom.QuickSkillTypeToTID(1), 10, DealPayReason.OneKeyUpgrade);
        OneKeySkillBtn.RefreshBtn(item);
        return true;
    }

    private void OnClickOneKeySkill()
    {
        LPayLogicExten.dealQuickUpgrade(null, PayIDCustom.QuickSkillTypeToTID(1), 10, (result, arg1, arg2) =>
        {
            if (result.code == PayResultCode.payCompleted)
            {
                // Upgrades each skill that is not at max by one step, then copies its new level
                // into the saved LItem with count 1.
                for (int i = 0; i < mSkillIds.Length; i++)
                {
                    int skillId = mSkillIds[i];
                    if (Singleton<sdGameSkillMgr>.Instance.IsMaxSkillLevel(skillId))
                        continue;
                    Singleton<sdGameSkillMgr>.Instance.UpgradeRoleSkill(skillId, true);
                    LItem skillItem = LItemManager.Instance.GetItem(skillId);
                    skillItem.Count = 1;                     
                    skillItem.Level = Singleton<sdGameSkillMgr>.Instance.GetSkillLevel(skillId);                                   
                    skillItem.Save();
                    ClearWeapon();
                    SetOtherData(false);
                }
            }
        });
    }
    #endregion
}
