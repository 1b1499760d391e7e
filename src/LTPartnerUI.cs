/*
 * Drives a pet panel: it lists every pet template in a carousel, shows the chosen pet's 3D model,
 * fragment count, special skill and score, and sends buy, carry, merge, upgrade, breakthrough and
 * skill-upgrade requests through sdPetMsg. RefreshPets builds mPetSimpleList keyed by each
 * template's UIshowIndex and fills the carousel, where slot j shows the entry with key j + 1.
 * SwichPet sets SelectedTemplateID, and the property setter re-reads ownership, may carry the pet
 * and calls RefreshPetInfo, which refreshes the buttons, the skill info and the model. Server
 * replies come back through OnBuyPetCallback, PetUpgradeCallBack and PetSkillUpgradeCallBack,
 * which re-read the pet manager and redraw. The shared state includes the selected template id,
 * the cached ownership flag, the button lock, the UI mask and three one-shot flags that tell
 * OnBuyPetCallback what to do after a purchase.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using System;

/// <summary>
/// Widgets are looked up by name in Awake, and clicks arrive through OnButtonClicked, which
/// dispatches on the clicked button's GameObject name.
/// </summary>
public class LTPartnerUI : RPGPanelBase<LTPartnerUI>
{
  /// <summary>
  /// Reassigned in Awake from the "PetModel" panel object, so any value set in the inspector is
  /// replaced. Loaded pet models are parented here, and the shared skill-level effect waits here
  /// until a model exists.
  /// </summary>
  public GameObject petModelParent;

  /// <summary>
  /// Taken from the score text in Awake. It may be null, so the skill-upgrade path checks it before
  /// starting the score animation.
  /// </summary>
  public NumberChageAniCpnt combatChange;

  private GameObject mBuyBlock;

  private GameObject mUpgradeBlock;

  /// <summary>
  /// Besides the free pet claim, its active state decides whether the skill block may show:
  /// RefreshPetModelEffect and RefreshPetSkillLevelInfo show the block only while this button is
  /// inactive.
  /// </summary>
  private GameObject mFreeGetBtn;

  /// <summary>
  /// Five objects named star0 to star4, found in Awake.
  /// </summary>
  private GameObject[] stars;

  /// <summary>
  /// Particle object played after a pet upgrade and after a paid skill upgrade. Awake and OnEnable
  /// hide it so an earlier play does not show when the panel opens.
  /// </summary>
  private GameObject upgradeEffect;

  private GameObject petSkillUpgradeEffect;

  private GameObject petSkillBlock;

  private Text mFightingcapacity;

  private Text synthetiseText;

  private Text upgradeText;

  private Text quickUpgradeText;

  private Text mPetSkillLevel;

  private Image mPetSkillIcon;

  private Image mPetSkillFrame;

  private Image mPetSkillLevelBg;

  private Text mPetSkillName;

  private GameObject petSkillUpgradeBtn;

  private RawImage mPetSkillDiaplay;

  private GameObject petSkillLevelMax;

  private GameObject petSkillLoading;

  private GameObject petSkillShowStart;

  /// <summary>
  /// Indexed by skill level minus one, so only skill levels 1 to 5 map to a frame. For example,
  /// level 3 reads index 2.
  /// </summary>
  private string[] petSkillFrameSPName = new string[]
  {
    "zz_skillIconbg1",
    "zz_skillIconbg2",
    "zz_skillIconbg3",
    "zz_skillIconbg4",
    "zz_skillIconbg5"
  };

  /// <summary>
  /// Same indexing as the frame names: skill level n uses entry n - 1.
  /// </summary>
  private string[] petSkillLevelBgSPName = new string[]
  {
    "zz_lv1",
    "zz_lv2",
    "zz_lv3",
    "zz_lv4",
    "zz_lv5"
  };

  /// <summary>
  /// Debug input read by AddPetFragement as the number of pieces to add.
  /// </summary>
  private InputField inputcount;

  /// <summary>
  /// Debug input read by AddPetFragement as the piece template id.
  /// </summary>
  private InputField inputid;

  /// <summary>
  /// Cached result of IsGetPetByTemplateID for the current selection. It is refreshed by the
  /// setter, RefreshPetInfo and OnBuyPetCallback, and it gates carrying, breakthrough and
  /// TryPushCurrentPet.
  /// </summary>
  private bool mIsHaveSelectedPet;

  private int mSelectdPetTemplateId;

  private int needRedCount = 10;

  /// <summary>
  /// Set by OnUpgradeBtnClick and cleared by PetUpgradeCallBack. While set, OnButtonClicked ignores
  /// every button.
  /// </summary>
  private bool isLockBtn;

  public Image petNameImg;

  private GameObject mPetModel;

  /// <summary>
  /// Keyed by the template's UIshowIndex, not by template id. It is built once by RefreshPets, and
  /// carousel slot j reads key j + 1.
  /// </summary>
  public Dictionary<int, PetSimpleData> mPetSimpleList;

  /// <summary>
  /// Model instances cached per template id, so reselecting a pet reactivates its model instead of
  /// loading it again.
  /// </summary>
  public Dictionary<int, GameObject> mPetModelList = new Dictionary<int, GameObject>();

  public Material mGrayShader;

  public int curIndex;

  private bool isRefreshicom;

  /// <summary>
  /// One effect instance shared by all models. RefreshPets creates it once, and
  /// SetPetModelEffectState moves it under whichever model is shown.
  /// </summary>
  private GameObject skillLevelEffectGo;

  /// <summary>
  /// Render target for the skill preview camera. It is replaced on each skill resource load.
  /// </summary>
  private RenderTexture showPetskillTex;

  /// <summary>
  /// Instance of the loaded skill preview. When it is null, the next movie-button click loads it
  /// again.
  /// </summary>
  private GameObject SkillShowResGo;

  /// <summary>
  /// Set after a successful payment in OnBuyBtnClick. OnBuyPetCallback then shows the item display
  /// once and clears it.
  /// </summary>
  private bool isShowBuyPetUI;

  /// <summary>
  /// When set, OnBuyPetCallback returns to the level map and hides the push UI, then clears it.
  /// </summary>
  private bool isNextBtnClick;

  /// <summary>
  /// Set by TryPushCurrentPet so that OnBuyPetCallback closes the single-item push UI after a
  /// purchase.
  /// </summary>
  private bool isDisplaySKill;

  /// <summary>
  /// Five carousel list indices centred on curIndex, filled by RefreshPetSimpleDataIndex.
  /// </summary>
  private int[] indexs = new int[5];

  private int prePetLevel;

  private int nowPetLevel;

  private Sequence mSeq;

  private Sequence[] mMoveStarSeq;

  /// <summary>
  /// Children of the shared skill-level effect, filled by SetPetModelEffectState. Entries 0 to 2
  /// are the glows turned on for skill levels 1, 2 and above 2.
  /// </summary>
  private GameObject[] effectGos = new GameObject[3];

  private float FirstAniTime = 1f;

  private float SecAniTime = 1f;

  private float ThirdAniTime = 1f;

  public int MoveDiamondCount = 3;

  /// <summary>
  /// Setting a value re-reads ownership, carries the pet if owned and redraws everything. Zero and
  /// negative ids are dropped, so the previous selection stays in place.
  /// </summary>
  public int SelectedTemplateID
  {
    get
    {
      return this.mSelectdPetTemplateId;
    }
    set
    {
      if (value <= 0)
      {
        return;
      }
      this.mSelectdPetTemplateId = value;
      // Ownership is fetched again on every assignment, so a pet bought since the last selection
      // is seen here.
      this.mIsHaveSelectedPet = Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(this.mSelectdPetTemplateId);
      if (this.mIsHaveSelectedPet)
      {
        // Choosing an owned pet makes it the battle pet. OnCarryPetBtnClick only sends the request
        // when the pet is not carried already.
        this.OnCarryPetBtnClick();
      }
      this.RefreshPetInfo(this.mSelectdPetTemplateId);
    }
  }

  /// <summary>
  /// Every name passed to getPanelObject must exist in the panel hierarchy. The fields found here
  /// are used without null checks by most methods below.
  /// </summary>
  public override void Awake()
  {
    base.Awake();
    this.mPetSkillFrame = this.getPanelObject<Image>("skillFrame");
    this.mPetSkillLevelBg = this.getPanelObject<Image>("skillLevelBG");
    this.petModelParent = getPanelObject("PetModel").gameObject;
    this.mBuyBlock = getPanelObject("BuyBlock").gameObject;
    this.mUpgradeBlock = getPanelObject("UpgradeBlock").gameObject;
    this.synthetiseText = getPanelObject("FragmentCost").GetComponent<Text>();

    this.petSkillLoading = getPanelObject("petskillLoading").gameObject;
    // The loading indicator stays off until LoadPetSkillRes starts a load, and the movie button
    // starts visible so the first click can request the preview.
    this.petSkillLoading.SetActive(false);
    this.petSkillShowStart = getPanelObject("skillMovieButton").gameObject;
    this.petSkillShowStart.SetActive(true);

    this.mPetSkillIcon = this.getPanelObject<Image>("skilliconbg");
    this.mPetSkillLevel = this.getPanelObject<Text>("Petskilllevel");
    this.petSkillUpgradeBtn = getPanelObject("petSkillUpgradeBtn").gameObject;
    this.petSkillLevelMax = getPanelObject("MaxLevel").gameObject;

    this.mPetSkillDiaplay = this.getPanelObject<RawImage>("petSkillDisplay");

    this.mFightingcapacity = this.getPanelObject<Text>("zhandouliValue");
    this.combatChange = this.mFightingcapacity.GetComponent<NumberChageAniCpnt>();
    this.petSkillUpgradeEffect = getPanelObject("PetSkillupgradeEffect").gameObject;
    this.petSkillUpgradeEffect.SetActive(false);
    this.mPetSkillName = this.getPanelObject<Text>("skillDes");

    this.upgradeEffect = getPanelObject("SJ_2").gameObject;

    this.petSkillBlock = getPanelObject("PetskillBlock").gameObject;

    if (this.upgradeEffect)
    {
      this.upgradeEffect.SetActive(false);
    }
    // The stars are found under the names star0 to star4, one per array slot.
    this.stars = new GameObject[5];
    for (int i = 0; i < this.stars.Length; i++)
    {
      this.stars[i] = getPanelObject("star" + i).gameObject;
    }
    this.mFreeGetBtn = getPanelObject("FreeGetBtn").gameObject;

    this.inputid = getPanelObject("InputFieldid").GetComponent<InputField>();
    this.inputcount = getPanelObject("InputFieldcout").GetComponent<InputField>();

    this.petNameImg = this.getPanelObject<Image>("PetNameImg");

    string path = "uishader/DefaultGray";
    // Resources.Load returns null when the asset is missing, and the as-cast then leaves
    // mGrayShader null.
    this.mGrayShader = (Resources.Load(path) as Material);
  }

  public void Start()
  {
    // The main character's properties are refreshed only when a level character exists.
    if (sdGameLevel.instance.mainChar != null)
    {
      sdGameLevel.instance.mainChar.RefreshProp();
    }
  }

  public override void OnEnable()
  {
    base.OnEnable();
    if (this.upgradeEffect)
    {
      this.upgradeEffect.SetActive(false);
    }
  }

  /// <summary>
  /// Clicks are ignored while the guide mask is up or after an upgrade request has locked the
  /// buttons. OnUpgradeBtnClick sets isLockBtn, and PetUpgradeCallBack clears it.
  /// </summary>
  public override void OnButtonClicked(Button btn)
  {
    if (Singleton<LTRookieGuideManager>.Instance.IsShowGuideUIMask)
    {
      Debug.Log("ShowGuideUIMask");
      return;
    }
    if (this.isLockBtn)
    {
      Debug.Log("button is lock");
      return;
    }
    // Both CarryPetBtn and AlreadyCarry lead to the same handler, which returns early for a pet
    // that is already carried.
    if (btn.name == "BackBtn")
    {
      this.OnBackBtnClick();
    }
    else if (btn.name == "buyBtn")
    {
      this.OnBuyBtnClick();
    }
    else if (btn.name == "synthetiseBtn")
    {
      this.OnSynthetiseBtnClick();
    }
    else if (btn.name == "upgradeBtn")
    {
      this.OnUpgradeBtnClick();
    }
    else if (btn.name == "quickUpgradeBtn")
    {
      this.OnQuickUpgradeBtnClick();
    }
    else if (btn.name == "add")
    {
      this.AddPetFragement();
    }
    else if (btn.name == "petSkillUpgradeBtn")
    {
      this.OnPetSkillUpgradeBtnClick();
    }
    else if (btn.name == "BreakPetBtn")
    {
      this.OnBreakPetBtnClick();
    }
    else if (btn.name == "CarryPetBtn")
    {
      this.OnCarryPetBtnClick();
    }
    else if (btn.name == "AlreadyCarry")
    {
      this.OnCarryPetBtnClick();
    }
    else if (btn.name == "skillMovieButton")
    {
      this.OnSkillMovieButtonClick();
    }
    else if (btn.name == "FreeGetBtn")
    {
      this.OnFreeGetBtnClick();
    }
  }

  public void OnFreeGetBtnClick()
  {
    // The free-get button hides at once. The guide mask flag blocks further clicks until
    // RefreshPets clears it. The skill block appears after 0.5 s, when the UI mask is lifted.
    // The preselected pet is given first, as a bought one is.
    sdPetMsg.Send_CS_PET_BUY(this.SelectedTemplateID);
    this.mFreeGetBtn.SetActive(false);
    Singleton<LTRookieGuideManager>.Instance.IsShowGuideUIMask = true;
    this.ShowUIMask();
    // The delay is a fixed 0.5 s timer and is not tied to the server reply to the buy request.
    CoroutineHelper.StartYieldWaitSecondsCallback(0.5f, delegate
    {
      this.petSkillBlock.SetActive(true);
      this.HideUIMask();
    });
  }

  /// <summary>
  /// The first click loads the preview asynchronously, and PetSkillResLoaded calls this method
  /// again once SkillShowResGo is set, so the second call takes the play branch. The button hides
  /// at once in both cases.
  /// </summary>
  public void OnSkillMovieButtonClick()
  {
    getPanelObject("skillMovieButton").gameObject.SetActive(false);
    if (this.SkillShowResGo == null)
    {
      this.LoadPetSkillRes(this.SelectedTemplateID);
    }
    else
    {
      this.petSkillLoading.SetActive(false);
      // The preview's controller is found by its child name and is sent a named PlayMakerFSM
      // event. If the child is absent, nothing plays, but the loading indicator is still hidden.
      Transform controller = this.SkillShowResGo.transform.FindChild("总控制");
      if (controller != null)
      {
        PlayMakerFSM fsm = controller.GetComponent<PlayMakerFSM>();
        fsm.SendEvent("点击播放");
      }
    }
  }

  /// <summary>
  /// Reads the select-role panel's isPushed flag and clears it, so a true result is returned only
  /// once per push. When that panel has no instance, the result is false.
  /// </summary>
  private bool isSecondaryBlock()
  {
    bool result = false;
    if (RPGPanelBase<LTSelectRoleUI>.instance != null)
    {
      result = RPGPanelBase<LTSelectRoleUI>.instance.isPushed;
      RPGPanelBase<LTSelectRoleUI>.instance.isPushed = false;
    }
    return result;
  }

  /// <summary>
  /// Clears all three push flags so that a later OnBuyPetCallback does no follow-up UI work, then
  /// returns to the level map.
  /// </summary>
  public void NextBtnPushPetCancleCallback()
  {
    this.isShowBuyPetUI = false;
    this.isNextBtnClick = false;
    this.isDisplaySKill = false;
    Singleton<sdUICharacter>.Instance.ShowLTLevelMapUI();
  }

  /// <summary>
  /// The OK choice starts the same paid purchase as the buy button.
  /// </summary>
  public void OnOkClick()
  {
    this.OnBuyBtnClick();
  }

  public void OnCancleClick()
  {
    Singleton<sdUICharacter>.Instance.ShowLTLevelMapUI();
  }

  /// <summary>
  /// The indices wrap around the list. For example, with 8 pets and i = 0, j from 0 to 4 gives 6,
  /// 7, 0, 1, 2. Each bound check adds or subtracts the count once.
  /// </summary>
  public void RefreshPetSimpleDataIndex(int i)
  {
    this.curIndex = i;
    for (int j = 0; j < this.indexs.Length; j++)
    {
      int listIndex = i + j - 2;
      if (listIndex < 0)
      {
        listIndex = this.mPetSimpleList.Count + listIndex;
      }
      if (listIndex >= this.mPetSimpleList.Count)
      {
        listIndex -= this.mPetSimpleList.Count;
      }
      this.indexs[j] = listIndex;
    }
  }

  /// <summary>
  /// Clears the guide mask flag set by OnFreeGetBtnClick, then fills the carousel and chooses which
  /// slot to preselect. If the template table is missing, it returns before touching any widget.
  /// </summary>
  public void RefreshPets()
  {
    Singleton<LTRookieGuideManager>.Instance.IsShowGuideUIMask = false;
    Hashtable petTemplateTable = sdConfDataMgr.Instance().GetPetTemplateTable();
    if (petTemplateTable == null)
    {
      return;
    }
    int index = 0;
    if (this.mPetSimpleList == null)
    {
      // The list is built only on the first call, and later calls reuse it. Keys are sorted so
      // that PetSimpleData.index follows key order.
      ArrayList templateKeys = new ArrayList(petTemplateTable.Keys);
      templateKeys.Sort();
      this.mPetSimpleList = new Dictionary<int, PetSimpleData>();
      for (int i = 0; i < templateKeys.Count; i++)
      {
        Hashtable hashtable = (Hashtable)petTemplateTable[templateKeys[i].ToString()];
        PetSimpleData petSimpleData = new PetSimpleData();
        petSimpleData.index = index;
        petSimpleData.templateId = int.Parse(templateKeys[i].ToString());
        Hashtable petTemplate = sdConfDataMgr.Instance().GetPetTemplate(petSimpleData.templateId.ToString());
        petSimpleData.petName = petTemplate["Name"].ToString();
        petSimpleData.iconName = petTemplate["Icon"].ToString();
        petSimpleData.petImgSptName = petTemplate["Imgname"].ToString();
        petSimpleData.enterSountPath = petTemplate["EnterSoundPath"].ToString();
        petSimpleData.showIndex = int.Parse(petTemplate["UIshowIndex"].ToString());
        // Dictionary.Add throws when two templates share a UIshowIndex.
        this.mPetSimpleList.Add(petSimpleData.showIndex, petSimpleData);
        index++;
      }
    }
    // The effect is loaded and instantiated once, set to the UI layer and parked hidden under the
    // model parent until a model takes it.
    if (this.skillLevelEffectGo == null)
    {
      string pPath = "Effect/MainChar/Buff/TX_nuqi_004";
      GameObject targetObj = Singleton<ResourceMgr>.Instance.LoadEffect(pPath);

      this.skillLevelEffectGo = GameObject.Instantiate<GameObject>(targetObj);
      HowinMonoUtil.SetLayer(this.skillLevelEffectGo, LayerMask.NameToLayer("UI"));
      this.skillLevelEffectGo.name = "petSkillLevelEffect";
      this.skillLevelEffectGo.transform.SetParent(this.petModelParent.transform);
      this.skillLevelEffectGo.SetActive(false);
    }
    int selectedSlot = 1;
    // When the role is random, the push manager picks a pet to feature. Otherwise the value is -1,
    // and the stored team decides instead.
    int pushPetId = (!Singleton<ServerDataManager>.Instance.IsRandomRole()) ? -1 : Singleton<LTPushManager>.Instance.RandomPushPet();
    // Preselection applies only once the pet-buy guide has been shown or the first pet is above
    // level 1 (or the guide is switched off). Otherwise the free-get button is shown and the skill
    // block stays hidden. selectedSlot then stays 1, which is the second carousel slot.
    if (Singleton<LTRookieGuideManager>.Instance.IsShieldGuide || Singleton<LTRookieGuideManager>.Instance.GetShowGuideFlag(LTGuideID.PET_BUY) || Singleton<sdNewPetMgr>.Instance.GetFirstPetLevel() > 1)
    {
      if (pushPetId == -1)
      {
        // Slot "0" of the stored pet team holds a pet record key, and that record's "PId" is the
        // template id. The matching entry's showIndex minus one is the slot. For example,
        // showIndex 3 gives slot 2.
        Hashtable table = RoleRecordData.GetTable(LocalRecordKey.PetTeam);
        if (table != null && table.ContainsKey("0"))
        {
          string pKeyString = RoleRecordData.GetTable(LocalRecordKey.PetTeam)["0"].ToString();
          string petIdText = (RoleRecordData.GetTable(LocalRecordKey.Pet)[pKeyString] as Hashtable)["PId"].ToString();
          foreach (KeyValuePair<int, PetSimpleData> current in this.mPetSimpleList)
          {
            if (current.Value.templateId == int.Parse(petIdText))
            {
              selectedSlot = current.Value.showIndex - 1;
            }
          }
        }
      }
      else
      {
        // A pushed pet overrides the stored team. If no entry matches, selectedSlot keeps its
        // default of 1.
        foreach (KeyValuePair<int, PetSimpleData> current in this.mPetSimpleList)
        {
          if (current.Value.templateId == pushPetId)
          {
            selectedSlot = current.Value.showIndex - 1;
          }
        }
      }
      this.mFreeGetBtn.SetActive(false);
    }
    else
    {
      this.mFreeGetBtn.SetActive(true);
      this.petSkillBlock.SetActive(false);
    }
    // Slots past the number of pets are hidden. Each visible slot j needs list key j + 1, so the
    // showIndex values must cover 1 to count.
    int slotCount = EnhancelScrollView.GetInstance().scrollViewItems.Count;
    int count = this.mPetSimpleList.Count;
    List<EnhanceItem> scrollViewItems = EnhancelScrollView.GetInstance().scrollViewItems;
    for (int j = 0; j < slotCount; j++)
    {
      if (j < count)
      {
        scrollViewItems[j].gameObject.SetActive(true);
        UIManagerExten.SetSpriteByName(scrollViewItems[j].Icon, this.mPetSimpleList[j + 1].iconName, null);
        scrollViewItems[j].petId = this.mPetSimpleList[j + 1].templateId;
        scrollViewItems[j].itemIndex = j;
        // The select callback only fires when the preselected slot exists. If selectedSlot is not below
        // both counts, nothing is selected.
        if (selectedSlot == j)
        {
          EnhancelScrollView.GetInstance().SelectedOprate(j);
        }
      }
      else
      {
        scrollViewItems[j].gameObject.SetActive(false);
      }
    }
    // When the guide targets the skill play button, the child guide trigger is shown by hand after
    // the carousel is filled.
    if (Singleton<LTRookieGuideManager>.Instance.IsGuidePetSkillPlayBtn())
    {
      LTGuideTrigger guideTrigger = base.GetComponentInChildren<LTGuideTrigger>();
      if (guideTrigger != null)
        Singleton<LTRookieGuideManager>.Instance.ShowGuideByManualControl(guideTrigger);
    }
  }

  /// <summary>
  /// Linear search of the manager's unlocked ids. It returns true on the first match and false for
  /// an empty list.
  /// </summary>
  public bool IsUnlockPet(int pPetid)
  {
    bool result = false;
    for (int i = 0; i < Singleton<sdNewPetMgr>.Instance.unlockPetId.Count; i++)
    {
      if (pPetid == Singleton<sdNewPetMgr>.Instance.unlockPetId[i])
      {
        result = true;
        break;
      }
    }
    return result;
  }

  /// <summary>
  /// pdelta is a carousel slot index, and the list key is pdelta + 1. The mask shown here is hidden
  /// by LoadPetModel for a cached model or by PetLoadInstantiate after a load. The name image and
  /// enter sound update even if the setter drops the id.
  /// </summary>
  public void SwichPet(int pdelta)
  {
    this.ShowAniMask();
    string enterSoundPath = string.Empty;
    int count = EnhancelScrollView.GetInstance().scrollViewItems.Count;
    this.SelectedTemplateID = this.mPetSimpleList[pdelta + 1].templateId;
    enterSoundPath = this.mPetSimpleList[pdelta + 1].enterSountPath;
    UIManagerExten.SetSpriteByName(this.petNameImg, "PanelAtlas/PartneruiAtlas", this.mPetSimpleList[pdelta + 1].petImgSptName, null);
    Singleton<LTRoleSuitManager>.Instance.PlayPetEnterMusic(enterSoundPath);
  }

  /// <summary>
  /// Redraws the purchase-related widgets for one template. The buy block shows only for unowned
  /// pets, and the fragment text reads current/max, for example "7/10". Exactly one of the carry
  /// and already-carry buttons is active, and the upgrade block is always hidden.
  /// </summary>
  public void RefreshPetUI(int selectedPetTempID)
  {
    bool active = Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(selectedPetTempID);

    this.mBuyBlock.SetActive(!active);
    PetBuyInfo buyInfo = this.GetPetBuyInfo(selectedPetTempID);
    this.synthetiseText.text = buyInfo.curFragmentNum + "/" + buyInfo.maxFragemtnNum;
    bool carried = Singleton<sdNewPetMgr>.Instance.IsCarryPet(selectedPetTempID);
    getPanelObject("CarryPetBtn").gameObject.SetActive(!carried);
    getPanelObject("AlreadyCarry").gameObject.SetActive(carried);
    LPayItem payConfigItem = LPaymentConfigManager.GetPayConfigItem(PayIDCustom.PetIDToTID(selectedPetTempID, false), 1, DealPayReason.BUY, false);

    // The buy button shows the BUY price for one unit of the pet's pay id.
    getPanelObject("buyBtn").GetComponent<PayBtnCmpt>().RefreshBtn(payConfigItem);
    this.mUpgradeBlock.SetActive(false);
    Hashtable petTemplate = sdConfDataMgr.Instance().GetPetTemplate(selectedPetTempID.ToString());
    if (petTemplate != null)
    {
      // The star value comes from the template's "Ability" field.
      int star = int.Parse(petTemplate["Ability"].ToString());
      this.SetPetQuality(star);
    }
  }

  /// <summary>
  /// Hides this panel and returns to role selection.
  /// </summary>
  public void OnBackBtnClick()
  {
    Singleton<sdUICharacter>.Instance.HideLTPartnerUI();
    Singleton<sdUICharacter>.Instance.ShowLTSelectRoleUI(false);
  }

  /// <summary>
  /// Payment comes first. Only a success code flags the item display and sends the buy request, and
  /// any other result does nothing here.
  /// </summary>
  public void OnBuyBtnClick()
  {
    int item = PayIDCustom.PetIDToTID(this.SelectedTemplateID, false);
    LPayItem item2 = LPaymentConfigManager.GetPayConfigItem(item, 1, DealPayReason.BUY, false);
    LPayLogicExten.dealBuy(null, item, 1, true, delegate (PayResult payResult, int a, int b)
    {
      if (payResult.code == PayResultCode.PayResultCodeSuccess)
      {
        this.isShowBuyPetUI = true;
        sdPetMsg.Send_CS_PET_BUY(this.SelectedTemplateID);
      }
    });
  }

  /// <summary>
  /// Merging needs a positive maximum that the current count has reached. For example, 10/10
  /// merges, while 9/10 and 0/0 both show the shortage message. The debug log runs whatever the
  /// outcome.
  /// </summary>
  public void OnSynthetiseBtnClick()
  {
    int selectedTemplateID = this.SelectedTemplateID;
    if (selectedTemplateID > 0)
    {
      PetBuyInfo petBuyInfo = this.GetPetBuyInfo(selectedTemplateID);
      int curFragmentNum = petBuyInfo.curFragmentNum;
      int maxFragemtnNum = petBuyInfo.maxFragemtnNum;
      // A maximum of 0 is excluded, so a pet without a fragment recipe can never merge.
      if (curFragmentNum >= maxFragemtnNum && maxFragemtnNum > 0)
      {
        Hashtable petTemplate = sdConfDataMgr.Instance().GetPetTemplate(selectedTemplateID.ToString());
        if (petTemplate != null)
        {
          this.OnClickPetGatherOk();
        }
        else
        {
          Singleton<sdUICharacter>.Instance.ShowOkMsg("无效的宠物ID", null);
        }
      }
      else
      {
        Singleton<sdUICharacter>.Instance.ShowOkMsg("没有足够的碎片", null);
      }
    }
    Debug.Log("OnSynthetiseBtnClick");
  }

  public void OnUpgradeBtnClick()
  {
    // Locks all buttons until PetUpgradeCallBack clears isLockBtn. The pet info must exist, or the
    // next line throws.
    this.isLockBtn = true;
    SClientPetInfo petInfoByTemplateID = Singleton<sdNewPetMgr>.Instance.GetPetInfoByTemplateID(this.SelectedTemplateID);
    ulong dBID = petInfoByTemplateID.m_uuDBID;
    sdPetMsg.Send_CS_PET_GET_EXP_RPT(dBID);
  }

  public void OnQuickUpgradeBtnClick()
  {
    Debug.Log("OnQuickUpgradeBtnClick");
  }

  /// <summary>
  /// Owned pets only. The payment is for skill level + 1, and on success the sound, particles,
  /// score animation and evolution request follow in that order.
  /// </summary>
  public void OnPetSkillUpgradeBtnClick()
  {
    bool isHavePet = Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(this.SelectedTemplateID);

    if (!isHavePet)
    {
      Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("NOPet"));
    }
    else
    {
      SClientPetInfo sclientInfo = Singleton<sdNewPetMgr>.Instance.GetPetInfoByTemplateID(this.SelectedTemplateID);
      Hashtable petInfo = sdConfDataMgr.Instance().GetPetTemplate(this.SelectedTemplateID.ToString());
      LPayLogicExten.dealUpgrade(null, PayIDCustom.PetIDToTID(this.SelectedTemplateID, false), sclientInfo.m_PetZXCSkillLevel + 1, delegate (PayResult result, int i1, int i2)
      {
        if (result.code == PayResultCode.PayResultCodeSuccess)
        {
          if (petInfo != null)
          {
            // The template's upgrade sound is optional, and an empty path plays nothing.
            string soundPath = petInfo["petSkillUpgradeSoundPath"].ToString();
            if (!string.IsNullOrEmpty(soundPath))
            {
              Singleton<LTPlayUISoundMgr>.Instance.PlayOneShotWithStopPreMusic(soundPath);
            }
          }

          this.petSkillUpgradeEffect.SetActive(true);
          ParticleSystem skillParticle = this.petSkillUpgradeEffect.GetComponent<ParticleSystem>();
          // The effect stays on for its particles' total run time. DelayCloseEffect then hides it
          // and lifts the mask shown a few lines below.
          float particleTotalTime = ToolsExtend.GetParticleTotalTime(this.petSkillUpgradeEffect.transform);
          base.StartCoroutine(this.DelayCloseEffect(particleTotalTime));
          skillParticle.Play();
          ulong dBID = sclientInfo.m_uuDBID;
          int score = (int)Singleton<sdNewPetMgr>.Instance.GetPetAttCoe(sclientInfo.m_uiTemplateID, sclientInfo.m_iUp, sclientInfo.m_iLevel);
          int score_ = (int)Singleton<sdNewPetMgr>.Instance.GetPetAttCoe(sclientInfo.m_uiTemplateID, sclientInfo.m_iUp, sclientInfo.m_iLevel + 1);
          // Scores at the current and next skill levels feed the counter animation and the pop-up.
          // For example, 1200 and 1350 show the score label followed by 150.
          int curScore = sdConfDataMgr.Instance().GetNewPetScore(dBID, sclientInfo.m_PetZXCSkillLevel);
          int nextScore = sdConfDataMgr.Instance().GetNewPetScore(dBID, sclientInfo.m_PetZXCSkillLevel + 1);
          if (this.combatChange != null)
          {
            this.combatChange.InitCombatValueChangeAni(curScore, nextScore);
          }
          if (this.upgradeEffect)
          {
            this.upgradeEffect.SetActive(true);
            ParticleSystem upgradeParticle = this.upgradeEffect.transform.GetComponent<ParticleSystem>();
            upgradeParticle.Play();
          }
          string msg = LanguageManager.GetString("ScoreText") + " " + (nextScore - curScore);
          Singleton<sdUICharacter>.Instance.ShowMsgLine(msg, Color.yellow, 1f, default(Vector3));
          this.ShowAniMask();
          sdPetMsg.Send_CS_PET_EVOLUTION(dBID, this.SelectedTemplateID);
        }
      });
    }
  }

  /// <summary>
  /// Waits delayTime seconds, then hides the skill effect and the animation mask shown after a
  /// skill upgrade.
  /// </summary>
  private IEnumerator DelayCloseEffect(float delayTime)
  {
    yield return new WaitForSeconds(delayTime);
    this.petSkillUpgradeEffect.SetActive(false);
    this.HideAniMask();
    yield break;
  }

  /// <summary>
  /// Breakthrough needs an owned pet and, when its buy info exists, at least 10 fragments. If the
  /// template lookup fails, the buy info is null and the request is sent without the count check.
  /// </summary>
  public void OnBreakPetBtnClick()
  {
    if (!this.mIsHaveSelectedPet)
    {
      Singleton<sdUICharacter>.Instance.ShowMsgLine("请购买此宠物", Color.yellow, -1f, default(Vector3));
    }
    else
    {
      PetBuyInfo petBuyInfo = this.GetPetBuyInfo(this.SelectedTemplateID);
      if (petBuyInfo != null)
      {
        if (petBuyInfo.curFragmentNum < 10)
        {
          Singleton<sdUICharacter>.Instance.ShowMsgLine("碎片不足", Color.yellow, -1f, default(Vector3));
          return;
        }
      }
      SClientPetInfo petInfoByTemplateID = Singleton<sdNewPetMgr>.Instance.GetPetInfoByTemplateID(this.SelectedTemplateID);
      ulong dBID = petInfoByTemplateID.m_uuDBID;
      sdPetMsg.Send_CS_PET_BREAKTHROUGH(dBID, this.SelectedTemplateID);
    }
  }

  /// <summary>
  /// The carried skill level is recorded even when the pet is already carried. Only an uncarried
  /// pet gets the set-battle request for slot 0, and the buttons are redrawn right after the send.
  /// </summary>
  public void OnCarryPetBtnClick()
  {
    if (!this.mIsHaveSelectedPet)
    {
      Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("PetNoBuyTip"), Color.yellow, -1f, default(Vector3));
    }
    else
    {
      SClientPetInfo petInfoByTemplateID = Singleton<sdNewPetMgr>.Instance.GetPetInfoByTemplateID(this.SelectedTemplateID);
      ulong dBID = petInfoByTemplateID.m_uuDBID;
      Singleton<sdNewPetMgr>.Instance.CarryPetSkillLevel = petInfoByTemplateID.m_PetZXCSkillLevel;

      if (Singleton<sdNewPetMgr>.Instance.IsCarryPet(this.SelectedTemplateID))
      {
        return;
      }
      else
      {
        sdPetMsg.Send_CS_SET_BATTLE_PET_REQ(0, dBID);
        this.RefreshPetUI(this.SelectedTemplateID);
      }
    }
  }

  /// <summary>
  /// A cached model is swapped in at once and the mask is lifted. Otherwise the model's "Res" path
  /// plus "_UI" is loaded asynchronously, and the template id rides in userdata0 so
  /// PetLoadInstantiate can cache the result.
  /// </summary>
  public void LoadPetModel(int pPetTemplateID)
  {
    if (this.mPetModelList.ContainsKey(pPetTemplateID))
    {
      this.mPetModel.SetActive(false);
      this.mPetModel = this.mPetModelList[pPetTemplateID];
      this.mPetModel.SetActive(true);
      Debug.Log("LoadPetModel");
      sdConfDataMgr.Instance().OnModelPlayIdleAnm(this.mPetModel);
      this.RefreshPetModelEffect(pPetTemplateID);
      this.HideUIMask();
    }
    else
    {
      Hashtable petTemplate = sdConfDataMgr.Instance().GetPetTemplate(pPetTemplateID.ToString());
      if (petTemplate == null)
      {
        return;
      }
      string pPath = petTemplate["Res"].ToString() + "_UI";
      ResLoadParams resLoadParams = new ResLoadParams();
      // The position and scale are applied to the instance in PetLoadInstantiate as local values
      // under the model parent.
      resLoadParams.pos = new Vector3(13f, -270f, -600f);
      resLoadParams.rot.Set(0f, 180f, 0f, 0f);
      resLoadParams.scale = new Vector3(180f, 180f, 180f);
      resLoadParams.userdata0 = pPetTemplateID;
      Singleton<ResourceMgr>.Instance.LoadPet(pPath, new Action<ResLoadParams, GameObject>(this.PetLoadInstantiate), resLoadParams);
    }
  }

  /// <summary>
  /// A null asset returns early, and the animation mask then stays up. Otherwise the previous model
  /// is hidden, the new instance is placed on the UI layer, starts its idle animation and is stored
  /// in the cache, replacing any earlier entry.
  /// </summary>
  public void PetLoadInstantiate(ResLoadParams param, GameObject obj)
  {
    if (obj == null)
    {
      return;
    }
    if (this.mPetModel != null)
    {
      this.mPetModel.SetActive(false);
    }
    int petTemplateID = (int)param.userdata0;
    this.mPetModel = GameObject.Instantiate<GameObject>(obj);
    this.mPetModel.name = "PetPropModel" + petTemplateID;
    this.mPetModel.transform.parent = this.petModelParent.transform;
    this.mPetModel.transform.localPosition = param.pos;
    this.mPetModel.transform.localScale = param.scale;
    HowinMonoUtil.SetLayer(this.mPetModel, LayerMask.NameToLayer("UI"));
    this.mPetModel.SetActive(true);
    sdConfDataMgr.Instance().OnModelPlayIdleAnm(this.mPetModel);
    if (this.mPetModelList.ContainsKey(petTemplateID))
    {
      this.mPetModelList[petTemplateID] = this.mPetModel;
    }
    else
    {
      this.mPetModelList.Add(petTemplateID, this.mPetModel);
    }
    // The skill effect goes onto the model only once it is there.
    this.RefreshPetModelEffect(petTemplateID);
    this.HideAniMask();
  }

  /// <summary>
  /// An owned pet shows glows for its real skill level and records that level as the carried skill
  /// level. An unowned pet shows the level 1 glow.
  /// </summary>
  public void RefreshPetModelEffect(int pPetTemplateID)
  {
    bool isHavePet = Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(pPetTemplateID);

    if (isHavePet)
    {
      this.petSkillBlock.SetActive(!this.mFreeGetBtn.gameObject.activeInHierarchy);
      SClientPetInfo petInfoByTemplateID = Singleton<sdNewPetMgr>.Instance.GetPetInfoByTemplateID(pPetTemplateID);
      int pSkillLevel = petInfoByTemplateID.m_PetZXCSkillLevel;
      Singleton<sdNewPetMgr>.Instance.CarryPetSkillLevel = petInfoByTemplateID.m_PetZXCSkillLevel;
      this.SetPetModelEffectState(pSkillLevel);
    }
    else
    {
      this.SetPetModelEffectState(1);
    }
  }

  /// <summary>
  /// Hides any child named TX_nuqi_004 already on the model, then moves the shared effect onto the
  /// model at scale 0.4 at its origin. After that, it turns the glows on cumulatively. For example,
  /// level 2 lights glows 0 and 1, and level 3 or more lights all three.
  /// </summary>
  private void SetPetModelEffectState(int skillLevel)
  {
    Transform effectTrans = this.mPetModel.transform.FindChild("TX_nuqi_004");
    if (effectTrans != null)
    {
      effectTrans.gameObject.SetActive(false);
    }
    effectTrans = this.skillLevelEffectGo.transform;
    effectTrans.gameObject.SetActive(true);
    effectTrans.SetParent(this.mPetModel.transform);
    effectTrans.localScale = Vector3.one * 0.4f;
    effectTrans.localPosition = Vector3.zero;
    for (int i = 0; i < effectTrans.childCount; i++)
    {
      GameObject glow = effectTrans.GetChild(i).gameObject;
      this.effectGos[i] = glow;
      glow.SetActive(false);
    }
    if (skillLevel >= 1)
    {
      this.effectGos[0].SetActive(true);
    }
    if (skillLevel >= 2)
    {
      this.effectGos[1].SetActive(true);
    }
    if (skillLevel > 2)
    {
      this.effectGos[2].SetActive(true);
    }
  }

  /// <summary>
  /// Closing the panel destroys the skill preview instance and hides its display, so reopening
  /// needs a new load.
  /// </summary>
  public override void OnDisable()
  {
    base.OnDisable();
    this.DestroySkillShowRes(true);
  }

  /// <summary>
  /// A missing template returns before anything changes. Otherwise the old preview is destroyed,
  /// the loading indicator shows, and the template's "skillShowPath" is loaded asynchronously.
  /// </summary>
  public void LoadPetSkillRes(int pPetTemplateID)
  {
    Hashtable petTemplate = sdConfDataMgr.Instance().GetPetTemplate(pPetTemplateID.ToString());
    if (petTemplate == null)
    {
      return;
    }
    this.DestroySkillShowRes(true);
    this.petSkillLoading.SetActive(true);
    string skillShowPath = petTemplate["skillShowPath"].ToString();
    ResLoadParams resLoadParams = new ResLoadParams();
    resLoadParams.pos = new Vector3(0f, 0f, 0f);
    Singleton<ResourceMgr>.Instance.LoadEffectNew(skillShowPath, new Action<ResLoadParams, GameObject>(this.PetSkillResLoaded), resLoadParams);
  }

  /// <summary>
  /// The preview is wired to the display only when the level provides a petSkillGO parent. Its
  /// "Camera" child then renders into a new 1280x982 texture shown on the raw image. Either way,
  /// the movie-button handler runs again and now takes the play branch.
  /// </summary>
  public void PetSkillResLoaded(ResLoadParams param, UnityEngine.Object obj)
  {
    if (obj == null)
    {
      return;
    }
    this.SkillShowResGo = (UnityEngine.Object.Instantiate(obj) as GameObject);
    if (sdGameLevel.instance.petSkillGO != null)
    {
      this.SkillShowResGo.transform.parent = sdGameLevel.instance.petSkillGO.transform;
      this.SkillShowResGo.transform.localPosition = param.pos;
      this.SkillShowResGo.transform.localScale = Vector3.one;
      UnityEngine.Camera previewCamera = this.SkillShowResGo.transform.FindChild("Camera").GetComponent<UnityEngine.Camera>();
      // A new texture is created on every load, and the previous one is released here.
      if (showPetskillTex != null)
        UnityEngine.Object.Destroy(showPetskillTex);
      showPetskillTex = new RenderTexture(1280, 982, 1, RenderTextureFormat.Default, RenderTextureReadWrite.Linear);

      previewCamera.targetTexture = showPetskillTex;
      this.mPetSkillDiaplay.texture = showPetskillTex;
      this.mPetSkillDiaplay.gameObject.SetActive(true);
    }
    this.OnSkillMovieButtonClick();
  }

  /// <summary>
  /// DestroyImmediate removes the preview in the same frame. Clearing the reference makes the next
  /// movie click load it again.
  /// </summary>
  private void DestroySkillShowRes(bool isHideDisplay = true)
  {
    if (this.SkillShowResGo != null)
    {
      UnityEngine.Object.DestroyImmediate(this.SkillShowResGo);
    }
    this.SkillShowResGo = null;
    if (isHideDisplay)
    {
      this.mPetSkillDiaplay.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// Destroys only the shown model and clears the field. The cache dictionary still holds its
  /// entry.
  /// </summary>
  public void DestroyPetModel()
  {
    if (this.mPetModel != null)
    {
      UnityEngine.Object.DestroyImmediate(this.mPetModel);
      this.mPetModel = null;
    }
  }

  /// <summary>
  /// An id of 0 means the current selection, and it returns early when nothing is selected. The
  /// ownership flag is re-read for the stored selection, not for the argument.
  /// </summary>
  public void RefreshPetInfo(int pPetTemplateID = 0)
  {
    if (pPetTemplateID == 0)
    {
      pPetTemplateID = this.SelectedTemplateID;
    }
    if (pPetTemplateID == 0)
    {
      Debug.Log("RefreshPetInfo============== pPetTemplateID == 0 ");
      return;
    }
    this.mIsHaveSelectedPet = Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(this.mSelectdPetTemplateId);
    this.RefreshPetUI(pPetTemplateID);
    // Drops any preview of the previous pet and shows the movie button again, so the next click
    // loads the new pet's preview.
    this.DestroySkillShowRes(true);
    this.petSkillShowStart.SetActive(true);
    // The skill info reads skill level and score before the model loads. The model's skill
    // effect is set when the model is shown: at once if cached, else when its load ends.
    this.RefreshPetSkillLevelInfo(pPetTemplateID);
    this.LoadPetModel(pPetTemplateID);
  }

  /// <summary>
  /// Runs after a buy reply. It redraws the purchase and skill widgets and then handles each
  /// one-shot push flag, clearing it before acting.
  /// </summary>
  public void OnBuyPetCallback()
  {
    int selectedTemplateID = this.SelectedTemplateID;
    if (selectedTemplateID == 0)
    {
      return;
    }
    this.mIsHaveSelectedPet = Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(this.mSelectdPetTemplateId);
    this.RefreshPetUI(selectedTemplateID);
    this.RefreshPetSkillLevelInfo(selectedTemplateID);
    if (this.isShowBuyPetUI)
    {
      this.isShowBuyPetUI = false;
      DisPlayItemData disPlayItemData = new DisPlayItemData();
      disPlayItemData.mPetTemplateID = selectedTemplateID;
      disPlayItemData.mType = DisplayItemType.PET;
      Singleton<sdUICharacter>.Instance.ShowLTItemDisplayUI(disPlayItemData);
    }
    if (this.isNextBtnClick)
    {
      this.isNextBtnClick = false;
      Singleton<sdUICharacter>.Instance.ShowLTLevelMapUI();
      Singleton<sdUICharacter>.Instance.HideLTSingleItemPushUI();
    }
    if (this.isDisplaySKill)
    {
      this.isDisplaySKill = false;
      Singleton<sdUICharacter>.Instance.HideLTSingleItemPushUI();
    }
  }

  /// <summary>
  /// For an owned pet, shows its score, skill level, special skill icon and name, and level-based
  /// frame sprites. It also shows either the max-level tag or a pay button priced for the next
  /// level. For an unowned pet, it shows the level 1 template score and hides the skill block and
  /// both upgrade widgets.
  /// </summary>
  public void RefreshPetSkillLevelInfo(int pSelectedTemplateID)
  {
    bool isHavePet = Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(pSelectedTemplateID);
    if (isHavePet)
    {
      this.petSkillBlock.SetActive(!this.mFreeGetBtn.gameObject.activeInHierarchy);
      SClientPetInfo petInfoByTemplateID = Singleton<sdNewPetMgr>.Instance.GetPetInfoByTemplateID(pSelectedTemplateID);
      if (petInfoByTemplateID != null)
      {
        this.mFightingcapacity.text = sdConfDataMgr.Instance().GetNewPetScore(petInfoByTemplateID.m_uuDBID, petInfoByTemplateID.m_PetZXCSkillLevel) + string.Empty;
        string skillLevelText = petInfoByTemplateID.m_PetZXCSkillLevel.ToString();
        if (petInfoByTemplateID.IsPetSkillMax())
        {
          this.petSkillUpgradeBtn.SetActive(false);
          this.petSkillLevelMax.SetActive(true);
        }
        else
        {
          this.petSkillUpgradeBtn.SetActive(true);
          PayBtnCmpt payBtn = this.petSkillUpgradeBtn.GetComponent<PayBtnCmpt>();
          if (payBtn != null)
          {
            LPayItem payConfigItem = LPaymentConfigManager.GetPayConfigItem(PayIDCustom.PetIDToTID(this.SelectedTemplateID, false), petInfoByTemplateID.m_PetZXCSkillLevel + 1, DealPayReason.UPGRADE, false);

            payBtn.RefreshBtn(payConfigItem);
            // The description key is "PetBuyDes" followed by the current skill level, for example
            // "PetBuyDes2" at level 2.
            payBtn.payDes.text = LanguageManager.GetString("PetBuyDes" + skillLevelText);
          }
          this.petSkillLevelMax.SetActive(false);
        }
        int[] skillIDs = petInfoByTemplateID.skillIDs;
        int skillLevelMax = petInfoByTemplateID.skillLevelMax;
        this.mPetSkillLevel.text = string.Format(LanguageManager.GetString("LevelCurr"), skillLevelText);
        Hashtable petPropertyFromDBID = Singleton<sdNewPetMgr>.Instance.GetPetPropertyFromDBID(petInfoByTemplateID.m_uuDBID);
        // The special skill id comes from the pet's runtime property table, and its icon and name
        // come from the monster skill table.
        int spSkillId = (int)petPropertyFromDBID["SpSkill"];
        Hashtable skillInfo = sdConfDataMgr.Instance().m_MonsterSkillInfo[spSkillId] as Hashtable;
        UIManagerExten.SetSpriteByName(this.mPetSkillIcon, skillInfo["icon"].ToString(), null);
        this.mPetSkillName.text = skillInfo["strName"].ToString();
        // Both sprites use skill level minus one as the array index, so the level must be between
        // 1 and 5.
        UIManagerExten.SetSpriteByName(this.mPetSkillFrame, "PanelAtlas/PartneruiAtlas", this.petSkillFrameSPName[petInfoByTemplateID.m_PetZXCSkillLevel - 1], null);
        UIManagerExten.SetSpriteByName(this.mPetSkillLevelBg, "PanelAtlas/PartneruiAtlas", this.petSkillLevelBgSPName[petInfoByTemplateID.m_PetZXCSkillLevel - 1], null);
      }
    }
    else
    {
      this.mFightingcapacity.text = sdConfDataMgr.Instance().GetNewPetScoreByTemplateID(pSelectedTemplateID, 1) + string.Empty;
      Hashtable petTemplate = sdConfDataMgr.Instance().GetPetTemplate(pSelectedTemplateID.ToString());
      // An unowned pet has no runtime properties, so the special skill id is parsed from the
      // template instead.
      int spSkillId = int.Parse(petTemplate["SpSkill"].ToString());
      Hashtable skillInfo = sdConfDataMgr.Instance().m_MonsterSkillInfo[spSkillId] as Hashtable;
      UIManagerExten.SetSpriteByName(this.mPetSkillIcon, skillInfo["icon"].ToString(), null);
      this.mPetSkillLevel.text = "1";
      this.petSkillBlock.SetActive(false);
      this.petSkillUpgradeBtn.SetActive(false);
      this.petSkillLevelMax.SetActive(false);
      this.mPetSkillName.text = skillInfo["strName"].ToString();
    }
  }

  public void SetPetQuality(int star)
  {
  }

  /// <summary>
  /// Returns null when the template is missing. Otherwise it returns a new object with the
  /// manager's current and required fragment counts.
  /// </summary>
  public PetBuyInfo GetPetBuyInfo(int petTemplateID)
  {
    PetBuyInfo petBuyInfo = new PetBuyInfo();
    Hashtable petTemplate = sdConfDataMgr.Instance().GetPetTemplate(petTemplateID.ToString());
    if (petTemplate == null)
    {
      return null;
    }
    petBuyInfo.curFragmentNum = Singleton<sdNewPetMgr>.Instance.getPetGatherCurNumByPetId(petTemplateID);
    petBuyInfo.maxFragemtnNum = Singleton<sdNewPetMgr>.Instance.getPetGatherMaxNumByPetId(petTemplateID);
    return petBuyInfo;
  }

  /// <summary>
  /// Needs a positive selection and an existing template. It reads the template's "GID" and sends
  /// the merge request on the next frame.
  /// </summary>
  public void OnClickPetGatherOk()
  {
    int selectedTemplateID = this.SelectedTemplateID;
    if (selectedTemplateID > 0)
    {
      Hashtable petTemplate = sdConfDataMgr.Instance().GetPetTemplate(selectedTemplateID.ToString());
      if (petTemplate != null)
      {
        int iGatherId = int.Parse(petTemplate["GID"].ToString());
        base.StartCoroutine(LTPartnerUI.Send_CS_GATHER_ITEM_MERGE_REQ_Update(iGatherId));
      }
    }
  }

  /// <summary>
  /// yield return 0 waits one frame before the merge request is sent.
  /// </summary>
  private static IEnumerator Send_CS_GATHER_ITEM_MERGE_REQ_Update(int iGatherId)
  {
    yield return 0;
    sdPetMsg.Send_CS_GATHER_ITEM_MERGE_REQ(iGatherId);
    yield break;
  }

  /// <summary>
  /// Both inputs must parse as integers. The count is added to the local piece record, or a new
  /// record is created, and the table is saved. For example, an existing "5" plus 3 is stored as
  /// "8". The panel redraws even when parsing fails.
  /// </summary>
  public void AddPetFragement()
  {
    int pieceTid;
    int addCount;
    if (int.TryParse(this.inputid.text, out pieceTid) && int.TryParse(this.inputcount.text, out addCount))
    {
      Hashtable table = RoleRecordData.GetTable(LocalRecordKey.PetPiece);
      Hashtable piece;
      if (table.ContainsKey(pieceTid.ToString()))
      {
        piece = (table[pieceTid.ToString()] as Hashtable);
        int pieceCount = int.Parse(piece[LocalRecordKey.PetPieceCt].ToString());
        pieceCount += addCount;
        // Piece counts are stored as strings, so the value is parsed, summed and written back as
        // text.
        piece[LocalRecordKey.PetPieceCt] = pieceCount.ToString();
        table[pieceTid.ToString()] = piece;
      }
      else
      {
        piece = new Hashtable();
        piece.Add(LocalRecordKey.PetPieceCt, addCount.ToString());
        piece.Add(LocalRecordKey.PetPieceTid, pieceTid.ToString());
        table.Add(pieceTid.ToString(), piece);
      }
      RoleRecordData.Save();
    }
    else
    {
      Debug.Log("输入有误");
    }
    this.RefreshPetInfo(0);
  }

  /// <summary>
  /// Unlocks the buttons locked by OnUpgradeBtnClick, then plays the upgrade particles.
  /// </summary>
  public void PetUpgradeCallBack()
  {
    this.isLockBtn = false;
    SClientPetInfo petInfoByTemplateID = Singleton<sdNewPetMgr>.Instance.GetPetInfoByTemplateID(this.SelectedTemplateID);
    if (petInfoByTemplateID != null)
    {
      this.nowPetLevel = petInfoByTemplateID.m_iLevel;
      // The gain is capped at 5. For example, prePetLevel 2 and a new level of 9 give 8, which is
      // capped to 5.
      int levelGain = this.nowPetLevel - this.prePetLevel + 1;
      if (levelGain > 5)
      {
        levelGain = 5;
      }
    }
    if (this.upgradeEffect)
    {
      this.upgradeEffect.SetActive(true);
      ParticleSystem upgradeParticle = this.upgradeEffect.transform.GetComponent<ParticleSystem>();
      upgradeParticle.Play();
    }
  }

  public void DoLevelAnimation(int times)
  {
  }

  /// <summary>
  /// Redraws the skill widgets and then the model glows from the manager's updated skill level.
  /// </summary>
  public void PetSkillUpgradeCallBack(int pstarLevel = 0)
  {
    this.RefreshPetSkillLevelInfo(this.SelectedTemplateID);
    this.RefreshPetModelEffect(this.SelectedTemplateID);
  }

  /// <summary>
  /// Both mask helpers forward to the base panel's UI mask.
  /// </summary>
  public void ShowAniMask()
  {
    this.ShowUIMask();
  }

  private void HideAniMask()
  {
    this.HideUIMask();
  }

  /// <summary>
  /// Only an unowned pet on a random role is pushed. isDisplaySKill is set so OnBuyPetCallback
  /// closes the push UI if the pet is then bought.
  /// </summary>
  public void TryPushCurrentPet()
  {
    if (!this.mIsHaveSelectedPet && Singleton<ServerDataManager>.Instance.IsRandomRole())
    {
      this.isShowBuyPetUI = false;
      this.isNextBtnClick = false;
      this.isDisplaySKill = true;
      ItemPushData itemPushData = new ItemPushData();
      itemPushData.mUserData = this.SelectedTemplateID;
      itemPushData.mType = DisplayItemType.PET;
      Singleton<sdUICharacter>.Instance.ShowLTSingleItemPushUI(itemPushData);
    }
  }

  /// <summary>
  /// The extra log text is the selected template id.
  /// </summary>
  protected override string getExtralLogString()
  {
    return this.SelectedTemplateID.ToString();
  }
}
