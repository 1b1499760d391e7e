/*
 * Singleton mapping between weapon template IDs, item IDs and a one-digit weapon index. A
 * template's index is the last decimal digit of its templateID in mData. An item ID is matched to
 * a template by keeping its first five digits and appending 01. Ownership checks walk the player's
 * weapon and fashion weapon items from sdGameItemMgr and compare each item's derived index, and
 * the selected index is persisted through LPlayerUtils.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 武器模板管理类
/// </summary>
public class WeaponTemplateManager : Singleton<WeaponTemplateManager>
{
    //当前武器路径
    public int CurWeaponIndex
    {
        get
        {
           // Defaults to index 0 when nothing is saved.
           return LPlayerUtils.GetInt("CurWeaponIndex", 0);
        }
        set
        {
            LPlayerUtils.Save("CurWeaponIndex", value);
        }
    }
    //武器列表
    public Dictionary<int, WeaponTempData> mData = new Dictionary<int, WeaponTempData>();
    protected WeaponTemplateManager()
    {

    }
    //武器数量
    public int WeaponTemplateCount
    {
        get
        {
            if (mData != null && mData.Count > 0)
            {
                return mData.Count;
            }
            return 0;
        }
    }
    /// <summary>
    /// 根据武器Id来得到索引
    /// </summary>
    /// <param name="pTempId"></param>
    /// <returns></returns>
    public int GetWeaponIndexByTempId(int pTempId)
    {
        // pTempId needs at least five digits, since Substring(0, 5) throws otherwise. E.g. 1020305
        // becomes 10203 and then 1020301; a template with that itemID and templateID 2004 gives
        // index 4. No match returns 0, which is also a real index.
        string tTemplateIdStr = pTempId.ToString();
        tTemplateIdStr = tTemplateIdStr.Substring(0, 5);
        tTemplateIdStr += "01";

        foreach(KeyValuePair<int,WeaponTempData> item in mData)
        {
            WeaponTempData pData = item.Value;
            if (pData.itemID == int.Parse(tTemplateIdStr))
            {
                string tStr = pData.templateID.ToString();
                // The last digit of templateID is the index, so indexes run 0 to 9.
                return int.Parse(tStr.Substring(tStr.Length - 1, 1));
            }
        }
        return 0;
    }
    /// <summary>
    /// 根据武器的索引得到武器的templateId
    /// </summary>
    /// <param name="pIndex"></param>
    /// <returns></returns>
    public int GetWeaponItemTempIdByIndex(int pIndex)
    {
        // 控制显示模型
        if (IsGetWeaponByIndex(pIndex))
        {
            //得到手里武器
            Hashtable tWeapons = sdGameItemMgr.Instance.GetAllItem((int)GameItemType.Weapon, 0);
            Hashtable tFashionWeapons = sdGameItemMgr.Instance.GetAllItem((int)GameItemType.FashionWeapon, 0);
            // Owned path: returns the templateID of the first owned item with this index, normal
            // weapons before fashion weapons.
            if (tWeapons != null)
            {
                IDictionaryEnumerator Enumerator = tWeapons.GetEnumerator();
                while (Enumerator.MoveNext())
                {
                    sdGameItem pTemp = Enumerator.Value as sdGameItem;
                    int tIndex = GetWeaponIndexByTempId(pTemp.templateID);
                    if (tIndex == pIndex)
                    {
                        return pTemp.templateID;
                    }
                }
            }
            if (tFashionWeapons != null)
            {
                IDictionaryEnumerator Enumerator1 = tFashionWeapons.GetEnumerator();
                while (Enumerator1.MoveNext())
                {
                    sdGameItem pTemp = Enumerator1.Value as sdGameItem;
                    int tIndex = GetWeaponIndexByTempId(pTemp.templateID);
                    if (tIndex == pIndex)
                    {
                        return pTemp.templateID;
                    }
                }
            }
        }
        else
        {
            // Unowned path: only indexes below the template count are looked up, returning the
            // itemID of the first template whose last templateID digit equals the index; e.g. with
            // 5 templates, index 7 gives 0.
            if (pIndex >= 0 && pIndex < WeaponTemplateCount)
            {
                foreach (KeyValuePair<int, WeaponTempData> item in mData)
                {
                    WeaponTempData pData = item.Value;
                    string tStr = pData.templateID.ToString();
                    tStr = tStr.Substring(tStr.Length - 1, 1);
                    if (pIndex == int.Parse(tStr))
                    {
                        return pData.itemID;
                    }
                }
            }
        }

        return 0;
    }
    /// <summary>
    /// 根据武器的索引得到武器的itemId
    /// </summary>
    /// <param name="pIndex"></param>
    /// <returns></returns>
    public int GetWeaponItemIdByIndex(int pIndex)
    {
        //得到手里武器
        Hashtable tWeapons = sdGameItemMgr.Instance.GetAllItem((int)GameItemType.Weapon, 0);
        Hashtable tFashionWeapons = sdGameItemMgr.Instance.GetAllItem((int)GameItemType.FashionWeapon, 0);
        return 0;
    }

    /// <summary>
    /// 是否有武器通过索引
    /// </summary>
    /// <param name="pIndex"></param>
    /// <returns></returns>
    public bool IsGetWeaponByIndex(int pIndex)
    {
        //得到手里武器
        Hashtable tWeapons = sdGameItemMgr.Instance.GetAllItem((int)GameItemType.Weapon, 0);
        Hashtable tFashionWeapons = sdGameItemMgr.Instance.GetAllItem((int)GameItemType.FashionWeapon, 0);
        // Fashion weapons count as owned too; the first item whose derived index matches gives
        // true.
        if (tWeapons != null)
        {
            IDictionaryEnumerator Enumerator = tWeapons.GetEnumerator();
            while (Enumerator.MoveNext())
            {
                sdGameItem pTemp = Enumerator.Value as sdGameItem;
                int tIndex = GetWeaponIndexByTempId(pTemp.templateID);
                if (tIndex == pIndex)
                {

                    return true;
                }

            }
        }
        if (tFashionWeapons != null)
        {
            IDictionaryEnumerator Enumerator = tFashionWeapons.GetEnumerator();
            while (Enumerator.MoveNext())
            {
                sdGameItem pTemp = Enumerator.Value as sdGameItem;
                int tIndex = GetWeaponIndexByTempId(pTemp.templateID);
                if (tIndex == pIndex)
                {
                    return true;

                }

            }
        }

        return false;
    }
    /// <summary>
    /// 是否有武器通过templateId
    /// </summary>
    /// <param name="pTid"></param>
    /// <returns></returns>
    public bool IsGetWeaponByTid(int pTid)
    {
        // Works through the index, so owning any weapon whose derived index matches counts, not
        // only this exact template ID.
        int pIndex = GetWeaponIndexByTempId(pTid);
        return IsGetWeaponByIndex(pIndex);
    }
    /// <summary>
    /// 得到武器的item中对应的itemId
    /// </summary>
    /// <param name="pId"></param>
    /// <returns></returns>
    public int GetNotBuyWeaponShowItemId(int pId)
    {
        // Returns the showWepaonId of the first template whose itemID equals pId, or 0 when none
        // does.
        IDictionaryEnumerator Enumerator = mData.GetEnumerator();
        while (Enumerator.MoveNext())
        {
            WeaponTempData pData = Enumerator.Value as WeaponTempData;
            if(pId == pData.itemID)
            {
                return pData.showWepaonId;
            }
        }
        return 0;
    }

    /// <summary>
    /// 得到该武器的技能列表
    /// </summary>
    /// <param name="WeaponTID"></param>
    /// <returns></returns>
    public int[] getWeaponSkillList(int WeaponTID)
    {
        var tWeaponTempList =  mData.GetEnumerator();
        while (tWeaponTempList.MoveNext())
        {
            WeaponTempData tWeaponTemp = tWeaponTempList.Current.Value;
            // Dividing by 100 drops the last two digits, so e.g. 1020305 and 1020301 both match
            // 10203; null when no template matches.
            if(tWeaponTemp.itemID / 100 == WeaponTID / 100)
            {
                return tWeaponTemp.weaponSkillList;
            }
        }
        return null;
    }
}
