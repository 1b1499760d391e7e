/*
 * After a delay from entering the state, sets the monster's auto-fight component Enable flag to
 * ActiveBln, and sets it back when the state is left. DoEnterState arms a countdown, UpdateState
 * counts it down once per frame and applies the switch a single time while saving the prior flag,
 * and DoLeaveState puts that saved flag back only if the switch actually happened.
 */
using UnityEngine;

public class sdAutoFightBehaviourState : sdBehaviourState
{
    protected float mDelayTime;

    public bool ActiveBln = false;

    protected float mCurrentDelayTime = 0.0f;
    protected bool mExecuteStatus = false;
    /// <summary>
    /// Enable value read from the component just before it was overwritten; DoLeaveState writes it
    /// back.
    /// </summary>
    protected bool mActiveStatus = true;

    public float DelayTime { get { return mDelayTime; } set { mDelayTime = value; } }

    public sdAutoFightBehaviourState()
    {
        mBSType = EBehaviourStateType.enBST_Auto_Fight;
    }

    public override object Clone()
    {
        // Only configuration is copied; the countdown and flags of the copy start from their field
        // defaults.
        return new sdAutoFightBehaviourState()
        {
            mTimeStamp = this.mTimeStamp,
            mBehaviourAdvancedState = this.mBehaviourAdvancedState,
            ActiveBln = this.ActiveBln,
            mDelayTime = this.mDelayTime,
        };
    }

    public override void DoEnterState()
    {
        if (!mIsInState)
        {
            mIsInState = true;
            // The countdown restarts on every entry: with DelayTime 1.5 and frames of 0.5 seconds,
            // the switch happens on the third update.
            mCurrentDelayTime = mDelayTime;
            mExecuteStatus = false;
        }
    }
    public override void DoLeaveState()
    {
        if (mIsInState)
        {
            mIsInState = false;
            // If the delay never elapsed, the component was never changed, so there is nothing to
            // restore.
            if (!mExecuteStatus)
            {
                return;
            }

            MonsterAutoFight autoFight = mBehaviourAdvancedState.MonsterAutoFightComponent;
            if (autoFight != null)
            {
                autoFight.Enable = mActiveStatus;
            }
        }
    }
    public override void UpdateState()
    {
        if (!mIsInState)
        {
            return;
        }

        mCurrentDelayTime -= Time.deltaTime;

        if (mCurrentDelayTime <= 0)
        {
            // Once the switch is applied, later frames do nothing until the state is left and
            // entered again.
            if (mExecuteStatus)
            {
                return;
            }
            mExecuteStatus = true;

            MonsterAutoFight autoFight = mBehaviourAdvancedState.MonsterAutoFightComponent;
            if (autoFight != null)
            {
                mActiveStatus = autoFight.Enable;
                autoFight.Enable = ActiveBln;
            }
        }
    }
}
