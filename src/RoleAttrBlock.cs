// Tabs of the role attribute panel.
public enum RoleAttrBlock
{
    Equip,
    Skill,
    Weapon,
}
