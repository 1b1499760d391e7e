/*
 * Each Update first serves a pending XP skill, then renews the retreat window, then chooses
 * between following the master and the base monster fight. Following drops any current target
 * through OnChangeTarget and runs mFollow to within half of FollowDistance. Fighting stops mFollow
 * and hands control to MonsterAutoState. DoXPSkill only records the skill and its target, and
 * UpdateXPSkill later walks into cast range and casts.
 */
using System;
using UnityEngine;

// The pet fights near its master: it follows when too far, may back off from close enemies, and
// walks into range of its XP skill's target before casting it.
public class PetAutoState : MonsterAutoState
{
    MoveTargetState mFollow = new MoveTargetState();
    float mRetreatCheck, mRetreatUntil;
    int mXPSkill;
    sdActorInterface mXPTarget;

    public PetAutoState() { }

    public override void Update(AutoFight kAutoFight)
    {
        PetAutoFight pet = kAutoFight as PetAutoFight;
        sdGameActor master = sdGameLevel.instance == null ? null : sdGameLevel.instance.mainChar;
        if (!Active() || pet == null || master == null) return;
        float d = Vector3.Distance(pet.GetPosition(), master.transform.position);
        if (mXPSkill != 0 && UpdateXPSkill(pet)) return;
        if (pet.AutoRetreat && Time.time >= mRetreatCheck)
        {
            mRetreatCheck = Time.time + pet.RetreatDetectInterval;
            // Every RetreatDetectInterval seconds, an enemy within RetreatDetectMinDistance pushes
            // the retreat end to RetreatElapseTime seconds from now.
            if (pet.FindNearestEnemy(pet.RetreatDetectMinDistance, true) != null) mRetreatUntil = Time.time + pet.RetreatElapseTime;
        }
        bool retreat = Time.time < mRetreatUntil;
        // The pet follows while retreating, when it is beyond BattleFollowDistance even in a
        // fight, or when it is beyond FollowDistance and has no target.
        if (retreat || d > pet.BattleFollowDistance || (!mTargetState.Active() && d > pet.FollowDistance))
        {
            if (mTargetState.Active())
            {
                sdActorInterface last = mTargetState.target;
                mTargetState.target = null;
                mTargetState.Active(false, kAutoFight);
                pet.OnChangeTarget(last, null);
            }
            Follow(pet, master, pet.FollowDistance * 0.5f);
            return;
        }
        if (mFollow.Active()) mFollow.Stop(kAutoFight);
        base.Update(kAutoFight);
    }

    void Follow(AutoFight af, sdActorInterface target, float minDistance)
    {
        // Switching to a new follow target stops the current move first, so it restarts toward the
        // new one.
        if (mFollow.target != target && mFollow.Active()) mFollow.Stop(af);
        mFollow.target = target;
        mFollow.MinDistance = minDistance;
        if (!mFollow.Active()) mFollow.Active(true, af);
        mFollow.Update(af);
    }

    bool UpdateXPSkill(AutoFight af)
    {
        sdSkill skill = af.Actor.skillTree.getSkill(mXPSkill);
        if (mXPTarget == null || mXPTarget.IsDead() || skill == null)
        {
            mXPSkill = 0;
            return false;
        }
        Vector3 dir = mXPTarget.transform.position - af.GetPosition();
        dir.y = 0f;
        // CastDistance is stored in thousandths, so 3000 gives 3 units. Beyond that range the pet
        // walks to within 0.5 of the target.
        if (dir.magnitude > Convert.ToInt32(skill.actionStateList[0].stateData["CastDistance"]) * 0.001f)
        {
            Follow(af, mXPTarget, 0.5f);
            return true;
        }
        if (mFollow.Active()) mFollow.Stop(af);
        // mXPSkill is cleared only when the cast succeeds, so a refused cast is tried again the
        // next frame.
        if (af.Actor.CastSkill(mXPSkill, dir.normalized)) mXPSkill = 0;
        return true;
    }

    // errorCode 1: cooling down, 3: no such skill or no target.
    public bool DoXPSkill(int skillId, AutoFight af, ref int errorCode)
    {
        sdSkill skill = af.Actor.skillTree.getSkill(skillId);
        if (skill == null) { errorCode = 3; return false; }
        if (!skill.Ready) { errorCode = 1; return false; }
        bool enemy = Convert.ToInt32(skill.actionStateList[0].stateData["byTargetType"]) == (int)HeaderProto.ESkillObjType.SKILL_OBJ_ENEMY;
        // Enemy-targeting skills aim at the nearest enemy within twice BattleFollowDistance, and
        // any other target type goes to the master.
        sdActorInterface target = enemy ? af.FindNearestEnemy(((PetAutoFight)af).BattleFollowDistance * 2f, true) : sdGameLevel.instance.mainChar;
        if (target == null) { errorCode = 3; return false; }
        mXPSkill = skillId;
        mXPTarget = target;
        return true;
    }
}
