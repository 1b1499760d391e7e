/*
 * Runs the monster version of the auto-fight loop. It uses the same chase-or-search cycle as
 * AutoState, but search ranges come from the MonsterAutoFight's ChaseDistance and EyeDistance. A
 * chase is also re-evaluated once three seconds pass without a hurt-time refresh, and every target
 * carries a beat priority. A hit from outside the monster's group can start combat or steal the
 * target. A hit on a friend only draws in an idle monster. Update and both hurt callbacks do
 * nothing when the AutoFight is not a MonsterAutoFight.
 */
using UnityEngine;

public class MonsterAutoState : AutoState
{
    public MonsterAutoState()
    {
    }

    public override void Update(AutoFight kAutoFight)
    {
        if (!Active())
        {
            return;
        }

        MonsterAutoFight autoFight = kAutoFight as MonsterAutoFight;
        if (autoFight == null)
        {
            return;
        }

        mAccumResearchTime += Time.deltaTime;

        if (mTargetState.Active()) //have target, try to chase it
        {
            // Re-evaluate when the chase ends or the target's hurt time is more than 3 seconds
            // old. For example, LastHurtedTime 10.0 at Time.time 13.2 gives 3.2, which triggers a
            // lookup within ChaseDistance.
            sdActorInterface lastTarget = mTargetState.target;
            mTargetState.Update(kAutoFight);
            //chase over    
            if (!mTargetState.Active() || (Time.time - mTargetState.LastHurtedTime) > 3.0f)
            {
                //after chase state, active find state
                sdActorInterface nearestActor = kAutoFight.FindNearestEnemy(autoFight.ChaseDistance, true);
                if (null != nearestActor)
                {
                    bool changeTarget = true;
                    // After a timeout the chase may still be active. If the nearest enemy is the
                    // same target, nothing changes and LastHurtedTime stays old, so this lookup
                    // repeats every frame. That continues until another enemy is nearer, the
                    // target's hit refreshes the time, or the chase ends.
                    if (mTargetState.Active())
                    {
                        changeTarget = lastTarget != nearestActor;
                    }
                    if (changeTarget)
                    {
                        mTargetState.target = nearestActor;
                        mTargetState.LastHurtedTime = Time.time;
                        // The new target's priority is stored so a later OnHurt can compare
                        // attackers against it.
                        mTargetState.BeatPriority = GetBeatPriority(nearestActor);
                        mTargetState.Active(true, kAutoFight);
                        autoFight.OnChangeTarget(lastTarget, mTargetState.target);
                    }
                }
                else
                {
                    // Nobody is within ChaseDistance, so drop the target and report the change to
                    // null.
                    mTargetState.target = null;
                    mTargetState.LastHurtedTime = 0.0f;
                    mTargetState.BeatPriority = EBeatPriority.BP_Unknown;
                    mTargetState.Active(false, kAutoFight);
                    autoFight.OnChangeTarget(lastTarget, mTargetState.target);
                }
            }
        }
        else
        {
            sdActorInterface nearestActor = null;
            // An idle monster looks only as far as EyeDistance, at most once per half second.
            if (mAccumResearchTime > 0.5f)
            {
                mAccumResearchTime = 0.0f;
                //active find state, find nearest target
                nearestActor = kAutoFight.FindNearestEnemy(autoFight.EyeDistance, true);
            }
            if (null != nearestActor)
            {
                sdActorInterface lastTarget = null;
                mTargetState.target = nearestActor;
                mTargetState.LastHurtedTime = Time.time;
                mTargetState.BeatPriority = GetBeatPriority(nearestActor);
                mTargetState.Active(true, kAutoFight);
                autoFight.OnChangeTarget(lastTarget, mTargetState.target);
            }
        }
    }

    override public void OnHurt(sdActorInterface kAttacker, AutoFight kAutoFight)
    {
        MonsterAutoFight autoFight = kAutoFight as MonsterAutoFight;
        if (autoFight == null)
        {
            return;
        }
        // Self damage and damage from the monster's own group never change targeting.
        if (autoFight.Monster == kAttacker)
        {
            return;
        }

        if (kAttacker.GetGroupID() == autoFight.Monster.GetGroupID())
        {
            return;
        }

        if (mTargetState.Active())
        {
            EBeatPriority targetPriority = GetBeatPriority(kAttacker);
            // Only a strictly lower-comparing priority steals the target. An equal one does not,
            // so two attackers of the same type cannot make the monster flip back and forth.
            if (targetPriority < mTargetState.BeatPriority)
            {
                sdActorInterface lastTarget = mTargetState.target;
                mTargetState.target = kAttacker;
                mTargetState.LastHurtedTime = Time.time;
                mTargetState.BeatPriority = targetPriority;
                mTargetState.Active(true, kAutoFight);
                autoFight.OnChangeTarget(lastTarget, mTargetState.target);
            }
            else if (mTargetState.target == kAttacker)
            {
                // The current target hitting again refreshes the hurt time, which keeps the
                // three-second re-evaluation in Update from firing.
                mTargetState.LastHurtedTime = Time.time;
            }
        }
        else
        {
            // An idle monster targets the attacker at once, with no range check.
            sdActorInterface lastTarget = null;
            mTargetState.target = kAttacker;
            mTargetState.LastHurtedTime = Time.time;
            mTargetState.BeatPriority = GetBeatPriority(kAttacker);
            mTargetState.Active(true, kAutoFight);
            autoFight.OnChangeTarget(lastTarget, mTargetState.target);
        }
    }

    override public void OnFriendHurt(sdActorInterface kAttacker, AutoFight kAutoFight)
    {
        MonsterAutoFight autoFight = kAutoFight as MonsterAutoFight;
        if (autoFight == null)
        {
            return;
        }
        if (autoFight.Monster == kAttacker)
        {
            return;
        }

        if (kAttacker.GetGroupID() == autoFight.Monster.GetGroupID())
        {
            return;
        }

        // A monster already chasing someone ignores attacks on its friends.
        if (mTargetState.Active())
        {
        }
        else
        {
            sdActorInterface lastTarget = null;
            mTargetState.target = kAttacker;
            mTargetState.LastHurtedTime = Time.time;
            mTargetState.BeatPriority = GetBeatPriority(kAttacker);
            mTargetState.Active(true, kAutoFight);
            autoFight.OnChangeTarget(lastTarget, mTargetState.target);
        }
    }

    /// <summary>
    /// Players map to BP_Middle, and monsters and pets report their own priority through
    /// sdGameMonster. Any other actor type maps to BP_Unknown.
    /// </summary>
    protected EBeatPriority GetBeatPriority(sdActorInterface kAttacker)
    {
        if (kAttacker.GetActorType() == ActorType.AT_Player)
        {
            return EBeatPriority.BP_Middle;
        }
        else if (kAttacker.GetActorType() == ActorType.AT_Monster || kAttacker.GetActorType() == ActorType.AT_Pet)
        {
            sdGameMonster monster = kAttacker as sdGameMonster;
            return monster.GetBeatPriority();
        }

        return EBeatPriority.BP_Unknown;
    }
}
