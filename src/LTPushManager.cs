/*
 * Chooses what to offer the player in push promotions and parses the tables that configure them.
 * The nested types turn Hashtable rows into item/count lists and level-end conditions, each
 * carrying a PushConfigStruct built from the same row. The Random* methods pick a suit by weight,
 * or a pet or weapon by uniform index, from lists supplied by sdGameItemMgr, and return -1 when
 * the list is empty. The remaining methods gate the package UI and check weapon ownership.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LTPushManager : Singleton<LTPushManager>
{
    public class LevelItemPushConfigData
    {
        public int index;
        public List<ItemCount> items = new List<ItemCount>();
        public PushConfigStruct pushData;

        public LevelItemPushConfigData(Hashtable dataTable)
        {
            this.index = int.Parse(dataTable["index"].ToString());
            // "items" and "counts" are parallel ';'-separated lists paired by index, so "101;102"
            // with "3;5" gives (101,3) and (102,5). counts needs at least as many entries as
            // items, and every entry must parse as an int.
            string[] strArray1 = dataTable["items"].ToString().Split(new char[1] { ';' });
            string[] strArray2 = dataTable["counts"].ToString().Split(new char[1] { ';' });
            for (int i = 0; i < strArray1.Length; ++i)
                this.items.Add(new ItemCount(strArray1[i], strArray2[i]));
            this.pushData = new PushConfigStruct(dataTable);
        }
    }

    public struct ItemCount
    {
        public int itemID;
        public int Count;
        public ItemCount(string id, string count)
        {
            this.itemID = int.Parse(id);
            this.Count = int.Parse(count);
        }

        public ItemCount(int id, int count)
        {
            itemID = id;
            Count = count;
        }
    }

    public class LevelEndPushConfigData
    {
        public PushConfigStruct pushData;
        public int levelID;
        public bool isWin;

        public LevelEndPushConfigData(Hashtable dataTable)
        {
            this.levelID = int.Parse(dataTable["levelID"].ToString());
            // Only the exact string "1" means a win; any other value, including "true", is a loss.
            this.isWin = dataTable["isWin"].ToString() == "1";
            this.pushData = new PushConfigStruct(dataTable);
        }
    }

    public int RandomPushSuit()
    {
        // Each suit's RandomWeight goes into weightList at the same index, and the value returned
        // by RandomWeight is used as an index back into suitSimpleData.
        List<SuitSimpleData> suitSimpleData = Singleton<sdGameItemMgr>.Instance.Push_GetPushableSuits();
        if (suitSimpleData.Count == 0)
        {
            return -1;
        }

        int[] weightList = new int[suitSimpleData.Count];
        for (int i = 0; i < suitSimpleData.Count; i++)
        {
            weightList[i] = suitSimpleData[i].RandomWeight;
        }

        int selectIndex = HowinMathUtil.Instance.RandomWeight(weightList);
        return suitSimpleData[selectIndex].suitID;
    }

    /// <summary>
    /// Picks a uniform random position in the pushable pets, which are all unlocked.
    /// </summary>
    public int RandomPushPet()
    {
        var petSimpleData = Singleton<sdGameItemMgr>.Instance.Push_GetPushablePets();
        if(petSimpleData.Count == 0)
        {
            return -1;
        }
        var enumerator = petSimpleData.GetEnumerator();
        // Random.Range with int bounds excludes the max, so selectIndex runs from 0 to Count-1.
        int selectIndex = UnityEngine.Random.Range(0, petSimpleData.Count);
        int curPos = 0;
        while (enumerator.MoveNext())
        {	
            // Only the entry at the chosen position is tested. If its key, parsed as an int, is
            // not in the unlocked set, the method returns -1 without trying another pet.
            if (curPos == selectIndex)
            {
                if (Singleton<sdNewPetMgr>.Instance.unlockPetId.Contains(int.Parse(enumerator.Current.Key)))
                {
                    return int.Parse(enumerator.Current.Key);
                }
            }
			curPos++;
		};
        return -1;
    }

    public int RandomPushWeapon()
    {
        var weaponConfig = Singleton<sdGameItemMgr>.Instance.Push_GetPushableWeapons();
        if (weaponConfig.Count == 0)
        {
            return -1;
        }
        // The enumerator is advanced until curPos reaches the random index, giving a uniform pick;
        // weapon keys are already ints.
        var enumerator = weaponConfig.GetEnumerator();
        int selectIndex = UnityEngine.Random.Range(0, weaponConfig.Count);
        int curPos = 0;
        while (enumerator.MoveNext())
        {
            if (curPos == selectIndex)
            {
                return enumerator.Current.Key;
            }
            curPos++;
        }

        return -1;
    }

    public void tryPushPackageUI(int uiPos)
    {
        // The package UI is suppressed during forced guidance. Otherwise the server data manager
        // picks the package for this UI position and that ID is shown.
        if (!Singleton<LTRookieGuideManager>.Instance.IsForceGuidance())
        {
            Singleton<ItemPackageMgr>.Instance.ShowItemPackageUIByID(Singleton<ServerDataManager>.Instance.tryPushPackage(uiPos));
        }
    }

    public bool isHaveWeapon(int weaponItemID)
    {
        if (Singleton<sdGameItemMgr>.Instance == null)
        {
            return false;
        }

        Hashtable weaponTable = Singleton<sdGameItemMgr>.Instance.GetAllItem(ItemType.ItemGroup_Weapon, 0);
        if (weaponTable != null)
        {
            // Owned weapons are keyed by template ID, so each is converted to its item ID before
            // comparing. The scan stops at the first match.
            IDictionaryEnumerator enumerator = weaponTable.GetEnumerator();
            while (enumerator.MoveNext())
            {
                sdGameItem weaponItem = enumerator.Value as sdGameItem;
                int itemID = PayIDCustom.WeaponTIDtoItemID(weaponItem.templateID);
                if (itemID == weaponItemID)
                {
                    return true;   
                }
            }

        }
        return false;
    }

    
}
