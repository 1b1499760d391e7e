/// <summary>
/// Kind of item on display: none, pet, weapon or role suit.
/// </summary>
public enum DisplayItemType
{
    None,
    PET,
    WEAPON,
    RoleSuit,
}
