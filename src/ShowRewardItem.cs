using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This behavior Corresponds to the LTShowRewardItemUI
/// </summary>
public class ShowRewardItem : LTShowItemInfo
{
    public Text mItemCount;//资金
    public bool isPlayingShowAni;
    public float mAniDelayTime;

    public override void Awake()
    {
        base.Awake();

        if (mItemCount == null)
        {
            var tran = transform.FindChild("ItemCount");
            if (tran != null)
            {
                mItemCount = tran.GetComponent<Text>();
            }
        }
    }

    /// <summary>
    /// pClass is ignored as passed. It is replaced by the item's Quility from the table, or by 1
    /// for an item with no row there, shown as an empty card.
    /// </summary>
    public virtual void RefreshItem(int pItemID, int pClass, int pCount)
    {
        ItemID = pItemID;
        var tbl = sdConfDataMgr.Instance().GetItemById(pItemID.ToString());
        pClass = tbl != null ? int.Parse(tbl["Quility"].ToString()) : 1;
        // Quility 1 maps to index 0 of classSpriteName and classColor, so Quility must be at least
        // 1.
        string classIcon = "Equip_" + LTRoleAttrMgr.classSpriteName[pClass - 1];
        string icon = string.Empty;
        string itemName = string.Empty;
        if (tbl != null)
        {
            icon = tbl["IconPath"].ToString();
            itemName = tbl["ShowName"].ToString();
        }
        if (mItemIcon != null)
        {
            UIManagerExten.SetSpriteByName(mItemIcon, icon);
        }
        if (mClassIcon != null)
        {
            UIManagerExten.SetSpriteByName(mClassIcon, classIcon);
        }
        if (mItemName != null)
        {
            mItemName.color = LTRoleAttrMgr.classColor[pClass - 1];
            mItemName.text = itemName;
        }
        if (mItemCount != null)
        {
            mItemCount.text = pCount.ToString();
        }
        // The description is always hidden in reward panels.
        mItemDes.gameObject.SetActive(false);
    }
    /// <summary>
    /// 奖励界面的 要显示的物品的 动画
    /// </summary>
    public override void ShowItemAni()
    {
        // Scale starts at zero so the item stays invisible during the delay. It then grows to full
        // size in 0.2 s.
        transform.localScale = Vector3.zero;
        // This stays true until the tween completes, and the panels block closing while it is
        // true.
        isPlayingShowAni = true;
        transform.DOScale(1, 0.2f).SetDelay(mAniDelayTime).OnComplete(() =>
        {
            isPlayingShowAni = false;
        });
    }
}
