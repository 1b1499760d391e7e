/*
 * Fills the role attribute panel with either the live stats of an existing role or the preview
 * stats of an unowned suit. SetUIPanel must run first, because it binds every widget by name from
 * the panel. ShowData stores hasRole and suitId, and RefreshCombat reads them again later to
 * update only the combat score. Both branches finish by showing the skill of a weapon tied to the
 * role or suit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RoleAttInfoPanel
{
	/// <summary>
	/// Every other method writes to these widgets, so calling them before this one throws on the
	/// null fields.
	/// </summary>
	public void SetUIPanel(RPGPanelBase<LTSelectRoleUI> uiPanel)
	{
		this.roleLevelExpProgress = uiPanel.getPanelObject<Image>("RoleLevelForeground");
		this.roleLevelExp = uiPanel.getPanelObject<Text>("LevelExpText");
		this.roleLevel = uiPanel.getPanelObject<Text>("RoleLevel");
		this.roleAttack = uiPanel.getPanelObject<Text>("roleAttackValue");
		this.roleHp = uiPanel.getPanelObject<Text>("roleHpValue");
		this.roleDefence = uiPanel.getPanelObject<Text>("roleDefenceValue");
		this.roleCrit = uiPanel.getPanelObject<Text>("rolebaojiValue");
		this.roleCombat = uiPanel.getPanelObject<Text>("roleCombatValue");
		this.roleSkillIcon = uiPanel.getPanelObject<Image>("roleSkillIcon");
		this.roleSkillName = uiPanel.getPanelObject<Text>("roleSkillName");
	}

	public void ShowData(bool hasRole, int suitId)
	{
		this.hasRole = hasRole;
		this.suitId = suitId;
		if (hasRole)
		{
			this.ShowHasRoleInfo();
		}
		else
		{
			this.ShowNoRoleInfo(suitId);
		}
	}

	/// <summary>
	/// The result follows the most recent ShowData call: the player's live score for an owned role,
	/// or the stored preview value for the suit.
	/// </summary>
	public void RefreshCombat()
	{
		if (this.hasRole)
		{
			this.roleCombat.text = sdConfDataMgr.Instance().NewPlayerScore().ToString();
		}
		else
		{
			this.roleCombat.text = Singleton<LTRoleSuitManager>.Instance.GetSuitDataBySuitID(this.suitId).NoBuyCombat;
		}
	}

	private void ShowNoRoleInfo(int suitId)
	{
		SuitSimpleData suitData = Singleton<LTRoleSuitManager>.Instance.GetSuitDataBySuitID(suitId);
		// Attack is shown as a "min ~ max" range.
		this.roleAttack.text = suitData.NoBuyAtkDmgMin + " ~ " + suitData.NoBuyAtkDmgMax;
		this.roleDefence.text = suitData.NoBuyDef;
		this.roleHp.text = suitData.NoBuyMaxHP;
		this.roleCrit.text = suitData.NoBuyCri;
		this.roleCombat.text = suitData.NoBuyCombat;
		// An unowned suit always shows level 1 with an empty bar and "0 / 100".
		this.roleLevel.text = "1";
		this.roleLevelExpProgress.fillAmount = 0f;
		this.roleLevelExp.text = 0 + " / " + 100;
		this.ShowSkillData(suitData.relevantWeaponID);
	}

	private void ShowHasRoleInfo()
	{
		this.roleAttack.text = Singleton<LTRoleAttrMgr>.Instance.GetRoleAttr(PropertyIndex.AtkDmgMin.ToString()) + " ~ " + Singleton<LTRoleAttrMgr>.Instance.GetRoleAttr(PropertyIndex.AtkDmgMax.ToString());
		this.roleDefence.text = Singleton<LTRoleAttrMgr>.Instance.GetRoleAttr(PropertyIndex.Def.ToString()).ToString();
		this.roleHp.text = Singleton<LTRoleAttrMgr>.Instance.GetRoleAttr(PropertyIndex.MaxHP.ToString()).ToString();
		this.roleCrit.text = Singleton<LTRoleAttrMgr>.Instance.GetRoleAttr(PropertyIndex.Cri.ToString()).ToString();
		this.roleCombat.text = sdConfDataMgr.Instance().NewPlayerScore().ToString();
		this.roleLevel.text = Singleton<LTRoleAttrMgr>.Instance.GetRoleLevel().ToString();
		int roleCurLevelMaxExp = Singleton<LTRoleAttrMgr>.Instance.GetRoleCurLevelMaxExp();
		int roleCurLevelExp = Singleton<LTRoleAttrMgr>.Instance.GetRoleCurLevelExp();
		// A maximum of 0 is treated as the level cap, which gives a full bar and the "LevelFull"
		// text and avoids dividing by zero. Otherwise, for example, 30 of 120 experience fills the
		// bar to 0.25 and reads "30 / 120".
		if (roleCurLevelMaxExp != 0)
		{
			this.roleLevelExpProgress.fillAmount = (float)roleCurLevelExp / (float)roleCurLevelMaxExp;
			this.roleLevelExp.text = roleCurLevelExp + " / " + roleCurLevelMaxExp;
		}
		else
		{
			this.roleLevelExpProgress.fillAmount = 1f;
			this.roleLevelExp.text = LanguageManager.GetString("LevelFull");
		}
		int curRoleSuitIndex = Singleton<LTRoleSuitManager>.Instance.CurRoleSuitIndex;
		// Suit index 0 uses the fixed weapon id 1011001; any other index uses the suit's relevant
		// weapon.
		int weaponId = (curRoleSuitIndex != 0) ? Singleton<LTRoleSuitManager>.Instance.GetSuitData(curRoleSuitIndex).relevantWeaponID : 1011001;
		this.ShowSkillData(weaponId);
	}

	private void ShowSkillData(int bindWeaponID)
	{
		// A weapon id of -1, an empty skill order or a final skill id of 0 all return early. In
		// those cases the skill name and icon keep whatever they showed before.
		if (bindWeaponID == -1)
		{
			return;
		}
		int[] skillOrder = Singleton<sdGameSkillMgr>.Instance.getSkillUIOrder_WithWeaponItemTID(bindWeaponID);
		if (skillOrder == null || skillOrder.Length == 0)
		{
			return;
		}
		// Only the last skill in the UI order is displayed.
		int skillId = skillOrder[skillOrder.Length - 1];
		if (skillId == 0)
		{
			return;
		}
		Hashtable skill = sdConfDataMgr.Instance().GetSkill(skillId.ToString());
		this.roleSkillName.text = skill["strName"].ToString();
		UIManagerExten.SetSpriteByName(this.roleSkillIcon, skill["icon"].ToString(), null);
	}

	private Image roleLevelExpProgress;

	private Text roleLevelExp;

	private Text roleLevel;

	private Text roleAttack;

	private Text roleHp;

	private Text roleDefence;

	private Text roleCrit;

	private Text roleCombat;

	private Image roleSkillIcon;

	private Text roleSkillName;

	/// <summary>
	/// This holds the suit from the last ShowData call, which RefreshCombat uses when there is no
	/// role.
	/// </summary>
	private int suitId;

	private bool hasRole;
}
