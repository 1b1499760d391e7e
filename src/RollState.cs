/*
 * Performs a roll along vDir with the actor's active roll skill. Begin sets the facing, casts the
 * skill and subscribes RollEnd to that skill's first action state. When that state reports
 * leaving, RollEnd unsubscribes and deactivates, so End clears the movement vector.
 */
using UnityEngine;

/// <summary>
/// 朝向滚动
/// </summary>
public class RollState : BehaviourState
{
	private AnimationState animState;
	private AutoFight	autofight;
	public Vector3	vDir	= Vector3.zero;

	public	RollState() {}

	public	override void Begin(AutoFight c)
	{
		autofight		= c;

		sdGameActor actor = c.Actor;
		sdBaseState actionstate = actor.skillTree.getSkill(Singleton<sdGameSkillMgr>.Instance.GetActiveRoll(actor)).actionStateList[0];
		animState = actor.AnimController[actionstate.info];
		if (actor != null)
		{
			c.Actor.TargetFaceDirection = vDir;
			int failReason = -1;
			bool castSuccess = c.Actor.CastSkill(Singleton<sdGameSkillMgr>.Instance.GetActiveRoll(actor), ref failReason);
			if (castSuccess)
			{
				actionstate.StateEvent += RollEnd;
				actor._moveVector = vDir;
			}
			else
			{
				// A failed cast deactivates at once, which runs End. For the main character the
				// reason is shown via a lookup key; for example, reason 3 gives Error_3.
				Active(false, c);
				if(c.Actor == sdGameLevel.instance.mainChar)
				{
					string errorKey = string.Format("Error_{0}", failReason);
					Singleton<sdUICharacter>.Instance.ShowMsgLine(sdConfDataMgr.Instance().GetShowStr(errorKey), Color.yellow, -1f, Vector3.zero);
				}
			}
		}
	}

	public	override void End(AutoFight c)
	{
        c.Actor._moveVector = Vector3.zero;
        if(c.Actor == sdGameLevel.instance.mainChar)
		{
		    // The cast requires the main character's controller to be a FingerControl; after the
		    // roll it searches for a new target.
		    FingerControl fc = (FingerControl)c;
		    fc.ResearchTarget();
        }
	}

	/// <summary>
	/// Nothing happens per frame; the roll ends only through RollEnd.
	/// </summary>
	public	override void Update(AutoFight c)
	{
	}

	public void RollEnd(eStateEventType param)
	{
		if (param == eStateEventType.eSET_leave)
		{
			sdBaseState actionstate = autofight.Actor.skillTree.getSkill(Singleton<sdGameSkillMgr>.Instance.GetActiveRoll(autofight.Actor)).actionStateList[0];
			actionstate.StateEvent -= RollEnd;
			Active(false, autofight);
		}
	}
}
