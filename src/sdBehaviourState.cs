/*
 * Models behaviour-tree states with an in-state flag that DoEnterState sets and DoLeaveState or
 * ForceReset clears; UpdateState does nothing while the flag is off. On entering, the skill
 * subclass reloads its count and delay counters. Each update then counts the delay down by the
 * frame time and draws a skill by weighted roll. It can also check the distance to the nearest
 * enemy or friend before casting through the monster, and waits IntervalTime after each cast.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class sdBehaviourState : System.ICloneable
{
	protected EBehaviourStateType mBSType;
	protected float mTimeStamp;
	protected bool mIsInState = false;

	protected sdBehaviourAdvancedState mBehaviourAdvancedState = null;

	public sdBehaviourState ()
	{
	}

	public EBehaviourStateType BSType {
		get { return mBSType; }
	}

	public float TimeStamp {
		get { return mTimeStamp; }
		set { mTimeStamp = value; }
	}

	public bool IsInState {
		get { return mIsInState; }
	}

	public sdBehaviourAdvancedState BehaviourAdvancedState {
		set { mBehaviourAdvancedState = value; }
	}

	public virtual object Clone ()
	{
		return null;
	}

	public virtual void DoEnterState ()
	{
		if (!mIsInState) {
			mIsInState = true;
		}
	}

	public virtual void DoLeaveState ()
	{
		if (mIsInState) {
			mIsInState = false;
		}
	}

	public virtual void UpdateState ()
	{
		if (!mIsInState) {
			return;
		}
	}

	public virtual void ForceReset ()
	{
		mTimeStamp = 0;
		mIsInState = false;
	}
}

	
// Skill状态
public class sdSkillBehaviourState : sdBehaviourState
{
	protected float mSkillGroupProbility = 1; // 技能组执行概率, 配置0~1, 如果当前的Skill没有执行, 表示向行为树预定义的下一状态扭转
	protected List<SkillInfo> mSkillInfoGroup = new List<SkillInfo> ();
	protected int mCount = -1; // 在当前状态下执行技能次数, -1无限循环
	protected float mDelayTime = 0;	// 延迟SkillTime(进入当前状态Skill执行的延迟，单位s)
	protected float mIntervalTime = 2; // Skill执行时间间隔(单位s)
	protected bool mDetectDistance = false; // 是否检测距离
	
	/// <summary>
	/// Runtime copies of Count and DelayTime, reloaded on each DoEnterState; a skill ID of -1 means
	/// no skill has been drawn yet.
	/// </summary>
	protected int mCurrentCount;
	protected float mCurrentDelayTime;
	protected int mCurrentSkillID = -1;
	
	public sdSkillBehaviourState ()
	{
		mBSType = EBehaviourStateType.enBST_Skill;
	}

	protected class SkillInfo : System.ICloneable
	{
		protected int mSkillID; // 技能ID
		protected float mSkillProbility; // 技能概率
	
		public SkillInfo ()
		{
		}

		public int SkillID {
			get { return mSkillID; }
			set { mSkillID = value; }
		}

		public float SkillProbility {
			get { return mSkillProbility; }
			set { mSkillProbility = value; }
		}

		public virtual object Clone ()
		{
			SkillInfo aSI = new SkillInfo ();

			aSI.mSkillID = mSkillID;
			aSI.mSkillProbility = mSkillProbility;

			return aSI;
		}
	}

	public float SkillGroupProbility {
		get { return mSkillGroupProbility; }
		set { mSkillGroupProbility = value; }
	}

	public int Count {
		get { return mCount; }
		set { mCount = value; }
	}

	public float DelayTime {
		get { return mDelayTime; }
		set { mDelayTime = value; }
	}

	public float IntervalTime {
		get { return mIntervalTime; }
		set { mIntervalTime = value; }
	}

	public bool DetectDistance {
		get { return mDetectDistance; }
		set { mDetectDistance = value; }
	}
	
	public override object Clone ()
	{
		sdSkillBehaviourState aSBS = new sdSkillBehaviourState ();

		aSBS.mTimeStamp = this.mTimeStamp;
		aSBS.mBehaviourAdvancedState = this.mBehaviourAdvancedState;
		aSBS.mSkillGroupProbility = this.mSkillGroupProbility;
		aSBS.mCount = this.mCount;
		aSBS.mDelayTime = this.mDelayTime;
		aSBS.mIntervalTime = this.mIntervalTime;
		aSBS.mDetectDistance = this.mDetectDistance;
		// Only configuration is copied, so the clone starts outside the state and gets fresh
		// counters when it is entered.
		foreach (SkillInfo rSI in this.mSkillInfoGroup) {
			aSBS.mSkillInfoGroup.Add (rSI.Clone () as SkillInfo);
		}

		return aSBS;
	}

	public void AddSkill (int iSkillID, float fSkillProbility)
	{
		SkillInfo aSI = new SkillInfo ();

		aSI.SkillID = iSkillID;
		aSI.SkillProbility = fSkillProbility;

		mSkillInfoGroup.Add (aSI);
	}

	protected int RandomSkill ()
	{
		// Stays -1 when the roll exceeds the group probability or the sum of skill weights. The
		// int overload of Random.Range excludes its upper bound, so the roll lies from 0 to
		// 0.9999.
		int iResult = -1;

		// 分子
		float fMolecule = UnityEngine.Random.Range (0, 10000) / 10000.0f;

		// 概率分子大于技能组执行概率, 跳出
		if (fMolecule <= mSkillGroupProbility) {
			// The same roll is walked through the weights in list order. Example: with group 0.8
			// and skills A 0.3 and B 0.5, a roll of 0.45 leaves 0.15 after A, which is below 0.5,
			// so B is chosen.
			float fRest = fMolecule;

			foreach (SkillInfo rSI in mSkillInfoGroup) {
				if (fRest < rSI.SkillProbility) {
					iResult = rSI.SkillID;
					break;
				} else {
					fRest -= rSI.SkillProbility;
				}
			}
		}

		return iResult;
	}

	public override void DoEnterState ()
	{
		if (!mIsInState) {
			mIsInState = true;

			// A count of -1 only moves further from 0 when decremented, so it casts without end; a
			// count of 0 stops casting.
			mCurrentCount = mCount;
			mCurrentDelayTime = mDelayTime;
			mCurrentSkillID = -1;
		}
	}

	public override void DoLeaveState ()
	{
		if (mIsInState) {
			mIsInState = false;
		}
	}

	public override void UpdateState ()
	{
		if (!mIsInState) {
			return;
		}

		// 计数器为0, 什么都不做
		if (mCurrentCount == 0) {
			return;
		}

		// The first cast waits DelayTime after entering, and later ones wait IntervalTime, because
		// a successful cast reloads this timer.
		mCurrentDelayTime -= Time.deltaTime;
		if (mCurrentDelayTime <= 0) {
			// 随机Skill
			if (mCurrentSkillID == -1) {
				// A drawn ID is kept until it is cast, so a skill that fails the distance check is
				// retried rather than redrawn.
				mCurrentSkillID = RandomSkill ();
			}
			
			bool bCastSkill = false;
			if (mCurrentSkillID > 0) {
				MonsterAutoFight autoFight = mBehaviourAdvancedState.MonsterAutoFightComponent;
				sdGameMonster monster = autoFight.Monster;

				// 如果设置监测距离, 技能和目标满足监测距离, 才能放技能								
				if (mDetectDistance) {
					// 查询到技能
					sdSkill pCastSkill = monster.skillTree.getSkill (mCurrentSkillID);
					if (pCastSkill != null) {
						sdBaseState pBaseState = pCastSkill.actionStateList [0];
						// The configured distance is an integer scaled by 1000, so 3500 becomes
						// 3.5; it is read from the skill's first action state.
						float fConfigSkillDis = (int)pBaseState.stateData ["CastDistance"] * 0.001f;
						HeaderProto.ESkillObjType tST = (HeaderProto.ESkillObjType)(int)pBaseState.stateData ["byTargetType"];
					
						float fDis = 0;
						sdBehaviourStateBlock pBSB = mBehaviourAdvancedState.BehaviourStateBlock;
						// Enemy-targeted skills measure to the nearest enemy and every other
						// target type to the nearest friend; the cast needs a strictly smaller
						// distance.
						if (tST == HeaderProto.ESkillObjType.SKILL_OBJ_ENEMY) {
							fDis = pBSB.UpdateDistanceOfNearestEnemy (mBehaviourAdvancedState);
						} else {
							fDis = pBSB.UpdateDistanceOfNearestFriend (mBehaviourAdvancedState);
						}
						// 如果满足距离, 释放技能
						if (fDis < fConfigSkillDis) {
							monster.CastSkill (mCurrentSkillID);
							bCastSkill = true;
						}
					}
				} else {
					// 释放技能
					monster.CastSkill (mCurrentSkillID);
					bCastSkill = true;
				}
			}
			
			if (bCastSkill) {
				// 释放技能之后, 随机技能ID重置
				mCurrentSkillID = -1;
				// 重置延迟时间
				mCurrentDelayTime = mIntervalTime;
				// 计数器-1
				mCurrentCount--;
			} else {
				// A tick without a cast, from a failed draw, an unknown skill or too great a
				// distance, waits a fixed 2 seconds and leaves the count unchanged.
				mCurrentDelayTime = 2;
			}
		}
	}
}
