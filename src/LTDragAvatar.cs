/*
 * Spins the first child of dragGameobj about its local Y axis while the pointer drags
 * horizontally.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LTDragAvatar : MonoBehaviour, IDragHandler
{
    public GameObject dragGameobj;

    public void OnDrag(PointerEventData eventData)
    {
        GameObject target = dragGameobj;
        if (target != null)
        {
            Quaternion rotation = target.transform.GetChild(0).localRotation;
            // Each pixel of horizontal drag turns 0.72 degrees (0.002 × 360), and dragging right
            // gives a negative angle.
            rotation *= Quaternion.AngleAxis(-eventData.delta.x * 0.002f * 360f, new Vector3(0, 1, 0));
            target.transform.GetChild(0).localRotation = rotation;
        }
    }
}
