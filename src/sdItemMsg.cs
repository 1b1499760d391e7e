using System.Collections;
using System.Collections.Generic;

// The item messages a server would send, answered by the game itself: bag changes, equipping, merging, suits.
public static class sdItemMsg
{
    static sdGameItemMgr Mgr { get { return Singleton<sdGameItemMgr>.Instance; } }

    // count items of tid enter the bag (a negative count takes them away).
    public static HeaderProto.SXITEM msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(int bagType, int tid, int count)
    {
        if (count < 0)
        {
            Mgr.RemoveCount(tid, -count);
            return null;
        }
        return Utils.sdGameItemToSXITEM(Mgr.AddItem(tid, count));
    }

    public static void msg_SCID_ROLE_BAG_SINGLE_LEAVE_NTF_Offline(ulong uid)
    {
        Mgr.RemoveItem(uid);
    }

    public static void msg_SCID_ROLE_EQUIP_SINGLE_LEAVE_NTF_Offline(ulong uid)
    {
        Mgr.RemoveItem(uid);
    }

    // op 1 equips the item, 0 takes it off.
    public static void notifyEquipItem(string uid, int op)
    {
        sdGameItem item = Mgr.getItem(ulong.Parse(uid));
        if (item == null)
            return;
        if (op == 0)
            Mgr.Unequip(item);
        else
            Mgr.Equip(item);
        // The role's stats follow its equipment, as the server's property update would.
        if (sdGameLevel.instance != null && sdGameLevel.instance.mainChar != null)
            sdGameLevel.instance.mainChar.RefreshProp();
    }

    // One fromTid becomes one toTid in the bag; the inputs are used up unless the merge is free (ea Normal).
    public static void MergeEquipMent(int fromTid, int toTid, List<ItemTransferData> inputs, EquipAdvanced ea = EquipAdvanced.Normal)
    {
        if (ea != EquipAdvanced.Normal)
            ConsumeItems(inputs);
        ulong uid = Mgr.getItemUIDByTID(fromTid);
        sdGameItem from = Mgr.getItem(uid);
        if (from != null && from.IsEquipped)
            Mgr.RemoveItem(uid);
        else
            Mgr.RemoveCount(fromTid, 1);
        Mgr.AddItem(toTid, 1);
    }

    public static void ConsumeItems(List<ItemTransferData> items)
    {
        if (items == null)
            return;
        foreach (ItemTransferData data in items)
            Mgr.RemoveCount(data.ItemtTID, data.ItemCount);
    }

    // The suit becomes owned; false for a suit that does not exist.
    public static bool msg_SCID_ROLE_DRESS_SUITENTER_NTF_Offline(int suitId)
    {
        if (Singleton<LTRoleSuitManager>.Instance.GetSuitDataBySuitID(suitId) == null)
            return false;
        Hashtable dress = RoleRecordData.GetTable(LocalRecordKey.Dress);
        if (!dress.ContainsKey(suitId.ToString()))
        {
            dress[suitId.ToString()] = "0";
            RoleRecordData.Save();
        }
        return true;
    }

    // The role wears suit sid ("-1": none); shown says the caller already dressed the model, else it is dressed here.
    public static void notifyDressItem(string sid, bool shown)
    {
        Hashtable dress = RoleRecordData.GetTable(LocalRecordKey.Dress);
        foreach (object key in new ArrayList(dress.Keys))
            dress[key] = key.ToString() == sid ? "1" : "0";
        RoleRecordData.Save();
        if (!shown && sdGameLevel.instance != null && sdGameLevel.instance.mainChar != null)
        {
            if (sid == "-1")
                sdGameLevel.instance.mainChar.SetPlayerEmptyDress();
            else
                sdGameLevel.instance.mainChar.SetDressBySid(sid, false);
        }
    }

    // on 1 wears the suit, 0 takes it off.
    public static void notifyDressItem(string sid, int on)
    {
        notifyDressItem(on == 0 ? "-1" : sid, false);
    }
}
