/*
 * Shows a merge panel for one equipment item: the item to be produced, the required materials in
 * as many slots as mNeedItem holds, and the level where the first missing material can be earned.
 * RefreshShowItem fills all of this. OnGoGetItemBtn opens the level target screen for that level
 * and hides the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquiMergeSubUI : MonoBehaviour
{
    public LTShowItemInfo mMergeItem;
    public List<LTShowNeedItemInfo> mNeedItem = new List<LTShowNeedItemInfo>();
    private List<ItemTransferData> mNeedItemData;

    private int mMergeItemId;
    private string itemUid;
    private LTEquipItemBtn mBtn;
    public bool isCanMergeItem = true;
    private EquipAdvanced curEA;

    int LackItemID;
    private int goLevelID;
    private int goLevelIndex;
    public int ShowItemid;


    private bool onceTrigger = true;
    private bool isStartLoad;

    private int m_LevelID;

    private int m_LevelSprite				= 0;
    private string m_strLevelName;
    private string m_strLevelLoadingTex;
    private int m_LevelIndex				= 0;

    //倒计时种子
    private int m_iLevelTimes;
    private int m_iLevelTimesLeft			= 0;
    private int pLevelID;

    public void ShowMergeUI()
    {
        gameObject.SetActive(true);
    }

    public void HideMergeUI()
    {
        gameObject.SetActive(false);
    }

    public void RefreshShowItem(int pItemID, int pClass, EquipAdvanced pEA)
    {
        // The id and advance state are kept so RefreshPreInfo can redraw the same item later.
        mMergeItemId = pItemID;            
        curEA = pEA;
        itemUid = Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(pItemID).ToString();
        int mergeShowId = pItemID;
        // An Advance_1 item displays its merge product instead of itself.
        if (curEA == EquipAdvanced.Advance_1)
        {
            mergeShowId =  Singleton<LTRoleAttrMgr>.Instance.GetMergeProductItemId(pItemID);
        }
        ShowItemid = mergeShowId;
        if (mMergeItem != null)
        {
            mMergeItem.RefreshItem(mergeShowId);
        }
        // Class 0 takes materials from the weapon shared-level table; any other class, including
        // the -1 passed by RefreshPreInfo, asks LTRoleAttrMgr.
        if (pClass == 0)
        {
            mNeedItemData = WeaponSharedLvEquipManager.getEquipItemByWeapon(pItemID).NeedItemData;
        }
        else
        {
            mNeedItemData = Singleton<LTRoleAttrMgr>.Instance.GetNeedItemData(pItemID, 3);
        }
        for (int j = 0; j < mNeedItem.Count; j++)
        {
            // Slots beyond the material list are hidden, and materials beyond the slot count are
            // not shown.
            if (j < mNeedItemData.Count)
            {
                mNeedItem[j].gameObject.SetActive(true);
                mNeedItem[j].RefreshNeedItem(mNeedItemData[j].ItemtTID, -1, mNeedItemData[j].ItemCount);
            }
            else
            {
                mNeedItem[j].gameObject.SetActive(false);
            }
        }
        LackItemID = Singleton<LTRoleAttrMgr>.Instance.GetMergeItemLackItemId(mNeedItemData);
        goLevelIndex = 0;
        // goLevelIndex is reset before the call and then written through out.
        goLevelID = Singleton<LTRoleAttrMgr>.Instance.GetLevelIDofItem(LackItemID, out goLevelIndex);
    }

    public void RefreshPreInfo()
    {
        RefreshShowItem(mMergeItemId, -1, curEA);
    }


    public void Update()
    {
        // onceTrigger is cleared before loading, so the scene for m_LevelID is loaded at most once
        // per object.
        if (onceTrigger && isStartLoad)
        {
            onceTrigger = false;
            string strLvName = string.Empty;
            for (int i = 0; i < sdLevelInfo.levelInfos.Length; i++)
            {
                //通过读取有效的关卡信息
                if (sdLevelInfo.levelInfos[i].levelID == m_LevelID)
                {
                    strLvName = (string)sdLevelInfo.levelInfos[i].levelProp["Scene"];
                    break;
                }
            }
            Singleton<ResourceMgr>.Instance.LoadLevel(strLvName);
        }
    }

    public void OnGoGetItemBtn()
    { 

        pLevelID = GetGoLevelId();

        sdUICharacter.Instance.ShowLTLevelTargetUI(pLevelID, goLevelIndex);
        
        HideMergeUI();
    }

    public int GetGoLevelId()
    {
        // A 0 from the level lookup falls back to a fixed level id.
        if (goLevelID != 0)
        {
            return goLevelID;
        }
        return 11011; // 默认跳到第一个关卡
    }
}
