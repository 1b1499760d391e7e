/*
 * Fills and positions a press-and-hold item tip. Awake finds the child widgets by name, RefreshUI
 * loads the item's config row to set the texts, icons and position, and ResetRecttrans then sizes
 * the box around the description and shows it. ResetRecttrans reuses the position stored by
 * RefreshUI, so RefreshUI must run first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 长按提示UI
/// </summary>
public class LTPressTipUI : RPGPanelBase<LTPressTipUI> {

    public Text itemName;
    public Text itemDes;
    public Transform bg;
    //信息栏结构
    public Transform msg;
    public Image itemClass;
    public Image itemIcon;
    //提示框出现的位置
	Vector3 mTipPos;

    public void Awake() {
        base.Awake();
        itemName = this.getPanelObject<Text>("ItemName");
		bg = getPanelObject ("MsgBG");
        itemDes = this.getPanelObject<Text>("ItemDes");
		msg = getPanelObject ("Msg");
        itemClass = this.getPanelObject<Image>("ItemClass");
        itemIcon = this.getPanelObject<Image>("ItemIcon");
    }
	
	/// <summary>
	/// 刷新数据
	/// </summary>
	/// <param name="itemID">物品ID.</param>
	///<param name="tipPos">提示框的位置.</param>
	 
    public void RefreshUI(int itemID, Vector3 tipPos = default(Vector3))
    {
        Hashtable htbl = sdConfDataMgr.Instance().GetItemById(itemID.ToString());
        itemName.text = htbl["ShowName"].ToString();
        itemDes.text = htbl["Description"].ToString();
        // Quility is 1-based, so "3" selects classSpriteName[2]; it must be at least 1 and no
        // larger than the array length.
        int quility = int.Parse(htbl["Quility"].ToString());
        string ClassName = "Equip_" + LTRoleAttrMgr.classSpriteName[quility - 1];
        string iconName = htbl["IconPath"].ToString();
        if (itemIcon != null)
        {
            itemIcon.SetSpriteByName(iconName);
        }
        if (itemClass != null)
        {
            itemClass.SetSpriteByName(ClassName);
        }
		// Shifts the box left and up, so tipPos (100, 200) gives (70, 260).
		mTipPos = tipPos+ new Vector3(-30f,60f,0f);
		msg.rectTransform().anchoredPosition = mTipPos;
    }
	/// <summary>
	/// 重置提示框大小
	/// </summary>
    public void ResetRecttrans()
    {
		RectTransform des = itemDes.transform.rectTransform ();
		//计算文本宽度
		float width = des.sizeDelta.x ;
		//计算文本高度
		float heigth = des.sizeDelta.y + bg.transform.rectTransform().sizeDelta.y;
		
		msg.rectTransform().sizeDelta = new Vector2(width, heigth);
		//设定文本下方到底部的距离
		itemDes.transform.localPosition = new Vector3(-des.sizeDelta.x/2f,des.sizeDelta.y,0f);

		// Keeps the box at the position RefreshUI set.
		msg.transform.rectTransform ().anchoredPosition = mTipPos;
		msg.GetComponent<CanvasGroup>().alpha = 1.0f;
       
    }
}
