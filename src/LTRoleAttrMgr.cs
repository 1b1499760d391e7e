/*
 * Answers role-screen questions from saved equip records, item and merge config tables, the item
 * and skill managers and the level list. It works out which template IDs fill the five equip
 * slots, what ingredients a merge needs and whether the bag holds them, and which level drops an
 * item. It also decides whether the equip, skill or weapon buttons get a red-dot hint. The merge
 * table and the sorted level array are loaded on first use and kept in fields. The equip and skill
 * red-dot checks also write sdUICharacter.mOpenBlock. WeaponGroup fills one weapon panel of
 * LTRoleAttrUI and rebuilds its model each time a weapon is set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
/// <summary>
/// 角色Attr信息管理类
/// </summary>
public class LTRoleAttrMgr : Singleton<LTRoleAttrMgr> {

    /// <summary>
    /// Number of equip slots. It sets the length of the array from GetRoleCurEquipItemIDs and the
    /// attribute text buffer, and it is the all-equipped count the red-dot checks compare openCount
    /// against.
    /// </summary>
    private const int EquipItemCount = 5;

    /// <summary>
    /// Has five entries, the same count as classColor.
    /// </summary>
    public static readonly string[] classSpriteName = { "white", "green", "blue", "purple", "orange" };

    public static readonly string[] SkillLevelProgressSpriteName = { "skill_levelJindublue", "skill_levelJinduyellow", "skill_levelJindublue" };

    public static readonly Color[] classColor =
    {
        new Color(0.94509804f, 0.94509804f, 0.94509804f, 1f),
        new Color(0.08627451f, 0.85882354f, 0.03529412f, 1f),
        new Color(0.27450982f, 0.8117647f, 0.9843137f, 1f),
        new Color(0.7882353f, 0.4509804f, 1f, 1f),
        new Color(1f, 0.7882353f, 0.16078432f, 1f)
    };

    /// <summary>
    /// Stored in PlayerPrefs under LT_CurAdvLevel. Reads default to 1 when the key is missing, and
    /// the setter writes nothing for zero or negative values.
    /// </summary>
    public int CurAdvLevel
    {
        get
        {
            return PlayerPrefs.GetInt("LT_CurAdvLevel", 1);
        }
        set
        {
            if (value > 0)
            {
                PlayerPrefs.SetInt("LT_CurAdvLevel", value);
            }
        }
    }

    public int CurAdvLevelMax { get {return 7; }}

    /// <summary>
    /// 获取当前角色装备栏的道具ID列表
    /// </summary>
    /// <returns></returns>
    public int[] GetRoleCurEquipItemIDs()
    {
        // Each saved equip record holds a tid. GetItemIndex maps that item config's Character
        // field to a 1-based slot, and the tid is written at slot minus one. Slots no record fills
        // stay 0, and a later record for the same slot overwrites an earlier one.
        Hashtable equipTable = RoleRecordData.GetTable(LocalRecordKey.Equip);

        Hashtable itemTable =  sdConfDataMgr.Instance().GetItemTable();

        int[] ids = new int[LTRoleAttrMgr.EquipItemCount];

        // The list starts as five zeros, so list[index - 1] is in range for every nonzero index
        // GetItemIndex returns (1 to 5).
        List<int> list = new List<int>(ids);

        IDictionaryEnumerator itor = equipTable.GetEnumerator();
        while(itor.MoveNext())
        {
            Hashtable sdItem = itor.Value as Hashtable;
            Hashtable itemData = itemTable[sdItem["tid"].ToString()] as Hashtable;
            int index = GetItemIndex(itemData["Character"].ToString());
            // A Character value GetItemIndex does not map gives 0, so that record is skipped
            // instead of writing to slot -1.
            if (index == 0)
                continue;
            list[index - 1] = int.Parse(sdItem["tid"].ToString());
        }
        ids = list.ToArray();

        return ids;
    }

    /// <summary>
    /// Maps Character codes to 1-based slots: "1"→1, "2"→2, "5"→3, "4"→4, "6"→5. "3" and anything
    /// else give 0. Slot order therefore differs from code order.
    /// </summary>
    private int GetItemIndex(string pValue)
    {
        switch(pValue)
        {
            case "1":
            case "2":
                return int.Parse(pValue);
            case "5":
                return 3;
            case "4":
                return 4;
            case "6":
                return 5;
        }
        return 0;
    }

    /// <summary>
    /// Merge config keyed by template ID string. GetNeedItemData, GetMergeProductItemId or
    /// IsWeaponMaxLevel loads it on first use, and it is reused after that.
    /// </summary>
    private Hashtable ItemMergeTable;

    public static readonly string[] startEquipItemIDs = { "1011101", "1011201", "1011401", "1011501", "1011601" };

    public string GetItemSpriteName(int itemTemplateID)
    {
        return sdConfDataMgr.Instance().GetItemSpriteNameById(itemTemplateID.ToString());
    }

    /// <summary>
    /// 获取道具需要的转移数据
    /// </summary>
    /// <param name="tId"></param>
    /// <param name="pCount"></param>
    /// <returns></returns>
    public List<ItemTransferData> GetNeedItemData(int tID, int pCount = 3)
    {
        // Reads ingredient columns U1 to U{pCount} from the item's merge row. For example, pCount
        // 3 reads U1.ItemID/U1.Count through U3.ItemID/U3.Count. An ID of 0 marks an empty column
        // and is dropped. An item with no merge row gives an empty list.
        List<ItemTransferData> itemData = new List<ItemTransferData>();

        if (ItemMergeTable == null)
        {
            ItemMergeTable = sdConfDataMgr.Instance().GetItemProdsTabel();
        }

        if (ItemMergeTable.ContainsKey(tID.ToString()))
        {
            Hashtable itemBaseInfo = ItemMergeTable[tID.ToString()] as Hashtable;
            for(int i = 0; i < pCount; ++i)
            {
                ItemTransferData data = new ItemTransferData();
				// Column keys are 1-based while i starts at 0, hence i + 1.
				string itemIdStr = string.Format ("U{0}.ItemID",(i + 1));
				string itemCountStr = string.Format ("U{0}.Count", i+1);
				data.ItemtTID = int.Parse(itemBaseInfo[itemIdStr].ToString());
				data.ItemCount = int.Parse(itemBaseInfo[itemCountStr].ToString());
                if (data.ItemtTID == 0)
                    continue;
                itemData.Add(data);
            }   
        }

        return itemData;
    }

    /// <summary>
    /// 当打开道具不足面板时使用
    /// </summary>
    /// <param name="pTID"></param>
    /// <returns></returns>
    public int GetMergeProductItemId(int pTID)
    {
        // Returns the P1.ItemID column of the item's merge row, or 0 when the item has no row.
        // IsEquipMaxAdv treats that 0 as "nothing further to merge into".
        if (ItemMergeTable == null)
        {
            ItemMergeTable = sdConfDataMgr.Instance().GetItemProdsTabel();
        }

        if (ItemMergeTable.ContainsKey(pTID.ToString()))
        {
            Hashtable itemBaseInfo = ItemMergeTable[pTID.ToString()] as Hashtable;
			return int.Parse(itemBaseInfo ["P1.ItemID"].ToString ());
        }
        return 0;
    }

    public int GetWeaponMaxLevelId(int pCurTid)
    {
        // Replaces the last two decimal digits with "10", so 1011203 becomes 1011210. A tid from 0
        // to 9 has only one digit, and Remove then throws ArgumentOutOfRangeException.
        string tmp = pCurTid.ToString();
        tmp = tmp.Remove(tmp.Length - 2, 2) + "10";
        return int.Parse(tmp);
    }

    #region 装上和装备按钮的状态管理 
    public EquipBtnState GetEquipBtnState(int pTID)
    {
        // Finds the equip record whose tid matches pTID and decides by that item's ItemAdvanced
        // tier. Advance_1 gives Valid when all merge ingredients are held and Invalid otherwise.
        // Normal, any other tier, an unmatched ID or a null equip table all give Equiped.
        Hashtable equipTable = RoleRecordData.GetTable(LocalRecordKey.Equip);
        Hashtable itemTable = sdConfDataMgr.Instance().GetItemTable();

        if (equipTable != null)
        {
            IDictionaryEnumerator itor = equipTable.GetEnumerator();
            while (itor.MoveNext())
            {
                Hashtable sdItem = itor.Value as Hashtable;
                if (sdItem["tid"].ToString() == pTID.ToString())
                {
                    Hashtable itemData = itemTable[sdItem[LocalRecordKey.TId].ToString()] as Hashtable;
                    EquipAdvanced advanceState = (EquipAdvanced)int.Parse(itemData["ItemAdvanced"].ToString());
                    switch(advanceState)
                    {
                        case EquipAdvanced.Normal:
                            return EquipBtnState.Equiped;
                        case EquipAdvanced.Advance_1:
                            if (IsCanMergeItem(pTID, 3) == true)
                            {
                                return EquipBtnState.Valid;
                            }
                            else
                                return EquipBtnState.Invalid;
                        default:
                            return EquipBtnState.Equiped;
                    }
                }
            }
        }
        else
        {
            return EquipBtnState.Equiped;
        }
        return EquipBtnState.Equiped;
    }

    /// <summary>
    /// An ID missing from the item table leaves itemData null, and the indexer below then throws
    /// NullReferenceException.
    /// </summary>
    public EquipAdvanced GetItemAdvancedState(int pTID)
    {
        Hashtable itemTable = sdConfDataMgr.Instance().GetItemTable();
        Hashtable itemData = itemTable[pTID.ToString()] as Hashtable;
        EquipAdvanced advanceState = (EquipAdvanced)int.Parse(itemData["ItemAdvanced"].ToString());
        return advanceState;
    }
    #endregion
    #region 验证模块,能够与服务器端保持一致本地验证
    /// <summary>
    /// 验证是否可以合成
    /// </summary>
    /// <returns></returns>
    /// 
    public bool IsCanMergeItem(int pTID, int pCount = 3)
    {
        // Zero or negative IDs return false before the merge table is touched.
        if (pTID <= 0)
            return false;
        List<ItemTransferData> itemData = GetNeedItemData(pTID, pCount);
        return IsCanMergeItem(itemData);
    }

    /// <summary>
    /// An empty list yields true, so an item with no merge row counts as mergeable. Ingredients
    /// with count 0 are skipped, and the first one the bag lacks stops the scan with false.
    /// </summary>
    public bool IsCanMergeItem(List<ItemTransferData> tData)
    {
        bool can = true;
        for (int i = 0; i < tData.Count; ++i)
        {
            if (tData[i].ItemCount == 0)
                continue;
            if (!Singleton<sdGameItemMgr>.Instance.HasItemCount(tData[i].ItemtTID, tData[i].ItemCount))
            {
                can = false;
                break;
            }
        }

        return can;
    }

    /// <summary>
    /// 获取合成道具缺少那些
    /// </summary>
    /// <param name="pTid"></param>
    /// <returns></returns>
    public int GetMergeItemLackItemId(int pTid)
    {
        // Follows the same skip rules as IsCanMergeItem but returns the first unmet ingredient's
        // ID. A result of 0 means nothing is lacking, which includes an item with no merge row.
        List<ItemTransferData> itemData = GetNeedItemData(pTid,3);
        return GetMergeItemLackItemId(itemData);
    }

    public int GetMergeItemLackItemId(List<ItemTransferData> tData)
    {
        for (int i = 0; i < tData.Count; ++i)
        {
            if (tData[i].ItemCount == 0)
                continue;
            if (!Singleton<sdGameItemMgr>.Instance.HasItemCount(tData[i].ItemtTID, tData[i].ItemCount))
            {
                return tData[i].ItemtTID;
            }
        }
        return 0;
    }
    #endregion
    #region 关卡获取掉落部分道具
    /// <summary>
    /// Shallow clone of sdLevelInfo.levelInfos, so sorting leaves the shared array in its own
    /// order. It is built on the first call and kept.
    /// </summary>
    private LevelItem[] infos;
    /// <summary>
    /// Searches backwards from the newest open level for a level whose ";"-separated Drop list
    /// holds pTid; pLevelIndex is its 1-based level number. When nothing matches it falls back to
    /// the first level.
    /// </summary>
    public int GetLevelIDofItem(int pTid, out int pLevelIndex)
    {
        pLevelIndex = 0;
        if (infos == null)
        {
            infos = (LevelItem[])sdLevelInfo.levelInfos.Clone();
            Array.Sort<LevelItem>(infos);//关卡进行排序 按照关卡id进行排序 这样使得关卡的id与其对应起来
        }
        // LevelIndex is treated as 1-based, so LevelIndex 3 starts the search at infos[2].
        // Positions at or past infos.Length are skipped by the check below.
        int curLevelIndex = Singleton<NewLevelManger>.Instance.LevelIndex - 1;
        for (int i = curLevelIndex; i >= 0; --i)
        {
            if (i < infos.Length)
            {
                LevelItem item = infos[i];
                // Each entry must equal the tid text exactly, so a space around a ";" stops that
                // entry from matching.
                string[] dropItemIds = ((string)item.levelProp["Drop"]).Split(';');

                for (int j = 0; j < dropItemIds.Length; ++j)
                {
                    if (string.Equals(pTid.ToString(), dropItemIds[j]))
                    {
                        pLevelIndex = i + 1;
                        return item.levelID;
                    }
                }
            }
        }
        // With an empty infos array, infos[0] throws IndexOutOfRangeException.
        pLevelIndex = 1;
        return infos[0].levelID;
    }
    #endregion
    #region 人物装备部分its function
    /// <summary>
    /// 人物装备武器
    /// </summary>
    /// <param name="uID"></param>
    public void RoleEquipItem(string uID)
    {

        // uID is stored as lastTipId before the lookup, so sdUICharacter keeps it even when the
        // item is missing or equipping is refused. It must parse as a ulong, or ulong.Parse
        // throws.
        Singleton<sdUICharacter>.Instance.lastTipId = uID;
        sdGameItem item = Singleton<sdGameItemMgr>.Instance.getItem(ulong.Parse(Singleton<sdUICharacter>.Instance.lastTipId));
        if (item == null)
        {
            return;
        }


        string notEquipResult = string.Empty;
        // CanEquip returns the refusal reason, which is shown in red. Only items that pass reach
        // the equip notification.
        if (!item.CanEquip(sdGameLevel.instance.mainChar, out notEquipResult))
        {
            Singleton<sdUICharacter>.Instance.ShowMsgLine(notEquipResult, Color.red, -1, Vector3.zero);
            return;
        }

        sdItemMsg.notifyEquipItem(Singleton<sdUICharacter>.Instance.lastTipId, 1);
    }

    /// <summary>
    /// 获取当前装备栏是否已经装备
    /// </summary>
    /// <returns></returns>
    public bool HasEquipedByPos(int pPos)
    {
        // True when sdGameItemMgr returns an item for slot pPos.
        sdGameItem item = Singleton<sdGameItemMgr>.Instance.getEquipItemByPos(pPos);
        if (item != null)
        {
            return true;
        }
        return false;
    }
    #endregion
    #region 武器升级部分
    /// <summary>
    /// 检查当前武器是否已经强化到最大
    /// </summary>
    /// <param name="pCurWeaponID"></param>
    /// <returns></returns>
    public bool IsWeaponMaxLevel(int pCurWeaponID)
    {
        // A weapon counts as fully upgraded exactly when it has no merge row, since with no row
        // there is nothing to merge it into.
        if (ItemMergeTable == null)
        {
            ItemMergeTable = sdConfDataMgr.Instance().GetItemProdsTabel();
        }

        return !ItemMergeTable.ContainsKey(pCurWeaponID.ToString());
    }
    #endregion
    #region 红点提示区
    /// <summary>
    /// 获取当前道具对应按钮的状态
    /// </summary>
    /// <param name="pTID"></param>
    /// <returns></returns>
    public EquipBtnState GetBtnState(int pTID, bool isEquiped = true)
    {
        // Equipped items use GetEquipBtnState. Unequipped ones are Valid when already owned or
        // when every ingredient is held, and Invalid otherwise.
        if (isEquiped == true)
        {
            return Singleton<LTRoleAttrMgr>.Instance.GetEquipBtnState(pTID);
        }
        else
        {
            if (Singleton<sdGameItemMgr>.Instance.hasItem(pTID.ToString()))
                return EquipBtnState.Valid;
            else if (Singleton<LTRoleAttrMgr>.Instance.IsCanMergeItem(pTID, 3))
                return EquipBtnState.Valid;
            else
                return EquipBtnState.Invalid;
        }
    }

    #region 属性界面的红点提示
    /// <summary>
    /// 装备的红点
    /// </summary>
    /// <returns></returns>
    public bool IsRoleBtnFlag()
    {
        // Walks the five slots in order. An empty slot ends the check with false, and the first
        // Valid slot ends it with true; both point mOpenBlock at Equip. When all five are Equiped,
        // the result is true unless IsEquipMaxAdv. Otherwise the skills decide. For example,
        // states Equiped, Equiped, Invalid, Equiped, Equiped give openCount 4, so the skill loop
        // runs.
        bool bFlag = false;
        //装备可合成
        int[] equipIDs = Singleton<LTRoleAttrMgr>.Instance.GetRoleCurEquipItemIDs();
        int openCount = 0;
        for (int i = 0; i < equipIDs.Length; ++i)
        {
            int tID = equipIDs[i];
            if (tID == 0)
            {
                Singleton<sdUICharacter>.Instance.mOpenBlock = RoleAttrBlock.Equip;
                return false;
            }

            EquipBtnState mergeType = GetBtnState(tID, true);

            if (mergeType == EquipBtnState.Valid)
            {
                Singleton<sdUICharacter>.Instance.mOpenBlock = RoleAttrBlock.Equip;
                return true;
            }
            else if (mergeType == EquipBtnState.Equiped)
            {
                openCount++;
            }
        }
        if (openCount == EquipItemCount)
        {
            if (IsEquipMaxAdv())
            {
                return false;
            }
            else
            {
                Singleton<sdUICharacter>.Instance.mOpenBlock = RoleAttrBlock.Equip;
                return true;
            }
        }

        
        //技能可升级
        int curCoinNum = Singleton<sdGameItemMgr>.Instance.GetRoleCoinCount();
        // Same test as IsSkillBtnFlag: the first non-max skill whose next level's coin price fits
        // the current coins flags the Skill block.
        int[] curSkillIDs = Singleton<sdGameSkillMgr>.Instance.GetCurSkills();
        foreach (int skillId in curSkillIDs)
        {
            int curSkillLevel = Singleton<sdGameSkillMgr>.Instance.GetSkillLevel(skillId);
            if (Singleton<sdGameSkillMgr>.Instance.IsMaxSkillLevel(skillId))
            {
                continue;
            }
            // A level with no config item is skipped, as in IsSkillBtnFlag; a priceInCoin of -1
            // means the level cannot be bought with coins.
            LPayItem item = LPaymentConfigManager.GetPayConfigItem(skillId, curSkillLevel + 1, DealPayReason.Coin);
            if (item == null)
                continue;
            if (item.priceInCoin != -1 && item.priceInCoin <= curCoinNum)
            {
                Singleton<sdUICharacter>.Instance.mOpenBlock = RoleAttrBlock.Skill;
                return true;
            }
        }
        // Reached when no slot is empty or Valid, not all five are Equiped, and no skill level is
        // affordable. bFlag is still false here.
        return bFlag;
    }

    /// <summary>
    /// Equip half of IsRoleBtnFlag, with the same slot walk and mOpenBlock writes. When the slots
    /// do not decide, it returns false instead of checking skills.
    /// </summary>
    public bool IsEquipBtnFlag()
    {
        bool bFlag = false;
        //装备可合成
        int[] equipIDs = Singleton<LTRoleAttrMgr>.Instance.GetRoleCurEquipItemIDs();
        int openCount = 0;
        for (int i = 0; i < equipIDs.Length; ++i)
        {
            int tID = equipIDs[i];
            if (tID == 0)
            {
                Singleton<sdUICharacter>.Instance.mOpenBlock = RoleAttrBlock.Equip;
                return false;
            }


            EquipBtnState mergeType = GetBtnState(tID, true);

            if (mergeType == EquipBtnState.Valid)
            {
                Singleton<sdUICharacter>.Instance.mOpenBlock = RoleAttrBlock.Equip;
                return true;
            }
            else if (mergeType == EquipBtnState.Equiped)
            {
                openCount++;
            }
        }
        if (openCount == EquipItemCount)
        {
            if (IsEquipMaxAdv())
            {
                return false;
            }
            else
            {
                Singleton<sdUICharacter>.Instance.mOpenBlock = RoleAttrBlock.Equip;
                return true;
            }
        }
        return bFlag;
    }

    /// <summary>
    /// Flags any non-max skill whose next level has a coin price the player's coins cover.
    /// </summary>
    public bool IsSkillBtnFlag()
    {
        // mOpenBlock is written only on the path that returns true.
        int curCoinNum = Singleton<sdGameItemMgr>.Instance.GetRoleCoinCount();
        int[] curSkillIDs = Singleton<sdGameSkillMgr>.Instance.GetCurSkills();
        foreach (int skillId in curSkillIDs)
        {
            int curSkillLevel = Singleton<sdGameSkillMgr>.Instance.GetSkillLevel(skillId);
            if (Singleton<sdGameSkillMgr>.Instance.IsMaxSkillLevel(skillId))
            {
                continue;
            }
            LPayItem item = LPaymentConfigManager.GetPayConfigItem(skillId, curSkillLevel + 1, DealPayReason.Coin);
            if (item == null)
                continue;
            // An equal price counts as affordable: with 500 coins, a price of 500 flags and 501
            // does not.
            if (item.priceInCoin != -1 && item.priceInCoin <= curCoinNum)
            {
                Singleton<sdUICharacter>.Instance.mOpenBlock = RoleAttrBlock.Skill;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 武器的红点
    /// </summary>
    /// <returns></returns>
    public bool IsWeanponBtnFlag()
    {
        // The current weapon's template comes from WeaponTemplateManager's current index. It is
        // flagged only when it still has a merge row and all its ingredients are held. Both
        // branches overwrite the initial true, and unlike the equip checks this one leaves
        // mOpenBlock alone.
        bool bFlag = true;
        //武器可合成
        int curWeaponItemId = Singleton<WeaponTemplateManager>.Instance.GetWeaponItemTempIdByIndex(Singleton<WeaponTemplateManager>.Instance.CurWeaponIndex);
        if (Singleton<LTRoleAttrMgr>.Instance.IsWeaponMaxLevel(curWeaponItemId))
        {
            bFlag = false;
        }
        else
        {
            if (IsCanMergeItem(curWeaponItemId, 3))
            {
                bFlag = true;
            }
            else
            {
                bFlag = false;
            }
        }

        return bFlag;
    }
    #endregion
    #endregion
    #region 展示人物属性

    public int GetRoleJob()
    {
        return int.Parse(sdGameLevel.instance.mainChar.Property["Job"].ToString());
    }

    public int GetRoleLevel()
    {
        return int.Parse(sdGameLevel.instance.mainChar.Property["Level"].ToString());
    }

    public int GetRoleCurLevelExp()
    {
        return int.Parse(sdGameLevel.instance.mainChar.Property["Experience"].ToString());
    }

    /// <summary>
    /// Looks up the level-exp config with the current job and level, both passed as strings.
    /// </summary>
    public int GetRoleCurLevelMaxExp()
    {
        return sdConfDataMgr.Instance().GetLevelExp(GetRoleJob().ToString(), GetRoleLevel().ToString());
    }

    /// <summary>
    /// 获取人物各个属性
    /// </summary>
    /// <param name="attr"></param>
    /// <returns></returns>
    public int GetRoleAttr(string attr)
    {
        // Returns 0 when there is no main character or the attribute text is empty. Any other
        // non-numeric text makes int.Parse throw.
        if (sdGameLevel.instance.mainChar != null)
        {
            if (sdGameLevel.instance.mainChar[attr].ToString() != string.Empty)
            {
                return int.Parse(sdGameLevel.instance.mainChar[attr].ToString());
            }
        }
        return 0;
    }

    /// <summary>
    /// Sized with EquipItemCount, which is 5, matching the five lines ShowRoleAttrMsg fills at
    /// indexes 0 to 4.
    /// </summary>
    private string[] roleAttrStr = new string[EquipItemCount];
    /// <summary>
    /// 显示人物属性信息
    /// </summary>
    public void ShowRoleAttrMsg()
    {
        // isShowAttrAni blocks a new sequence while one is playing. The coroutine clears it only
        // after its fifth 0.3-second wait, so calls made during those 1.5 seconds are dropped.
        if (isShowAttrAni)
        {
            return;
        }
        isShowAttrAni = true;
        // Each line is the localized label followed directly by the attribute value, with no
        // separator added.
        roleAttrStr[0] = LanguageManager.GetString("AttrAtkDmgMin") + GetRoleAttr(PropertyIndex.AtkDmgMin.ToString());
        roleAttrStr[1] = LanguageManager.GetString("AttrAtkDmgMax") + GetRoleAttr(PropertyIndex.AtkDmgMax.ToString());
        roleAttrStr[2] = LanguageManager.GetString("AttrDef") + GetRoleAttr(PropertyIndex.Def.ToString());
        roleAttrStr[3] = LanguageManager.GetString("AttrMaxHP") + GetRoleAttr(PropertyIndex.MaxHP.ToString());
        roleAttrStr[4] = LanguageManager.GetString("AttrCri") + GetRoleAttr(PropertyIndex.Cri.ToString());
        StartCoroutine(showRoleattrMsg());
    }

    /// <summary>
    /// True from ShowRoleAttrMsg until showRoleattrMsg finishes its last wait.
    /// </summary>
    private bool isShowAttrAni = false;

    /// <summary>
    /// Shows the five lines one after another, 0.3 seconds apart, all at offset (-250, -300).
    /// </summary>
    private IEnumerator showRoleattrMsg()
    {
        for (int i = 0; i < roleAttrStr.Length; ++i)
        {
            Singleton<sdUICharacter>.Instance.ShowMsLineAniTime(roleAttrStr[i], 0.2f, 1.0f, new Vector3(-250f, -300f));
            yield return new WaitForSeconds(0.3f);
        }
        isShowAttrAni = false;
    }

    #endregion

    /// <summary>
    /// Only ShortWeapon returns skills. None, LongWeapon, PetSkill and any other value return null.
    /// </summary>
    public int[] GetSkills(SkillBtnType pType)
    {
        switch(pType)
        {
            case SkillBtnType.None:
                break;
            case SkillBtnType.ShortWeapon:
                return Singleton<sdGameSkillMgr>.Instance.GetCurSkills();
            case SkillBtnType.LongWeapon:
                break;
            case SkillBtnType.PetSkill:
                break;
        }
        return null;
    }

    #region 技巧部分的判断逻辑
    /// <summary>
    /// True when every current short-weapon skill is at max level, and also when there are no
    /// skills.
    /// </summary>
    public bool IsAllSkillMaxLevel()
    {
        int[] skillIds = GetSkills(SkillBtnType.ShortWeapon);
        for (int i = 0; i < skillIds.Length; ++i)
        {
            if (!Singleton<sdGameSkillMgr>.Instance.IsMaxSkillLevel(skillIds[i])) 
                return false;
        }
        return true;
    }


    /// <summary>
    /// Judges by the first filled slot alone. It returns true when that item has no merge product
    /// and false when it has one. Later slots are not checked, and five empty slots give false.
    /// </summary>
    public bool IsEquipMaxAdv()
    {
        int[] ids = Singleton<LTRoleAttrMgr>.Instance.GetRoleCurEquipItemIDs();
        for(int i = 0; i < ids.Length; ++i)
        {
            if (ids[i] != 0)
            {
                if (Singleton<LTRoleAttrMgr>.Instance.GetMergeProductItemId(ids[i]) == 0)
                {
                    return true;
                }
                else
                    return false;
            }
        }
        return false;
    }
    #endregion
}

#region 武器的脚本基类
/// <summary>
/// Binds one weapon panel of LTRoleAttrUI whose child names end with a suffix. For example, suffix
/// "A" looks up WeaponGroupA, WeaponModelA, WeaponNameA and WeaponAtkTextA.
/// </summary>
public class WeaponGroup
{
    private LTRoleAttrUI attrUI;

    private int WeaponTid;
    private GameObject group;
    private Transform modelParent;
    private Text nameText, atkText;
    private string stateStr = string.Empty;
    /// <summary>
    /// All four lookups run once here. SetInfo null-checks the name and attack texts, so a panel
    /// without them still shows its model.
    /// </summary>
    public WeaponGroup(LTRoleAttrUI attrUI, string suffix)
    {
        this.attrUI = attrUI;
        stateStr = suffix;
        group = attrUI.getPanelObject("WeaponGroup" + stateStr).gameObject;
        modelParent = attrUI.getPanelObject("WeaponModel" + stateStr);
        nameText = attrUI.getPanelObject<Text>("WeaponName" + stateStr);
        atkText = attrUI.getPanelObject<Text>("WeaponAtkText" + stateStr);
    }

    /// <summary>
    /// Each call rebuilds the panel from the new tid.
    /// </summary>
    public void SetWeapon(int tid)
    {
        WeaponTid = tid;
        SetInfo();
    }

    private void SetInfo()
    {
        // Old model children are removed before the tid check, so a zero or negative tid leaves
        // the panel hidden and empty. Unity's Destroy takes effect at the end of the frame, so the
        // old children still exist while the new model loads.
        DestroyChild(modelParent);

        if (WeaponTid <= 0)
        {
            group.SetActive(false);
            return;
        }
        else
            group.SetActive(true);

        if (atkText != null)
        {
            // Shows the localized label followed by the weapon's full attack from
            // WeaponSharedLvEquipManager.
            atkText.text = LanguageManager.GetString("AttrAtkDmg") + WeaponSharedLvEquipManager.getCurWeaponFullAtk(WeaponTid);
        }
        if (nameText != null)
        {
            Hashtable itemInfo = sdConfDataMgr.Instance().GetItemById(WeaponTid.ToString());
            // The item config for this tid must exist and contain ShowName, or this line throws.
            nameText.text = itemInfo["ShowName"].ToString();
        }

        attrUI.LoadWeaponModel(WeaponTid, modelParent);
    }

    private void DestroyChild(Transform tr)
    {
        // A null or childless transform returns early. Otherwise every child's GameObject is
        // passed to Destroy, from the last index down.
        if (tr == null)
            return;
        if (tr.childCount == 0)
            return;
        for (int i = tr.childCount - 1; i >= 0; --i)
        {
            UnityEngine.Object.Destroy(tr.GetChild(i).gameObject);
        }
    }

}
#endregion
