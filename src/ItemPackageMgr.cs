/*
 * Grants the contents of configured item packages and decides whether a package should still be
 * pushed or shown. notifyGetPackageItem looks up an ItemPackageData, sends each item TID and suit
 * ID to the pet, bag, currency or dress handlers, records the package locally, and fires the
 * shared callback for most granted entries and once more with 完成. isPackagePushEnabled reads the
 * same local record and config, and returns false once a package is owned or everything in it is
 * already held. In that last case it writes the record itself.
 */
using System;


public class ItemPackageMgr : Singleton<ItemPackageMgr>
{

    /// <summary>
    /// Multicast delegate for all listeners. It stays null until the first registration.
    /// </summary>
    private GetPackageEventHandler OnGetPackageEvent;

    /// <param name="type">类型</param>
    /// <param name="id">type=材料/时装/宠物，id=itemTID/suitID/petID； type=false，id=失败原因（0为成功，-1为无效ID，-2为已领取）</param>
    private void callGetPackageEvent(GetPackageCallbackType type, int id)
    {
        // Invoking a null delegate would throw, so with no listeners the notification is dropped.
        if(OnGetPackageEvent == null) return;
        OnGetPackageEvent(type, id);
    }

    public void notifyGetPackageItem(int packageID)
    {
        
        // An unknown package ID returns here, so nothing is granted or recorded and 完成 never
        // fires.
        ItemPackageData data = getItemPackageConfig(packageID);
        if(data == null)
            return;

        if(data.itemTIDs != null)
        {
            // itemCounts is read with the same index, so it must be at least as long as itemTIDs.
            // Each item row needs integer Class and SubClass values, or int.Parse throws and the
            // rest of the package is not granted.
            for(int i=0; i<data.itemTIDs.Length; i++)
            {
                System.Collections.Hashtable cItem = sdConfDataMgr.Instance().GetItemById(data.itemTIDs[i].ToString());
                int _class = int.Parse(cItem["Class"].ToString());
                int subclass = int.Parse(cItem["SubClass"].ToString());
                if(_class == 101)
                {
                    // SubClass 2 goes through the gather notification with its count. Other class
                    // 101 items read a template ID from Expend and send a pet purchase only if
                    // that pet is not owned yet, so a duplicate pet fires no event.
                    if (subclass == 2)
                    {
                        sdPetMsg.msg_SC_GATHER_SINGLE_ENTER_NTF_Offline(data.itemTIDs[i], data.itemCounts[i]);
                        callGetPackageEvent(GetPackageCallbackType.碎片, data.itemTIDs[i]);
                    }
                    else
                    {
                        int petId = int.Parse(cItem["Expend"].ToString());
                        if (!Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(petId))
                        {
                            sdPetMsg.Send_CS_PET_BUY(petId);
                            callGetPackageEvent(GetPackageCallbackType.宠物, data.itemTIDs[i]);
                        }
                    }
                    continue;
                }
                // TIDs 100 and 102 are matched by ID, not by class. They add their count directly
                // and fire no event.
                if (data.itemTIDs[i] == 100)
                {
                    Singleton<sdGameItemMgr>.Instance.AddCoin(data.itemCounts[i]);
                    continue;
                }
                else if (data.itemTIDs[i] == 102)
                {
                    Singleton<sdGameItemMgr>.Instance.AddDiamond(data.itemCounts[i]);
                    continue;
                }
                else if (_class == 0)
                {
                    // Class 0 items are added with count 1, ignoring itemCounts, and only when the
                    // mapped weapon is not owned. This branch fires no event.
                    if (!Singleton<LTPushManager>.Instance.isHaveWeapon(PayIDCustom.WeaponTIDtoItemID(data.itemTIDs[i])))
                    {
                        sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, data.itemTIDs[i], 1);
                    }
                }
                else
                {
                    sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, data.itemTIDs[i], data.itemCounts[i]);
                    callGetPackageEvent(GetPackageCallbackType.材料, data.itemTIDs[i]);
                }
            }
        }
        if(data.suitIDs != null)
        {
            for(int i=0; i<data.suitIDs.Length; i++)
            {
                sdItemMsg.msg_SCID_ROLE_DRESS_SUITENTER_NTF_Offline(data.suitIDs[i]);
                SuitSimpleData suitSimpleData = Singleton<LTRoleSuitManager>.Instance.GetSuitDataBySuitID(data.suitIDs[i]);
                // The linked weapon is added only when relevantWeaponID is not -1 and the player
                // lacks it. The 时装 event fires either way.
                if (suitSimpleData.relevantWeaponID != -1 && !Singleton<WeaponTemplateManager>.Instance.IsGetWeaponByTid(suitSimpleData.relevantWeaponID))
                {
                    sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, suitSimpleData.relevantWeaponID, 1);
                }
                callGetPackageEvent(GetPackageCallbackType.时装, data.suitIDs[i]);
            }
        }

        // Recorded after all grants, so later isPackagePushEnabled calls for this ID stop at the
        // ownership check and return false.
        TSingletonI<LocalRecordMgr>.Instance.AddItemPackage(packageID);
        callGetPackageEvent(GetPackageCallbackType.完成, packageID);
    }

    public ItemPackageData getItemPackageConfig(int packageID)
    {
        System.Collections.Hashtable itemPackageDB = sdConfDataMgr.Instance().m_ItemPackageDB;
        // A missing key gives null, and because of the as cast so does a stored value that is not
        // ItemPackageData.
        if (itemPackageDB.ContainsKey(packageID))
        {
            return itemPackageDB[packageID] as ItemPackageData;
        }
        else
        {
            return null;
        }
    }

    public bool IsShowSmallPackageCount(int packageID)
    {
        // Shown only until the first successful payment: a count of 0 returns true, 1 or more
        // returns false.
        int payID = PayIDCustom.SmallPackageToPayID(packageID);
        int count = LPayment.Instance.GetPaySuccessTimes(payID);
        HowinLog.Log("购买次数", (ItemIDCustom)packageID, count);
        if (count > 0)
        {
            return false;
        }
        return true;
    }

    public bool IsShowSmallPackageChannel(ItemIDCustom itemID)
    {
        // SmallPackageMid is always allowed. SmallPackageSmall is refused for the two listed
        // channel IDs, and otherwise decided by mIsCMUserPC in the Windows editor or IsCMCard
        // elsewhere. Every other item returns false.
        if (itemID == ItemIDCustom.SmallPackageMid)
        {
            return true;
        }else if(itemID == ItemIDCustom.SmallPackageSmall)
        {
            string ccid = LAldenia.Instance.getChannelID();
            if (ccid == "2000000" || ccid == "0002160")
            {
                return false;
            }
            else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor)
            {
                return LPayment.Instance.paySDK.mIsCMUserPC;
            }
            return LPayment.Instance.paySDK.IsCMCard;
        }
        return false;
    }


    public bool isPackagePushEnabled(int packageID)
    {
        if(packageID == 5001)
        {
            //vip
            return !Singleton<LTVipManager>.Instance.IsVipPlayer();
        }else if(packageID == 5007)
        {
            //赞助，不会推送
            return false;
        }

        //小道具礼包逻辑特定
        if(packageID == 703 || packageID == 704)
        {
            // Packages 703 and 704 skip the ownership record and depend only on channel and
            // purchase count.
            if (IsShowSmallPackageChannel((ItemIDCustom)packageID))
            {
                return IsShowSmallPackageCount(packageID);
            }
            else
            {
                return false;
            }
        }
        
        bool isAllOwn = true;
        System.Collections.Hashtable ownItemPackageHT = TSingletonI<LocalRecordMgr>.Instance.getOwnItemPackage();

        // Keys are compared as strings, so an entry stored as int or as string with the same
        // digits both count as owned.
        var e = ownItemPackageHT.GetEnumerator();
        while (e.MoveNext())
        {
            if(e.Key.ToString() == packageID.ToString())
            {
                return false;
            }
        }

        ItemPackageData data = getItemPackageConfig(packageID);
        if(data == null)
            return false;
        if(data.itemTIDs != null)
        {
            for (int i = 0; i < data.itemTIDs.Length; i++)
            {
                System.Collections.Hashtable cItem = sdConfDataMgr.Instance().GetItemById(data.itemTIDs[i].ToString());
                int _class = int.Parse(cItem["Class"].ToString());
                int subclass = int.Parse(cItem["SubClass"].ToString());
                // Pet ownership here comes from the local Pet record table, matched by PetId
                // string. The first unowned pet returns true at once.
                if (_class == 101 && subclass != 2)
                {
                    isAllOwn = false;
                    int petId = int.Parse(cItem["Expend"].ToString());
                    bool isGetPet = false;
                    System.Collections.Hashtable pets = RoleRecordData.GetTable(LocalRecordKey.Pet);
                    var enumerator = pets.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        System.Collections.Hashtable pet = enumerator.Value as System.Collections.Hashtable;
                        if(HashTableUtils.GetString(pet,LocalRecordKey.PetId, string.Empty) == petId.ToString())
                        {
                            isGetPet = true;
                        }
                    }
                    if (!isGetPet)
                    {
                        return true;
                    }
                }
                else if (_class == 0)
                {
                    isAllOwn = false;
                    if (!Singleton<LTPushManager>.Instance.isHaveWeapon(PayIDCustom.WeaponTIDtoItemID(data.itemTIDs[i])))
                    {
                        return true;
                    }
                }
            }
        }
        if (data.suitIDs != null)
        {
            System.Collections.Hashtable ownDressHT = TSingletonI<LocalRecordMgr>.Instance.getOwnDressSuits();
            for (int i = 0; i < data.suitIDs.Length; i++)
            {
                isAllOwn = false;
                // When the owned-suit table is null, no suit counts as missing.
                if (ownDressHT != null && !ownDressHT.ContainsKey(data.suitIDs[i].ToString()))
                {
                    return true;
                }
            }
        }
        // isAllOwn is still true only when no pet, class 0 or suit entry was checked. A package
        // with only currency or bag items therefore returns true.
        if(isAllOwn)
            return true;

        // Every checked entry is already held, so the package is recorded as owned here as a side
        // effect.
        TSingletonI<LocalRecordMgr>.Instance.AddItemPackage(packageID);
        return false;
    }

    public void ShowItemPackageUIByID(int packageID)
    {
        // 5001 opens the VIP UI, 5007 does nothing, -1 is ignored, and any other ID is cast to
        // ItemIDCustom.
        if(packageID == 5001)
        {
            sdUICharacter.Instance.ShowLTVipUI();
        }
        else if(packageID == 5007)
        {
            
        }
        else if(packageID != -1)
            sdUICharacter.Instance.ShowLTItemPackageUI((ItemIDCustom)packageID);
    }

    public void RegisterGetPackageEvent(GetPackageEventHandler callback)
    {
        // Any exception is logged rather than rethrown.
        try
        {
            OnGetPackageEvent += callback;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e);
        }
    }

    public void UnRegisterGetPackageEvent(GetPackageEventHandler callback)
    {
        try
        {
            OnGetPackageEvent -= callback;
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(e);
        }


    }
}


/// <summary>
/// Package config. itemCounts[i] is the amount for itemTIDs[i]. Either ID array may be null.
/// </summary>
public class ItemPackageData
{
    public int packageID;
    /// <summary>
    /// 时装ID
    /// </summary>
    public int[] suitIDs;
    /// <summary>
    /// 道具TID
    /// </summary>
    public int[] itemTIDs;
    /// <summary>
    /// 道具数量
    /// </summary>
    public int[] itemCounts;
}
