/*
 * Fills a sweep reward panel from QuickEndResultData: an optional coin slot at index 0, then one
 * slot per entry of items, using each key as the item id and each value as the count. Slots are
 * cloned from a hidden template and reused by index; slots beyond the current reward are hidden.
 * The pop-ins are staggered by slot index, and the close button waits for them to finish.
 * Afterwards the role attribute panel is told to refresh if it is showing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LTShowRewardItemUI : RPGPanelBase<LTShowRewardItemUI> {
    public ShowRewardItem itemPrefab;
    /// <summary>
    /// Slots keyed by display position; entries are kept and reused across refreshes.
    /// </summary>
    public Dictionary<int, ShowRewardItem> rewardItems = new Dictionary<int, ShowRewardItem>();

    public bool isShowAniPlaying;

    /// <summary>
    /// Number of slots filled by the last RefreshUI, which IsPlayingShowAni relies on.
    /// </summary>
    int itemIndex;

    public void Awake()
    {
        base.Awake();
        itemPrefab = getPanelObject<ShowRewardItem>("ItemPre");
        itemPrefab.gameObject.SetActive(false);
    }

    public override void OnButtonClicked(Button btn)
    {
        if (IsPlayingShowAni())
            return;
        switch (btn.name)
        {
            case "CloseBtn":
                Singleton<sdUICharacter>.Instance.HideLTDisplayRewardItemUI();
                break;
        }
    }

    public void RefreshUI(QuickEndResultData pData)
    {
        int allItemsCount = 0;
        itemIndex = 0;
        // Coins take slot 0 only when CoinCount is positive; the item slots follow from the next
        // index.
        if (pData.CoinCount > 0)
        {
            allItemsCount = pData.items.Count + 1;
            if (rewardItems.ContainsKey(itemIndex))
            {
                rewardItems[itemIndex].RefreshItem(
                    (int)TemplateIDCustom.Coin,
                    0,
                    pData.CoinCount);
            }
            else
            {
                ShowRewardItem item = GetNewItem();
                item.RefreshItem(
                    (int)TemplateIDCustom.Coin,
                    0,
                    pData.CoinCount);
                rewardItems[itemIndex] = item;
            }
            itemIndex++;
        }
        else
        {
            allItemsCount = pData.items.Count;
        }

        var enumer = pData.items.GetEnumerator();
        while (enumer.MoveNext())
        {
            if (rewardItems.ContainsKey(itemIndex))
            {
                rewardItems[itemIndex].RefreshItem(enumer.Current.Key, 0, enumer.Current.Value);
                rewardItems[itemIndex].gameObject.SetActive(true);
            }
            else
            {
                ShowRewardItem item = GetNewItem();
                item.RefreshItem(enumer.Current.Key, 0, enumer.Current.Value);
                rewardItems[itemIndex] = item;
            }
            itemIndex++;
        }

        var enumer2 = rewardItems.GetEnumerator();
        while (enumer2.MoveNext())
        {
            // Keys below itemIndex belong to this reward; the others are left over from a larger
            // earlier reward.
            if (enumer2.Current.Key < itemIndex)
            {
                enumer2.Current.Value.gameObject.SetActive(true);
                // The delay grows by 0.1 s per slot, so slot 0 starts at once and slot 3 waits 0.3
                // s.
                enumer2.Current.Value.mAniDelayTime = enumer2.Current.Key * 0.1f;
                enumer2.Current.Value.ShowItemAni();
            }
            else
                enumer2.Current.Value.gameObject.SetActive(false);
        }
        RefreshPreUIInfo();
    }

    void RefreshPreUIInfo() {

        // The role attribute panel is refreshed only if it exists and is active in the hierarchy.
        if (RPGPanelBase<LTRoleAttrUI>.instance != null) { 
            if (RPGPanelBase<LTRoleAttrUI>.instance.gameObject.activeInHierarchy) {
                RPGPanelBase<LTRoleAttrUI>.instance.RefreshInfoAfterSweep();
            }
        }
    }

    /// <summary>
    /// The clone is placed under the template's parent at the origin with unit scale, and it is
    /// active even though the template is hidden.
    /// </summary>
    public ShowRewardItem GetNewItem()
    {
        GameObject item = GameObject.Instantiate(itemPrefab.gameObject);
        item.transform.SetParent(itemPrefab.transform.parent);
        item.SetActive(true);
        item.transform.localPosition = Vector3.zero;
        item.transform.localScale = Vector3.one;
        return item.GetComponent<ShowRewardItem>();
    }

    /// <summary>
    /// Reads the last filled slot, whose pop-in has the longest delay; with no slot filled
    /// (nothing won, or no refresh yet) nothing plays.
    /// </summary>
    public bool IsPlayingShowAni()
    {
        return itemIndex > 0 && rewardItems[itemIndex - 1].isPlayingShowAni;
    }
}
