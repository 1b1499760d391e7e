/*
 * Gift-package purchase panel. RefreshUI stores a package type, shows the matching one of four
 * package objects, and fills the buy button and the price text from that type's pay config.
 * Pressing buy purchases the stored type. On success it grants the package items, refreshes the
 * role-select panel if it is active, and hides this panel.
 */
using UnityEngine;
using UnityEngine.UI;
using HutongGames.PlayMaker;

public class LTItemPackageUI : RPGPanelBase<LTItemPackageUI> 
{
    private GameObject buyBtn;

    private GameObject[] packageList;

    private Text invalidTxt;

    private bool fromShop = false;

    private ItemIDCustom mType;

    public void Awake()
    {
        base.Awake();

        //初始化gameobject
        buyBtn = getPanelObject("BuyBtn").gameObject;

        // Order matters, because ShowPackage indexes this array: 0 is role suit, 1 pet, 2 SmallMid
        // and 3 SmallSmall.
        packageList = new GameObject[] { getPanelObject("RoleSuitGift").gameObject,
                                        getPanelObject("PetGift").gameObject,
                                        getPanelObject("SmallMidGift").gameObject,
                                        getPanelObject("SmallSmallGift").gameObject};
                                
        invalidTxt = getPanelObject("InvalidTxt").GetComponent<Text>();

        Singleton<sdUICharacter>.Instance.CheckCloseBtn<LTItemPackageUI>(this, "OnClose");
    }

    void ShowPackage(int ind)
    {
        for (int i = 0; i < packageList.Length; i++)
        {
            // Only the object at ind stays active, and an index outside 0–3 hides all four.
            packageList[i].SetActive(i == ind);
        }
    }

    public void OnEnable()
    {
        base.OnEnable();
    }

    public void OnDisable()
    {
        base.OnDisable();
    }

    public override void OnButtonClicked(Button btn)
    {
        if (btn.name == "BuyBtn")
        {
            OnBuyBtnClick(mType);
        }
        else if (btn.name == "OnClose")
        {
            Hide();
        }
    }

    public void SetFromShop()
    {
        fromShop = true;
    }

    public void Hide()
    {
		gameObject.SetActive (false);
        if (fromShop)
        {
            Singleton<sdUICharacter>.Instance.ShowLTShopUI();
        }
    }

    public void RefreshUI(ItemIDCustom pType = ItemIDCustom.RoleSuitPackage)
    {
        // The shop flag is cleared here. A caller that wants Hide to reopen the shop must call
        // SetFromShop after RefreshUI.
        fromShop = false;
        mType = pType;
        ShowUI(pType);      
    }

    private void ShowUI(ItemIDCustom pType)
    {
        switch (pType)
        {
            case ItemIDCustom.RoleSuitPackage:
                ShowPackage(0);
                break;
            case ItemIDCustom.PetPackage:
                ShowPackage(1);
                break;
            case ItemIDCustom.SmallPackageMid:
                ShowPackage(2);
                break;
            case ItemIDCustom.SmallPackageSmall:
                ShowPackage(3);
                break;
            // Any other type shows the role-suit package, but the pay config below is still looked
            // up with the given type.
            default:
                ShowPackage(0);
                break;
        }

        // The package type's integer value selects the pay config entry.
        LPayItem payItem = LPaymentConfigManager.GetPayConfigItem((int)pType, 1, DealPayReason.BUY_SHOP);
        PayBtnCmpt payBtnCmpt = buyBtn.GetComponent<PayBtnCmpt>();
        if (payBtnCmpt != null)
        {
            payBtnCmpt.RefreshBtn(payItem);
        }

        if (invalidTxt)
        {
            invalidTxt.gameObject.SetActive(true);
            string invalidStr = LanguageManager.GetString("GiftPackage");
            // The GiftPackage string is a format pattern whose {0} receives the price in RMB.
            invalidTxt.text = string.Format(invalidStr, payItem.priceInRMB);
        }
    }

    private void OnBuyBtnClick(ItemIDCustom pType)
    {
        BuyPackage();
    }


    public void BuyPackage()
    {
        // Buys the stored mType rather than the argument given to OnBuyBtnClick. On any result
        // code other than SUCCESS the callback does nothing, and the panel stays open.
        LPayLogicExten.dealBuy(null, (int)mType, 1, true, (payResult, b, c) =>
        {
            if (payResult.code == PayResultCode.SUCCESS)
            {
                Singleton<ItemPackageMgr>.Instance.notifyGetPackageItem((int)mType);

                if (RPGPanelBase<LTSelectRoleUI>.instance != null && RPGPanelBase<LTSelectRoleUI>.instance.gameObject.activeInHierarchy)
                {
                    RPGPanelBase<LTSelectRoleUI>.instance.RefreshUINoReward();
                }

                Hide();
            }
        });
    }

    public override void OnClickCalcle()
    {
        Hide();
    }
}
