/*
 * Holds an Inspector-editable colour array and has no behaviour of its own.
 */
using UnityEngine;

public class QualityColorList : MonoBehaviour {
	
	public Color[] QualityColorItemList; 
}
