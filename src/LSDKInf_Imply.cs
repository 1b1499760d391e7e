/*
 * Implements the LSDKInf callbacks. They cover applying item count changes by item tag, reporting
 * level progress, confirming purchases, unlocking levels and showing tips. Level IDs and 1-based
 * indices convert through levelToIndex and IndexToLevel. A normal level is an ID of at least 10000
 * whose last digit is 1. GetGameLevel and OpenLevel both read which normal levels have records in
 * the role's level table.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Text;


    /// <summary>
    /// LSDK2接口的标准实现
    /// </summary>
    public class LSDKInf_Imply : LSDKInf
    {
        /// <summary>
        /// Returns false only when the item ID is unknown, and true otherwise, whether or not any
        /// branch acted.
        /// </summary>
        bool LSDKInf.ChangeItemCount(int itemId, int count, bool isBasicDataAlreadyChanged)
        {
            LItem item = LItemManager.Instance.GetItem(itemId);
            if (item == null)
            {
                return false;
            }

            if (itemId == 2)
            {
                Singleton<sdGameItemMgr>.Instance.AddCoin(count);
            }
            else if (itemId == 1)
            {
                Singleton<sdGameItemMgr>.Instance.AddDiamond(count);
            }
            else if (item.tag == "fragment")
            {
                // If the base data is already changed, item.Count includes the change; otherwise
                // count is added here. Example: Count 10, count 5, not yet changed gives 15. If
                // the pet manager holds 12, the notification adds 3.
                int iCount = Mathf.Max(0, isBasicDataAlreadyChanged ? item.Count : item.Count + count);

                sdPetMsg.msg_SC_GATHER_SINGLE_ENTER_NTF_Offline(itemId, iCount - sdNewPetMgr.GetFragmentCount(itemId));
            }
            else if (item.tag == "material")
            {
                sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, itemId, count);
            }

            // This chain is separate from the one above and is keyed only by tag, so an item
            // passes through both chains.
            if (item.tag == "pet")//是精灵
            {
                int tid = PayIDCustom.PetIDToTID(itemId, true);
                bool hadPet = Singleton<sdNewPetMgr>.Instance.IsGetPetByTemplateID(tid);
                // The pet is sent as a purchase only when it is not already owned, so a repeat
                // grant sends nothing.
                if (!hadPet)
                {
                    sdPetMsg.Send_CS_PET_BUY(tid);
                } 
            }
            else if (item.tag == "suit")
            {
                sdItemMsg.msg_SCID_ROLE_DRESS_SUITENTER_NTF_Offline(PayIDCustom.SuitIDToTID(itemId, true));

                SuitSimpleData data = Singleton<LTRoleSuitManager>.Instance.GetSuitDataBySuitID(PayIDCustom.SuitIDToTID(itemId, true));
                // A relevantWeaponID of -1 means no linked weapon. Otherwise the weapon is given
                // once, only if it is not yet owned.
                if (data.relevantWeaponID != -1 && !Singleton<WeaponTemplateManager>.Instance.IsGetWeaponByTid(data.relevantWeaponID))
                    sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, data.relevantWeaponID, 1);

            }
            else if (item.tag == "weapon")//是枪
            {
                if (!Singleton<LTPushManager>.Instance.isHaveWeapon(itemId))
                    sdItemMsg.msg_SCID_ROLE_BAG_SINGLE_ENTER_NTF_Offline(0, PayIDCustom.WeaponItemIDLevelToTID(itemId, 1), 1);
            }
            return true;
        }

        int LSDKInf.GetGameLevel(bool isMaxLevel)
        {
            // Max mode returns -1 when there is no record table, 0 when no normal level has a
            // record, and otherwise the index of the highest normal level ID.
            if (isMaxLevel)
            {
                Hashtable levelinfo = RoleRecordData.GetTable(LocalRecordKey.LevelInfo);
                if (levelinfo == null)
                {
                    return -1;
                }

                int maxLevel = -1;

                IDictionaryEnumerator em = levelinfo.GetEnumerator();
                while (em.MoveNext())
                {
                    int lId = int.Parse(em.Key.ToString());
                    if (isNormalLevel(lId))
                    {
                        maxLevel = Mathf.Max(maxLevel, lId);
                    }
                }
                if (maxLevel == -1)
                {
                    return 0;
                }

                return levelToIndex(maxLevel);
            }
            // Outside max mode, -9999 marks that the player is in the UI rather than in a level.
            if (Singleton<sdUICharacter>.Instance.isUI)
            {
                return -9999;
            }
            int curId = sdLevelInfo.GetCurLevelId();
            return levelToIndex(curId);
        }

        void LSDKInf.OnConfirmBuyCurrenty(int itemId, int count, int chargeId, float moeny, Action<bool> callback)
        {
            HowinLog.Log("OnConfirmBuyCurrenty", itemId, count, chargeId, moeny);
            // A prompt is shown only when the server asks for cost confirmation or the channel is
            // IsCU. Otherwise the purchase is approved at once.
            if (Singleton<ServerDataManager>.Instance.ShowCostConfirm() || LChannelID.IsCU)
            {
                string str = LanguageManager.GetString("BuyCurrencyConfim");
                LPayItem config = LPaymentConfigManager.GetPayConfigItem(itemId, count, DealPayReason.Buy, false);
                int realCount = config.count;
                string name = LItemManager.Instance.GetItem(itemId).name;
                // Fills the localized text with the money, the configured count and the item name,
                // in that order.
                str = string.Format(str, moeny, realCount, name);
                Singleton<sdUICharacter>.Instance.ShowOkCanelMsg(str, () =>
                {
                    // On the IsCU channel, confirming still reports false and opens the shop
                    // instead.
                    if (LChannelID.IsCU)
                    {
                        callback(false);
                        Singleton<sdUICharacter>.Instance.ShowLTShopUI();
                    }
                    else
                    {
                        callback(true);
                    }
                }, () => { callback(false); },
                  LanguageManager.GetString("BuyText"), LanguageManager.GetString("CancelText"));
            }
            else
            {
                callback(true);
            }
        }

        void LSDKInf.OnGotServerItemReward(string serverData)
        {
            Debug.LogError("Interface-->OnGotServerItemReward_" + serverData);
        }

        /// <summary>
        /// Levels are unlocked by saving empty records for indices after the current count, up to
        /// and including targetLevelCount. A role with no level record table, as in GetGameLevel,
        /// has nothing to save them in, so nothing opens.
        /// </summary>
        void LSDKInf.OpenLevel(int levelCount, LOpenLevelType type)
        {
            Hashtable levelinfo = RoleRecordData.GetTable(LocalRecordKey.LevelInfo);
            if (levelinfo == null)
            {
                return;
            }
            // The number of normal records is treated as the index of the last open level, so
            // indices from 1 up to that count are taken as already filled.
            int normalLevelCount = 0;
            IDictionaryEnumerator em = levelinfo.GetEnumerator();
            while (em.MoveNext())
            {
                int lId = int.Parse(em.Key.ToString());
                if (isNormalLevel(lId))
                {
                    normalLevelCount += 1;
                }
            }
            int curLevelCount = normalLevelCount;
            int targetLevelCount = 0;
            switch (type)
            {
                case LOpenLevelType.all:
                    // getLevelCount returns -1 when the level list is missing, so the loop below
                    // then saves nothing.
                    targetLevelCount = getLevelCount();
                    break;
                case LOpenLevelType.current:
                    // Here levelCount is an absolute target with no cap. If it is not above the
                    // current count, nothing opens.
                    targetLevelCount = levelCount;
                    break;
                case LOpenLevelType.after:
                    // This opens levelCount more levels, capped at the total. With 5 open and
                    // levelCount 2, the target is 7 and indices 6 and 7 are saved.
                    targetLevelCount = Mathf.Min(curLevelCount + levelCount, getLevelCount());
                    break;
            }
            // The pre-increment makes saving start at the first index after the current count.
            while (++curLevelCount <= targetLevelCount)
            {
                HowinLog.Log("开启关卡：", curLevelCount, IndexToLevel(curLevelCount));
                // Each unlocked level is saved under its full level ID with three zero values.
                sdLevelInfo.SaveLevelInfo((uint)IndexToLevel(curLevelCount),new int[]{0,0,0});
            }
        }

        void LSDKInf.ShowAlertTip(string tip)
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(tip);
        }

        void LSDKInf.UpgradeItem(int itemId, int changeLevel, bool isBasicDataAlreadyChanged)
        {
            // Only logs the request; no item level changes here.
            Debug.LogError("Interface-->UpgradeItem_" + itemId + "_" + changeLevel + "_" + isBasicDataAlreadyChanged);
        }

        #region 私有方法
        string LSDKInf.getPackageData()
        {
            return LItemManager.Instance.GetItemDataString();
        }

        int levelToIndex(int level)
        {
            // Six levels per chapter, with the chapter in the thousands digit. Level 12031 gives
            // (12-1)%10*6 + 3 = 9.
            return ((level / 1000) - 1) % 10 * 6 + (level / 10) % 10;
        }

        int IndexToLevel(int index)
        {
            // Inverse of levelToIndex: index 9 gives 10000 + 2*1000 + 3*10 + 1 = 12031.
            return 10000 + ((index - 1) / 6 + 1) * 1000 + ((index - 1) % 6 + 1) * 10 + 1;
        }

        bool isNormalLevel(int level)
        {
            // Example: 12031 is normal; 12032 and 9991 are not.
            return level / 10000 >= 1 && level % 10 == 1;
        }

        int getLevelCount()
        {
            LevelItem[] levelItems = sdLevelInfo.levelInfos;
            if (levelItems == null)
            {
                return -1;
            }
            int count = 0;
            for (int i = 0; i < levelItems.Length; i++)
            {
                if (isNormalLevel(levelItems[i].levelID))
                {
                    count += 1;
                }
            }
            HowinLog.Log("关卡数量:" + count);
            return count;
        }
        #endregion
    }
