/*
 * Makes this object copy a target's world position every frame after SetTarget; rotation is not
 * copied, and nothing happens without a live target.
 */
using UnityEngine;

/// <summary>
/// 宠物影子控制
/// </summary>
public class ShadowControl : MonoBehaviour
{
    private Transform self;
    private Transform target;

    /// <summary>
    /// 设置目标物
    /// </summary>
    /// <param name="tr"></param>
    public void SetTarget(Transform tr)
    {
        self = this.transform;
        target = tr;
    }

    private void Update()
    {
        if (self != null && target != null)
        {
            self.position = target.position;
        }
    }
}
