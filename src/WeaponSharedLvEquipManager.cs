/*
 * Loads config rows of shared-level equipment, indexed by base weapon ID and then level, and maps
 * a weapon plus the saved shared level to a target equip item. The shared level is read from and
 * saved to the role's local record. Raising it swaps the equipped weapon offline: the item in the
 * weapon slot leaves, the target item enters the bag, and then it is equipped. The attack helpers
 * compare AtkDmgMax values from item config. Init must run before any lookup, because every query
 * reads the tables it fills.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using System;

public class WeaponSharedLvEquipManager
{
    /// <summary>
    /// Init throws on a second row with the same base weapon and level, because Dictionary.Add
    /// rejects duplicate keys.
    /// </summary>
    private static Dictionary<int, Dictionary<int, WeaponSharedLvEquipItem>> Datas = new Dictionary<int, Dictionary<int, WeaponSharedLvEquipItem>>();//<底子武器ID>,<等级,数据>
    /// <summary>
    /// Highest level across all rows, not per base weapon, so isMaxLv can return false for a weapon
    /// whose own rows stop earlier.
    /// </summary>
    private static int MaxLv = 0;

    public class WeaponSharedLvEquipItem
    {
        public int TargetEquipTID;
        public int BaseWeaponTID;
        public int level;

        public List<ItemTransferData> NeedItemData;
        public int id;

        /// <summary>
        /// Parses each field with int.Parse on its string form, so a missing required key or a
        /// non-numeric value throws. Item2 and Count2 are read only when Item1 is present, and then
        /// they must exist too. With no Item1, NeedItemData stays null.
        /// </summary>
        public WeaponSharedLvEquipItem(Hashtable temp)
        {
            BaseWeaponTID = int.Parse(temp["BaseWeaponTID"].ToString());
            TargetEquipTID = int.Parse(temp["TargetEquipTID"].ToString());
            level = int.Parse(temp["level"].ToString());
            if (temp["Item1"] != null)
            {
                ItemTransferData data1 = new ItemTransferData();
                data1.ItemtTID = int.Parse(temp["Item1"].ToString());
                data1.ItemCount = int.Parse(temp["Count1"].ToString());

                ItemTransferData data2 = new ItemTransferData();
                data2.ItemtTID = int.Parse(temp["Item2"].ToString());
                data2.ItemCount = int.Parse(temp["Count2"].ToString());

                NeedItemData = new List<ItemTransferData>();
                NeedItemData.Add(data1);
                NeedItemData.Add(data2);
            }
            id = int.Parse(temp["id"].ToString());
        }
    }

    public static void Init(Hashtable table)
    {
        // Clears the old data first, so a second Init replaces the tables instead of merging into
        // them.
        Datas.Clear();
        MaxLv = 0;
        IDictionaryEnumerator ie = table.GetEnumerator();
        while (ie.MoveNext())
        {
            Hashtable hashtable = ie.Value as Hashtable;
            WeaponSharedLvEquipItem item = new WeaponSharedLvEquipItem(hashtable);
            if (!Datas.ContainsKey(item.BaseWeaponTID))
            {
                Datas.Add(item.BaseWeaponTID, new Dictionary<int, WeaponSharedLvEquipItem>());
            }

            Datas[item.BaseWeaponTID].Add(item.level, item);
            MaxLv = Mathf.Max(MaxLv, item.level);
        }
    }

    public static int getEquipItemTID(int BaseWeaponTID, int level)
    {
        WeaponSharedLvEquipItem item = getEquipItemByBaseWeapon(BaseWeaponTID, level);
        if (item != null)
        {
            return Datas[BaseWeaponTID][level].TargetEquipTID;
        }
        return -1;
    }

    public static WeaponSharedLvEquipItem getEquipItemByWeapon(int WeaponTID)
    {
        // Reads the weapon's BaseId from item config and uses the saved shared level. Unlike
        // updateCurSharedLvEquip, this throws when BaseId is missing.
        int BaseWeaponTID = int.Parse(sdConfDataMgr.Instance().GetItemById(WeaponTID.ToString())["BaseId"].ToString());
        return getEquipItemByBaseWeapon(BaseWeaponTID, curUpgradeLv);
    }
    public static WeaponSharedLvEquipItem getEquipItemByWeapon(int WeaponTID, int level)
    {
        int BaseWeaponTID = int.Parse(sdConfDataMgr.Instance().GetItemById(WeaponTID.ToString())["BaseId"].ToString());
        return getEquipItemByBaseWeapon(BaseWeaponTID, level);
    }

    public static WeaponSharedLvEquipItem getEquipItemByBaseWeapon(int BaseWeaponTID, int level)
    {
        if (Datas.ContainsKey(BaseWeaponTID) && Datas[BaseWeaponTID].ContainsKey(level))
        {
            return Datas[BaseWeaponTID][level];
        }
        return null;
    }

    public static void updateCurSharedLvEquip(int WeaponTID)
    {
        Hashtable Itemtable = sdConfDataMgr.Instance().GetItemById(WeaponTID.ToString());
		// Does nothing when the item has no config or no BaseId, or the shared level no row for it.
		if( Itemtable != null &&  Itemtable.ContainsKey("BaseId"))
        {
            int BaseWeaponTID = int.Parse(Itemtable["BaseId"].ToString());
            WeaponSharedLvEquipItem data = getEquipItemByBaseWeapon(BaseWeaponTID, curUpgradeLv);
            if (data == null)
                return;
            //先删除原先的装备
            sdGameItem item = Singleton<sdGameItemMgr>.Instance.getEquipItemByPos((int)sdItemMsgConfig.Equipment.Type.Weapon);
            if (item != null)
            {
                sdItemMsg.msg_SCID_ROLE_EQUIP_SINGLE_LEAVE_NTF_Offline(item.instanceID);
            }

            //把升级装备测试扔到背包里
            HeaderProto.SXITEM xitem = sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline((int)sdItemMsgConfig.BagType.Bag, data.TargetEquipTID, 1);
            //然后装备上
            sdItemMsg.notifyEquipItem(xitem.m_UID.ToString(), 1);
        }
    }

    public static void updateCurSharedLvEquip()
    {
        updateCurSharedLvEquip(Singleton<sdGameItemMgr>.Instance.CurWeaponTID);
    }

    public static int curUpgradeLv
    {
        get
        {
            // A missing record falls back to "0", so a new role starts at level 0. The setter
            // saves the record at once.
            return (int)HashTableUtils.GetUInt(RoleRecordData.GetTable(LocalRecordKey.Prop), LocalRecordKey.SharedEquipLv, "0");
        }
        private set
        {
            HashTableUtils.SetUInt(RoleRecordData.GetTable(LocalRecordKey.Prop), LocalRecordKey.SharedEquipLv, (uint)value);
            RoleRecordData.Save();
        }
    }

    public static void UpgradeSharedLv()
    {
        if (!isMaxLv())
        {
            // Raises the level by one, which saves it, then equips the weapon for the new level;
            // at or above MaxLv nothing changes.
            curUpgradeLv++;
            updateCurSharedLvEquip();
        }
    }

    public static bool isMaxLv()
    {
        return curUpgradeLv >= MaxLv;
    }

    public static int getNextLvAddAtk(int WeaponTID)
    {
        WeaponSharedLvEquipItem curData = getEquipItemByWeapon(WeaponTID);
        // Example: at level 2 the next level is 3; if level 3's target has AtkDmgMax 50 and level
        // 2's has 30, the result is 20. -999 means there is no next row.
        WeaponSharedLvEquipItem nextData = getEquipItemByWeapon(WeaponTID, curUpgradeLv + 1);
        if(nextData==null)
        {
            return -999;
        }
        // A current level with no row has no target item, so it adds nothing.
        int curTargetAtk = curData == null ? 0 : int.Parse(sdConfDataMgr.Instance().GetItemById(curData.TargetEquipTID.ToString())["AtkDmgMax"].ToString());
        int nextTargetAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(nextData.TargetEquipTID.ToString())["AtkDmgMax"].ToString());
        return nextTargetAtk-curTargetAtk;
    }

    public static int getCurWeaponFullAtk(int WeaponTID)
    {
        WeaponSharedLvEquipItem curData = getEquipItemByWeapon(WeaponTID);
        if (curData == null)
        {
            return -999;
        }
        int curTargetAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(curData.TargetEquipTID.ToString())["AtkDmgMax"].ToString());
        int baseAtk = int.Parse(sdConfDataMgr.Instance().GetItemById(WeaponTID.ToString())["AtkDmgMax"].ToString());
        // Sums the target and base AtkDmgMax, for example 30 plus 100 gives 130; -999 means the
        // current level has no row.
        return curTargetAtk + baseAtk;
    }

}
