/*
 * Builds the shop's paged grid once, from LTShopManager's page count, item count and per-page
 * limit. The scene's page object is used as the first page and clones are added for the rest. Each
 * item is cloned from the item template, placed on its page and filled by LTShopItem.RefreshItem.
 * Back and cancel both hide the shop through sdUICharacter.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LTShopUI : RPGPanelBase<LTShopUI>
{

    public GameObject itemPrefab;
    public GameObject pagePrefab;

    public RectTransform itemContent;
    public ScrollPage mScrollPage;

    /// <summary>
    /// Page roots in order; index 0 is the template page itself, not a clone.
    /// </summary>
    List<GameObject> pages = new List<GameObject>();

    /// <summary>
    /// Once set, RefreshUI does nothing, so the layout reflects the manager's data as it was on the
    /// first call.
    /// </summary>
    bool isInitPage;

    LTShopManager mInstance;

    public void Awake()
    {
        base.Awake();
        itemPrefab = getPanelObject("ShopItem").gameObject;
        pagePrefab = getPanelObject("group").gameObject;
        itemContent = (RectTransform)getPanelObject("Content").transform;
        mScrollPage = getPanelObject<ScrollPage>("ScrollView");
        mInstance = Singleton<LTShopManager>.Instance;
    }

    public void Start()
    {
        // Refreshes the main character's properties on first show, but only if a main character
        // exists.
        if (sdGameLevel.instance.mainChar != null)
        {
            sdGameLevel.instance.mainChar.RefreshProp();
        }
    }

    public void RefreshUI()
    {
        if (!isInitPage)
        {
            int pageCount = mInstance.pageCount;

            int itemCount = mInstance.itemCount;

            pages.Add(pagePrefab);
            int i = 0;
            if (pageCount > 1)
            {
                // Content width is 1000 units per page, for example 3 pages give a width of 3000,
                // with pageCount - 1 clones added after the template page.
                itemContent.sizeDelta = new Vector2(pageCount * 1000, 0);

                for (i = 0; i < pageCount - 1; i++)
                {
                    GameObject pageObj = GameObject.Instantiate(pagePrefab);
                    pageObj.transform.parent = itemContent.transform;
                    pageObj.transform.localScale = Vector3.one;
                    pages.Add(pageObj);
                }

                mScrollPage.GetComponent<ScrollRect>().enabled = true;
            }
            else
            {
                // With a single page, scrolling is turned off.
                mScrollPage.GetComponent<ScrollRect>().enabled = false;
            }

            for (i = 0; i < itemCount; i++)
            {
                GameObject obj = GameObject.Instantiate(itemPrefab);
                obj.name = "ShopItem_" + (i + 1);
                // Items fill pages in order by integer division: with 6 per page, item index 7
                // goes to page 1.
                obj.transform.parent = pages[i / mInstance.maxCountInpage].transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                // shopItemDate is indexed from 1, so item i reads entry i + 1.
                obj.GetComponent<LTShopItem>().RefreshItem(mInstance.shopItemDate[i + 1]);
            }

            // The template is hidden only after all clones are made, so the clones start active.
            itemPrefab.SetActive(false);

            isInitPage = true;
        }
    }



    public override void OnButtonClicked(Button btn)
    {
        switch (btn.name)
        {
            case "Back":
                Singleton<sdUICharacter>.Instance.HideLTShopUI();
                break;
        }
    }

    public override void OnClickCalcle()
    {
        Singleton<sdUICharacter>.Instance.HideLTShopUI();
    }
}
