/*
 * Each time the object is enabled, resets child UIElements to not visible and then calls
 * Show(false) on each of them.
 */
using UnityEngine;
using DoozyUI;

//不要挂在panel上,风险性太大
public class AutoPlayDoozyAnimation : MonoBehaviour {

    public string filterName = string.Empty;

	public void OnEnable()
    {
        UIElement[] eles = transform.GetComponentsInChildren<UIElement>();
        UIManager.firstPass = false;
        for(int i = 0; i < eles.Length; i++)
        {
            // An empty filterName selects every child element; otherwise only those whose
            // elementName equals it exactly.
            if (string.IsNullOrEmpty(filterName))
            {
                eles[i].isVisible = false;
                eles[i].Show(false);
            }
            else
            {
                if (eles[i].elementNameReference.elementName == filterName)
                {
                    eles[i].isVisible = false;
                    eles[i].Show(false);
                }
            }
        }
        
    }
}
