// Pay / package ids of the items sold as such.
public enum ItemIDCustom
{
    Diamond = 1,
    Coin = 2,
    RoleSuitPackage = 701,
    PetPackage = 702,
    SmallPackageMid = 703,
    SmallPackageSmall = 704,
    JuniorVip = 5001,
}
