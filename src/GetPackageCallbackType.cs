// What a package grant reports: each granted shard, pet, material or suit, then 完成 with the package id.
// GetSuccess is the name the promo tiles listen for: the same event as 完成.
public enum GetPackageCallbackType
{
    碎片,
    宠物,
    材料,
    时装,
    完成,
    GetSuccess = 完成,
}

public delegate void GetPackageEventHandler(GetPackageCallbackType type, int id);
