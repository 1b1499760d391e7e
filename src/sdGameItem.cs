using System.Collections;

// One item the role owns, in the bag or equipped; equipPos is the slot its config (Character) puts it in.
public class sdGameItem
{
    public ulong instanceID;
    public int templateID;
    public int count;
    public int equipPos;
    public int bagIndex;
    public bool isLock;
    public int upLevel;
    public int upExp;
    public int gemNum;
    public int[] gemList = new int[0];

    public bool IsEquipped { get { return bagIndex == (int)sdItemMsgConfig.BagType.Equip; } }

    // An equipment item needs the role at its NeedLevel or above.
    public bool CanEquip(sdGameActor actor, out string reason)
    {
        reason = string.Empty;
        Hashtable row = sdConfDataMgr.Instance().GetItemById(templateID.ToString());
        if (row == null || equipPos == 0)
        {
            reason = LanguageManager.GetString("EquipCannot");
            return false;
        }
        int need = HashTableUtils.GetInt(row, "NeedLevel", "0");
        int level = actor == null ? need : HashTableUtils.GetInt(actor.Property, "Level", "1");
        if (level < need)
        {
            reason = string.Format(LanguageManager.GetString("EquipNeedLevel"), need);
            return false;
        }
        return true;
    }
}
