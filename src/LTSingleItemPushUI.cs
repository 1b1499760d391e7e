/*
 * A popup that shows one purchasable pet, weapon or role suit as a 3D model under ItemModel, with
 * its name and a pay button bound to that item's payment config. RefreshInfo stores the
 * ItemPushData, brings the panel to the front and branches on its type. Pets and weapons get their
 * models through ResourceMgr load callbacks, while a suit clones the model already under the
 * avatar camera. Every path calls DestroyModel first, so mItemModel holds at most one instance.
 */
using System;
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

public class LTSingleItemPushUI : RPGPanelBase<LTSingleItemPushUI>
{
	private Text itemName;
	private GameObject itemModelParent;
	private GameObject mItemModel;
	private ItemPushData mData;
    private PayBtnCmpt buyBtn;
    public void Awake()
    {
        base.Awake();
        itemModelParent = getPanelObject("ItemModel").gameObject;
        itemName = getPanelObject("ItemName").GetComponent<Text>();
        buyBtn = getPanelObject<PayBtnCmpt>("ConfirmBtn");
        Singleton<sdUICharacter>.Instance.CheckCloseBtn<LTSingleItemPushUI>(this,"BackBtn");
    }

    public void RefreshInfo(ItemPushData pDate)
	{
		mData = pDate;
        // Making this the last sibling draws the panel above its siblings on the same canvas.
        gameObject.transform.SetAsLastSibling();
        Debug.Log("ShowTid" + mData.mUserData);
        switch (pDate.mType)
        {
            case DisplayItemType.None:
                break;
            case DisplayItemType.PET:
                ShowPet(pDate.mUserData);
                break;
            case DisplayItemType.WEAPON:
                ShowWeapon(pDate.mUserData);
                break;
            case DisplayItemType.RoleSuit:
                ShowRoleSuit();
                break;
            default:
                break;
        }
        // The depth is reapplied once the type branch has run; if a pet or weapon load is
        // deferred, this can happen before its model is attached.
        UIDepth modelUIDepth = itemModelParent.GetComponent<UIDepth>();
        if (modelUIDepth != null)
        {
            modelUIDepth.setDepth();
        }
    }

    /// <summary>
    /// Does nothing without an avatar camera. Here mUserData is a suit index: if it differs from
    /// the suit now shown, the main character is redressed first, and then the avatar camera's
    /// first child is cloned as the displayed model.
    /// </summary>
    private void ShowRoleSuit()
    {
        if(sdGameLevel.instance.avatarCamera != null)
        {
            if(Singleton<LTRoleSuitManager>.Instance.CurShowRoleSuitIndex != mData.mUserData)
            {
                sdGameLevel.instance.mainChar.SetDressBySid(Singleton<LTRoleSuitManager>.Instance.GetRoleSuitIdByIndex(mData.mUserData).ToString(), true);

            }

            GameObject tmpRoleModel = sdGameLevel.instance.avatarCamera.transform.GetChild(0).gameObject;
            SuitSimpleData suitSimpleData = Singleton<LTRoleSuitManager>.Instance.GetSuitData(mData.mUserData);

            if (!string.IsNullOrEmpty(suitSimpleData.suitPushUISoundPath))
            {
                Singleton<LTPlayUISoundMgr>.Instance.PlayOneShotWithStopPreMusic(suitSimpleData.suitPushUISoundPath);
            }
            if (tmpRoleModel != null)
            {
                DestroyModel();
                mItemModel = Instantiate(tmpRoleModel);
                mItemModel.name = "PetPropModel";
                itemModelParent.transform.localScale = Vector3.one;
                itemModelParent.transform.localPosition = Vector3.zero;
                itemModelParent.transform.localEulerAngles = Vector3.zero;
                mItemModel.transform.parent = itemModelParent.transform;
                mItemModel.transform.localPosition = new Vector3(-119f, -168f, -1000f);
                mItemModel.transform.localScale = Vector3.one * 240.0f;
                HowinMonoUtil.SetLayer(mItemModel, LayerMask.NameToLayer("UI"));
                mItemModel.SetActive(true);

                SuitSimpleData suitData = Singleton<LTRoleSuitManager>.Instance.GetSuitData(mData.mUserData);
                string playAnimName = suitData.IdelAniName;
                var anim = mItemModel.GetComponent<Animation>();
                // The idle clip plays only when the clone has an Animation component with a state
                // of that name; otherwise the model stays still.
                if (anim != null)
                {
                    AnimationState animationState = anim[playAnimName];
                    if (animationState != null)
                    {
                        anim.Play(playAnimName);
                    }
                }

                itemName.text = suitData.suitName;
                int suitTid = PayIDCustom.SuitIDToTID(suitData.suitID, false);
                LPayItem item = LPaymentConfigManager.GetPayConfigItem(suitTid, 1, DealPayReason.GENERALBUY, false);
                buyBtn.RefreshBtn(item);
                Singleton<LTRoleSuitManager>.Instance.HideSuitModelEffect(Singleton<LTRoleSuitManager>.Instance.GetRoleSuitIdByIndex(mData.mUserData), mItemModel);
            }
        }
    }
    /// <summary>
    /// pTemplateID is a pet template id. An unknown id returns before anything changes, so the
    /// previous model and name stay on screen.
    /// </summary>
    private void ShowPet(int pTemplateID)
    {
        Hashtable mPetTemplate = sdConfDataMgr.Instance().GetPetTemplate(pTemplateID.ToString());
        if (mPetTemplate == null)
            return;

        LPayItem item = LPaymentConfigManager.GetPayConfigItem(PayIDCustom.PetIDToTID(pTemplateID, false), 1, DealPayReason.GENERALBUY, false);
        buyBtn.RefreshBtn(item);

        // These fields are read with ToString, so petPushUISoundPath, Res and Name must all be
        // present in the template.
        string pushUIMsc = mPetTemplate["petPushUISoundPath"].ToString();
        if (!string.IsNullOrEmpty(pushUIMsc))
        {
            Singleton<LTPlayUISoundMgr>.Instance.PlayOneShotWithStopPreMusic(pushUIMsc);
        }

        string model = mPetTemplate["Res"].ToString();
        itemName.text = mPetTemplate["Name"].ToString();

        DestroyModel();
        itemModelParent.transform.localScale = Vector3.one;
        itemModelParent.transform.localPosition = Vector3.zero;
        itemModelParent.transform.localEulerAngles = Vector3.zero;

        ResLoadParams param = new ResLoadParams();
        param.pos = new Vector3(-129f, -168f, -1000f);
        param.rot.Set(0, 180, 0, 0);
        param.scale = new Vector3(220f, 220f, 220f);
        // The UI variant of a pet model is loaded by appending _UI to the Res name, so Res "x"
        // loads "x_UI".
        string modelPath = model + "_UI";
        Singleton<ResourceMgr>.Instance.LoadPet(modelPath, PetLoadInstantiate, param);
    }
    /// <summary>
    /// Callback from LoadPet. A null asset is ignored; otherwise the asset is cloned under the
    /// model parent with the position and scale from param, and sdConfDataMgr starts its idle
    /// animation.
    /// </summary>
    public void PetLoadInstantiate(ResLoadParams param,UnityEngine.Object obj)
    {
        if (obj == null)
        {
            return;
        }
        DestroyModel();
        mItemModel = Instantiate(obj) as GameObject;
        mItemModel.name = "PetPropModel";
        mItemModel.transform.parent = itemModelParent.transform;
        mItemModel.transform.localPosition = param.pos;
        mItemModel.transform.localScale = param.scale;
        HowinMonoUtil.SetLayer(mItemModel, LayerMask.NameToLayer("UI"));
        mItemModel.SetActive(true);
        sdConfDataMgr.Instance().OnModelPlayIdleAnm(mItemModel);
    }

    /// <summary>
    /// The weapon template id is converted through WeaponTIDtoItemID for the payment lookup, while
    /// the item table keyed by the same id supplies the model file and the name.
    /// </summary>
    public void ShowWeapon(int pTemplateID)
    {
        LPayItem item = LPaymentConfigManager.GetPayConfigItem(PayIDCustom.WeaponTIDtoItemID(pTemplateID), 1, DealPayReason.GENERALBUY, false);
        buyBtn.RefreshBtn(item);
        Hashtable table = sdConfDataMgr.Instance().GetItemById(pTemplateID.ToString());
        string model = table["Filename"].ToString();
        itemName.text = table["Name"].ToString();

        DestroyModel();

        ResLoadParams param = new ResLoadParams();
        param.info = model;
        param.userdata0 = string.Empty;
        param.userdata1 = string.Empty;
        Singleton<ResourceMgr>.Instance.LoadModel(model, OnLoadWeaponModel, param);
    }

    /// <summary>
    /// Callback from LoadModel; a null model leaves the panel without one. The clone is placed at a
    /// fixed offset with ×180 scale and a 50 degree tilt around z.
    /// </summary>
    public void OnLoadWeaponModel(ResLoadParams param,UnityEngine.GameObject obj)
    {
        if (obj != null)
        {
            DestroyModel();
            mItemModel = Instantiate(obj);
            itemModelParent.transform.localScale = Vector3.one;
            itemModelParent.transform.localPosition = Vector3.zero;
            itemModelParent.transform.eulerAngles = Vector3.zero;
            mItemModel.transform.SetParent(itemModelParent.transform);
            mItemModel.transform.localPosition = new Vector3(-89f, -75f, 0.0f);
            mItemModel.transform.localScale = Vector3.one * 180.0f;
            mItemModel.transform.localEulerAngles = new Vector3(0, 0, 50);
            HowinMonoUtil.SetLayer(mItemModel, LayerMask.NameToLayer("UI"));
        }
    }

    /// <summary>
    /// Unity defers Destroy until the end of the frame, so the field is cleared at once and a new
    /// model can take its place right away.
    /// </summary>
    private void DestroyModel()
	{
		if(mItemModel != null)
		{
			UnityEngine.Object.Destroy(mItemModel);
			mItemModel = null;
		}
	}

    public override void OnButtonClicked(Button btn)
    {
        if (btn.name == "ConfirmBtn")
        {
            Singleton<sdUICharacter>.Instance.LTSingleItemOK(mData, true);
        }else if(btn.name == "BackBtn"){
			Hide();
		}
    }

	/// <summary>
	/// mData must already be set by RefreshInfo, because Hide reads its cancel callback, which runs
	/// after the panel is hidden.
	/// </summary>
	private void Hide()
	{
		Singleton<sdUICharacter>.Instance.HideLTSingleItemPushUI();
		if (mData.cancleCallback != null)
		{
			mData.cancleCallback();
		}
	}
	
	public override void OnClickCalcle(){
		Hide();
	}
}
