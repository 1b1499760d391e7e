/*
 * Converts between payment item IDs and game template IDs with fixed offsets and digit splits. The
 * inverse flag on the pet and suit methods reverses the direction of the offset.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
    /// <summary>
    /// 支付需要用的ID映射列表
    /// </summary>
    public class PayIDCustom
    {
        public static int SmallPackageToPayID(int itemID)
        {
            return itemID - 684;
        }

        public static int WeaponTIDtoItemID(int weaponTID)
        {
            // Weapon template IDs hold the weapon in the thousands and the level below. For
            // example, 5003 gives item 2005.
            return weaponTID / 1000 + 2000;
        }

        public static int WeaponTIDtoItemLevel(int weaponTID)
        {
            // For example, 5003 gives level 3.
            return weaponTID % 1000;
        }

        public static int WeaponItemIDLevelToTID(int weaponItemid, int level)
        {
            // Inverse of the two methods above: item 2005 at level 3 gives 5003.
            return (weaponItemid - 2000) * 1000 + level;
        }

        public static bool isMaterial(int tid)
        {
            // True for template IDs 200 through 299.
            return tid / 100 == 2;
        }



        //精灵变换  只为省事
        public static int PetIDToTID(int petid, bool inverse = false)
        {
            // By default 300 is added; with inverse, 300 is subtracted. The parameter is changed
            // only locally.
            return petid += (inverse ? -300 : 300);
        }

        //套装变换  只为省事
        public static int SuitIDToTID(int suitid, bool inverse = false)
        {
            return suitid += (inverse ? -1000 : 1000);
        }

        //礼包
        public static int PackageIDToTID(int packageid)
        {
            return packageid;
        }

        public static int QuickSkillTypeToTID(int quickSkillType)
        {
            return 6000 + quickSkillType;
        }
    }
