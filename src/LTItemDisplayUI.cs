/*
 * Shows one item as a 3D model under the ItemModel node, with its name and a title sprite, for a
 * pet, a weapon or a role suit picked by DisPlayItemData.mType. A suit is shown by cloning the
 * model already under the avatar camera straight away. Pets and weapons are loaded through
 * ResourceMgr and placed in a callback that receives the ResLoadParams filled in here. Each path
 * removes the previous model through DestroyPetModel, and the callbacks do it again, so a load
 * that finishes late still replaces whatever is shown. Awake must run before RefreshInfo because
 * it finds the panel objects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/** 此界面显示道具，包括宠物、武器、皮肤等*/
public class LTItemDisplayUI : RPGPanelBase<LTItemDisplayUI>
{
    Text itemName = null;
    GameObject itemModelParent;
    GameObject mItemModel;
    Image mTitle;

    public void Awake()
    {
        base.Awake();
        itemModelParent = getPanelObject("ItemModel").gameObject;
        itemName = getPanelObject("ItemName").GetComponent<Text>();

        mTitle = getPanelObject<Image>("ChageTitle");
    }

    public override void OnButtonClicked(Button btn)
    {
        if (btn.name == "ConfirmBtn")
        {
            sdUICharacter.Instance.HideLTItemDisplayUI();
        }
    }

    public void RefreshInfo(DisPlayItemData pDate)
    {
        //第一步：设置Display面板位于最上层
        gameObject.transform.SetAsLastSibling();

        // Every type reads mPetTemplateID, which holds the suit index for a suit and the item id
        // for a weapon. None shows nothing and leaves the previous model in place.
        switch (pDate.mType)
        {
            case DisplayItemType.None:
                break;
            case DisplayItemType.PET:
                ShowPet(pDate.mPetTemplateID);
                break;
            case DisplayItemType.WEAPON:
                ShowWeapon(pDate.mPetTemplateID);
                break;
            case DisplayItemType.RoleSuit:
                ShowSuit(pDate.mPetTemplateID);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing unless the level has an avatar camera. When the requested suit is not the one
    /// currently shown, the main character is dressed in it before the camera's first child is
    /// cloned.
    /// </summary>
    void ShowSuit(int suitIndex)
    {
        if (sdGameLevel.instance.avatarCamera != null)
        {
            if (Singleton<LTRoleSuitManager>.Instance.CurShowRoleSuitIndex != suitIndex)
            {
                sdGameLevel.instance.mainChar.SetDressBySid(Singleton<LTRoleSuitManager>.Instance.GetRoleSuitIdByIndex(suitIndex).ToString(), true);
            }

            GameObject sourceRoleModel = sdGameLevel.instance.avatarCamera.transform.GetChild(0).gameObject;
            SuitSimpleData suitData = Singleton<LTRoleSuitManager>.Instance.GetSuitData(suitIndex);
            if (sourceRoleModel != null)
            {
                DestroyPetModel();
                mItemModel = Instantiate(sourceRoleModel);
                mItemModel.name = "PetPropModel";
                // The parent's scale, position and rotation are reset, so the fixed local values
                // below (depth -1000, scale 200) are not combined with any earlier transform of
                // ItemModel.
                itemModelParent.transform.localScale = Vector3.one;
                itemModelParent.transform.localPosition = Vector3.zero;
                itemModelParent.transform.localEulerAngles = Vector3.zero;
                mItemModel.transform.parent = itemModelParent.transform;
                mItemModel.transform.localPosition = new Vector3(0, -160, -1000);
                mItemModel.transform.localScale = Vector3.one * 200;
                HowinMonoUtil.SetLayer(mItemModel, LayerMask.NameToLayer("UI"));
                mItemModel.SetActive(true);

                string idleAniName = suitData.IdelAniName;
                Animation modelAnimation = mItemModel.GetComponent<Animation>();
                if (modelAnimation != null)
                {
                    // The idle clip is played only if the clone's Animation has a state with that
                    // name; otherwise no clip is started here.
                    AnimationState idleState = modelAnimation[idleAniName];
                    if (idleState != null)
                    {
                        modelAnimation.Play(idleAniName);
                    }
                }

                getPanelObject<Text>("SuitWeapon").gameObject.SetActive(true);
                // The label joins the localized OKText with the ShowName of the suit's related
                // weapon from the item table, wrapped in size-35 rich text.
                getPanelObject<Text>("SuitWeapon").text = LanguageManager.GetString("OKText") + ":<size=35>" + 
                    sdConfDataMgr.Instance().GetItemById(suitData.relevantWeaponID.ToString())["ShowName"].ToString() + "</size>";

                itemName.text = suitData.suitName;

                UIManagerExten.SetSpriteByName(mTitle, "PanelAtlas/CommonAtlas", "Common_JUESE");

                Singleton<LTRoleSuitManager>.Instance.HideSuitModelEffect(Singleton<LTRoleSuitManager>.Instance.GetRoleSuitIdByIndex(suitIndex), mItemModel);
            }
        }
    }

    void ShowPet(int pTemplateID)
    {
        // A template id with no table entry returns before the old model is removed, so the panel
        // keeps its previous content.
        Hashtable pHashTable = sdConfDataMgr.Instance().GetPetTemplate(pTemplateID.ToString());
        if(pHashTable == null)
        {
            return;
        }

        getPanelObject<Text>("SuitWeapon").gameObject.SetActive(false);


        UIManagerExten.SetSpriteByName(mTitle, "PanelAtlas/CommonAtlas", "Common_huoban");

        string pModelName = pHashTable["Res"].ToString();
        itemName.text = pHashTable["Name"].ToString();
        DestroyPetModel();
        ResLoadParams mParams = new ResLoadParams();
        mParams.pos = new Vector3(0, -148, -573);
        mParams.rot.Set(0f, 180f, 0f, 0f);
        mParams.scale = new Vector3(180f, 180f, 180f);
        // The pet path is the template's Res name plus "_UI", so a Res of "Cat" loads "Cat_UI".
        string pPath = pModelName + "_UI";

        Singleton<ResourceMgr>.Instance.LoadPet(pPath, PetLoadInstantiate, mParams);
    }

    /// <summary>
    /// Callback for LoadPet. A null result leaves the current model untouched, and position and
    /// scale come from the ResLoadParams built in ShowPet.
    /// </summary>
    public void PetLoadInstantiate(ResLoadParams param, GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        DestroyPetModel();
        mItemModel = Instantiate(obj);
        mItemModel.name = "PetPropModel";

        mItemModel.transform.parent = itemModelParent.transform;
        mItemModel.transform.localPosition = param.pos;
        mItemModel.transform.localScale = param.scale;
        HowinMonoUtil.SetLayer(mItemModel, LayerMask.NameToLayer("UI"));
        mItemModel.SetActive(true);
        sdConfDataMgr.Instance().OnModelPlayIdleAnm(mItemModel);
    }


	/// <summary>
	/// Sets the title, the name and the hidden suit label, then loads the item's Filename model.
	/// mParams.info carries the same name along to the callback.
	/// </summary>
	public void ShowWeapon(int pTemplateID)
	{
        UIManagerExten.SetSpriteByName(mTitle, "PanelAtlas/CommonAtlas", "Common_daoju");

		Hashtable pHashTable = sdConfDataMgr.Instance ().GetItemById (pTemplateID.ToString ());
		string pModelName = pHashTable ["Filename"].ToString();

        getPanelObject<Text>("SuitWeapon").gameObject.SetActive(false);

		itemName.text = pHashTable ["Name"].ToString();
		DestroyPetModel ();

        ResLoadParams mParams = new ResLoadParams();
        mParams.info = pModelName;
        mParams.userdata0 = string.Empty;
        mParams.userdata1 = string.Empty;

        mParams.pos = new Vector3(117, -88, -700);
        mParams.scale = new Vector3(200, 200, 200);
        Singleton<ResourceMgr>.Instance.LoadModel(pModelName, OnLoadWeaponModel, mParams);
	}

    /// <summary>
    /// Callback for LoadModel. It places the clone with the pos and scale from ShowWeapon and a
    /// fixed world rotation of 49 degrees about Z. Unlike the pet path, it neither renames the
    /// clone, activates it nor starts an animation.
    /// </summary>
    public void OnLoadWeaponModel(ResLoadParams param, GameObject obj)
    {
        if (obj != null)
        {
            DestroyPetModel();
            mItemModel = Instantiate(obj);
            mItemModel.transform.SetParent(itemModelParent.transform);

            mItemModel.transform.localPosition = param.pos;
            mItemModel.transform.localScale = param.scale;

            mItemModel.transform.eulerAngles = new Vector3(0, 0, 49);
            HowinMonoUtil.SetLayer(mItemModel, LayerMask.NameToLayer("UI"));

            //设置深度为ModelParent上
            UIDepth pDepth = itemModelParent.GetComponent<UIDepth>();
            if (pDepth != null)
            {
                pDepth.setDepth();
            }
        }
    }

    /// <summary>
    /// Destroys the shown model and clears the field. It does nothing when no model is shown.
    /// </summary>
    void DestroyPetModel()
    {
        if(mItemModel != null)
        {
            GameObject.Destroy(mItemModel);
            mItemModel = null;
        }
    }

    /// <summary>
    /// Cancel is handled as a click on ConfirmBtn, so it hides the panel the same way.
    /// </summary>
    public override void OnClickCalcle()
    {
        OnButtonClicked(getPanelObject<Button>("ConfirmBtn"));
    }
}

/// <summary>
/// Request for RefreshInfo: mType picks the display path, and mPetTemplateID carries the pet
/// template id, item id or suit index for that path.
/// </summary>
public class DisPlayItemData
{
    public DisplayItemType mType;
    public int mPetTemplateID;
}
