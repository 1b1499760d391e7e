// Advance level of an equipment item (item column ItemAdvanced).
public enum EquipAdvanced
{
    Normal = 0,
    Advance_1 = 1,
}
