// An equipment slot: Invalid cannot merge yet, Valid can merge, Equiped is worn and done.
public enum EquipBtnState
{
    Invalid,
    Valid,
    Equiped,
}
