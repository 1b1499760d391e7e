/*
 * Plain record for one weapon template, looked up by WeaponTemplateManager.
 */
using UnityEngine;
/// <summary>
/// 武器模板数据
/// </summary>
public class WeaponTempData
{
    public int templateID;
    public string WName;
    public int itemID;
    public int showWepaonId;
    public int[] weaponSkillList;
}
