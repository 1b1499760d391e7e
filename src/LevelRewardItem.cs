/*
 * Reward slot for the level reward panel. It hides the name and count texts and, instead of the
 * base pop-in, flies the icon to a target chosen by the item's "Fly" column in the config table.
 * After the flight it resets its pose and hides the level reward panel.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 关卡/副本奖励的界面;背包界面
///
/// This behavior Corresponds to the LTLevelRewardItemUI
/// </summary>
/// 
public class LevelRewardItem : ShowRewardItem
{
    public Transform toCoin;
    public Transform toWeaponBtn;//在标签栏中指定

    public Transform toRoleBtn;//在标签栏中指定

    /// <summary>
    /// Value of the Fly column: 1 is the weapon button, 2 the role button, 3 coins; any other value
    /// leaves the item in place.
    /// </summary>
    int itemAniType;

    /// <summary>
    /// Start position saved before the flight, so the slot can go back there for reuse.
    /// </summary>
    Vector3 prePos;

    public override void RefreshItem(int pItemID, int pClass, int pCount)
    {
        base.RefreshItem(pItemID, pClass, pCount);
        mItemName.gameObject.SetActive(false);
        mItemCount.gameObject.SetActive(false);
    }

    public override void ShowItemAni()
    {
        var tbl = sdConfDataMgr.Instance().GetItemById(ItemID.ToString());
        // The Fly value must parse as an int, or ShowItemAni throws before any animation starts.
        itemAniType = int.Parse(tbl["Fly"].ToString());
        prePos = transform.localPosition;
        Transform toBt = null;
        switch (itemAniType)
        {
            case 1:
                toBt = toWeaponBtn;
                break;
            case 2:
                toBt = toRoleBtn;
                break;
            case 3:
                toBt = toCoin;
                break;
            default:
                toBt = null;
                break;
        }
        if (toBt != null)
        {
            // The flight moves to the target's local position, which only lines up if the target
            // and this item share a parent space. It lasts 1.5 s after mAniDelayTime.
            transform.DOLocalMove(toBt.localPosition, 1.5f).SetDelay(mAniDelayTime).OnComplete(() =>
              {
                  transform.localEulerAngles = Vector3.zero;
                  transform.localPosition = prePos;
                  // Each flying item hides the panel when it lands, so the first to finish closes
                  // it.
                  Singleton<sdUICharacter>.Instance.HideLTDisplayLevelRewardItemUI();
              });
        }
    }
}
