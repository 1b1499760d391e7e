/*
 * Runs a generic auto-fight target loop. Each active Update either chases the current target
 * through a TargetState or, with no target held, searches for the nearest enemy at most every half
 * second. Every target switch is reported through AutoFight.OnChangeTarget with the previous and
 * the new target, null meaning none. Subclasses override Update and the hurt callbacks to add
 * ranges and priorities.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoState : BehaviourState
{
    /// <summary>
    /// Seconds since the last search. It grows on every active frame and is reset only when a
    /// search runs, so time spent chasing counts toward the next search interval.
    /// </summary>
    protected float           mAccumResearchTime = 0.0f;

    protected TargetState     mTargetState = new TargetState();  //target state

    public AutoState()
    {
    }

    public TargetState GetTargetState()
    {
        return mTargetState;
    }

    public override void Update(AutoFight kAutoFight)
    {
        if (!Active())
        {
            return;
        }

        mAccumResearchTime += Time.deltaTime;

        if (mTargetState.Active())  //have target, try to chase it
        {
            sdActorInterface lastTarget = mTargetState.target;
            mTargetState.Update(kAutoFight);
            // The chase ended inside TargetState.Update, so look for a new enemy within 10000
            // units at once instead of waiting for the search interval.
            if (!mTargetState.Active())
            {
                //after chase state, active find state
                sdActorInterface nearestActor = kAutoFight.FindNearestEnemy(10000.0f, true);
                if (null != nearestActor)
                {
                    bool changeTarget = true;
                    if (mTargetState.Active())
                    {
                        changeTarget = lastTarget != nearestActor;
                    }
                    if (changeTarget)
                    {
                        mTargetState.target = nearestActor;
                        mTargetState.LastHurtedTime = Time.time;
                        mTargetState.BeatPriority = EBeatPriority.BP_Unknown;
                        mTargetState.Active(true, kAutoFight);
                        kAutoFight.OnChangeTarget(lastTarget, mTargetState.target);
                    }
                }
                else
                {
                    // No enemy found, so clear the target and report the loss as a change to null.
                    mTargetState.target = null;
                    mTargetState.LastHurtedTime = 0.0f;
                    mTargetState.BeatPriority = EBeatPriority.BP_Unknown;
                    mTargetState.Active(false, kAutoFight);
                    kAutoFight.OnChangeTarget(lastTarget, mTargetState.target);
                }
            }
        }
        else
        {
            sdActorInterface nearestActor = null;
            // Throttle searches: at 60 frames per second this passes about every 30 frames.
            if (mAccumResearchTime > 0.5f)
            {
                mAccumResearchTime = 0.0f;
                //active find state, find nearest target
                nearestActor = kAutoFight.FindNearestEnemy(10000.0f, true);
            }
            if (null != nearestActor)
            {
                // There was no previous target, so the change is reported from null.
                sdActorInterface lastTarget = null;
                mTargetState.target = nearestActor;
                mTargetState.LastHurtedTime = Time.time;
                mTargetState.BeatPriority = EBeatPriority.BP_Unknown;
                mTargetState.Active(true, kAutoFight);
                kAutoFight.OnChangeTarget(lastTarget, mTargetState.target);
            }
        }
    }

    /// <summary>
    /// Returns the target only while the chase state is active, otherwise null.
    /// </summary>
    virtual public sdActorInterface GetAttackTarget()
    {
        if (mTargetState.Active())
        {
            return mTargetState.target;
        }

        return null;
    }

    /// <summary>
    /// Refreshes the hurt time only when the current target hits back. Attacks from anyone else are
    /// ignored here.
    /// </summary>
    virtual public void OnHurt(sdActorInterface kAttacker, AutoFight kAutoFight)
    {
        if (mTargetState.Active())
        {
            if (mTargetState.target == kAttacker)
            {
                mTargetState.LastHurtedTime = Time.time;
            }
        }
    }

    /// <summary>
    /// Ignores attacks on friends; MonsterAutoState overrides this to react.
    /// </summary>
    virtual public void OnFriendHurt(sdActorInterface kAttacker, AutoFight kAutoFight)
    {
    }

    virtual public List<Vector3> GetCurrentPath()
    {
        return mTargetState.GetCurrentPath();
    }
}
