/*
 * On Awake, puts this GameObject on the lowest layer set in layerCurr, then removes this
 * component.
 */
using UnityEngine;

public class SetLayerControl : MonoBehaviour {
    [HowinInspectorLabel("新的层级")]
    public LayerMask layerCurr;

	void Awake () {
		for (int i=0;i<32;i++)
		{
			if ((layerCurr.value >>i & 1) == 1)
			{
                HowinMonoUtil.SetLayer(gameObject, i);
				break;
			}
		}
		Destroy(this);
	}
}
