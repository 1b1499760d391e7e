/*
 * Shows one shop entry and handles its buy button. An entry with an empty noBuyName is a paid
 * item: it looks up a payment config and lets PayBtnCmpt set up the price and click. Any other
 * entry is a gift pack that cannot be bought here: its button opens the gift pack panel, and its
 * state is checked again each time the entry is enabled. The entry's icon, text and sale flag come
 * from ShopItemData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class LTShopItem : MonoBehaviour
{
    public Image itemIcon;
    public Text itemDes;
    public GameObject flag;
    public Text faltText;

    public Button mBuyBtn;
    [HowinInspectorLabel("无需购买文本")]
    public Text noBuyTxt;
    [HowinInspectorLabel("已经购买按钮")]
    public GameObject hasBuyObj;
    /// <summary>
    /// Payment config found for the item id and count; it is passed to the button component.
    /// </summary>
    LPayItem mPayItem;
    ShopItemData mData;
    /// <summary>
    /// Set from the data's itemTid; SetItemId maps it to itemID.
    /// </summary>
    TemplateIDCustom templateID;
    ItemIDCustom itemID;
    /// <summary>
    /// Taken from mBuyBtn in Awake; used to show the price and to blank the price texts on gift
    /// packs.
    /// </summary>
    PayBtnCmpt btnCmpt;
    /// <summary>
    /// 是否表示刷新了小大礼包
    /// </summary>
    bool isRefreshSmallPackage;

    public void Awake()
    {
        isRefreshSmallPackage = false;
        if (mBuyBtn != null)
        {
            // The listener is added here and removed in OnDestroy, so it is registered once for
            // the object's life.
            mBuyBtn.onClick.AddListener(OnbuyBtnClick);
            btnCmpt = mBuyBtn.GetComponent<PayBtnCmpt>();
        }
    }

    public void OnEnable()
    {
        // The flag is set by RefreshSmallPackage and cleared by a paid refresh, so only gift pack
        // entries recheck their state each time they are shown again.
        if (isRefreshSmallPackage)
        {
            RefreshSmallPackage();
        }
    }

    /// <summary>
    /// Marks the entry as a gift pack so OnEnable checks it again. A pack blocked on this channel
    /// hides the whole entry. A pack that can still be claimed shows the button with blank price
    /// texts and the noBuyName label. Otherwise the "already bought" object replaces the button.
    /// </summary>
    void RefreshSmallPackage()
    {
        isRefreshSmallPackage = true;
    
        ItemPackageMgr itemMgr = Singleton<ItemPackageMgr>.Instance;
        if (itemMgr.IsShowSmallPackageChannel(itemID))
        {
           
            if (itemMgr.IsShowSmallPackageCount((int)itemID))
            {
                mBuyBtn.gameObject.SetActive(true);
                hasBuyObj.SetActive(false);

                btnCmpt.payCost.text = string.Empty;
                btnCmpt.payDes.text = string.Empty;
                btnCmpt.payRmbCost.text = string.Empty;

                noBuyTxt.text =  mData.noBuyName;
            }
            else
            {
                hasBuyObj.SetActive(true);
                mBuyBtn.gameObject.SetActive(false);
            }
        }
        else //屏蔽的小大礼包
        {
            gameObject.SetActive(false);
        }
    }

    public void OnDestroy()
    {
        if (mBuyBtn != null)
        {
            mBuyBtn.onClick.RemoveListener(OnbuyBtnClick);
        }
    }

    /// <summary>
    /// Only these four template ids are mapped; for any other, itemID keeps its last value.
    /// </summary>
    void SetItemId()
    {
        if (templateID == TemplateIDCustom.Coin)
        {
            itemID = ItemIDCustom.Coin;
        }
        else if (templateID == TemplateIDCustom.Diamond)
        {
            itemID = ItemIDCustom.Diamond;
        }
        else if (templateID == TemplateIDCustom.SmallPackageMid)
        {
            itemID = ItemIDCustom.SmallPackageMid;
        }
        else if (templateID == TemplateIDCustom.SmallPackageSmall)
        {
            itemID = ItemIDCustom.SmallPackageSmall;
        }
    }

    /// <summary>
    /// The icon is resized to its sprite's native size after it is set, and itemID must be set
    /// before the payment lookup or the pack check, because both read it.
    /// </summary>
    public void RefreshItem(ShopItemData pData)
    {
        mData = pData;
        itemDes.text = pData.itemInfo;
        UIManagerExten.SetSpriteByName(itemIcon, "PanelAtlas/ShopUIAtlas", pData.itemICon);
        itemIcon.SetNativeSize();

        templateID = (TemplateIDCustom)pData.itemTid;
        SetItemId();
    
        if (string.IsNullOrEmpty(mData.noBuyName))
        {
            // Clearing the flag stops OnEnable from running gift pack checks on a reused entry
            // that is now a paid item.
            isRefreshSmallPackage = false;
            mBuyBtn.gameObject.SetActive(true);
            hasBuyObj.SetActive(false);
            noBuyTxt.text = string.Empty;

            mPayItem = LPaymentConfigManager.GetPayConfigItem((int)itemID, pData.itemCount, DealPayReason.buyInBusiness);
            //设置总的Handle 播放按钮，然后 播放按钮 会自动的进行：
            //1.设置显示砖石的显示
            //2.设置当前点击事件
            btnCmpt.RefreshBtn(mPayItem);
        }
        else//刷新小大礼包
        {
            RefreshSmallPackage();
        }

        // A special type not listed here leaves the flag as it was.
        switch (pData.itemSpecialType)
        {
            case ShopItemSpecialType.None:
                flag.SetActive(false);
                break;
            case ShopItemSpecialType.HOTSALE:
                flag.SetActive(true);
                faltText.text = LanguageManager.GetString("ShopHot");
                break;
            case ShopItemSpecialType.LIMITSALE:
                flag.SetActive(true);
                faltText.text = LanguageManager.GetString("ShopTime");
                break;
        }
    }




    /// <summary>
    /// The branch uses the same test as RefreshItem: paid items start a purchase, which only logs
    /// on success here, while gift packs close the shop and open the gift pack panel marked as
    /// coming from the shop.
    /// </summary>
    public void OnbuyBtnClick()
    {
        if (string.IsNullOrEmpty(mData.noBuyName))
        {
            LPayLogicExten.dealBuy(null, (int)itemID, mData.itemCount, false, (payResult, b, c)=>
            {
                if (payResult.code == PayResultCode.Success)
                {
                    Debug.Log("Success  ------------: Pay");
                }
            });
        }
        else
        {
            Singleton<sdUICharacter>.Instance.HideLTShopUI();
            //添加跳转 (到新手大礼包)
            Singleton<sdUICharacter>.Instance.ShowLTItemPackageUI(itemID);
            RPGPanelBase<LTItemPackageUI>.instance.SetFromShop();
        }
    }

}
