// Item groups, as the item class column numbers them.
public enum ItemType
{
    ItemGroup_Weapon = 0,
}
