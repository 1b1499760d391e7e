using System.Collections;

// Runtime data shared by the scenes: the main character's base properties (ints, loaded from the role
// record; "Exp" is its current experience), its dress and item records, and the chosen level difficulty.
public class sdGlobalDatabase : Singleton<sdGlobalDatabase>
{
    public Hashtable globalData = NewGlobalData();

    static Hashtable NewGlobalData()
    {
        Hashtable baseProp = new Hashtable();
        foreach (DictionaryEntry e in RoleRecordData.GetTable(LocalRecordKey.Prop))
        {
            int n;
            baseProp[e.Key] = int.TryParse(e.Value.ToString(), out n) ? (object)n : e.Value;
        }
        baseProp["Exp"] = HashTableUtils.GetInt(baseProp, "Experience", "0");
        Hashtable data = new Hashtable();
        data["MainCharBaseProp"] = baseProp;
        data["MainCharDressInfo"] = RoleRecordData.GetTable(LocalRecordKey.Dress);
        data["MainCharItemInfo"] = RoleRecordData.GetTable(LocalRecordKey.Equip);
        data["LevelDifficulty"] = 0;
        return data;
    }
}
