using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// The role's items (bag and equipment), coins, diamonds and shown weapon. Equipped items live in the role
// record's Equip table (uid -> {tid, pos}); the bag ("uid,tid,count;..."), money and weapon in PlayerPrefs.
// The SDK's items 2 (coins) and 1 (diamonds) are kept in step with the money, as the SDK pays coin and diamond prices from them.
public class sdGameItemMgr : Singleton<sdGameItemMgr>
{
    const string BagKey = "sdGameItemMgr_Bag", CoinKey = "sdGameItemMgr_Coin", DiamondKey = "sdGameItemMgr_Diamond", WeaponKey = "sdGameItemMgr_Weapon";
    const int DefaultWeaponTID = 1011001;
    Hashtable m_ItemDB;

    // uid -> sdGameItem
    public Hashtable itemDB
    {
        get
        {
            if (m_ItemDB == null)
                Load();
            return m_ItemDB;
        }
    }

    void Load()
    {
        m_ItemDB = new Hashtable();
        foreach (DictionaryEntry e in RoleRecordData.GetTable(LocalRecordKey.Equip))
        {
            sdGameItem item = NewItem(ulong.Parse(e.Key.ToString()), HashTableUtils.GetInt((Hashtable)e.Value, LocalRecordKey.TId, "0"), 1);
            item.bagIndex = (int)sdItemMsgConfig.BagType.Equip;
        }
        if (!PlayerPrefs.HasKey(BagKey))
        {
            // A new role starts with the default weapon in hand and the starter equipment in the bag.
            Equip(AddItem(DefaultWeaponTID, 1));
            foreach (string tid in LTRoleAttrMgr.startEquipItemIDs)
                AddItem(int.Parse(tid), 1);
            return;
        }
        foreach (string entry in PlayerPrefs.GetString(BagKey).Split(';'))
        {
            string[] f = entry.Split(',');
            if (f.Length == 3)
                NewItem(ulong.Parse(f[0]), int.Parse(f[1]), int.Parse(f[2]));
        }
    }

    void Save()
    {
        Hashtable equip = RoleRecordData.GetTable(LocalRecordKey.Equip);
        equip.Clear();
        StringBuilder bag = new StringBuilder();
        foreach (sdGameItem item in itemDB.Values)
        {
            if (item.IsEquipped)
            {
                Hashtable rec = new Hashtable();
                rec[LocalRecordKey.TId] = item.templateID.ToString();
                rec["pos"] = item.equipPos;
                equip[item.instanceID.ToString()] = rec;
            }
            else
            {
                bag.Append(item.instanceID).Append(',').Append(item.templateID).Append(',').Append(item.count).Append(';');
            }
        }
        PlayerPrefs.SetString(BagKey, bag.ToString());
        RoleRecordData.Save();
    }

    sdGameItem NewItem(ulong uid, int tid, int count)
    {
        sdGameItem item = new sdGameItem { instanceID = uid, templateID = tid, count = count };
        Hashtable row = sdConfDataMgr.Instance().GetItemById(tid.ToString());
        item.equipPos = HashTableUtils.GetInt(row, "Character", "0");
        m_ItemDB[uid] = item;
        return item;
    }

    static int Class(int tid)
    {
        return HashTableUtils.GetInt(sdConfDataMgr.Instance().GetItemById(tid.ToString()), "Class", "-1");
    }

    // Adds count of tid to the bag: equipment one item each, anything else onto its stack. Returns the last item touched.
    public sdGameItem AddItem(int tid, int count)
    {
        Hashtable db = itemDB;
        sdGameItem item = null;
        bool stacks = HashTableUtils.GetInt(sdConfDataMgr.Instance().GetItemById(tid.ToString()), "Character", "0") == 0;
        if (stacks)
        {
            item = FindInBag(tid);
            if (item != null)
                item.count += count;
        }
        for (int i = 0; item == null || (!stacks && i < count); i++)
        {
            ulong uid = 1;
            foreach (ulong k in db.Keys)
                uid = System.Math.Max(uid, k + 1);
            item = NewItem(uid, tid, stacks ? count : 1);
        }
        Save();
        return item;
    }

    sdGameItem FindInBag(int tid)
    {
        foreach (sdGameItem item in itemDB.Values)
            if (item.templateID == tid && !item.IsEquipped)
                return item;
        return null;
    }

    // Takes count of tid away, bag items first.
    public void RemoveCount(int tid, int count)
    {
        while (count > 0)
        {
            sdGameItem item = FindInBag(tid);
            if (item == null)
            {
                ulong uid = getItemUIDByTID(tid);
                if (uid == ulong.MaxValue)
                    break;
                item = getItem(uid);
            }
            int take = Mathf.Min(count, item.count);
            item.count -= take;
            count -= take;
            if (item.count <= 0)
                itemDB.Remove(item.instanceID);
        }
        Save();
    }

    public void RemoveItem(ulong uid)
    {
        itemDB.Remove(uid);
        Save();
    }

    // Puts the item in its slot; what was there goes back to the bag.
    public void Equip(sdGameItem item)
    {
        if (item == null || item.equipPos == 0)
            return;
        sdGameItem old = getEquipItemByPos(item.equipPos);
        if (old != null)
            old.bagIndex = (int)sdItemMsgConfig.BagType.Bag;
        item.bagIndex = (int)sdItemMsgConfig.BagType.Equip;
        Save();
    }

    public void Unequip(sdGameItem item)
    {
        item.bagIndex = (int)sdItemMsgConfig.BagType.Bag;
        Save();
    }

    public void AddCoin(int count) { SetCoin(GetRoleCoinCount() + count); }
    public void AddDiamond(int count) { SetDiamond(PlayerPrefs.GetInt(DiamondKey, 0) + count); }

    public void SetCoin(int count)
    {
        PlayerPrefs.SetInt(CoinKey, Mathf.Max(0, count));
        LItemManager.Instance.GetItem(2).Count = GetRoleCoinCount();
        PlayerPrefs.Save();
    }

    public void SetDiamond(int count)
    {
        PlayerPrefs.SetInt(DiamondKey, Mathf.Max(0, count));
        LItemManager.Instance.GetItem(1).Count = PlayerPrefs.GetInt(DiamondKey);
        PlayerPrefs.Save();
    }

    public int GetRoleCoinCount() { return PlayerPrefs.GetInt(CoinKey, 0); }

    public sdGameItem getItem(ulong uid) { return itemDB[uid] as sdGameItem; }

    // Bag items first; ulong.MaxValue when none is owned.
    public ulong getItemUIDByTID(int tid)
    {
        sdGameItem item = FindInBag(tid);
        if (item != null)
            return item.instanceID;
        foreach (sdGameItem it in itemDB.Values)
            if (it.templateID == tid)
                return it.instanceID;
        return ulong.MaxValue;
    }

    public int GetItemCount(int tid)
    {
        int n = 0;
        foreach (sdGameItem item in itemDB.Values)
            if (item.templateID == tid)
                n += item.count;
        return n;
    }

    public bool HasItemCount(int tid, int count) { return GetItemCount(tid) >= count; }

    public bool hasItem(string tid) { return GetItemCount(int.Parse(tid)) > 0; }

    public sdGameItem getEquipItemByPos(int pos)
    {
        foreach (sdGameItem item in itemDB.Values)
            if (item.IsEquipped && item.equipPos == pos)
                return item;
        return null;
    }

    // Owned items (bag and equipped) of an item class (config Class), of one SubClass or, with 0, of every one.
    public Hashtable GetAllItem(int itemClass, int subClass)
    {
        Hashtable result = new Hashtable();
        foreach (sdGameItem item in itemDB.Values)
        {
            Hashtable row = sdConfDataMgr.Instance().GetItemById(item.templateID.ToString());
            if (HashTableUtils.GetInt(row, "Class", "-1") == itemClass && (subClass == 0 || HashTableUtils.GetInt(row, "SubClass", "0") == subClass))
                result[item.instanceID] = item;
        }
        return result;
    }

    public Hashtable GetAllItem(ItemType type, int subClass) { return GetAllItem((int)type, subClass); }

    // The weapon the role shows (and whose skills it uses).
    public int CurWeaponTID
    {
        get { return PlayerPrefs.GetInt(WeaponKey, DefaultWeaponTID); }
        set
        {
            PlayerPrefs.SetInt(WeaponKey, value);
            PlayerPrefs.Save();
        }
    }

    public int GetCurWeaponBaseId()
    {
        int tid = CurWeaponTID;
        return HashTableUtils.GetInt(sdConfDataMgr.Instance().GetItemById(tid.ToString()), "BaseId", (tid / 100 * 100 + 1).ToString());
    }

    // Name of the glow node a weapon's UI effect adds to the model ("" for no weapon).
    public string GetWeaponEffectName(int weaponTid)
    {
        string path = HashTableUtils.GetString(sdConfDataMgr.Instance().GetItemById(weaponTid.ToString()), "EffectPathWeaponUI", string.Empty);
        return path.Substring(path.LastIndexOf('/') + 1);
    }

    // Suits still to buy that may be offered (RandomWeight above 0).
    public List<SuitSimpleData> Push_GetPushableSuits()
    {
        List<SuitSimpleData> list = new List<SuitSimpleData>();
        LTRoleSuitManager suits = Singleton<LTRoleSuitManager>.Instance;
        for (int i = 1; i <= suits.GetSuitCount(); i++)
        {
            SuitSimpleData data = suits.GetSuitData(i);
            if (data.RandomWeight > 0 && !suits.IsBuyCurSuit(data.suitID))
                list.Add(data);
        }
        return list;
    }

    // Pets unlocked and not owned yet: template id string -> pet template row.
    public Dictionary<string, Hashtable> Push_GetPushablePets()
    {
        Dictionary<string, Hashtable> pets = new Dictionary<string, Hashtable>();
        List<int> unlocked = Singleton<sdNewPetMgr>.Instance.unlockPetId;
        foreach (DictionaryEntry e in sdConfDataMgr.Instance().GetPetTemplateTable())
        {
            int id = int.Parse(e.Key.ToString());
            if (unlocked.Contains(id) && !Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(id))
                pets[e.Key.ToString()] = (Hashtable)e.Value;
        }
        return pets;
    }

    // Weapons not owned yet: weapon template id -> template.
    public Dictionary<int, WeaponTempData> Push_GetPushableWeapons()
    {
        Dictionary<int, WeaponTempData> weapons = new Dictionary<int, WeaponTempData>();
        foreach (KeyValuePair<int, WeaponTempData> e in Singleton<WeaponTemplateManager>.Instance.mData)
            if (!Singleton<LTPushManager>.Instance.isHaveWeapon(PayIDCustom.WeaponTIDtoItemID(e.Value.itemID)))
                weapons[e.Key] = e.Value;
        return weapons;
    }
}
