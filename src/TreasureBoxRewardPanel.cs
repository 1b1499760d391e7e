/*
 * Shows a treasure box for a level, with rewards from that level's item push config, and grants
 * them in three steps. ShowPanel loads the panel and fills the reward slots. The open button plays
 * the box animation and reveals the items. The collect button records the level's reward as taken,
 * adds the items and then closes the panel itself. stage (0 closed, 1 opened, 2 collected) makes
 * each button work once per showing, and CloseAble blocks closing while the reveal or hide
 * animation runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using System.Linq;

/// <summary>
/// 开宝箱面板
/// </summary>
public class TreasureBoxRewardPanel : RPGPanelBase<TreasureBoxRewardPanel>
{
    private int levelIndex = 0;
    /// <summary>
    /// Cleared while the open or collect animations run; the close button does nothing until it is
    /// set again.
    /// </summary>
    private bool CloseAble = true;
    private int stage = 0;
    /// <summary>
    /// The current level's rewards, kept from SetItems so Collect can grant them.
    /// </summary>
    private List<LTPushManager.ItemCount> itemList;
   
    public TreasureBoxRewardPanel()
    {
    }

    public static void ShowPanel(int LevelIndex)
    {

        // The panel is filled before it is made active, so its first visible frame already shows
        // the new rewards.
        UIManagerExten.LoadPanel<TreasureBoxRewardPanel>((obj) =>
        {
            instance.SetItems(sdConfDataMgr.Instance().getLevelItemPushConfig(LevelIndex).items, LevelIndex);
            instance.gameObject.SetActive(true);
        }, false);

    }


    private void SetItems(List<LTPushManager.ItemCount> list,int index)
    {
        // Each showing resets to the closed-box look: the effect and collect button hidden, the
        // pointer shown.
        getPanelObject("Effect").gameObject.SetActive(false);
        getPanelObject("Finger").gameObject.SetActive(true);
        getPanelObject("Collect").gameObject.SetActive(false);
        itemList = list;
        levelIndex = index;
        stage = 0;

        var colors = GetComponent<QualityColorList>().QualityColorItemList;

        for (int i = 0; i < list.Count; i++)
        {
            // Slots are named RewardItem1, RewardItem2 and so on. Filling stops at the first
            // missing slot, so rewards past the last slot are not shown.
            Transform slot = getPanelObject("RewardItem" + (i + 1));
            if (slot == null)
            {
                break;
            }
            var data = sdConfDataMgr.Instance().GetItemById(list[i].itemID.ToString());
            UIManagerExten.SetSpriteByName(slot.Find("bg/ItemIcon").GetComponent<Image>(), data["IconPath"].ToString());
            var countText = slot.Find("count").GetComponent<Text>();
            // Quality picks the count's gradient colour, capped at the last colour. With 4
            // colours, quality 2 uses index 1 and quality 6 uses index 3. Quality must be at least
            // 1 for a valid index.
            countText.GetComponent<Candlelight.UI.SimpleGradient>().BottomColor = colors[Mathf.Min(int.Parse(data["Quility"].ToString()), colors.Length) - 1];
            countText.text = data["ShowName"] + "x" + list[i].Count;

            slot.gameObject.SetActive(true);
        }

        // Hides the leftover slots until a name is not found; for example, 2 rewards hide
        // RewardItem3, RewardItem4 and so on. If the rewards outran the slots, the first lookup
        // fails and nothing is hidden.
        int nextIndex = list.Count;

        while (true)
        {
            Transform slot = getPanelObject("RewardItem" + (nextIndex + 1));
            if (slot != null)
            {
                slot.gameObject.SetActive(false);
                nextIndex++;
            }
            else
            {
                break;
            }

        }
    }

    
    public override void OnButtonClicked(UnityEngine.UI.Button btn)
    {
    
        if(btn.name == "OpenButton")
        {
            // Opening works only in stage 0, so repeated presses during or after the animation do
            // nothing.
            if (stage == 0)
            {
                stage = 1;
                CloseAble = false;
                 
                Animation ani = getPanelObject<Animation>("TreasureBox");
                ani.Play("OpenAni_UI", PlayMode.StopAll);
                // The second clip is queued to start once the opening clip completes.
                ani.PlayQueued("OpenAni2_UI", QueueMode.CompleteOthers);
                getPanelObject("Finger").gameObject.SetActive(false);
                
                // Runs when the opening clip ends. The collect button appears at once, but closing
                // stays blocked until the gift element's in-animation finishes.
                CoroutineHelper.StartYieldWaitSecondsCallback(ani["OpenAni_UI"].length, delegate()
                   {
                       //点击打开宝箱
                       getPanelObject("Effect").gameObject.SetActive(true);
                       getPanelObject("Items").gameObject.SetActive(true);
                       PlayDoozyuiAniByElementName("GiftShowAni_1", true);
                       CoroutineHelper.StartYieldWaitSecondsCallback(getInAnimationsFinishTime(getPanelUIElementByElementName("GiftShowAni_1")),
                           delegate()
                           {
                               CloseAble = true;
                           });


                       getPanelObject("Collect").gameObject.SetActive(true);                     
                    });
                

            }
           
        }else if(btn.name == "Collect")
        {
            // Collect counts only in stage 1, and the button is hidden at once, so the rewards are
            // granted once per showing.
            if (stage == 1)
            {
                CloseAble = false;
                stage = 2;
                // The level's reward is marked as taken before the items are added.
                Singleton<NewLevelManger>.Instance.setLevelItemPushRewardGet(levelIndex);
                getRewardItems(itemList);
                PlayDoozyuiAniByElementName("GiftShowAni_1", false);
                // After the gift element's out-animation, closing is allowed and the close handler
                // runs with the panel's own close button, so the panel shuts itself.
                CoroutineHelper.StartYieldWaitSecondsCallback(getOutAnimationsFinishTime(getPanelUIElementByElementName("GiftShowAni_1")),
                         delegate()
                         {
                             CloseAble = true;
                             OnButtonClicked(getPanelObject<Button>("CloseBtn"));
                         });
                getPanelObject("Collect").gameObject.SetActive(false);
                //点击领取奖励
               
            }

        }else if(btn.name == "CloseBtn")
        {
            // Ignored while an animation holds CloseAble false, which covers the whole time from
            // opening to the end of the reveal.
            if (!CloseAble) { return; }
            //关闭面板
            stage = 0;
            // Stops the gift element's loops, replays its in-animation call, and hides the items,
            // so the next showing starts with them hidden.
            StopAllLoopAnimationsByElementName("GiftShowAni_1");
            PlayDoozyuiAniByElementName("GiftShowAni_1", true, true);
            getPanelObject("Items").gameObject.SetActive(false);
            gameObject.SetActive(false);
      

            // When the level map is open, its guide trigger is passed to the guide manager once
            // this panel is hidden.
            if (RPGPanelBase<LTLevelMapUI>.instance != null&&RPGPanelBase<LTLevelMapUI>.instance.gameObject.activeInHierarchy)
            {
                LTGuideTrigger gTri = RPGPanelBase<LTLevelMapUI>.instance.gameObject.GetComponent<LTGuideTrigger>();
                Singleton<LTRookieGuideManager>.Instance.ShowGuideByManualControl(gTri);

            }
        }
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    /// <param name="itemList"></param>
    private void getRewardItems(List<LTPushManager.ItemCount> itemList)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            var reward = itemList[i];

            // Coins and diamonds go to the currency totals, and any other reward is looked up in
            // the item config.
            if (reward.itemID == (int)TemplateIDCustom.Coin)
            {
                Singleton<sdGameItemMgr>.Instance.AddCoin(reward.Count);
            }
            else if (reward.itemID == (int)TemplateIDCustom.Diamond)
            {
                Singleton<sdGameItemMgr>.Instance.AddDiamond(reward.Count);
            }
            else
            {
                var item = sdConfDataMgr.Instance().GetItemById(reward.itemID.ToString());

                // The item row stores Class and SubClass as text; both must parse as integers.
                int itemClass = int.Parse(item["Class"].ToString());// 物品类型
                int subclass = int.Parse(item["SubClass"].ToString());// 物品子类型

                // A class 101 item whose SubClass is not 2 adds one pet, using the item's Expend
                // field and ignoring Count. Items of any other class go into the bag with their
                // count.
                if (itemClass == 101)
                {
                    if (subclass == 2)
                    { 
                        //宠物碎片
                    }
                    else
                    {
                        //宠物物品
                        sdPetMsg.msg_SC_PET_ADD_NTF_Offline(int.Parse(item["Expend"].ToString()));
                    }
                }
                else
                {
                    //获取物品放入包裹中
                    sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, reward.itemID, reward.Count);
                }
            }
        }
    }

}
