/*
 * Destroys its own GameObject on Awake when the quality level is below 2.
 */
using UnityEngine;

//低品质时移除对象
public class LowHideControl : MonoBehaviour
{
    void Awake()
    {
        if (QualityManager.IsLow)
        {
            RemoveLow();
        }
    }

    void RemoveLow()
    {
        Object.Destroy(gameObject);
    }
}
