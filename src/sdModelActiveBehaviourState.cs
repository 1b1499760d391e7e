/*
 * After a delay from entering the state, shows or hides a child object of the monster, found by
 * MeshName, and returns it to its earlier visibility when the state is left. DoEnterState arms a
 * countdown and UpdateState counts it down by frame time. When the countdown ends, UpdateState
 * saves the child's own active flag and applies ActiveBln, once per entry. DoLeaveState restores
 * that saved flag, and only if the switch took place. The child is reached through the auto-fight
 * component's Actor, and nothing happens unless that Actor is an sdGameMonster.
 */
using UnityEngine;

public class sdModelActiveBehaviourState : sdBehaviourState
{
    protected string mMeshName;
    protected float mDelayTime;

    public bool ActiveBln = false;

    protected float mCurrentDelayTime = 0.0f;
    protected bool mExecuteStatus = false;
    /// <summary>
    /// activeSelf of the child captured at the moment of the switch; starts true until a switch
    /// records a real value.
    /// </summary>
    protected bool mMeshStatus = true;

    public string MeshName { get { return mMeshName; } set { mMeshName = value; } }
    public float DelayTime { get { return mDelayTime; } set { mDelayTime = value; } }

    public sdModelActiveBehaviourState()
    {
        mBSType = EBehaviourStateType.enBST_Model_Active;
    }

    public override object Clone()
    {
        // The countdown, flags and saved visibility are not copied, so a clone starts fresh.
        return new sdModelActiveBehaviourState()
        {
            mTimeStamp = this.mTimeStamp,
            mBehaviourAdvancedState = this.mBehaviourAdvancedState,
            ActiveBln = this.ActiveBln,
            mMeshName = this.mMeshName,
            mDelayTime = this.mDelayTime,
        };
    }

    public override void DoEnterState()
    {
        if (!mIsInState)
        {
            mIsInState = true;
            // Resetting both the countdown and the executed flag lets each entry apply the switch
            // again.
            mCurrentDelayTime = mDelayTime;
            mExecuteStatus = false;
        }
    }
    public override void DoLeaveState()
    {
        if (mIsInState)
        {
            mIsInState = false;
            // Without an applied switch the child's visibility was never touched, so leaving
            // changes nothing.
            if (!mExecuteStatus)
            {
                return;
            }

            MonsterAutoFight autoFight = mBehaviourAdvancedState.MonsterAutoFightComponent;
            if (autoFight != null)
            {
                if (autoFight.Actor is sdGameMonster)
                {
                    sdGameMonster gameMonster = (sdGameMonster)autoFight.Actor;
                    if (gameMonster != null)
                    {
                        // The child is looked up by name again here rather than kept from
                        // UpdateState; if it cannot be found now, the restore is skipped.
                        Transform trans = gameMonster.transform.FindChild(mMeshName);
                        if (trans != null)
                        {
                            trans.gameObject.SetActive(mMeshStatus);
                        }
                    }
                }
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
            // Keeps the saved visibility from being overwritten by the value this state itself set
            // on an earlier frame.
            if (mExecuteStatus)
            {
                return;
            }
            mExecuteStatus = true;

            MonsterAutoFight autoFight = mBehaviourAdvancedState.MonsterAutoFightComponent;
            if (autoFight != null)
            {
                if (autoFight.Actor is sdGameMonster)
                {
                    sdGameMonster gameMonster = (sdGameMonster)autoFight.Actor;
                    if (gameMonster != null)
                    {
                        Transform trans = gameMonster.transform.FindChild(mMeshName);
                        if (trans != null)
                        {
                            // activeSelf is the object's own flag, not its visibility through its
                            // parents, so restoring it puts back exactly what SetActive changed.
                            mMeshStatus = trans.gameObject.activeSelf;
                            trans.gameObject.SetActive(ActiveBln);
                        }
                    }
                }
            }
        }
    }
}
