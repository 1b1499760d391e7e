/*
 * Base type for objects that react to a trigger hit; the default method does nothing.
 */
using UnityEngine;

public class sdTriggerReceiver : MonoBehaviour {
	public virtual void OnTriggerHitted(GameObject obj, int[] param){}
}
