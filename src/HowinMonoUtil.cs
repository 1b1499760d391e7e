using UnityEngine;

// Transform helpers; SetLayer and rectTransform also serve as extension methods (go.SetLayer, t.rectTransform()).
public static class HowinMonoUtil
{
    // Sets the layer of the object and of every object below it.
    public static void SetLayer(this GameObject go, int layer)
    {
        if (go == null)
            return;
        go.layer = layer;
        foreach (Transform child in go.transform)
            SetLayer(child.gameObject, layer);
    }

    public static RectTransform rectTransform(this Transform t)
    {
        return t as RectTransform ?? t.gameObject.AddComponent<RectTransform>();
    }

    // Puts child under parent with zero local position and rotation and unit scale.
    public static void ResetLocal(Transform child, Transform parent)
    {
        child.SetParent(parent, false);
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
    }
}
