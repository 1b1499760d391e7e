/*
 * Fills a level-clear reward panel from a TempBag: an optional coin slot first, then one slot per
 * bag item, each slot keyed by its position. Slot objects are cloned from a hidden template and
 * kept in rewardItems, so later refreshes reuse them by index and hide any left over from a larger
 * earlier reward. Every shown slot plays its pop-in after the same 0.5 s delay. The close button
 * stays blocked while the last slot's pop-in is still running.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 通关奖励的 (背包；金币)
/// </summary>
/// 
public class LTLeveRewardItemUI : RPGPanelBase<LTLeveRewardItemUI>
{

    /// <summary>
    /// Hidden template that GetNewItem clones; its parent is where the clones are placed.
    /// </summary>
    public ShowRewardItem itemPrefab;

    public bool isShowAniPlaying;

    /// <summary>
    /// Slots keyed by display position from 0; entries are never removed, only hidden when unused.
    /// </summary>
    public Dictionary<int, ShowRewardItem> rewardItems = new Dictionary<int, ShowRewardItem>();

    /// <summary>
    /// Count of slots filled by the latest RefreshUI; IsPlayingShowAni also reads it.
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
        // Clicks are ignored until the pop-in animation ends.
        if (IsPlayingShowAni ())
            return;
        switch (btn.name)
        {
            case "CloseBtn":
                Singleton<sdUICharacter>.Instance.HideLTDisplayLevelRewardItemUI();
                break;
        }
    }

    public void RefreshUI(TempBag pData)
    {
        int allItemsCount = 0;
        // Slot 0 goes to coins when money is positive, so items then start at 1; with no money,
        // items start at 0.
        itemIndex = 0;
        if (pData.money > 0)
        {
            allItemsCount = pData.itemList.Count + 1;
            if (rewardItems.ContainsKey(itemIndex))
            {
                rewardItems[itemIndex].RefreshItem(
                    (int)TemplateIDCustom.Coin,
                    0,
                    pData.money);
            }
            else
            {
                ShowRewardItem item = GetNewItem();
                item.RefreshItem(
                     (int)TemplateIDCustom.Coin,
                    0,
                     pData.money);
                      rewardItems[itemIndex] = item;
            }

            itemIndex++;
        }
        else
        {
            allItemsCount = pData.itemList.Count;
        }

        var enumer = pData.itemList.GetEnumerator();
        while (enumer.MoveNext())  //遍历list
        {
            TempItem temp = enumer.Current;
            if (rewardItems.ContainsKey(itemIndex))
            {
                rewardItems[itemIndex].RefreshItem(temp.itemId, 0, temp.itemCount);
                rewardItems[itemIndex].gameObject.SetActive(true);
            }
            else
            {
                ShowRewardItem item = GetNewItem();
                item.RefreshItem(temp.itemId, 0, temp.itemCount);
                rewardItems[itemIndex] = item;
            }
            itemIndex++;
        }

        // Slots with a key below itemIndex hold this reward and are shown and animated; the rest
        // are hidden. For example, 40 coins and 2 items fill slots 0 to 2, and a slot 3 from an
        // earlier reward is hidden.
        var enumer2 = rewardItems.GetEnumerator();// 播放物品
        while (enumer2.MoveNext())
        {
            if (enumer2.Current.Key < itemIndex)
            {
                enumer2.Current.Value.gameObject.SetActive(true);
                //播放动画
                enumer2.Current.Value.mAniDelayTime = 0.5f;
                enumer2.Current.Value.ShowItemAni();
            }
            else
                enumer2.Current.Value.gameObject.SetActive(false);
        }

        // The shared bag is cleared once it has been shown.
        Singleton<sdUICharacter>.Instance.tBag = null;
    }

    /// <summary>
    /// The clone sits under the template's parent at its origin with unit scale and is active,
    /// though the template itself stays hidden.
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

    public bool IsPlayingShowAni()
    {
        // A reward of nothing, or no refresh yet, fills no slot and has nothing playing.
        return itemIndex > 0 && rewardItems[itemIndex - 1].isPlayingShowAni;
    }
}
