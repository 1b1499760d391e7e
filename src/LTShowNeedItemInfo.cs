/*
 * Shows a required material as owned / needed and records whether the requirement is met. It also
 * plays a fly-away animation toward a destination marker. Awake records the icon's starting local
 * position, and each RefreshNeedItem restores the icon to that position at scale 1. DoMoveAni
 * animates clones rather than the real widgets and returns the sequence so callers can wait on it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LTShowNeedItemInfo : LTShowItemInfo
{
	public override void Awake()
	{
		base.Awake();
		// This requires mItemIcon to have been found by the base Awake; otherwise reading its
		// transform throws.
		this.prePos = this.mItemIcon.transform.localPosition;
		if (this.showCount == null)
		{
			Transform countTrans = base.transform.FindChild("ItemCount");
			if (countTrans != null)
			{
				this.showCount = countTrans.GetComponent<Text>();
			}
		}
	}

	public void RefreshNeedItem(int pItemID, int pClass, int pNeedCount)
	{
		base.RefreshItem(pItemID, pClass);
		int itemCount = Singleton<sdGameItemMgr>.Instance.GetItemCount(pItemID);
		if (this.showCount != null)
		{
			// For example, owning 3 of 5 shows "3 / 5" in white with IsCanMerge false, while
			// owning 5 or more turns the text green and sets it true.
			this.showCount.text = string.Concat(new object[]
			{
				itemCount,
				" / ",
				pNeedCount
			});
			// IsCanMerge is only updated when showCount exists; without that label it keeps its
			// previous value.
			if (itemCount >= pNeedCount)
			{
				this.showCount.color = Color.green;
				this.IsCanMerge = true;
			}
			else
			{
				this.IsCanMerge = false;
				this.showCount.color = Color.white;
			}
		}
		this.ReSetPosAndScale();
	}

	public Tween DoMoveAni(Vector3 pDesPos)
	{
		// Killing with completion runs the previous OnComplete, so clones from an interrupted run
		// are destroyed.
		if (this.mSeq != null)
		{
			this.mSeq.Kill(true);
			this.mSeq = null;
		}
		this.mSeq = DOTween.Sequence();
		// The clones are parented to this cell at its origin with scale 1, so they start centred
		// over the cell while the real icons stay in place.
		Transform classClone = UnityEngine.Object.Instantiate<Image>(this.mClassIcon).transform;
		classClone.parent = this.transform;
		classClone.localScale = Vector3.one;
		classClone.localPosition = Vector3.zero;
		Tweener t = classClone.transform.DOLocalMove(this.DesTrans.localPosition, 1f, false);
		// Append starts the sequence and each Join runs alongside it, so both clones move to
		// DesTrans and shrink to 0.2 together over one second.
		this.mSeq.Append(t);
		t = classClone.transform.DOScale(0.2f, 1f);
		this.mSeq.Join(t);
		Transform iconClone = UnityEngine.Object.Instantiate<Image>(this.mItemIcon).transform;
		iconClone.parent = this.transform;
		iconClone.localScale = Vector3.one;
		iconClone.localPosition = Vector3.zero;
		t = iconClone.transform.DOLocalMove(this.DesTrans.localPosition, 1f, false);
		this.mSeq.Join(t);
		t = iconClone.transform.DOScale(0.2f, 1f);
		this.mSeq.Join(t);
		this.mSeq.OnComplete(delegate()
		{
			// The clones are destroyed once the sequence finishes or is killed with completion.
			UnityEngine.Object.DestroyImmediate(iconClone.gameObject);
			UnityEngine.Object.DestroyImmediate(classClone.gameObject);
		});
		return this.mSeq;
	}

	public void ReSetPosAndScale()
	{
		this.mItemIcon.transform.localPosition = this.prePos;
		this.mItemIcon.transform.localScale = Vector3.one;
	}

	public Text showCount;

	private Vector3 prePos;

	public bool IsCanMerge;

	private Sequence mSeq;
}
