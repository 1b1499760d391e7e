// Item class column values.
public enum GameItemType
{
    Weapon = 0,
    FashionWeapon = 1,
}
