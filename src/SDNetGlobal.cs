// The account's roles and the one chosen; the single local role is named after its job.
public static class SDNetGlobal
{
    public static int lastSelectRole = 0;

    public static sdPlayerInfo[] playerList
    {
        get
        {
            string job = HashTableUtils.GetString(RoleRecordData.GetTable(LocalRecordKey.Prop), LocalRecordKey.Job, "0");
            return new sdPlayerInfo[] { new sdPlayerInfo { mRoleName = ((RoleJob)int.Parse(job)).ToString() } };
        }
    }
}
