/*
 * Applies a sorting order either to a Canvas on this object, which is added if absent and set to
 * override sorting, or to every Renderer under it. It runs once on Start, and LTVipUI calls
 * setDepth again after adding a model clone.
 */
using UnityEngine;

public class UIDepth : MonoBehaviour
{
    public int order = 0;
    public bool isUI = true;

    void Start()
    {

        setDepth();
    }

    public void setDepth()
    {

        if (isUI)
        {

            Canvas cas = GetComponent<Canvas>();
            if (cas == null)
            {
                cas = gameObject.AddComponent<Canvas>();
            }
            cas.overrideSorting = true;
            cas.sortingOrder = order;
        }
        else
        {
            Renderer[] rends = GetComponentsInChildren<Renderer>();

            foreach (var rend in rends)
            {
                rend.sortingOrder = order;
            }
        }
    }
    [ContextMenu("刷新")]
    public void set()
    {
        setDepth();
    }

}
