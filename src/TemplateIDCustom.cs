// Item template ids (shop table itemTid) of the goods that map to an ItemIDCustom.
public enum TemplateIDCustom
{
    Coin = 100,
    Diamond = 102,
    SmallPackageMid = 703,
    SmallPackageSmall = 704,
}
