using UnityEngine;

/// <summary>
/// 宠物数据
/// </summary>
public class PetSimpleData
{
    /// <summary>
    /// 模板ID
    /// </summary>
    public int templateId;
    /// <summary>
    /// 名称
    /// </summary>
    public string petName;
    /// <summary>
    /// 图标名称
    /// </summary>
    public string iconName;
    /// <summary>
    /// 下标
    /// </summary>
    public int index ;
    /// <summary>
    /// 宠物图片精灵纹理
    /// </summary>
    public string petImgSptName ;
    /// <summary>
    /// 开场音效名称
    /// </summary>
    public string enterSountPath ;
    /// <summary>
    /// 显示顺序
    /// </summary>
    public int showIndex ;
}
