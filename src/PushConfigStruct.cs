/*
 * Holds seven push switches and folds them into one bit mask, built either from a config table or
 * from defaults. getPushResult first clears the bits whose content the player cannot receive right
 * now. It then picks one of the remaining bits at random and turns it into a PushResult with an
 * id, optionally opening the matching UI. The enum values are distinct powers of two, so adding
 * each enabled value gives the same mask as OR-ing them.
 */
using System.Collections;
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;
using UnityEngine;
/// <summary>
/// 推送配置结构
/// </summary>
public class PushConfigStruct
{
    public PushConfigStruct(Hashtable dataTable)
    {
        // Each of the seven keys must be present with a non-null value, since ToString is called
        // on it; only the exact string "1" turns a switch on.
        isRandomPet = dataTable["PushRandomPet"].ToString() == "1";
        pushConfigCollection += isRandomPet ? (int)PushAbleType.isRandomPet : 0;
        isRandomWeapon = dataTable["PushRandomWeapon"].ToString() == "1";
        pushConfigCollection += isRandomWeapon ? (int)PushAbleType.isRandomWeapon : 0;
        isRandomSuit = dataTable["PushRandomSuit"].ToString() == "1";
        pushConfigCollection += isRandomSuit ? (int)PushAbleType.isRandomSuit : 0;
        isPushVIP = dataTable["PushVIP"].ToString() == "1";
        pushConfigCollection += isPushVIP ? (int)PushAbleType.isPushVIP : 0;
        isPushSuitPackage = dataTable["PushSuitPackage"].ToString() == "1";
        pushConfigCollection += isPushSuitPackage ? (int)PushAbleType.isPushSuitPackage : 0;
        isPushPetPackage = dataTable["PushPetPackage"].ToString() == "1";
        pushConfigCollection += isPushPetPackage ? (int)PushAbleType.isPushPetPackage : 0;
        isPushWeaponPackage = dataTable["PushWeaponPackage"].ToString() == "1";
        pushConfigCollection += isPushWeaponPackage ? (int)PushAbleType.isPushWeaponPackage : 0;
    }
    /// <summary>
    /// Defaults enable every switch except the weapon package, giving a mask of 1 + 2 + 4 + 8 + 64
    /// + 16 = 95.
    /// </summary>
    public PushConfigStruct()
    {
        isRandomPet = true;
        pushConfigCollection += isRandomPet ? (int)PushAbleType.isRandomPet : 0;
        isRandomWeapon = true;
        pushConfigCollection += isRandomWeapon ? (int)PushAbleType.isRandomWeapon : 0;
        isRandomSuit = true;
        pushConfigCollection += isRandomSuit ? (int)PushAbleType.isRandomSuit : 0;
        isPushVIP = true;
        pushConfigCollection += isPushVIP ? (int)PushAbleType.isPushVIP : 0;
        isPushSuitPackage = true;
        pushConfigCollection += isPushSuitPackage ? (int)PushAbleType.isPushSuitPackage : 0;
        isPushPetPackage = true;
        pushConfigCollection += isPushPetPackage ? (int)PushAbleType.isPushPetPackage : 0;
        isPushWeaponPackage = false;
        pushConfigCollection += isPushWeaponPackage ? (int)PushAbleType.isPushWeaponPackage : 0;
    }

    public bool isRandomPet;
    public bool isRandomWeapon;
    public bool isRandomSuit;
    public bool isPushVIP;
    public bool isPushSuitPackage;
    public bool isPushPetPackage;
    public bool isPushWeaponPackage;

    /// <summary>
    /// Bit mask of enabled PushAbleType values; it stays 0 until a constructor adds to it.
    /// </summary>
    public int pushConfigCollection;
    /// <summary>
    /// 推送项目
    /// </summary>
    public enum PushAbleType
    {

        isRandomPet = 1,
        isRandomWeapon = 2,
        isRandomSuit = 4,
        isPushVIP = 8,
        isPushPetPackage = 16,
        isPushWeaponPackage = 32,
        isPushSuitPackage = 64,
    }
    public class PushResult
    {
        public PushAbleType type;
        public int id;
        public PushResult(PushAbleType t,int i)
        {
            type = t;
            id = i;
        }
    }

    /// <summary>
    /// Returns null when the filtered mask is empty.
    /// </summary>
    public PushResult getPushResult(bool WithUI = false)
    {
        int PushAbleCollection = getPushAbleFilter(pushConfigCollection);
        if(PushAbleCollection == 0)
        {
            return null;
        }  

        List<int> typearray = new List<int>();
        // Seven bits cover 1 through 64, every enum value. With a filtered mask of 9 the list
        // becomes [1, 8], and Random.Range over indices 0 and 1 picks each with equal chance.
        for (int i = 0; i < 7; i++)
        {
            if ((PushAbleCollection & (1 << i))!= 0)
            {
                typearray.Add(1 << i);
            }
        }
        PushAbleType finaltype = (PushAbleType)typearray[Random.Range(0, typearray.Count)];
        return getRandomPushResult(finaltype, WithUI);
    }

    PushResult getRandomPushResult(PushAbleType finalType,bool WithUI)
    {
        // The id starts at -1 and stays so for any type the switch does not resolve, as with the
        // weapon package case below.
        PushResult result = new PushResult(finalType, -1);
        switch (finalType)
        {
            case PushAbleType.isRandomPet:
                result.id = Singleton<LTPushManager>.Instance.RandomPushPet();
                if (WithUI)
                {
                    ItemPushData pushData = new ItemPushData();
                    pushData.mType = DisplayItemType.PET;
                    pushData.mUserData = result.id;
                    Singleton<sdUICharacter>.Instance.ShowLTSingleItemPushUI(pushData);
                }
                break;
            case PushAbleType.isRandomWeapon:
                result.id = Singleton<LTPushManager>.Instance.RandomPushWeapon();
                if (WithUI)
                {
                    ItemPushData pushData = new ItemPushData();
                    pushData.mType = DisplayItemType.WEAPON;
                    // mData must hold an entry for the id returned by RandomPushWeapon; the UI
                    // gets that entry's itemID rather than the id itself.
                    WeaponTempData tempdata = Singleton<WeaponTemplateManager>.Instance.mData[result.id];
                    pushData.mUserData = tempdata.itemID;
                    Singleton<sdUICharacter>.Instance.ShowLTSingleItemPushUI(pushData);
                }
                break;
            case PushAbleType.isRandomSuit:
                result.id = Singleton<LTPushManager>.Instance.RandomPushSuit();
                if (WithUI)
                {
                    ItemPushData pushData = new ItemPushData();
                    pushData.mType = DisplayItemType.RoleSuit;
                    // The UI receives the suit id less 1000, while result.id keeps the full value.
                    pushData.mUserData = result.id - 1000;
                    Singleton<sdUICharacter>.Instance.ShowLTSingleItemPushUI(pushData);
                }
                break;
            case PushAbleType.isPushVIP:
                result.id = (int)ItemIDCustom.JuniorVip;
                if (WithUI)
                {
                    Singleton<sdUICharacter>.Instance.ShowLTVipUI(null);
                }
                break;
            case PushAbleType.isPushPetPackage:
                result.id = (int)ItemIDCustom.PetPackage;
                if (WithUI)
                {
                    //展示宠物礼包
                    Singleton<sdUICharacter>.Instance.ShowLTItemPackageUI(ItemIDCustom.PetPackage);
                }
                break;
            case PushAbleType.isPushWeaponPackage:
                Debug.LogError("武器礼包推送 待做");
                break;
            case PushAbleType.isPushSuitPackage:
                result.id = (int)ItemIDCustom.RoleSuitPackage;
                if (WithUI)
                {
                    //展示羽装 套装礼包*
                    Singleton<sdUICharacter>.Instance.ShowLTItemPackageUI(ItemIDCustom.RoleSuitPackage);
                }
                break;
            default:
                break;
        }
        return result;
    }
    /// <summary>
    /// Each group pairs a random-item bit with its package bit, so both are cleared together when
    /// the player has nothing of that kind to push: pets 1 + 16 = 17, weapons 2 + 32 = 34, suits 4
    /// + 64 = 68. VIP is cleared on its own when the VIP manager reports its push as not valid.
    /// Example: mask 95 with no pushable pets becomes 95 &amp; ~17 = 78.
    /// </summary>
    int getPushAbleFilter(int pushConfigCollection)//权重过滤器
    {
        int pushConfigCollectionResult = pushConfigCollection;
        // 根据玩家目前数据过滤掉空的权重
        int pushPrivilege_pet = (int)PushAbleType.isRandomPet + (int)PushAbleType.isPushPetPackage;
        // The item manager is only queried when one of the group's bits is still set.
        if ((pushConfigCollectionResult & pushPrivilege_pet) != 0)
        {
            if(Singleton<sdGameItemMgr>.Instance.Push_GetPushablePets().Count <= 0)
            {
               pushConfigCollectionResult &= ~pushPrivilege_pet;
            }
        }

        int pushPrivilege_weapon = (int)PushAbleType.isRandomWeapon + (int)PushAbleType.isPushWeaponPackage;
        if ((pushConfigCollectionResult & pushPrivilege_weapon) != 0)
        {
            if(Singleton<sdGameItemMgr>.Instance.Push_GetPushableWeapons().Count <= 0)
            {
                pushConfigCollectionResult &= ~pushPrivilege_weapon;
            }
        }
        int pushPrivilege_roleSuit = (int)PushAbleType.isRandomSuit + (int)PushAbleType.isPushSuitPackage;
        if ((pushConfigCollectionResult & pushPrivilege_roleSuit) != 0)
        {
            if (Singleton<sdGameItemMgr>.Instance.Push_GetPushableSuits().Count <= 0)
            {
               pushConfigCollectionResult &= ~pushPrivilege_roleSuit;
            }
        }
        if ((pushConfigCollectionResult & (int)PushAbleType.isPushVIP) != 0)
        {
            if (!Singleton<LTVipManager>.Instance.IsVipPushValid())
            {
                pushConfigCollectionResult &= ~((int)PushAbleType.isPushVIP);
            }
        }
        return pushConfigCollectionResult;
    }
}
