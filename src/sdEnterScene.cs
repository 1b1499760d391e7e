using System.Collections;

// The role messages a server would send, answered by the game itself.
public static class sdEnterScene
{
    // The role (and the pet it carries) gains exp, levelling up by the level-exp table; saved in the role record.
    public static void msg_SCID_SELF_BASE_PRO_AddExp(int exp)
    {
        Hashtable prop = RoleRecordData.GetTable(LocalRecordKey.Prop);
        string job = HashTableUtils.GetString(prop, LocalRecordKey.Job, "0");
        int level = HashTableUtils.GetInt(prop, "Level", "1");
        int cur = HashTableUtils.GetInt(prop, "Experience", "0") + exp;
        int need;
        while ((need = sdConfDataMgr.Instance().GetLevelExp(job, level.ToString())) > 0 && cur >= need)
        {
            cur -= need;
            level++;
        }
        prop["Level"] = level;
        prop["Experience"] = cur;
        RoleRecordData.Save();
        Hashtable baseProp = Singleton<sdGlobalDatabase>.Instance.globalData["MainCharBaseProp"] as Hashtable;
        baseProp["Level"] = level;
        baseProp["Experience"] = baseProp["Exp"] = cur;
        if (sdGameLevel.instance != null && sdGameLevel.instance.mainChar != null)
            sdGameLevel.instance.mainChar.RefreshProp();
        Singleton<sdNewPetMgr>.Instance.AddCarriedPetExp(exp);
    }
}
