using UnityEngine;

// Keeps this object at parent's position plus posOffset without being its child.
public class sdAdjustPosition : MonoBehaviour
{
    public Transform parent;
    public Vector3 posOffset;

    void LateUpdate()
    {
        if (parent != null) transform.position = parent.position + posOffset;
    }
}
