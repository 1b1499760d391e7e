/*
 * Singleton tracking level progress and per-level display flags. It keeps a map of registered
 * level items by level index and reads and raises the highest unlocked level stored through
 * LPlayerUtils, capped at 30. Unlock-animation and push flags live in LocalRecord keyed by level
 * index. On the first call of a new calendar day, InitLevelManager clears every level's used-times
 * count and the daily reward and prompt counters. The low-combat prompt is shown at most three
 * times a day, only for levels without an earned star whose AttackReference exceeds the player's
 * maximum attack damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using DG.Tweening;
using DoozyUI;
/// <summary>
/// 关卡管理类(控制关卡开放，解锁弹出动画)
/// </summary>
public class NewLevelManger:Singleton<NewLevelManger> {

    //=================================
    public int iCurrentLevelIndex;//当前关卡
    #region 是否为开始游戏按钮
    public bool IsQuickStartBtn = false;
    #endregion
    #region 关卡列表
    public Dictionary<int,LTLevelItem> levelItemList = new Dictionary<int, LTLevelItem>();
    #endregion
    private int startLevelIndex = 4;
    private int deltaIndex = 3;
    #region 增加关卡
    public void InitLevelItem(LTLevelItem pItem)
    {
        // Skips an item that is already registered under any key; a different item with the same
        // m_LeveIndex replaces the stored one.
        if (pItem != null && !levelItemList.ContainsValue(pItem))
            levelItemList[pItem.m_LeveIndex] = pItem;
    }
    #endregion
    #region 删除关卡
    public void DeleteLevelItem(LTLevelItem pItem)
    {
        // Removal is by the item's m_LeveIndex key, after checking the item is registered.
        if(pItem != null && levelItemList.ContainsValue(pItem))
            levelItemList.Remove(pItem.m_LeveIndex);
    }
    #endregion
    #region 获取与设置最大关卡
    public int LevelIndex
    {
        get
        {
            // Defaults to 1 when nothing is saved; stored values of 30 or more read as 30.
            int tLevelIndex = LPlayerUtils.GetInt("LT_LevelIndex", 1);
            if (tLevelIndex >= 30)
                return 30;
            else
                return tLevelIndex;
        }
        set
        {
            // Only increases are saved, compared against the capped getter; e.g. with 5 stored,
            // setting 3 is ignored and 6 is saved.
            if(value > LevelIndex)
                LPlayerUtils.Save("LT_LevelIndex", value);                                        
        }
    }
    #endregion
    #region 是否是最新开发的关卡
    /// <summary>
    /// 是否是最新开发的关卡
    /// </summary>
    public bool IsNewLevelIndex(int pIndex)
    {
        // A stored 0 makes level 1 count as the newest.
        if(LevelIndex == 0)
        {
            return pIndex == 1;
        }
        else
        {
            return pIndex == LevelIndex;
        }
        
    }
    #endregion
    #region 是否出现解锁动画
    public bool IsShowUnlockAni(int pIndex)
    {
        // The animation plays once per level: levels 1, 2 and 4 qualify on their own, any other
        // level only after SetShowUnlockAni has marked the previous level.
        if(LocalRecord.GetInt( "LT_ShowUnlockAni_" + pIndex )== 0)
        {
            if (pIndex == 1 || pIndex == 2 || pIndex == 4)
            {
                return true;
            }
            else if (pIndex > 1 && LocalRecord.GetInt("LT_ShowUnlockAni_" + (pIndex - 1)) == 1)
            {
                return true;
            }
            return false;
        }
        return false;
    }
    #endregion
    #region 设置已出动画
    public void SetShowUnlockAni(int pIndex)
    {
        LocalRecord.SetInt("LT_ShowUnlockAni_" + pIndex, 1);
    }
    #endregion
    #region 是否为大关推送奖励

    public bool isLevelItemPushRewardGet(int pIndex)
    {
        // A value of 1 written by setLevelItemPushRewardGet marks the reward as claimed.
        if (LocalRecord.GetInt("IsGetLevelItemPushReward" + pIndex) == 1)
        {
            return true;
        }
        return false;
    }
    #endregion
    #region 设置已经领取了大关奖励
    public void setLevelItemPushRewardGet(int pIndex)
    {
        LocalRecord.SetInt("IsGetLevelItemPushReward" + pIndex, 1);
    }
    #endregion
    #region 是否应该显示大关推送
    public bool IsShowLevelItemPush(int pIndex)
    {
        // The push shows until SetShowItemPushAni writes 1 for that index.
        if(LocalRecord.GetInt("IsShowLevelItePush" + pIndex) == 0)
        {
            return true;
        }
        return false;
    }
    #endregion
    #region 设置已经播放关推送动画
    public void SetShowItemPushAni(int pIndex)
    {
        LocalRecord.SetInt("IsShowLevelItePush" + pIndex,1);
    }
    #endregion
    #region 初始化关卡管理
    public void InitLevelManager()
    {
        ResetLevelDailyTimes();
    }
    #endregion
    #region 重置次数
    public void ResetLevelDailyTimes()
    {
        // IsNewDay records today's date as it answers, so this reset runs at most once per day
        // however often it is called.
        if (IsNewDay())
        {
            Hashtable levelTable = RoleRecordData.GetTable(LocalRecordKey.LevelInfo);
            if (levelTable != null && levelTable.Count > 0)
            {
                IDictionaryEnumerator enumerator = levelTable.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Hashtable levelRecord = enumerator.Value as Hashtable;
                    // Used-times counts are stored as strings, so the reset writes "0".
                    levelRecord[LocalRecordKey.LevelUsedTimes] = "0";
                }
                RoleRecordData.Save();
            }
            LTVipManager.Instance.IsGetTodayReward = false;
            //数值过低的UI消息每天只显示三次
            ResetShowDisplayedImproveCombatUICount();
        }
    }
    #endregion
    #region 是否是新的一天
    public string LastData
    {
        get
        {
            return PlayerPrefs.GetString("loginlastdata", "0");
        }
        set
        {
            PlayerPrefs.SetString("loginlastdata", value);
        }
    }
    public bool IsNewDay()
    {
        // The stored text starts as "0", so the first call ever returns true; later calls the same
        // day see a matching short date string and return false.
        if (DateTime.Now.ToShortDateString() != LastData)
        {
            LastData = DateTime.Now.ToShortDateString();
            return true;
        }
        return false;
    }
    #endregion
    //---------数值过低的UI消息每天只显示三次----start
    private bool IsDisplayedImproveCombatUI(int levelindex)
    {
        return LPlayerUtils.GetInt("IsDisplayedImproveCombatUI"+levelindex, 0) == 1;
    }
    private void SetDisplayedImproveCombatUIFlag(int levelindex)
    {
        LPlayerUtils.Save("IsDisplayedImproveCombatUI"+levelindex,1);
    }
    private void AddShowDisplayedImproveCombatUICount()
    {
        int count = LPlayerUtils.GetInt("ShowDisplayedImproveCombatUICount",0);
        count++;
        LPlayerUtils.Save("ShowDisplayedImproveCombatUICount", count);
    }
    private int GetShowDisplayedImproveCombatUICount()
    {
        return LPlayerUtils.GetInt("ShowDisplayedImproveCombatUICount",0);
    }
    public void ResetShowDisplayedImproveCombatUICount()
    {
        LPlayerUtils.Save("ShowDisplayedImproveCombatUICount",0);
    }

    private bool IsShowImproveCombatUI(int levelID = 0)
    {
        //2在确定消息的推送个数，如果当前消息数小于三,则推送
        if (GetShowDisplayedImproveCombatUICount() >= 3)
        {
            return false;
        }
        int tCombat = Singleton<LTRoleAttrMgr>.Instance.GetRoleAttr(PropertyIndex.AtkDmgMax.ToString());
        // Only a level with no earned star (every StarList value 0 or below) can prompt, and only
        // when its AttackReference exceeds the player's AtkDmgMax; e.g. 500 against 420 gives
        // true. An unknown levelID gives false.
        for (int i = 0, len = sdLevelInfo.levelInfos.Length; i < len; ++i)
        {
            if(sdLevelInfo.levelInfos[i].levelID == levelID)
            {                
                for(int s = 0,slen = sdLevelInfo.levelInfos[i].StarList.Length;s < slen;++s)
                {
                    if(sdLevelInfo.levelInfos[i].StarList[s] > 0)
                    {
                        return false;
                    }
                }
                int attackReference = int.Parse(sdLevelInfo.levelInfos[i].levelProp["AttackReference"].ToString());
                if (attackReference > tCombat)
                {
                    return true;
                }
            }
        }
        return false;
    }
    public bool ShowImproveCombatUI(int levelID = 0 , sdMsgBox.OnConfirm ok = null, sdMsgBox.OnCancel no = null )
    {
        if (IsShowImproveCombatUI(levelID))
        {
            // The count rises before the dialog shows, so prompts the player cancels still use up
            // one of the three daily showings.
            AddShowDisplayedImproveCombatUICount();
            string tContent = LanguageManager.GetString("NoCombatInfo");
            Singleton<sdUICharacter>.Instance.ShowOkCanelMsg(tContent, ok, no, LanguageManager.GetString("NoCombatYes"), LanguageManager.GetString("NoCombatNo"));
            return true;
        }
        return false;
    }

    public void ConfirmCallback()
    {
        // Range(0, 3) on ints excludes 3, so page is 0, 1 or 2 with equal odds.
        int page = UnityEngine.Random.Range(0, 3);
        // Every page opens the role attribute UI; pages 0 and 2 fall back to the Weapon block once
        // skills are all max level or the equipment is at max advancement.
        switch (page)
        {
            case 0:
                if (Singleton<LTRoleAttrMgr>.Instance.IsAllSkillMaxLevel())
                {
                    Singleton<sdUICharacter>.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Weapon, BackUI.levelMapUI);
                    break;
                }
                else
                {
                    Singleton<sdUICharacter>.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Skill, BackUI.levelMapUI);
                    break;
                }
            case 1:
                Singleton<sdUICharacter>.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Weapon, BackUI.levelMapUI);
                break;
            case 2:
                if (Singleton<LTRoleAttrMgr>.Instance.IsEquipMaxAdv())
                {
                    Singleton<sdUICharacter>.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Weapon, BackUI.levelMapUI);
                    break;
                }
                else
                {
                    Singleton<sdUICharacter>.Instance.ShowLTRoleAttrUI(RoleAttrBlock.Equip, BackUI.levelMapUI);
                    break;
                }
            default:
                break;
        }
        // The level map UI is hidden whichever block was opened.
        Singleton<sdUICharacter>.Instance.HideLTLevelMapUI();
    }

    //---------数值过低的UI消息每天只显示三次----end
}
