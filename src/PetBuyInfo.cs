using UnityEngine;

/// <summary>
/// 宠物购买信息
/// </summary>
public class PetBuyInfo
{
    /// <summary>
    /// 当前碎片数量
    /// </summary>
    public int curFragmentNum ;
    /// <summary>
    /// 碎片最大数量
    /// </summary>
    public int maxFragemtnNum ;
    /// <summary>
    /// 购买价格
    /// </summary>
    public int BuyPrice ;
    /// <summary>
    /// 购买类型
    /// </summary>
    public int BuyType;
}
