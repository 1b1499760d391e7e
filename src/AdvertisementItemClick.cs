/*
 * Keeps a package's buy button and its bought flag in step with whether ItemPackageMgr still
 * offers that package, and opens the package UI when clicked. The click listener lives from Awake
 * to OnDestroy, while purchase listeners are attached in OnEnable and detached in OnDisable.
 * JuniorVip listens to the VIP manager and every other type to package-get events; RoleSuitPackage
 * also listens to the suit manager.
 */
using UnityEngine;


using DG.Tweening;
using UnityEngine.Events;

using UnityEngine.UI;

public class AdvertisementItemClick : MonoBehaviour {

    private Button mBtn;
    public GameObject BuyBtnGO;
    //购买标记
    public GameObject getFlagGO;
    /// <summary>
    /// Cast to int, this value is the package ID sent to ItemPackageMgr and matched against
    /// callback IDs.
    /// </summary>
    public ItemIDCustom mType = ItemIDCustom.RoleSuitPackage;
    public void Awake()
    {
        this.mBtn = this.GetComponent<Button>();
        if (mBtn != null) 
        {
            mBtn.onClick.AddListener(OnBtnClick);
        }
    }

    public void OnEnable()
    {
        RefreshBuyBtn();
        if (this.mType == ItemIDCustom.JuniorVip)
        {
            Singleton<LTVipManager>.Instance.buyVipCaalBack += RefreshBuyBtn;
        }
        else
        {
            Singleton<ItemPackageMgr>.Instance.RegisterGetPackageEvent(GetPackageCallback);
        }
        if (this.mType == ItemIDCustom.RoleSuitPackage)
        {
            Singleton<LTRoleSuitManager>.Instance.buySuitCallback += RefreshBuyBtn;
        }
    }

    public void OnDisable()
    {
        if (this.mType == ItemIDCustom.JuniorVip)
        {
            // Each manager instance is checked before unsubscribing; the other two branches do the
            // same.
            if (Singleton<LTVipManager>.Instance != null)
            {
                Singleton<LTVipManager>.Instance.buyVipCaalBack -= RefreshBuyBtn;
            }
            
        }
        else
        {
            if (Singleton<ItemPackageMgr>.Instance != null)
            {
                Singleton<ItemPackageMgr>.Instance.UnRegisterGetPackageEvent(GetPackageCallback);
            }
            
        }
        if (this.mType == ItemIDCustom.RoleSuitPackage)
        {
            if (Singleton<LTRoleSuitManager>.Instance != null)
            {
                Singleton<LTRoleSuitManager>.Instance.buySuitCallback -= RefreshBuyBtn;
            }
        }
    }

    public void RefreshBuyBtn()
    {
        // A pushable package shows the buy button, otherwise the flag, so exactly one of the two
        // is active after every refresh.
        if (Singleton<ItemPackageMgr>.Instance.isPackagePushEnabled((int)mType))
        {
            BuyBtnGO.SetActive(true);
            getFlagGO.SetActive(false);
        }
        else
        {
            getFlagGO.SetActive(true);
            BuyBtnGO.SetActive(false);
        }
    }

    public void GetPackageCallback(GetPackageCallbackType type,int ID)
    {
        // Events for other package IDs and results other than GetSuccess are ignored.
        if ((int)mType==ID)
        {
            switch (type)
            { 
                case GetPackageCallbackType.GetSuccess:
                    RefreshBuyBtn();
                    break;
            }
        }
    }

    public void OnDestroy()
    { 
        if(mBtn != null) 
        {
            mBtn.onClick.RemoveListener (OnBtnClick);
        }
    }


	public void OnBtnClick()
	{
		// Clicks on a package that is no longer pushable do nothing.
		if (Singleton<ItemPackageMgr>.Instance.isPackagePushEnabled((int)mType))
		{
			Singleton<ItemPackageMgr>.Instance.ShowItemPackageUIByID((int)mType);
		}
    }
}
