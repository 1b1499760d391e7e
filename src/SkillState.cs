/*
 * While active, with a target and a non-zero skill ID set, casts that skill toward the target at
 * most once per AttackDeltaTime seconds.
 */
using UnityEngine;

public class SkillState : BehaviourState
{
	protected sdActorInterface	mTarget		= null;
	protected int				mSkillID	= 0;
	protected bool				mAutoDeactive=false;			// 是否自动禁用

	protected float				mAttackDeltaTime= 0.0f;			// 攻击间隔
	protected float				mLastAttackTime	= 0.0f;			// 上回攻击时间

	public	SkillState() {}
	public	sdActorInterface Target
	{
		get { return mTarget; }
		set { mTarget = value; }		
	}

	public	int	SkillID
	{
		get { return mSkillID; }
		set { mSkillID = value; }		
	}

	public	bool	AutoDeactive
	{
		get { return mAutoDeactive; }
		set { mAutoDeactive = value; }		
	}

	public	float	AttackDeltaTime
	{
		get { return mAttackDeltaTime; }
		set { mAttackDeltaTime = value; }		
	}

	public override	void Update(AutoFight kAutoFight)
	{
		// 检查技能使用状态
		if(!Active()) { return; }

		// 检查是否可以施放技能
		if(mTarget	== null || mSkillID == 0) { return; }

		// With an interval of 1.5 and a last attack at 10.0, calls return early until Time.time
		// reaches 11.5.
		if(Time.time - mLastAttackTime < mAttackDeltaTime)
		{ return; }

		// The timer resets before the cast check, so a frame where the actor cannot cast still
		// uses up the interval.
		mLastAttackTime = Time.time;

		sdGameActor	actor	= kAutoFight.Actor;			// 施放技能施法者

		Vector3	vPos	= kAutoFight.GetPosition();
		Vector3	vTarget	= mTarget.transform.position;
		Vector3	vDir	= vTarget - vPos;
		// Y is zeroed so facing and cast direction stay horizontal.
		vDir.y	= 0.0f;
		vDir.Normalize();

		actor.TargetFaceDirection	= vDir;

		// 是否可以施法状态
		if(actor.logicTSM.nextState	== null)
		{
			// 施放技能
			actor.CastSkill(mSkillID, vDir);

			// 是否施放完毕自动禁用
			if(mAutoDeactive)
			{
				// After one cast, target, skill and interval are cleared, so they must be set
				// again before reuse.
				mTarget			= null;
				mSkillID		= 0;
				mAttackDeltaTime= 0.0f;
				Active(false, kAutoFight);
			}
		}
	}
}
