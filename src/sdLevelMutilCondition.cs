/*
 * Counts trigger hits down from conditionCount; on the hit that reaches zero it passes the hit to
 * each leave receiver with that receiver's parameters.
 */
using UnityEngine;

public class sdLevelMutilCondition : sdBaseTrigger {
	[UniName("触发次数")]
	public int conditionCount = 1;

	#region implemented abstract members of sdBaseTrigger
	public override void OnTriggerHitted (GameObject obj, int[] param)
	{
		conditionCount--;
		// Because the test is for equality, later hits push the count below zero and never fire
		// again.
		if(conditionCount == 0){
			WhenLeaveTrigger(obj, param);
			if(OnceLife){
				Destroy(gameObject);
			}
		}
	}
	#endregion
	protected override void WhenLeaveTrigger (GameObject obj, int[] param)
	{
		base.WhenLeaveTrigger (obj, param);
		for(int i = 0; i < leaveReceivers.Length ; i++)
		{
			if(leaveReceivers[i] != null)
			{
				leaveReceivers[i].OnTriggerHitted(gameObject, iLeaveParams[i].v);
			}
		}
	}
}
