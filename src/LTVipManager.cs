/*
 * Keeps the player's VIP state in saved prefs (level, daily-reward flag, free-revive flag) and
 * runs an hourly countdown shown to non-VIP players. Awake starts a one-second repeating tick only
 * for non-VIP players, and each tick writes the countdown into every registered Text. A purchase
 * calls GiveBuyVipGift, which raises the level and dresses and arms that level's suit and weapon.
 * GetVipEverydayGift grants the level's item list and then fires getRewardCallback. vipList must
 * hold data for the current level before either method runs, because both index it by VipLevel.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// VIP管理器
/// </summary>

public class LTVipManager : Singleton<LTVipManager>
{

    /// <summary>
    /// Coin and experience bonus handed to VIP players by GetVipAdditionData; it stays null until
    /// Awake creates it.
    /// </summary>
    private VipAdditionData mAdditionData;
    
    /// <summary>
    /// 倒计时时间
    /// </summary>
    private int CountdownSecond = 60 * 60;

    /// <summary>
    /// 倒计时组件集合,取出来
    /// </summary>
    private List<Text> countdownList = new List<Text>();
    /// <summary>
    /// 倒计时字符串
    /// </summary>
    private string countdown = string.Empty;


    /// <summary>
    /// vip等级数据列表,策划配置的数据,静态数据
    /// </summary>
    public Dictionary<int, VipData> vipList = new Dictionary<int, VipData>();

    protected LTVipManager()
    {

    }

    /// <summary>
    /// 获取奖励后回调
    /// </summary>
    public event CallBack_Void getRewardCallback;

    /// <summary>
    /// 购买成功VIP后回调
    /// </summary>
    public event CallBack_Void buyVipCaalBack;

    public void Awake()
    {
        // The tick is started only if the player is not VIP when Awake runs. If VIP is bought
        // later the tick keeps running, and from then on it writes empty text.
        if (!IsVipPlayer())
        {
            CountdownSecond = 60 * 60;

            //每秒调用倒计时函数
            InvokeRepeating("CountdownOperation", 0, 1.0f);
        }

        // Both bonuses are 0.1. Once the player is VIP, GetVipAdditionData returns this same
        // instance to every caller.
        mAdditionData = new VipAdditionData(0.1f, 0.1f);
    }
    /// <summary>
    /// 倒计时操作
    /// </summary>
    public void CountdownOperation()
    {
        // Counts down one second per tick and wraps to a full hour after zero. Starting at 3600,
        // the first tick (fired at once) shows 3599, and the tick after 0 shows 3600 again.
        if (CountdownSecond <= 0)
        {
            CountdownSecond = 60 * 60;
        }
        else
        {
            CountdownSecond--;
        }

        //倒计时字符串 如:01:23:54
        string cdStr;
        // VIP players get an empty string, so texts still registered are blanked rather than
        // removed.
        if (IsVipPlayer())
        {
            cdStr = string.Empty;
        }
        else
        {
            cdStr = ToolsExtend.GetSecondToHour(CountdownSecond);
        }

        // Every registered Text gets the same string, and it keeps getting it until
        // CancellationVipCountDown removes it.
        for (int i = 0; i < countdownList.Count; i++)
        {
            countdownList[i].text = cdStr;
        }
    }

    /// <summary>
    /// 注册VIP倒计时
    /// </summary>
    /// <param name="pText"></param>
    public void RegisterVipCountDown(Text pText)
    {
        // A VIP player's text is hidden and not registered. Otherwise the text is shown and added
        // once; the Contains check keeps duplicates out.
        if (IsVipPlayer())
        {
            pText.gameObject.SetActive(false);
        }
        else
        {
            pText.gameObject.SetActive(true);

            if (!countdownList.Contains(pText))
            {
                //没有的话就添加这个倒计时组件
                countdownList.Add(pText);
            }
        }
    }

    /// <summary>
    /// 取消VIP倒计时
    /// </summary>
    /// <param name="pText"></param>
    public void CancellationVipCountDown(Text pText)
    {
        // Removing a text that was never registered does nothing.
        if (countdownList.Contains(pText))
        {
            countdownList.Remove(pText);
        }
    }
    /// <summary>
    /// 获取倒计时字符串属性 如:01:23:54
    /// </summary>
    /// <returns></returns>
    public string Countdown
    {
        get
        {
            // Formats the counter on demand instead of waiting for the next tick; empty for VIP
            // players.
            if (IsVipPlayer())
            {
                return string.Empty;
            }
            return ToolsExtend.GetSecondToHour(CountdownSecond);
        }
    }

    /// <summary>
    /// vip复活属性,使用的时候调用OnUseVipResurrection
    /// </summary>
    public bool IsVipResurrection
    {
        get
        {
            // Stored as an int under its own key. Only 1 reads as true, and the default when the
            // key is unset is false.
            return LPlayerUtils.GetInt("LT_IsVipResurrection", 0) == 1;
        }
        set
        {
            if (value)
            {
                LPlayerUtils.Save("LT_IsVipResurrection", 1);
            }
            else
            {
                LPlayerUtils.Save("LT_IsVipResurrection", 0);
            }
        }
    }

    /// <summary>
    /// VIP 等级属性
    /// </summary>
    public int VipLevel
    {
        // Level 0, also the default when nothing is stored, means not VIP. Each write is saved at
        // once.
        get { return LPlayerUtils.GetInt("LT_VipLevel", 0); }
        set { LPlayerUtils.Save("LT_VipLevel", value); }
    }

    /// <summary>
    /// vip玩家属性
    /// </summary>
    public bool IsVipPlayer()
    {
        // Any non-zero level counts as VIP, negative values included. IsVipPushValid returns the
        // exact opposite.
        if (VipLevel != 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 购买VIP后给vip  每日奖励
    /// </summary>
    public void GiveBuyVipGift()
    {
        //VIP等级提升
        VipLevel += 1;


        // The level just raised must be a key in vipList, or the indexer throws. The suit is
        // entered as owned, and the dressing and weapon steps run only when that call returns
        // true.
        if (sdItemMsg.msg_SCID_ROLE_DRESS_SUITENTER_NTF_Offline(vipList[VipLevel].suitID))
        {
            // The suit is worn and made current only when it counts as bought. The weapon step
            // below reads whatever suit index is current at that point.
            if (Singleton<LTRoleSuitManager>.Instance.IsBuyCurSuit(vipList[VipLevel].suitID))
            {
                sdItemMsg.notifyDressItem(vipList[VipLevel].suitID.ToString(), false);
                Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex = Singleton<LTRoleSuitManager>.Instance.GetIndexBySuitId(vipList[VipLevel].suitID);
            }

            SuitSimpleData suitData;
            suitData = Singleton<LTRoleSuitManager>.Instance.GetSuitData(Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex);
            // A relevantWeaponID of -1 means the suit has no linked weapon. Otherwise the weapon
            // is put in the bag if not yet owned, then looked up by template id and equipped.
            if (suitData.relevantWeaponID != -1)
            {
                //vip大师武器id不为-1就说明获得了vip大师装备
                if (!Singleton<WeaponTemplateManager>.Instance.IsGetWeaponByTid(suitData.relevantWeaponID))
                {
                    //还未获取武器
                    sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, suitData.relevantWeaponID, 1);
                }

                //此时四星武器已获得
                ulong weaponuid = Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(suitData.relevantWeaponID);

                // ulong.MaxValue from the lookup means no item with that template id was found, so
                // equipping and the current-weapon fields are left unchanged.
                if (weaponuid != ulong.MaxValue)
                {
                    sdItemMsg.notifyEquipItem(weaponuid.ToString(), 1);
                    Singleton<sdGameItemMgr>.Instance.CurWeaponTID = suitData.relevantWeaponID;
                    Singleton<WeaponTemplateManager>.Instance.CurWeaponIndex = Singleton<WeaponTemplateManager>.Instance.GetWeaponIndexByTempId(suitData.relevantWeaponID);
                }
            }
        }

        //将IsVipResurrection设置为true，表示无尽模式在获取奖励的时候会免费复活
        IsVipResurrection = true;
    }
    /// <summary>
    /// 领取每日vip奖励
    /// </summary>
    public void GetVipEverydayGift()
    {

        // Reads the reward list for the current level, so vipList needs a key for that level.
        // ItemIDs and ItemCounts are read in pairs by index, so ItemIDs needs at least as many
        // entries as ItemCounts.
        var tempGift = vipList[VipLevel];

        if ((tempGift.ItemCounts != null) && (tempGift.ItemCounts.Length > 0))
        {
            for (int i = 0; i < tempGift.ItemCounts.Length; i++)
            {
                int templateId = tempGift.ItemIDs[i];
                int count = tempGift.ItemCounts[i];

                // Coins and diamonds go straight to the currency totals, and any other id goes
                // into the bag. For example, ids {Coin, 3001} with counts {500, 2} add 500 coins
                // and two of item 3001.
                if (templateId == (int)TemplateIDCustom.Coin)
                {
                    Singleton<sdGameItemMgr>.Instance.AddCoin(count);
                }
                else if (templateId == (int)TemplateIDCustom.Diamond)
                {
                    Singleton<sdGameItemMgr>.Instance.AddDiamond(count);
                }
                else
                {
                    //放到背包中
                    sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, templateId, count);

                }

            }

        }

        // The flag is set even when the list is empty, and before listeners run, so a refresh
        // inside getRewardCallback already sees the reward as claimed.
        IsGetTodayReward = true;

        if (getRewardCallback != null)
        {

            getRewardCallback();
        }

        Singleton<sdUICharacter>.Instance.ShowMsgLine(LanguageManager.GetString("DailyVIPTip"), Color.white, 2f);
    }

    /// <summary>
    /// 返回1级VIP奖励数据
    /// </summary>
    /// <returns></returns>
    public VipData GetVipData()
    {
        // Always the level-1 entry, whatever the current level; LTVipUI uses it for the reward
        // preview.
        return vipList[1];
    }

    /// <summary>
    /// 每日vip奖励属性
    /// </summary>
    public bool IsGetTodayReward
    {
        // Saved flag that LTVipUI.RefreshUI reads to choose between the claim button and the
        // claimed note.
        get { return LPlayerUtils.GetInt("IsGetTodayReward", 0) == 1; }
        set
        {
            if (value)
            {
                LPlayerUtils.Save("IsGetTodayReward", 1);
            }
            else
            {
                LPlayerUtils.Save("IsGetTodayReward", 0);
            }
        }
    }
    /// <summary>
    /// 获取vip加成数据
    /// </summary>
    /// <returns></returns>
    public VipAdditionData GetVipAdditionData()
    {
        // Non-VIP players get a new zero-bonus object on every call. VIP players share the object
        // made in Awake, so a change to it shows up for every caller.
        if (IsVipPlayer())
        {
            return mAdditionData;
        }
        return new VipAdditionData(0f, 0f);
    }


    public void OnbuyVipCallback()
    {
        // Raised by LTVipUI after a completed purchase; does nothing when no one has subscribed.
        if (buyVipCaalBack != null)
        {
            buyVipCaalBack();
        }
    }
    /// <summary>
    /// 判断推送条件，VIP等级为0
    /// </summary>
    /// <returns></returns>
    public bool IsVipPushValid()
    {
        if (VipLevel == 0) return true;
        return false;
    }
    
}

public class VipAdditionData
{
    /// <summary>
    /// These defaults are always replaced, because the only constructor assigns both fields.
    /// </summary>
    public float coinAdd = 0.1f;
    public float expAdd = 0.1f;
    public VipAdditionData(float coin, float exp)
    {
        this.coinAdd = coin;
        this.expAdd = exp;
    }
}

public class VipData
{
    public int vipLevel;
    public string vipName;
    public int suitID;
    /// <summary>
    /// Read by index together with ItemCounts in GetVipEverydayGift and LTVipUI.RefreshVipItem;
    /// suitID is the outfit granted on reaching this level.
    /// </summary>
    public int[] ItemIDs;
    public int[] ItemCounts;
}
