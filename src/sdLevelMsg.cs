using System.Collections;

// The level messages a server would send, answered by the game itself.
public static class sdLevelMsg
{
    // A level starts: a new pick-up bag, one more play counted, and the role's level and exp kept for the result screen.
    public static void OnMessage_SCID_LEVEL_ACK_Offline(int levelId)
    {
        SDGlobal.tmpBag = new TempBag();
        sdLevelInfo.AddUsedTime(levelId);
        Hashtable prop = RoleRecordData.GetTable(LocalRecordKey.Prop);
        sdUICharacter.Instance.oldLevel = HashTableUtils.GetInt(prop, "Level", "1");
        sdUICharacter.Instance.oldExp = HashTableUtils.GetInt(prop, "Experience", "0");
    }
}
