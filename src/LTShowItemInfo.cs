/*
 * Fills an item cell from the item config table and shows a press tip when the cell is held down.
 * Awake binds any widget not set in the inspector to a child found by name. RefreshItem looks the
 * item up by id, works out its rarity class, and sets the icon, rarity frame, name and description
 * colour. Subclasses override both methods and call the base first. The pointer handlers schedule
 * the tip half a second after a press and cancel it on release, so a short tap never shows it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class LTShowItemInfo : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
	/// <summary>
	/// Each reference is looked up only while it is still null, so inspector wiring takes
	/// precedence. A missing child leaves its field null, and RefreshItem skips any widget that is
	/// null.
	/// </summary>
	public virtual void Awake()
	{
		if (this.mItemIcon == null)
		{
			Transform iconTrans = base.transform.FindChild("ItemICon");
			if (iconTrans != null)
			{
				this.mItemIcon = iconTrans.GetComponent<Image>();
			}
		}
		if (this.mClassIcon == null)
		{
			Transform classTrans = base.transform.FindChild("ItemClass");
			if (classTrans != null)
			{
				this.mClassIcon = classTrans.GetComponent<Image>();
			}
		}
		if (this.mItemName == null)
		{
			Transform nameTrans = base.transform.FindChild("ItemName");
			if (nameTrans != null)
			{
				this.mItemName = nameTrans.GetComponent<Text>();
			}
		}
		if (this.mItemDes == null)
		{
			Transform desTextTrans = base.transform.FindChild("ItemDes");
			if (desTextTrans != null)
			{
				this.mItemDes = desTextTrans.GetComponent<Text>();
			}
		}
		if (this.DesTrans == null)
		{
			Transform destination = base.transform.FindChild("Destinataion");
			if (destination != null)
			{
				this.DesTrans = destination;
			}
		}
	}

	public virtual void RefreshItem(int pItemID, int pClass = -1)
	{
		this.ItemID = pItemID;
		Hashtable itemById = sdConfDataMgr.Instance().GetItemById(pItemID.ToString());
		// A class of -1 means take the rarity from the item's "Quility" field, or the lowest (1) for
		// an item with no config entry.
		if (pClass == -1)
		{
			pClass = itemById != null ? int.Parse(itemById["Quility"].ToString()) : 1;
		}
		this.mItemClass = pClass;
		// The rarity indexes both tables at pClass - 1, so pClass must be at least 1. For example,
		// class 3 reads classSpriteName[2] and classColor[2].
		string classSprite = "Equip_" + LTRoleAttrMgr.classSpriteName[pClass - 1];
		Color color = LTRoleAttrMgr.classColor[pClass - 1];
		string iconPath = string.Empty;
		string showName = string.Empty;
		// With no config entry, the icon path and name stay empty while the rarity frame and
		// colour are still applied.
		if (itemById != null)
		{
			iconPath = itemById["IconPath"].ToString();
			showName = itemById["ShowName"].ToString();
		}
		if (this.mItemIcon != null)
		{
			UIManagerExten.SetSpriteByName(this.mItemIcon, iconPath, null);
		}
		if (this.mClassIcon != null)
		{
			UIManagerExten.SetSpriteByName(this.mClassIcon, classSprite, null);
		}
		if (this.mItemName != null)
		{
			this.mItemName.text = showName;
			this.mItemName.color = color;
		}
		if (this.mItemDes != null)
		{
			// The description is cleared on every refresh but still takes the rarity colour.
			this.mItemDes.text = string.Empty;
			this.mItemDes.color = color;
		}
	}

	/// <summary>
	/// This is an empty hook that subclasses can override.
	/// </summary>
	public virtual void ShowItemAni()
	{
	}

	// A long press shows the item's tip next to the item until the finger lifts.
	public void OnPointerDown(PointerEventData eventData)
	{
		base.Invoke("ShowPressTip", 0.5f);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		// Releasing cancels a pending tip and also hides one that is already showing.
		base.CancelInvoke("ShowPressTip");
		sdUICharacter.Instance.HideLTPressTipUI();
	}

	void ShowPressTip()
	{
		// The tip is anchored at the cell's world position.
		sdUICharacter.Instance.ShowLTPressTipUI(this.ItemID, base.transform.position);
	}

	public Image mClassIcon;

	public Image mItemIcon;

	public Text mItemName;

	public Text mItemDes;

	public Transform DesTrans;

	public int ItemID;

	/// <summary>
	/// This holds the resolved rarity from the last RefreshItem, which subclasses reuse for
	/// colouring.
	/// </summary>
	protected int mItemClass;
}
