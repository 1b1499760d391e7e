/*
 * Builds a sorted LevelItem list from the level config. Each item's open flag, play count and goal
 * flags are filled from the role record. Progress is written back by AddUsedTime on entering a
 * level, by SaveLevelInfo for goal flags and by EndLevel after a win. The list is cached and
 * rebuilt whenever the record's LevelInfo table is a different object from the one it was loaded
 * from. Records may be keyed by the id as a string or as a uint, and new records use the string.
 * Each write saves the record and syncs the matching item again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The levels (config "level", by id) with the role's progress, saved in the role record's LevelInfo table
// (level id -> {LevelID, LevelUsedTimes, LevelStar, LevelStar_List "1_0_1"}). A level is open once it has a record;
// the first level always is.
public static class sdLevelInfo
{
    /// <summary>
    /// The cached items in sorted order; index 0 is the level that is open without a record.
    /// </summary>
    static LevelItem[] s_Infos;
    /// <summary>
    /// This is compared by reference, so only a replaced table triggers a rebuild.
    /// </summary>
    static Hashtable s_LoadedFrom;
    static int s_CurLevelId;

    public static LevelItem[] levelInfos
    {
        get
        {
            if (s_Infos == null || s_LoadedFrom != RoleRecordData.GetTable(LocalRecordKey.LevelInfo))
            {
                s_LoadedFrom = RoleRecordData.GetTable(LocalRecordKey.LevelInfo);
                List<LevelItem> list = new List<LevelItem>();
                foreach (DictionaryEntry e in sdConfDataMgr.Instance().GetTable("level"))
                    list.Add(new LevelItem { levelID = (int)e.Key, levelProp = (Hashtable)e.Value });
                // The sort uses LevelItem's own ordering, and s_Infos[0] after it is the level
                // Sync treats as always open.
                list.Sort();
                s_Infos = list.ToArray();
                // Sync reads s_Infos[0], so it has to run after s_Infos is assigned.
                foreach (LevelItem item in s_Infos)
                    Sync(item);
            }
            return s_Infos;
        }
    }

    static Hashtable Record(int levelId)
    {
        Hashtable table = RoleRecordData.GetTable(LocalRecordKey.LevelInfo);
        // The string key is tried first, then the uint key.
        return (table[levelId.ToString()] ?? table[(uint)levelId]) as Hashtable;
    }

    static LevelItem Find(int levelId)
    {
        foreach (LevelItem item in levelInfos)
            if (item.levelID == levelId)
                return item;
        return null;
    }

    static void Sync(LevelItem item)
    {
        Hashtable rec = Record(item.levelID);
        item.valid = rec != null || item == s_Infos[0];
        item.usedTimes = HashTableUtils.GetInt(rec, LocalRecordKey.LevelUsedTimes, "0");
        // "1_0_1" gives StarList {1, 0, 1} and crystal 2; missing entries or any value other than
        // "1" count 0, and no record reads as "0_0_0".
        string[] stars = HashTableUtils.GetString(rec, LocalRecordKey.LevelStar_List, "0_0_0").Split('_');
        item.crystal = 0;
        for (int i = 0; i < item.StarList.Length; i++)
        {
            item.StarList[i] = i < stars.Length && stars[i] == "1" ? 1 : 0;
            item.crystal += item.StarList[i];
        }
    }

    public static int GetCurLevelId() { return s_CurLevelId; }

    public static void SetCurLevelId(int levelId) { s_CurLevelId = levelId; }

    // Writes (or opens) the level's record with these goal flags.
    public static void SaveLevelInfo(uint levelId, int[] stars)
    {
        Hashtable rec = Record((int)levelId);
        if (rec == null)
            RoleRecordData.GetTable(LocalRecordKey.LevelInfo)[levelId.ToString()] = rec = new Hashtable();
        HashTableUtils.SetUInt(rec, LocalRecordKey.LevelID, levelId);
        // Keeps the stored play count, and writes "0" into a new record.
        rec[LocalRecordKey.LevelUsedTimes] = HashTableUtils.GetString(rec, LocalRecordKey.LevelUsedTimes, "0");
        int count = 0;
        // {2, 0, 1} gives LevelStar "2" and LevelStar_List "1_0_1".
        foreach (int s in stars)
            count += s > 0 ? 1 : 0;
        rec[LocalRecordKey.LevelStar] = count.ToString();
        rec[LocalRecordKey.LevelStar_List] = string.Join("_", System.Array.ConvertAll(stars, s => s > 0 ? "1" : "0"));
        RoleRecordData.Save();
        LevelItem item = Find((int)levelId);
        if (item != null)
            Sync(item);
    }

    // One more play of the level today.
    public static void AddUsedTime(int levelId)
    {
        // A level without a record first gets one with no stars, which also opens it.
        if (Record(levelId) == null)
            SaveLevelInfo((uint)levelId, new int[] { 0, 0, 0 });
        Hashtable rec = Record(levelId);
        rec[LocalRecordKey.LevelUsedTimes] = (HashTableUtils.GetInt(rec, LocalRecordKey.LevelUsedTimes, "0") + 1).ToString();
        RoleRecordData.Save();
        Sync(Find(levelId));
    }

    // A won level: goals reached keep their star, the next level opens and the map moves on to it, and what was
    // picked up in the level (SDGlobal.tmpBag) goes to the role.
    public static void EndLevel(uint levelId, int[] stars)
    {
        LevelItem item = Find((int)levelId);
        // Cloning leaves the caller's array untouched; stored {1, 0, 0} and won {0, 1, 0} save as
        // {1, 1, 0}.
        int[] best = (int[])stars.Clone();
        for (int i = 0; item != null && i < best.Length && i < item.StarList.Length; i++)
            best[i] = Mathf.Max(best[i], item.StarList[i]);
        SaveLevelInfo(levelId, best);
        // An unknown level gives -1 here, so no next level opens.
        int at = System.Array.IndexOf(levelInfos, item);
        if (at >= 0 && at + 1 < levelInfos.Length)
        {
            int next = levelInfos[at + 1].levelID;
            if (Record(next) == null)
                SaveLevelInfo((uint)next, new int[] { 0, 0, 0 });
            // Only a next id ending in 1 moves the map; for 2031 the index is (2 - 1) % 10 * 6 + 3
            // = 9.
            if (next % 10 == 1)
                Singleton<NewLevelManger>.Instance.LevelIndex = ((next / 1000) - 1) % 10 * 6 + (next / 10) % 10;
        }
        TempBag bag = SDGlobal.tmpBag;
        // The bag is swapped for an empty one before its contents go to the role.
        SDGlobal.tmpBag = new TempBag();
        // The result screen gets the bag only when something was picked up.
        if (bag.money > 0 || bag.itemList.Count > 0)
            sdUICharacter.Instance.tBag = bag;
        Singleton<sdGameItemMgr>.Instance.AddCoin(bag.money);
        // Each picked-up item enters the bag through the same message as any other gain.
        foreach (TempItem t in bag.itemList)
            sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline((int)sdItemMsgConfig.BagType.Bag, t.itemId, t.itemCount);
    }
}
