/*
 * Follows a moving target by driving an inner MovePointState toward the target's position. Begin
 * hands the inner state the target's current position and activates it. Each Update re-targets and
 * re-activates the inner state, then steps it. Path-find results come back through OnPathFind.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveTargetState : BehaviourState
{
	public sdActorInterface target;

	protected bool		mAutoDeactive	= false;
	protected float		fRecalcPath		= 0.0f;
	protected MovePointState	state	= new MovePointState();

	public	MoveTargetState() {}

	override public	void	Begin(AutoFight c)
	{
		state.NotifyPathFind	= OnPathFind;
		state.DstPosition		= target.transform.position;
		state.Active(true, c);
		fRecalcPath	= 0.0f;
	}

	override public	void	End(AutoFight c)
	{
		if(state.Active())
		{
			state.Active(false, c);
		}
	}

	public EReachType ReachType
	{
		get { return state.ReachType; }
		set { state.ReachType = value; }
	}

	/// <summary>
	/// 走到目标最小距离
	/// </summary>
	public float MinDistance
	{
		get { return state.MinDistance; }
		set { state.MinDistance = value; }
	}
	public	bool	AutoDeactive
	{
		get { return mAutoDeactive; }
		set { mAutoDeactive = value; }		
	}


	override public	void	Update(AutoFight c)
	{
		// With AutoDeactive set, this state switches itself off once the inner state has gone
		// inactive, and skips the step.
		if(mAutoDeactive && !state.Active())
		{
			Active(false, c);
			return;
		}

		fRecalcPath += Time.deltaTime;
		// 计算目标点是否有变化
		bool	bTargetChange	= false;
		// The path is rebuilt when the target has drifted more than MinDistance from the last
		// goal, or at least every two seconds.
		if(Vector3.Distance(state.DstPosition, target.transform.position) > state.MinDistance)
		{
			bTargetChange	= true;
		}
		else if(fRecalcPath > 2.0f)
		{
			bTargetChange = true;
		}

		if(bTargetChange)
		{
			fRecalcPath = 0.0f;
			//重新计算路径
			state.DstPosition	= target.transform.position;
			state.Active(true, c);
			// Re-activation can leave the inner state inactive, for example when no path is found;
			// the step is then skipped this frame.
			if(!state.Active()) return;
		}

		state.Update(c);
	}

	public void	Stop(AutoFight c)
	{
		state.Active(false, c);
        c.Actor._moveVector = Vector3.zero;
	}

	public	List<Vector3>	GetCurrentPath()
	{
		return state.GetCurrentPath();
	}

	protected void OnPathFind(AutoFight c, EPathFindType result)
	{
		// A None result calls UnInject on the actor and on the target; any other result calls
		// Inject on both.
		if(EPathFindType.None == result)
		{
			c.Actor.UnInject(false);
			if(target != null)
			{
				((sdGameActor)target).UnInject(false);
			}
		}
		else
		{   
			c.Actor.Inject(false);
			if(target != null)
			{
				((sdGameActor)target).Inject(false);
			}
		}
	}
}
