/*
 * Runs sweeps of a level. A level's config gives a daily limit, a coin amount and item drop rules,
 * and a local record keeps how many sweeps each level has used today. startQuickEnd checks the
 * remaining daily count and the tickets, rolls the rewards, records the runs, takes the tickets,
 * and grants coins and items through offline bag messages. The record is reset whenever its stored
 * date differs from today.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//扫荡管理
public class QuickEndManager : Singleton<QuickEndManager>
{
    #region -------------/*****快速结束配置*****/-------------
    public QuickEndConfigData getQuickEndConfig(int levelID)
    {
        Hashtable config = sdConfDataMgr.Instance().getQuickEndConfig();
        if (config != null && config.ContainsKey(levelID))
            return config[levelID] as QuickEndConfigData;
        return null;
    }
    public QuickEndResultData getQuickEndResult(int levelID, int pCount = 1)
    {
        QuickEndConfigData quickConfig = getQuickEndConfig(levelID);
        if (quickConfig == null)
            return null;
        QuickEndResultData quickResult = new QuickEndResultData();
        for (int i = 0; i < pCount; i++)
        {
            // Each run scales the coin by Random.Range(900, 1100) * 0.001, that is 0.900 to 1.099,
            // then truncates: a coin of 100 gives 90 to 109.
            quickResult.CoinCount += (int)(quickConfig.coin * Random.Range(900, 1100) * 0.001f);
            for (var j = 0; j < quickConfig.items.Length; j++)
            {
                // Random.Range(0, 100) yields 0 to 99, so a percent of 30 drops on 30 of 100
                // rolls, 0 never drops and 100 always does.
                if (quickConfig.itemsPercent[j] > Random.Range(0, 100))
                {
                    int minCount = quickConfig.minCounts[j];
                    int maxCount = quickConfig.maxCounts[j];
                    // The upper bound is raised by one because the integer Random.Range excludes
                    // it; when min is not below max, min is used as is.
                    int itemCount = minCount >= maxCount ? minCount : Random.Range(minCount, maxCount + 1);
                    // Drops of the same item over several runs are summed under one key.
                    if (quickResult.items.ContainsKey(quickConfig.items[j]))
                        quickResult.items[quickConfig.items[j]] += itemCount;
                    else
                        quickResult.items.Add(quickConfig.items[j], itemCount);
                }
            }
        }
        return quickResult;
    }
    #endregion

    #region   `-------------*****快速结束记录*****-------------`
    public Hashtable getTodayQuickEndRecordData()
    {
        Hashtable record = RoleRecordData.GetTable(LocalRecordKey.LevelQuickEnd);

        // A missing record is created and saved first, so the checks below run on a non-null
        // table.
        if (record == null)
        {
            RoleRecordData.AddQuickEndData();
            record = RoleRecordData.GetTable(LocalRecordKey.LevelQuickEnd);
            RoleRecordData.Save();
        }

        // The date is stored as DateTime.Today.ToString(), so a new day, or any other stored text,
        // replaces the per-level counts with a fresh table and saves.
        if (!record.ContainsKey(LocalRecordKey.LevelQuickEndDate)
            || string.IsNullOrEmpty(record[LocalRecordKey.LevelQuickEndDate].ToString())
            || record[LocalRecordKey.LevelQuickEndDate].ToString() != System.DateTime.Today.ToString())
        {
            record[LocalRecordKey.LevelQuickEndDate] = System.DateTime.Today.ToString();
            record[LocalRecordKey.LevelQuickEndTimes] = new Hashtable();
            RoleRecordData.Save();
        }

        return record;

    }
    public int getTodayQuickEndTime(int levelid)
    {
        // Counts are keyed by the level id as a string and stored as strings, hence the parse.
        Hashtable QuickEndRecord = getTodayQuickEndRecordData()[LocalRecordKey.LevelQuickEndTimes] as Hashtable;
        if (QuickEndRecord.ContainsKey(levelid.ToString()))
            return int.Parse(QuickEndRecord[levelid.ToString()].ToString());
        return 0;
    }
    public int getTodayQuickEndMaxTime(int levelid)
    {
        QuickEndConfigData config = getQuickEndConfig(levelid);
        if (config != null)
            return config.quickEndTime;
        // A level with no config has a limit of 0, so every sweep of it is refused.
        return 0;
    }
    public void addTodayQuickEndTime(int levelid, int pCount = 1)
    {

        Hashtable QuickEndRecord = getTodayQuickEndRecordData()[LocalRecordKey.LevelQuickEndTimes] as Hashtable;

        if (QuickEndRecord.ContainsKey(levelid.ToString()))
            QuickEndRecord[levelid.ToString()] = (int.Parse(QuickEndRecord[levelid.ToString()].ToString()) + pCount).ToString();
        else
            QuickEndRecord[levelid.ToString()] = pCount.ToString();
        RoleRecordData.Save();
    }
    #endregion

    #region   `-------------*****开启快速通关*****-------------`
    public QuickEndResultData startQuickEnd(int levelid, int pCount = 1, bool isFree = false)
    {
        //为了防止发到server的快速通关次数被造假，这里需要将时间缓存以及奖励更新的处理提到扣除扫荡劵之上。并在within段落增加超出范围返回null
        // A paid sweep is refused too when the tickets held don't cover every run.
        if (getTodayQuickEndMaxTime(levelid) - getTodayQuickEndTime(levelid) < pCount
            || !isFree && sdGameItemMgr.Instance.GetItemCount(299) < pCount)
        {
            return null;
        }
        QuickEndResultData result = getQuickEndResult(levelid, pCount);
        addTodayQuickEndTime(levelid, pCount);
        if (!isFree)
        {
            int SaodangJuan = sdGameItemMgr.Instance.GetItemCount(299);
            // The deduction is capped at the number of item 299 held, so that count does not go
            // below zero; the check above already refuses a sweep that the tickets don't cover.
            if (SaodangJuan < pCount)
            {
                pCount = SaodangJuan;
            }
            // A negative count sent through the bag message takes tickets away.
            AddSaodangJuan(-pCount);
        }
        sdGameItemMgr.Instance.AddCoin(result.CoinCount);
        foreach (var data in result.items)
        {
            sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(
                0, data.Key, data.Value
                );
        }
        return result;
    }

    public void AddSaodangJuan(int pCount)
    {
        sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(
               0, 299, pCount
               );
    }

    /// <summary>
    /// Checks only the daily limit, not the tickets. Example: limit 5 with 3 used and pCount 3
    /// gives 2 &lt; 3, so it returns false.
    /// </summary>
    public bool IsStartEquikEndAvailable(int levelid, int pCount = 1)
    {
        if (getTodayQuickEndMaxTime(levelid) - getTodayQuickEndTime(levelid) < pCount)
        {
            return false;
        }
        return true;
    }
    #endregion
}

public class QuickEndConfigData
{
    public int levelid;
    public int quickEndTime;
    public int coin;
    public int[] items;
    public int[] maxCounts;
    public int[] minCounts;
    public int[] itemsPercent;
}

public class QuickEndResultData
{
    public int CoinCount;
    public Dictionary<int, int> items = new Dictionary<int, int>();
}
