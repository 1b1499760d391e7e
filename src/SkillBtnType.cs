// Weapon skill tabs; 6000 + value is the pay id of their one-key upgrade.
public enum SkillBtnType
{
    None = 0,
    ShortWeapon = 1,
    LongWeapon = 2,
    PetSkill = 3,
}
