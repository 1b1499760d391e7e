/*
 * Shows the details of one level before the player enters it: the title, the remaining quick-end
 * count, the sweep-ticket count, the star targets, up to four drop items, and either a monster
 * preview or a randomly chosen role-suit or pet offer. RefreshInf must run first. It finds the
 * matching sdLevelInfo entry, caches it in levelItem and the level fields, and ends with
 * RefreshModel. RefreshModel picks between LoadMonster and a push offer and records pushType for
 * the shared buy button. OnButtonClicked routes clicks to the challenge, sweep and buy handlers.
 * The challenge handler sets isStartLoad, so the next Update loads the level's scene once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTLevelTargetUI : RPGPanelBase<LTLevelTargetUI>
{
    /// <summary>
    /// Set by RefreshInf and read by the sweep handlers, the challenge handler and the scene lookup
    /// in Update.
    /// </summary>
    private int m_LevelID;
    /// <summary>
    /// Holds the level's "Energy" value; OnGoChallengeBtnClick subtracts it from the stored EP.
    /// </summary>
    private int m_LevelSprite;
    private string m_strLevelName;
    private string m_strLevelLoadingTex;
    /// <summary>
    /// Shown in the title and handed to NewLevelManger when the challenge starts.
    /// </summary>
    private int m_LevelIndex;
    private int m_iLevelTimes;
    private int m_iLevelTimesLeft;

    /// <summary>
    /// Drop item IDs for the reward slots, filled from index 0 upward in RefreshInf.
    /// </summary>
    private string[] m_strDropItem = new string[4];
    private bool[] m_bHasAtlas = new bool[4];
    public GameObject targetBlock;
    public GameObject quickEndBlock;
    //boss替代 显示boss的名称 属性 怪物数量 一个病娇的功能
    private Text BossDes;

    private Text mTitleText;
    private Text mLevelLeftTimes;
    private Text mSweepPaper;
    private GameObject monsterGroup;
    private GameObject pushGroup;
    private Transform monsterParent;
    private Transform roleParent;
    private Transform petParent;

    private PayBtnCmpt buyRoleSuit;
    private Text RoleNameTxt;
    private GameObject[] Stars = new GameObject[3];
    private GameObject[] RewardItems = new GameObject[4];
    /// <summary>
    /// Copied from levelItem.StarList; an entry of 1 marks that star's check as shown in
    /// RefreshTargetText.
    /// </summary>
    private int[] getStarList;
    /// <summary>
    /// Four LTShowItemInfo slots taken from RItem1..RItem4 in Awake, in that order.
    /// </summary>
    private List<LTShowItemInfo> RewardItemList = new List<LTShowItemInfo>();

    /// <summary>
    /// Records what the push group is offering, so OnButtonClicked can send BuyRoleSuitBtn to the
    /// suit or pet purchase.
    /// </summary>
    private enum PushType
    {
        NONE,
        ROLE,
        PET,
    }

    private PushType pushType;

    /// <summary>
    /// Together with isStartLoad, this lets Update load the scene only once after a challenge
    /// starts; RefreshInf resets both.
    /// </summary>
    private bool onceTrigger = true;
    private bool isStartLoad = false;

    /// <summary>
    /// Optional object from the caller of RefreshInf, hidden when BackBtn is pressed.
    /// </summary>
    GameObject mHighLight;
    /// <summary>
    /// The level entry found by RefreshInf; LoadMonster reads its properties, so RefreshInf must
    /// have run first.
    /// </summary>
    LevelItem levelItem;
    /// <summary>
    /// suitData is set by CheckPushRole, and petId, petData and petItemId by CheckPushPet; the buy
    /// handlers read whichever offer was set last.
    /// </summary>
    SuitSimpleData suitData;
    int petId;
    Hashtable petData;
    int petItemId;

    /// <summary>
    /// Caches the panel's child objects by name; RewardItemList is cleared before filling, so it
    /// holds exactly the four slots.
    /// </summary>
    public void Awake()
    {
        base.Awake();
        this.mTitleText = this.getPanelObject("Title").GetComponent<Text>();

        // 左侧模块
        this.monsterParent = this.getPanelObject("MonsterParent");
        this.roleParent = this.getPanelObject("RoleParent");
        this.petParent = this.getPanelObject("PetParent");

        // Looks up result_Star1, result_Star2 and result_Star3 for the three star rows.
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i] = this.getPanelObject("result_Star" + (i + 1)).gameObject;
        }

        this.mLevelLeftTimes = this.getPanelObject<Text>("LeftCount");

        this.mSweepPaper = this.getPanelObject<Text>("sandangjuanCount");
        this.BossDes = this.getPanelObject<Text>("MosterDes");

        targetBlock = getPanelObject("TargetBlock").gameObject;
        quickEndBlock = getPanelObject("QuickEndBlock").gameObject;
        monsterGroup = getPanelObject("MonsterGroup").gameObject;
        pushGroup = getPanelObject("PushGroup").gameObject;
        GameObject buyRoleSuitBtn = getPanelObject("BuyRoleSuitBtn").gameObject;
        buyRoleSuit = buyRoleSuitBtn.GetComponent<PayBtnCmpt>();
        RoleNameTxt = this.getPanelObject<Text>("RoleName");
        RewardItemList.Clear();
        for (int i = 0; i < 4; i++)
        {
            RewardItemList.Add(getPanelObject("RItem" + (i + 1)).GetComponent<LTShowItemInfo>());
        }
    }

    public void OnEnable()
    {
        base.OnEnable();
        // Refreshes the ticket label when the VIP manager reports a granted reward; OnDisable
        // removes the handler.
        LTVipManager.Instance.getRewardCallback += RefreshSaodangjuan;
    }
    public void OnDisable()
    {
        base.OnDisable();
        // Checks for a null manager before unsubscribing, so disabling the panel does not throw
        // when the manager is gone.
        if (LTVipManager.Instance != null)
        {
            LTVipManager.Instance.getRewardCallback -= RefreshSaodangjuan;
        }
    }

    public void Update()
    {

        // onceTrigger is cleared before the scene load, so the load runs on one frame only; if no
        // entry matches m_LevelID, LoadLevel gets the empty name.
        if (onceTrigger && isStartLoad)
        {
            onceTrigger = false;

            // 读取对应的场景
            string strSceneName = string.Empty;
            for (int i = 0; i < sdLevelInfo.levelInfos.Length; i++)
            {
                if (sdLevelInfo.levelInfos[i].levelID == this.m_LevelID)
                {
                    strSceneName = (string)sdLevelInfo.levelInfos[i].levelProp["Scene"];
                    break;
                }
            }
            Singleton<ResourceMgr>.Instance.LoadLevel(strSceneName);

        }
    }

    /// <summary>
    /// Fills the panel for pLevelID; pLeveIndex is only used for the title and the challenge, and
    /// highgo is the object hidden on Back.
    /// </summary>
    public void RefreshInf(int pLevelID, int pLeveIndex = 0, GameObject highgo = null)
    {
        // Resetting both load flags lets a later challenge trigger a new scene load.
        this.isStartLoad = false;
        this.mHighLight = highgo;
        this.onceTrigger = true;
        this.m_LevelIndex = pLeveIndex;

        this.m_LevelID = pLevelID;

        // 读取对应的关卡数据
        for (int i = 0; i < sdLevelInfo.levelInfos.Length; i++)
        {
            this.levelItem = sdLevelInfo.levelInfos[i];
            if (levelItem.levelID == pLevelID)
            {
                // These casts unbox the property values, so "Energy" and "DailyTimes" must be
                // stored as int or the cast throws.
                this.m_LevelSprite = (int)levelItem.levelProp["Energy"];

                this.m_strLevelName = levelItem.levelProp["ShowName"].ToString();
                this.m_strLevelLoadingTex = levelItem.levelProp["LoadingTex"].ToString();

                this.m_iLevelTimes = (int)levelItem.levelProp["DailyTimes"];
                // Remaining daily entries, e.g. DailyTimes 5 with usedTimes 2 gives 3.
                this.m_iLevelTimesLeft = m_iLevelTimes - levelItem.usedTimes;
                SetLevelLeftTimes(pLevelID);
                this.getStarList = levelItem.StarList;

                // sweepCount keeps the true ticket count and only the label is clamped; 150
                // tickets show "99" while sweepCount stays 150.
                int saodangjuan = Singleton<sdGameItemMgr>.Instance.GetItemCount(299);
                sweepCount = saodangjuan;
                if (saodangjuan > 99)
                {
                    saodangjuan = 99;
                }
                this.mSweepPaper.text = saodangjuan.ToString();

                // Must come after getStarList is assigned above, because RefreshTargetText reads
                // it.
                RefreshTargetText(pLevelID);

                this.mTitleText.text = string.Format(LanguageManager.GetString("LevelTitle"), pLeveIndex);
                // A crystal value of 3 swaps the target block for the quick-end block and starts
                // the rookie guide if a guide trigger exists among the children.
                bool bCrystal = levelItem.crystal == 3;
                if (bCrystal)
                {
                    this.targetBlock.SetActive(false);
                    this.quickEndBlock.SetActive(true);
                    LTGuideTrigger mLTGuideTrigger = GetComponentInChildren<LTGuideTrigger>();
                    if (mLTGuideTrigger != null)
                        Singleton<LTRookieGuideManager>.Instance.ShowGuideByManualControl(mLTGuideTrigger);
                }
                else
                {
                    this.targetBlock.SetActive(true);
                    this.quickEndBlock.SetActive(false);
                }

                // The "Drop" property is a ';'-separated list of item IDs.
                string[] itemArray = ((string)levelItem.levelProp["Drop"]).Split(';');

                int iarray = 0;

                int beginNum = 0;
                int endNum = 0;
                // Up to four entries are all used. A longer list is read as blocks of four chosen
                // by the main character's base job: MAGE takes entries 4..7. PRIEST, BULLER and
                // other jobs leave both bounds at 0, so no item is shown.
                if (itemArray.Length <= 4)
                {
                    endNum = itemArray.Length;
                }
                else
                {
                    switch (sdGameLevel.instance.mainChar.BaseJob)
                    {
                        case RoleJob.WARRIOR:
                            beginNum = 0;
                            endNum = 4;
                            break;
                        case RoleJob.MAGE:
                            beginNum = 4;
                            endNum = 8;
                            break;
                        case RoleJob.ASSASSIN:
                            beginNum = 8;
                            endNum = 12;
                            break;
                        case RoleJob.ARCHER:
                            beginNum = 12;
                            endNum = 16;
                            break;
                        case RoleJob.PRIEST:
                            break;
                        case RoleJob.BULLER:
                            break;
                        default:
                            break;
                    }
                    // The clamp keeps the loop inside the array; with 10 entries an ARCHER gets
                    // 12..10, so the loop does not run and every slot is hidden.
                    if (endNum > itemArray.Length) endNum = itemArray.Length;
                }
                // Stops at the first "0" or empty entry, so trailing padding leaves slots empty;
                // int.Parse throws on an entry that is not numeric.
                for (int j = beginNum; j < endNum; j++)
                {
                    if (itemArray[j] == "0" || itemArray[j] == string.Empty)
                    {
                        break;
                    }
                    this.m_strDropItem[iarray] = itemArray[j];
                    Hashtable itemData = sdConfDataMgr.Instance().GetItemById(m_strDropItem[iarray]);
                    RewardItemList[iarray].gameObject.SetActive(true);


                    int iItemID = int.Parse(m_strDropItem[iarray]);
                    RewardItemList[iarray].RefreshItem(iItemID);

                    iarray++;


                }
                //没有数量==0 excel中其余的位置用；补充的部分；
                for (int k = iarray; k < 4; k++)
                {
                    RewardItemList[k].gameObject.SetActive(false);
                }

                // Runs after levelItem is set, because the monster path in RefreshModel reads it.
                RefreshModel();

                break;
            }
        }
    }

    /// <summary>
    /// Clears the old models first. The operator and close-all flags force the monster view.
    /// Otherwise a push is tried only while LTLevelMapUI is active: Random.Range(0,100) below 60
    /// tries the role before the pet, and anything else tries the pet before the role. If neither
    /// offer succeeds, the monster is shown.
    /// </summary>
    public void RefreshModel()
    {
        DestroyPetModel();
        if (ServerDataManager.Instance.IsOperators || ServerDataManager.Instance.IsCloseAll())
        {
            LoadMonster();
            return;
        }
        if (RPGPanelBase<LTLevelMapUI>.instance != null && RPGPanelBase<LTLevelMapUI>.instance.gameObject.activeInHierarchy)
        {
            bool first = UnityEngine.Random.Range(0, 100) < 60;
            if (first && CheckPushRole())
            {
                pushType = PushType.ROLE;
                return;
            }
            if (CheckPushPet())
            {
                pushType = PushType.PET;
                return;
            }
            if (!first && CheckPushRole())
            {
                pushType = PushType.ROLE;
                return;
            }
        }
        LoadMonster();
    }
    /// <summary>
    /// A suit ID of 0 or below means there is nothing to offer. A found suit is put on the main
    /// character, whose avatarNode is then cloned for the preview.
    /// </summary>
    bool CheckPushRole()
    {
        int suitid = LTPushManager.Instance.RandomPushSuit();
        if (suitid <= 0)
        {
            return false;
        }
        suitData = LTRoleSuitManager.Instance.GetSuitDataBySuitID(suitid);

        monsterGroup.SetActive(false);
        pushGroup.SetActive(true);
        sdGameLevel.instance.mainChar.SetDressBySid(suitid.ToString(), true);


        int suitItemId = PayIDCustom.SuitIDToTID(suitid);
        // This item ID gets no price and a fixed label; OnBuyRoleSuitBtnClick sends the same ID to
        // the VIP panel instead of a purchase.
        if (suitItemId == 2004)
        {
            PayBtnCmpt payCmp = buyRoleSuit;
            payCmp.HideAllPrice();
            payCmp.payDes.text = "VIP赠送";
        }
        else
        {
            LPayItem item = LPaymentConfigManager.GetPayConfigItem(suitItemId);
            buyRoleSuit.RefreshBtn(item);
        }
        SetRoleModel(suitData.Index, sdGameLevel.instance.mainChar.avatarNode);
        return true;
    }
    /// <summary>
    /// Clones go under roleParent at scale 100 on the UI layer. The name label comes from the suit
    /// data, or from "EmptyDressName" when the index has none.
    /// </summary>
    public void SetRoleModel(int suitInd, GameObject go)
    {
        GameObject model = Instantiate(go) as GameObject;
        model.transform.parent = roleParent;
        model.transform.localScale = Vector3.one * 100;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;

        HowinMonoUtil.SetLayer(model, LayerMask.NameToLayer("UI"));

        //role name
        SuitSimpleData data = LTRoleSuitManager.Instance.GetSuitData(suitInd);
        if (data != null)
            RoleNameTxt.text = data.suitName;
        else
            RoleNameTxt.text = LanguageManager.GetString("EmptyDressName");

        //换装之后播放动画
        Animation anim = model.GetComponent<Animation>();
        // The idle clip is queued only when the model has an Animation component that contains
        // that clip.
        if (anim != null)
        {
            string clipName = GetRoleIdleName(suitInd);
            AnimationState state = anim[clipName];
            if (state != null)
            {
                anim.PlayQueued(clipName);
            }
        }
    }
    /// <summary>
    /// Suit index 0 uses the default idle clip; any other index needs GetSuitData to return an
    /// entry, and an empty IdelAniName falls back to the default.
    /// </summary>
    string GetRoleIdleName(int suitInd)
    {
        if (suitInd == 0)
        {
            return "warrior_idle_01";
        }
        else
        {
            string name = LTRoleSuitManager.Instance.GetSuitData(suitInd).IdelAniName;
            if (string.IsNullOrEmpty(name))
            {
                name = "warrior_idle_01";
            }
            return name;
        }
    }

    /// <summary>
    /// Acts on the suitData picked by the last CheckPushRole. On success it grants the suit
    /// offline, and also the linked weapon when relevantWeaponID is not -1 and not yet owned. It
    /// then shows the item display and rerolls the offer through RefreshModel.
    /// </summary>
    public void OnBuyRoleSuitBtnClick()
    {
        int suitItemId = PayIDCustom.SuitIDToTID(suitData.suitID);
        if (suitItemId == 2004)
        {
            Singleton<sdUICharacter>.Instance.ShowLTVipUI(null);
            return;
        }
        LPayItem item = LPaymentConfigManager.GetPayConfigItem(suitItemId);
        LPayLogicExten.dealBuy(null, suitItemId, 1, true, (payResult, payShopItemID, count) =>
          {
              if (payResult.code == PayResultCode.SUCCESS)
              {
                  sdItemMsg.msg_SCID_ROLE_DRESS_SUITENTER_NTF_Offline(suitData.suitID);
                  if (suitData.relevantWeaponID != -1 && !WeaponTemplateManager.Instance.IsGetWeaponByTid(suitData.relevantWeaponID))
                  {
                      sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, suitData.relevantWeaponID, 1);
                  }
                  LTRoleSuitManager.Instance.OnBuySuitCallBack();
                  DisPlayItemData dataitem = new DisPlayItemData();
                  dataitem.mPetTemplateID = suitData.Index;
                  dataitem.mType = DisplayItemType.RoleSuit;
                  Singleton<sdUICharacter>.Instance.ShowLTItemDisplayUI(dataitem);
                  RefreshModel();
              }
          });
    }



    /// <summary>
    /// Unlike suits, a pet ID of 0 is accepted and only negative IDs mean no offer. A template
    /// missing from the table returns false before any group is toggled. The model resource is the
    /// template's "Res" plus "_UI" and is delivered to PetLoadInstantiate.
    /// </summary>
    bool CheckPushPet()
    {
        petId = LTPushManager.Instance.RandomPushPet();
        if (petId < 0)
        {
            return false;
        }
        Hashtable allPet = sdConfDataMgr.Instance().GetPetTemplateTable();
        petData = allPet[petId.ToString()] as Hashtable;
        if (petData == null)
            return false;

        monsterGroup.SetActive(false);
        pushGroup.SetActive(true);
        petItemId = PayIDCustom.PetIDToTID(petId);
        LPayItem item = LPaymentConfigManager.GetPayConfigItem(petItemId);
        buyRoleSuit.RefreshBtn(item);
        RoleNameTxt.text = petData["Name"].ToString();
        //预加载
        string resPath = petData["Res"].ToString() + "_UI";
        ResLoadParams param = new ResLoadParams() { };
        Singleton<ResourceMgr>.Instance.LoadPet(resPath, PetLoadInstantiate, param);
        return true;
    }

    public void PetLoadInstantiate(ResLoadParams param, GameObject obj)
    {
        // A failed load leaves petParent empty but keeps the push group and price shown.
        if (obj == null)
        {
            return;
        }
        GameObject model = Instantiate(obj) as GameObject;
        // The name includes petId, e.g. "PetPropModel12" for pet 12.
        model.name = "PetPropModel" + petId;
        model.transform.parent = petParent;
        model.transform.localPosition = Vector3.zero;
        model.transform.localRotation = Quaternion.identity;
        model.transform.localScale = Vector3.one;
        HowinMonoUtil.SetLayer(model, LayerMask.NameToLayer("UI"));
        model.SetActive(true);
        sdConfDataMgr.Instance().OnModelPlayIdleAnm(model);
        SetPetModelEffectState(model.transform);

    }
    /// <summary>
    /// Attaches the loaded effect to the pet at 0.4 scale and keeps only its first child active, so
    /// one variant of the effect shows.
    /// </summary>
    private void SetPetModelEffectState(Transform mPetTrans)
    {
        string path = "Effect/MainChar/Buff/TX_nuqi_004";
        GameObject effectPrefab = Singleton<ResourceMgr>.Instance.LoadEffect(path);

        GameObject mPetEffect = Instantiate(effectPrefab) as GameObject;
        HowinMonoUtil.SetLayer(mPetEffect, LayerMask.NameToLayer("UI"));
        mPetEffect.transform.SetParent(mPetTrans);
        mPetEffect.transform.localScale = Vector3.one * 0.4f;
        mPetEffect.transform.localPosition = Vector3.zero;

        for (int i = 0; i < mPetEffect.transform.childCount; i++)
        {
            GameObject _gameObj = mPetEffect.transform.GetChild(i).gameObject;
            _gameObj.SetActive(i == 0);
        }
    }

    /// <summary>
    /// Uses petItemId and petId from the last CheckPushPet; on success it sends the pet purchase,
    /// rerolls the offer and shows the new pet.
    /// </summary>
    public void OnPetBuyBtnClick()
    {
        LPayItem item = LPaymentConfigManager.GetPayConfigItem(petItemId);
        LPayLogicExten.dealBuy(null, petItemId, 1, true, (payResult, payShopItemID, count) =>
          {
              if (payResult.code == PayResultCode.SUCCESS)
              {
                  sdPetMsg.Send_CS_PET_BUY(petId);
                  RefreshModel();
                  DisPlayItemData dataitem = new DisPlayItemData();
                  dataitem.mPetTemplateID = petId;
                  dataitem.mType = DisplayItemType.PET;
                  Singleton<sdUICharacter>.Instance.ShowLTItemDisplayUI(dataitem);
              }
          });
    }

    /// <summary>
    /// Shows the monster group with the level's "desc" text. An AimType of 2 only logs an error,
    /// and the model still loads.
    /// </summary>
    void LoadMonster()
    {
        monsterGroup.SetActive(true);
        pushGroup.SetActive(false);
        BossDes.text = levelItem.levelProp["desc"].ToString();
        string monsterPath = levelItem.levelProp["ResourcePath"].ToString();
        int aimType = int.Parse(levelItem.levelProp["AimType"].ToString());
        if (aimType == 2)
        {
            HowinLog.Error("暂时屏蔽 图片模式");
        }
        LoadMonsterModel(monsterPath);
    }

    public void LoadMonsterModel(string monsterPath)
    {
        ResLoadParams param = new ResLoadParams() { };
        // Sets the load parameter's rotation before the request; MonsterLoadInstantiate also sets
        // the clone's rotation itself.
        param.rot.Set(0, 180, 0, 0);
        Singleton<ResourceMgr>.Instance.LoadModel(monsterPath, MonsterLoadInstantiate, param);
        LoadMonsterEffect(monsterPath);
    }

    private void LoadMonsterEffect(string monsterPath)
    {
        // The last character of the path picks the effect, e.g. a path ending in "3" loads
        // MonsterEffect_3. A final "0" means no effect, and a non-digit makes int.Parse throw.
        int effectIndex = int.Parse(monsterPath[monsterPath.Length - 1].ToString());
        if (effectIndex == 0)
        {
            return;
        }
        UnityEngine.GameObject effObj = Singleton<ResourceMgr>.Instance.LoadEffect("Prefab/LevelTargetShow/MonsterEffect_" + effectIndex);
        // A missing effect prefab is skipped quietly.
        if (effObj == null)
        {
            return;
        }
        Transform mTransform = GameObject.Instantiate(effObj).transform;
        mTransform.SetParent(monsterParent);
        mTransform.localScale = Vector3.one;
        mTransform.localRotation = Quaternion.identity;
        mTransform.localPosition = Vector3.zero;
    }

    public void MonsterLoadInstantiate(ResLoadParams param, UnityEngine.Object obj)
    {
        if (obj == null)
        {
            return;
        }
        GameObject model;
        // Only the "@RenderNode" child is cloned, so the source object must have it or gameObject
        // is read from a null result.
        GameObject render = ((GameObject)obj).transform.FindChild("@RenderNode").gameObject;

        model = Instantiate(render) as GameObject;

        HowinMonoUtil.SetLayer(model, LayerMask.NameToLayer("UI"));
        model.name = "monster";
        model.transform.parent = monsterParent;
        // The clone is turned 180 degrees and placed at a fixed offset under monsterParent.
        model.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
        model.transform.localPosition = new Vector3(0, 75, -550);

        sdConfDataMgr.Instance().OnModelPlayIdleAnm(model);


        // Adds a UIDepth when absent and sets it to order 56 as non-UI, so the model's draw depth
        // matches the panel.
        UIDepth dep = model.GetComponent<UIDepth>();
        if (dep == null)
        {
            dep = model.AddComponent<UIDepth>();
        }
        dep.isUI = false;
        dep.order = 56;
        dep.setDepth();
    }
    private void MonsterLoadEffect(ResLoadParams param, UnityEngine.Object obj)
    {

    }

    /// <summary>
    /// Removes every child of the monster, role and pet parents so a refresh does not stack
    /// previews; Unity carries out Destroy at the end of the frame.
    /// </summary>
    public void DestroyPetModel()
    {
        for (int i = monsterParent.childCount - 1; i >= 0; i--)
        {
            Destroy(monsterParent.GetChild(i).gameObject);
        }
        for (int i = roleParent.childCount - 1; i >= 0; i--)
        {
            Destroy(roleParent.GetChild(i).gameObject);
        }
        for (int i = petParent.childCount - 1; i >= 0; i--)
        {
            Destroy(petParent.GetChild(i).gameObject);
        }
    }

    // 刷新达标内容 pLevelID:关卡的ID号
    public void RefreshTargetText(int pLevelID)
    {
        string[] descriptions = LevelScoreManager.Instance.getDescriptions(pLevelID).ToArray();//关卡目标描述

        // descriptions is indexed into Stars and getStarList, so it must not hold more than three
        // entries, nor more than getStarList.
        for (int i = 0; i < descriptions.Length; i++)
        {
            Stars[i].transform.FindChild("content").GetComponent<Text>().text = descriptions[i];
            // A star's check shows only when its getStarList entry is exactly 1.
            Stars[i].transform.FindChild("Check").gameObject.SetActive(getStarList[i] == 1);
        }
    }

    public override void OnButtonClicked(Button btn)
    {
        // Every button is ignored while the rookie guide mask is shown.
        if (Singleton<LTRookieGuideManager>.Instance.IsShowGuideUIMask)
        {
            Debug.Log("IsShowGuideUIMask");
            return;
        }

        // 描述返回
        if (btn.name == "BackBtn")
        {
            if (mHighLight != null)
                mHighLight.SetActive(false);

            Singleton<sdUICharacter>.Instance.HideLTLevelTargetUI();
            //刷新角色体力
            if (RPGPanelBase<LTRoleAttrUI>.instance != null && RPGPanelBase<LTRoleAttrUI>.instance.gameObject.activeInHierarchy)
            {
                RPGPanelBase<LTRoleAttrUI>.instance.RefreshInfoAfterSweep();
            }
        }
        // 开始挑战按钮
        else if (btn.name == "ChallengeBtn")
        {
            OnGoChallengeBtnClick();
        }
        else if (btn.name == "SweepBtn")
        {
            OnSweepOnceBtnClick();
        }
        else if (btn.name == "SweepBtnMult")
        {
            OnSweepMultBtnClick();
        }
        else if (btn.name == "BuyRoleSuitBtn")
        {
            // With pushType NONE the click does nothing.
            if (pushType == PushType.ROLE)
            {
                OnBuyRoleSuitBtnClick();
            }
            else if (pushType == PushType.PET)
            {
                OnPetBuyBtnClick();
            }
        }
    }
    /// <summary>
    /// 快速结束消耗一张扫荡卷
    /// 无券同时vip的用钻石购买无vip的购买Vip;
    /// </summary>
    public void OnSweepOnceBtnClick()
    {

        // Checks the day's quick-end limit for one run. With a ticket, the sweep runs at once. A
        // player who is not VIP, or has not yet taken today's VIP reward, is sent to the VIP
        // panel. Only a VIP who has taken the reward is offered the diamond purchase for one
        // sweep.
        if (QuickEndManager.Instance.IsStartEquikEndAvailable(m_LevelID, 1))
        {
            if (sweepCount >= 1)
            {
                Singleton<sdUICharacter>.Instance.ShowLTDisplayRewardItemUI(QuickEndManager.Instance.startQuickEnd(m_LevelID, 1));
                RefreshSaodangjuan();
                SetLevelLeftTimes(m_LevelID);
            }
            else if (!LTVipManager.Instance.IsVipPlayer() || !LTVipManager.Instance.IsGetTodayReward)
            {
                Singleton<sdUICharacter>.Instance.ShowLTVipUI(null);
            }
            else if (LTVipManager.Instance.IsVipPlayer())
            {
                LPayItem item = LPaymentConfigManager.GetPayConfigItem(5003);
                // mCount carries the sweep count into BuySaodangjunWithDiamond, which runs only
                // after the confirmation.
                this.mCount = 1;
                string str = String.Format(LanguageManager.GetString("SweepTip"), item.priceInDiamond, mCount);
                Singleton<sdUICharacter>.Instance.ShowOkCanelMsg(str, BuySaodangjunWithDiamond);
            }
        }
        else
        {
            // Shown when the day's limit would be passed.
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("SweepOver"));
        }

    }

    void BuySaodangjunWithDiamond()
    {
        // mCount 5 buys pay item 5004 and any other value buys 5003, matching the items priced in
        // the sweep handlers.
        int tid = 5003;
        if (mCount == 5)
            tid = 5004;
        LPayItem item = LPaymentConfigManager.GetPayConfigItem(tid);
        LPayLogicExten.dealBuy(null, tid, 1, true, (payResult, payShopItemID, count) =>
        {
            if (payResult.code == PayResultCode.SUCCESS)
            {
                // The purchase covers the sweep itself, so OnFreeSweep runs the quick-end with its
                // third argument set to true.
                OnFreeSweep(mCount);
            }
        });
    }

    /// <summary>
    /// Runs a quick-end bought with diamonds, then refreshes the ticket label and the left-times
    /// label the same way a ticket sweep does.
    /// </summary>
    public void OnFreeSweep(int sweepCount = 1)
    {
        Singleton<sdUICharacter>.Instance.ShowLTDisplayRewardItemUI(QuickEndManager.Instance.startQuickEnd(m_LevelID, sweepCount, true));
        RefreshSaodangjuan();
        SetLevelLeftTimes(m_LevelID);
    }
    /// <summary>
    /// Same clamp as RefreshInf: sweepCount keeps the full count and the label stops at 99.
    /// </summary>
    private void RefreshSaodangjuan()
    {
        int saodangjuan = Singleton<sdGameItemMgr>.Instance.GetItemCount(299);
        this.sweepCount = saodangjuan;
        if (saodangjuan > 99)
        {
            saodangjuan = 99;
        }
        this.mSweepPaper.text = saodangjuan.ToString();
    }
    /// <summary>
    /// Unclamped ticket count that the sweep handlers compare against 1 or 5.
    /// </summary>
    int sweepCount = 0;

    public void OnSweepMultBtnClick()
    {
        // Same flow as the single sweep, for five runs: it needs five tickets, otherwise VIP panel
        // or diamond purchase with mCount 5, and the message "SweepLack" when over the limit.
        if (QuickEndManager.Instance.IsStartEquikEndAvailable(m_LevelID, 5))
        {
            if (sweepCount >= 5)
            {
                Singleton<sdUICharacter>.Instance.ShowLTDisplayRewardItemUI(QuickEndManager.Instance.startQuickEnd(m_LevelID, 5, false));
                RefreshSaodangjuan();
                SetLevelLeftTimes(m_LevelID);
            }
            else if (!LTVipManager.Instance.IsVipPlayer() || !LTVipManager.Instance.IsGetTodayReward)
            {
                Singleton<sdUICharacter>.Instance.ShowLTVipUI(null);
            }
            else if (LTVipManager.Instance.IsVipPlayer())
            {
                LPayItem item = LPaymentConfigManager.GetPayConfigItem(5004);
                this.mCount = 5;
                string str = String.Format(LanguageManager.GetString("SweepTip"), item.priceInDiamond, mCount);
                Singleton<sdUICharacter>.Instance.ShowOkCanelMsg(str, BuySaodangjunWithDiamond);
            }
        }
        else
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("SweepLack"));
        }
    }
    /// <summary>
    /// Sweep count waiting for the diamond confirmation; each sweep handler sets it just before
    /// showing the dialog.
    /// </summary>
    int mCount;
    /// <summary>
    /// 刷新关卡剩余次数
    /// </summary>
    private void SetLevelLeftTimes(int currLevel)
    {
        // Text is remaining/max from QuickEndManager for m_LevelID, e.g. max 10 with 3 used shows
        // "7/10".
        QuickEndManager quickEndInstance = QuickEndManager.Instance;
        int max = quickEndInstance.getTodayQuickEndMaxTime(m_LevelID);
        this.mLevelLeftTimes.text = max - quickEndInstance.getTodayQuickEndTime(m_LevelID) + "/" + max;
    }

    /// <summary>
    /// 前往挑战按钮点击
    /// </summary>
    public void OnGoChallengeBtnClick()
    {
        // Shows loading, sets difficulty 0 and the current level, then sets isStartLoad so the
        // next Update loads the scene.
        sdUILoading.ActiveLoadingUI(m_strLevelLoadingTex, m_strLevelName);
        Singleton<sdNewPetMgr>.Instance.OnEnterLevel();
        this.isStartLoad = true;
        Singleton<sdGlobalDatabase>.Instance.globalData["LevelDifficulty"] = 0;

        sdLevelInfo.SetCurLevelId(m_LevelID);


        Hashtable proper = RoleRecordData.GetTable(LocalRecordKey.Prop);
        // The energy cost is taken from the saved EP, e.g. 50 minus an Energy of 6 stores 44. The
        // result is saved and copied into MainCharBaseProp so both stores agree.
        int currentEP = HashTableUtils.GetInt(proper, LocalRecordKey.EP, "0") - m_LevelSprite;
        HashTableUtils.SetInt(proper, LocalRecordKey.EP, currentEP);
        RoleRecordData.Save();
        ((Hashtable)Singleton<sdGlobalDatabase>.Instance.globalData["MainCharBaseProp"])[LocalRecordKey.EP] = currentEP;
        LevelScoreManager.Instance.Reset();
        Singleton<sdUICharacter>.Instance.iCurrentLevelID = m_LevelID;
        Singleton<NewLevelManger>.Instance.iCurrentLevelIndex = m_LevelIndex;

        sdLevelMsg.OnMessage_SCID_LEVEL_ACK_Offline(m_LevelID);
        LevelMonsterServerAddition.checkData();

        Singleton<sdUICharacter>.Instance.bCampaignLastLevel = false;
        // Tests the tens digit of the ID, e.g. 1064 / 10 = 106 and 106 % 10 = 6. Such a level
        // counts as the campaign's last only when its crystal value is 0.
        if (m_LevelID / 10 % 10 == 6) // 如果为最后一关
        {
            for (int iLevelInfoNumber = 0; iLevelInfoNumber < sdLevelInfo.levelInfos.Length; iLevelInfoNumber++)
            {
                if (sdLevelInfo.levelInfos[iLevelInfoNumber].levelID == m_LevelID)
                {
                    if (sdLevelInfo.levelInfos[iLevelInfoNumber].crystal == 0) // 如果不是水晶关
                        Singleton<sdUICharacter>.Instance.bCampaignLastLevel = true;
                    break;
                }
            }
        }
    }
}
