/*
 * Tracks the seven-day login reward in one PlayerPrefs string, "loginDay", in the form
 * date_day_ended. Here date is the last claim date as a short date string, day is the last claimed
 * day, and ended is 1 after day 7. The show methods read this string to choose which day the
 * reward panel opens on. onGetSevenDayReward grants the item and writes the new state.
 */
using System;
using UnityEngine;

public class SevenDayRewardManager : MonoBehaviour
{


    /// <summary>
    /// Returns true and opens the panel only if the cycle has not ended and today is not the saved
    /// date. With no saved value, the default gives yesterday, day 0 and not ended, so day 1 is
    /// offered.
    /// </summary>
    public static bool tryShowSevenDayReward()
    {
        // The dates are compared as text in the current culture's short date format.
        string saved = PlayerPrefs.GetString("loginDay", DateTime.Today.AddDays(-1).ToShortDateString() + "_0_0");
        string[] values = saved.Split('_');
        if (int.Parse(values[2]) == 1)
        {
            return false;
        }
        if (values[0] == DateTime.Today.ToShortDateString())
        {
            return false;
        }

        int showIndex = int.Parse(values[1]) + 1;
        ShowSevenDayRewardUI(showIndex, false);
        return true;
    }

    /// <summary>
    /// Always opens the panel. After the cycle has ended it shows day 7 as claimed; if a day was
    /// claimed today, it shows that day as claimed; otherwise it shows the next day, such as day 3
    /// after claiming day 2 yesterday.
    /// </summary>
    public static void ShowSevenDayReward()
    {
        string saved = PlayerPrefs.GetString("loginDay", DateTime.Today.AddDays(-1).ToShortDateString() + "_0_0");
        string[] values = saved.Split('_');
        bool isToday = false;
        if (int.Parse(values[2]) == 1)
        {
            ShowSevenDayRewardUI(7, true);
            return;
        }
        if (values[0] == DateTime.Today.ToShortDateString())
        {
            isToday = true;
        }

        int showIndex = int.Parse(values[1]) + (isToday ? 0 : 1);
        ShowSevenDayRewardUI(showIndex, isToday);
    }



    /// <summary>
    /// Day 7 or above writes the ended flag, so tryShowSevenDayReward never offers the reward
    /// again.
    /// </summary>
    public static void onGetSevenDayReward(int day, LTPushManager.ItemCount item)
    {
        GiveRewrad(item);
        string isEnd = day >= 7 ? "1" : "0";
        PlayerPrefs.SetString("loginDay", DateTime.Today.ToShortDateString() + "_" + day + "_" + isEnd);
    }

    /// <summary>
    /// Coins and diamonds go straight to the item manager. Other items go by table class: 101 with
    /// subclass 2 enters the pet path, class 0 with an id such as 1000123 (whose id / 100000 is 10)
    /// is granted only if that weapon is not already owned, and everything else goes into the bag.
    /// </summary>
    static void GiveRewrad(LTPushManager.ItemCount item)
    {
        var tbl = sdConfDataMgr.Instance().GetItemById(item.itemID.ToString());
        if (item.itemID == (int)TemplateIDCustom.Coin)
        {
            Singleton<sdGameItemMgr>.Instance.AddCoin(item.Count);
        }
        else if (item.itemID == (int)TemplateIDCustom.Diamond)
        {
            Singleton<sdGameItemMgr>.Instance.AddDiamond(item.Count);
        }
        else
        {
            int itemclass = int.Parse(tbl["Class"].ToString());
            int itemSubClass = int.Parse(tbl["SubClass"].ToString());
            if (itemclass == 101)
            {
                if (itemSubClass == 2)  //宠物
                {
                    sdPetMsg.msg_SC_GATHER_SINGLE_ENTER_NTF_Offline(item.itemID, item.Count);
                }
            }
            else if (itemclass == 0 && item.itemID / 100000 == 10)
            {
                if (!Singleton<LTPushManager>.Instance.isHaveWeapon(PayIDCustom.WeaponTIDtoItemID(item.itemID)))
                {
                    sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, item.itemID, item.Count);
                }
            }
            else
            {
                sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, item.itemID, item.Count);
            }
        }
        // The message omits the count for a single item and otherwise adds "x" and the count, for
        // example "x5".
        Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("HaveTip") + tbl["ShowName"] + (item.Count == 1 ? string.Empty : "x" + item.Count));
    }

    /// <summary>
    /// Loads the panel if none exists, initializes it for the given day, and puts it last among its
    /// siblings so it draws on top before it is activated.
    /// </summary>
    public static void ShowSevenDayRewardUI(int day, bool isGet)
    {
        if (RPGPanelBase<LTSevenDayRewardUI>.instance == null)
        {
            UIManagerExten.LoadPanel<LTSevenDayRewardUI>(null);
        }
        RPGPanelBase<LTSevenDayRewardUI>.instance.Init(day, isGet);
        RPGPanelBase<LTSevenDayRewardUI>.instance.transform.SetAsLastSibling();
        RPGPanelBase<LTSevenDayRewardUI>.instance.gameObject.SetActive(true);
    }
}
