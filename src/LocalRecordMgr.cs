using System.Collections;

// Owned packages and suits, kept in the role record.
public class LocalRecordMgr
{
    public void AddItemPackage(int id)
    {
        getOwnItemPackage()[id.ToString()] = "1";
        RoleRecordData.Save();
    }

    // Keys: owned package ids.
    public Hashtable getOwnItemPackage()
    {
        return RoleRecordData.GetTable(LocalRecordKey.ItemPackage);
    }

    // Keys: owned suit ids (strings).
    public Hashtable getOwnDressSuits()
    {
        return RoleRecordData.GetTable(LocalRecordKey.Dress);
    }
}
