/*
 * Extends the item cell for weapons with a level label, an attack label and up to four attribute
 * lines. RefreshItem runs the base refresh first and fills the weapon-specific widgets only when
 * both the level and attack labels exist. Attribute lines come from the config fields StringExtra1
 * to StringExtra4, each of which names another field that holds a value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTShowWeaponInfo : LTShowItemInfo
{
	public override void Awake()
	{
		base.Awake();
		if (this.mLevel == null)
		{
			Transform levelTrans = base.transform.FindChild("ItemLevel");
			if (levelTrans != null)
			{
				this.mLevel = levelTrans.GetComponent<Text>();
			}
		}
		if (this.mAttack == null)
		{
			Transform attackTrans = base.transform.FindChild("ItemAttack");
			if (attackTrans != null)
			{
				this.mAttack = attackTrans.GetComponent<Text>();
			}
		}
	}

	/// <summary>
	/// This override has no default for pClass, so the -1 default only applies when the call is
	/// made through an LTShowItemInfo reference.
	/// </summary>
	public override void RefreshItem(int pItemID, int pClass)
	{
		base.RefreshItem(pItemID, pClass);
		int level = 0;
		int attack = 0;
		if (this.mAttack != null && this.mLevel != null)
		{
			this.RefreshWeaponAttrText(pItemID);
			Hashtable itemById = sdConfDataMgr.Instance().GetItemById(pItemID.ToString());
			// StringExtra3 holds the name of another field, and the value of that field is parsed
			// as the attack figure.
			string key = itemById["StringExtra3"].ToString();
			attack = int.Parse(itemById[key].ToString());
			// The level is read from the id's digits after the fifth, which must be exactly two.
			// For example, 1011001 leaves "01", the leading zero is dropped, and the level is 1.
			// Any other length logs an error and uses 0.
			string levelStr = pItemID.ToString().Remove(0, 5);
			if (levelStr.Length == 2)
			{
				if (levelStr[0] == '0')
				{
					levelStr = levelStr.Remove(0, 1);
				}
				level = int.Parse(levelStr);
			}
			else
			{
				Debug.LogError("数据错误");
				level = 0;
			}
			this.mLevel.text = "Lv. " + level;
			// This assignment replaces the "Lv." text, so the level label ends up showing the
			// item's name.
			this.mLevel.text = itemById["ShowName"].ToString();
			this.mLevel.color = LTRoleAttrMgr.classColor[this.mItemClass - 1];
			this.mAttack.text = LanguageManager.GetString("AttrAtkDmg") + ": " + attack;
			// The attack text is filled in but its label is hidden.
			this.mAttack.gameObject.SetActive(false);
			this.mAttack.color = LTRoleAttrMgr.classColor[this.mItemClass - 1];
		}
		else
		{
			Debug.LogError("attackText或levelText null");
		}
	}

	private void RefreshWeaponAttrText(int pItemTid)
	{
		Hashtable itemById = sdConfDataMgr.Instance().GetItemById(pItemTid.ToString());
		int attrCount = 0;
		List<string> attrTexts = new List<string>();
		// StringExtra1 to StringExtra4 are checked in order. Only those whose named field exists
		// in the table produce a line, so the lines stay packed at the front.
		for (int i = 1; i < 5; i++)
		{
			string key = "StringExtra" + i;
			string attrKey = itemById[key].ToString();
			if (itemById.ContainsKey(attrKey))
			{
				int value = int.Parse(itemById[attrKey].ToString());
				string attrText = sdConfDataMgr.Instance().GetShowStr(attrKey) + " : " + value;
				attrCount++;
				attrTexts.Add(attrText);
			}
		}
		// weapnAttrList needs at least four entries. Slots past the found count are hidden, so
		// text left over from a previous weapon never shows.
		for (int j = 0; j < 4; j++)
		{
			if (j < attrCount)
			{
				this.weapnAttrList[j].gameObject.SetActive(true);
				this.weapnAttrList[j].text = attrTexts[j];
			}
			else
			{
				this.weapnAttrList[j].gameObject.SetActive(false);
			}
		}
	}

	public Text mLevel;

	public Text mAttack;

	public List<Text> weapnAttrList;
}
