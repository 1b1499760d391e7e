/*
 * Equipment slot button for the role attribute panel. RefreshItem resolves the shown item, its
 * merge product and a button state of Equiped, Valid or Invalid, and SetBtnState draws that state.
 * OnBtnClick then warns, equips, merges or defers to the base button according to that state.
 * DoMergeEquip and DomergeEquipFree send merge and equip messages, and DoBtnAni flies a copy of
 * the button to a target while shrinking it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class LTEquipItemBtn : LTButtonItem
{
    public int mEquiIndex;
    public Image ItemIcon;
    public Image ItemClass;

    public GameObject valid;
    public GameObject invalid;

    private int mItemClass;
    public EquipBtnState mBtnState;

    public EquipAdvanced mEA;

    private bool isCanMergeItem;
    private int preItemID = -1;

    public override void Awake()
    {
        base.Awake();
        // Child references are looked up by name only when none was assigned; mCallBack is cleared
        // here and set again by RefreshItem.
        if (ItemIcon == null)
        {
            Transform item = this.transform.FindChild("item_Icon");
            if (item != null)
            {
                 ItemIcon = item.GetComponent<Image>();
            }
           
        }
        if (ItemClass == null)
        {
            Transform item = this.transform.FindChild("class");
            if (item != null)
            {
                ItemClass = transform.FindChild("class").GetComponent<Image>();
            }           
        }
        if (valid == null)
        {
            Transform item = this.transform.FindChild("Valid");
            if (item != null)
            {
                valid = transform.FindChild("Valid").gameObject;
            }
        }
        if (invalid == null)
        {
            Transform item = this.transform.FindChild("Invalid");
            if (item != null)
            {
                invalid = transform.FindChild("Invalid").gameObject;
            }
        }
        mCallBack = null;
    }

    public void RefreshItem(int pItemID, int pClass,CallBack_Void_S pCallBack = null)
    {
        mItemClass = pClass;
        mCallBack = pCallBack;
        
        // preItemID keeps the id as passed, including 0.
        preItemID = pItemID;
        // Id 0 means an empty slot. The slot's starting item is shown instead, picked by
        // mEquiIndex - 1, so mEquiIndex counts from 1. Its state is judged by ownership or
        // mergeability rather than by equip state.
        if (pItemID == 0)
        {
            pItemID = int.Parse(LTRoleAttrMgr.startEquipItemIDs[mEquiIndex - 1]);
            mBtnState = GetBtnState(pItemID, false);
        }
        else
        {
            mBtnState = GetBtnState(pItemID);
        }
        mItemId = pItemID;
        // paramTId is the id whose icon is shown and that IsLastItem checks. For an Advance_1 item
        // it is replaced below by the merge product, while mItemId keeps the item itself.
        paramTId = pItemID;
        mEA = Singleton<LTRoleAttrMgr>.Instance.GetItemAdvancedState(mItemId);
        isCanMergeItem = Singleton<LTRoleAttrMgr>.Instance.IsCanMergeItem(pItemID, 3);

        SetBtnState(mBtnState);

        if (mEA == EquipAdvanced.Advance_1)
        {
            paramTId = Singleton<LTRoleAttrMgr>.Instance.GetMergeProductItemId(pItemID);
        }
        Hashtable ht = sdConfDataMgr.Instance().GetItemById(pItemID.ToString());
        // The pClass argument is overwritten by the item's configured quality, which indexes
        // classSpriteName from 1, so quality 1 uses entry 0. mItemClass keeps the argument.
        pClass = int.Parse(ht["Quility"].ToString());
        string classStr = "Equip_" + LTRoleAttrMgr.classSpriteName[pClass - 1];

        string iconStr = Singleton<LTRoleAttrMgr>.Instance.GetItemSpriteName(paramTId);
        ItemIcon.SetSpriteByName(iconStr);
        ItemClass.SetSpriteByName(classStr);
    }

    public void SetBtnState(EquipBtnState pState)
    {
        // The material is cleared first so that an icon grayed while Invalid returns to normal in
        // the other states.
        ItemIcon.material = null;
        // State objects are toggled only when both exist; Equiped hides both.
        if (valid != null && invalid != null)
            switch (pState)
            {
                case EquipBtnState.Equiped:
                    invalid.SetActive(false);
                    valid.SetActive(false);
                    break;
                case EquipBtnState.Valid:
                    invalid.SetActive(false);
                    valid.SetActive(true);
                    break;
                case EquipBtnState.Invalid:
                    invalid.SetActive(true);
                    valid.SetActive(false);
                    ItemIcon.material = RPGPanelBase<LTRoleAttrUI>.instance.mGrayShader;
                    break;
                default:
                    break;
            }
    }

    public EquipBtnState GetBtnState(int pTID, bool isEquiped = true)
    {
        // With isEquiped true the manager decides. Otherwise a held item, or one that can be
        // merged, counts as Valid, and anything else as Invalid.
        if (isEquiped)
        {
            return Singleton<LTRoleAttrMgr>.Instance.GetEquipBtnState(pTID);
        }
        else
        {
            if (Singleton<sdGameItemMgr>.Instance.hasItem(pTID.ToString()))
            {
                return EquipBtnState.Valid;
            }
            if (Singleton<LTRoleAttrMgr>.Instance.IsCanMergeItem(pTID, 3))
            {
                return EquipBtnState.Valid;
            }
        }
        return EquipBtnState.Invalid;
    }

    public override void OnBtnClick()
    {
        switch (mBtnState)
        {
            case EquipBtnState.Equiped:
                sdUICharacter.Instance.ShowMsgLine(LanguageManager.GetString("EquipHasTip"), Color.yellow);
                break;
            case EquipBtnState.Valid:
                sdGameItem item = Singleton<sdGameItemMgr>.Instance.getItem(Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(mItemId));
                // If the slot is already filled, the item is merged instead of being equipped
                // again; so is an item not held, which is Valid only because it can be merged.
                if (item == null || Singleton<LTRoleAttrMgr>.Instance.HasEquipedByPos(item.equipPos))
                {
                    DoMergeEquip();  //同类已经装备直接自动合成
                }
                else
                {
                    Singleton<LTRoleAttrMgr>.Instance.RoleEquipItem(Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(mItemId).ToString());
                }
                // After equipping or merging, the panel reloads its equipment data and the role
                // attribute message is shown.
                if (RPGPanelBase<LTRoleAttrUI>.instance != null)
                {
                    RPGPanelBase<LTRoleAttrUI>.instance.InitEquipData(true);
                }
                Singleton<LTRoleAttrMgr>.Instance.ShowRoleAttrMsg();
                break;
            case EquipBtnState.Invalid:
                // Invalid items fall back to the base button click.
                base.OnBtnClick();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 合成所需道具是否足够，是则直接合成供玩家装备，否则弹出提示。
    /// </summary>
    public void DoMergeEquip(bool isPayCost = false)
    {
        // isCanMergeItem is the value computed in RefreshItem and is not rechecked here.
        if (isCanMergeItem)
        {
            int mergeItemId = Singleton<LTRoleAttrMgr>.Instance.GetMergeProductItemId(mItemId);
            // No merge message is sent when the item has no product, but the uid lookup below
            // still runs.
            if (mergeItemId != 0)
            {
                sdItemMsg.MergeEquipMent(mItemId, mergeItemId, Singleton<LTRoleAttrMgr>.Instance.GetNeedItemData(mItemId, 3), mEA);
            }
            ulong uid = Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(mergeItemId);
            // The product is equipped only when an item of that type is found; ulong.MaxValue
            // marks none.
            if (uid != ulong.MaxValue)
            {
                sdItemMsg.notifyEquipItem(uid.ToString(), 1);
            }
        }
        else
        {
            sdUICharacter.Instance.ShowMsgLine(LanguageManager.GetString("NoStuff"), Color.yellow);
        }
    }

    public void DomergeEquipFree()
    {
        // An Advance_1 item in Invalid state is merged with Normal passed as its advance state.
        // One in Valid state takes the same equip-or-merge path as OnBtnClick, and any other case
        // only logs.
        if (mEA == EquipAdvanced.Advance_1 && mBtnState == EquipBtnState.Invalid)
        {
            int mergeItemId = Singleton<LTRoleAttrMgr>.Instance.GetMergeProductItemId(mItemId);
            if (mergeItemId != 0)
            {
                sdItemMsg.MergeEquipMent(mItemId, mergeItemId, Singleton<LTRoleAttrMgr>.Instance.GetNeedItemData(mItemId, 3), EquipAdvanced.Normal);
            }
            ulong uid = Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(mergeItemId);
            if (uid != ulong.MaxValue)
            {
                sdItemMsg.notifyEquipItem(uid.ToString(), 1);
            }

        }
        else if (mEA == EquipAdvanced.Advance_1 && mBtnState == EquipBtnState.Valid)
        {
            sdGameItem item = Singleton<sdGameItemMgr>.Instance.getItem(Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(mItemId));
            if (item == null || Singleton<LTRoleAttrMgr>.Instance.HasEquipedByPos(item.equipPos))
            {
                DoMergeEquip();  //同类已经装备直接自动合成
            }
            else
            {
                Singleton<LTRoleAttrMgr>.Instance.RoleEquipItem(Singleton<sdGameItemMgr>.Instance.getItemUIDByTID(mItemId).ToString());
            }            
        }
        else
        {
            Debug.Log("ItemId --------: " + mItemId + "     error---: EquipAdvanced   EquipBtnState");
        }
    }


    public override Tween DoBtnAni(Transform pDesTrans, CallBack_Void pCall = null)
    {
        Transform desTrans = pDesTrans.transform;
        // The stored sequence moves a clone to the target's local position while scaling it to 0,
        // both over 1 s, because Join runs the scale alongside the move.
        mSeque = DOTween.Sequence();
        Transform go = GameObject.Instantiate(this.gameObject).transform;
        go.parent = this.transform.parent;
        go.localScale = Vector3.one;
        go.localPosition = this.transform.localPosition;
        Tweener bigTween = go.DOLocalMove(desTrans.localPosition, 1f);
        mSeque.Append(bigTween);
        bigTween = go.DOScale(0f, 1f);
        mSeque.Join(bigTween);
        mSeque.OnComplete(() =>
        {
            // The clone is destroyed and this button's position is reset before the caller's
            // callback runs.
            GameObject.DestroyImmediate(go.gameObject);
            ResetLocalPos();
            if (pCall != null)
            {
                pCall();
            }
        });
        return mSeque;
    }


    public bool IsLastItem()
    {
        // True when paramTId has no merge product, that is, when the lookup returns 0.
        if (Singleton<LTRoleAttrMgr>.Instance.GetMergeProductItemId(paramTId) == 0)
        {
            return true;
        }
        return false;
    }
}
