/*
 * A trigger that moves whatever enters it to the target object's position, and turns itself off
 * after one use when OnceLife is set.
 */
using UnityEngine;

public class sdLevelMovePosition : sdPhysicsTrigger {
	public GameObject target;

	protected override void Start () {
		base.Start();
		// Trigger mode lets entering objects pass through instead of colliding.
		GetComponent<Collider>().isTrigger = true;
	}

	protected override void WhenEnterTrigger (GameObject obj, int[] param)
	{
		base.WhenEnterTrigger(obj, param);
			
		if(OnceLife){
			live = false;
		}
		
		DoMove(obj);
	}

	private void DoMove(GameObject obj){
		
		if(OnceLife){
			live = false;
		}
			
		if(target != null){
			obj.transform.position = target.transform.position;
		}
	}
}
