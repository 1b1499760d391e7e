/*
 * Each Update checks the target, then scans the actor's enemy-targeting skills. The shortest
 * positive cast distance becomes the reach, and among the ready skills already in range, the one
 * with the largest cd is chosen. If none can be cast and the target is beyond 90% of the reach,
 * mMove closes to 80% of it. Otherwise movement stops and mSkill runs the chosen skill, or the
 * actor waits if no skill is ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// Casts the ready attack skill that reaches the target (the longest cooldown first), else closes in to the
// shortest reach.
public class TargetState : BehaviourState
{
    public sdActorInterface target;
    public float LastHurtedTime { get; set; }
    public EBeatPriority BeatPriority { get; set; }
    protected MoveTargetState mMove = new MoveTargetState();
    protected SkillState mSkill = new SkillState();

    public TargetState() { }

    public override void End(AutoFight kAutoFight)
    {
        if (mMove.Active()) mMove.Stop(kAutoFight);
        mSkill.Active(false, kAutoFight);
    }

    public override void Update(AutoFight kAutoFight)
    {
        if (target == null || target.IsDead() || !target.gameObject.activeInHierarchy)
        {
            Active(false, kAutoFight);
            return;
        }
        sdGameActor actor = kAutoFight.Actor;
        float dis = Vector3.Distance(actor.transform.position, target.transform.position);
        float reach = float.MaxValue, bestCd = -1f;
        int skillID = 0;
        foreach (sdSkill s in actor.skillTree.Skills)
        {
            if ((int)s.actionStateList[0].stateData["byTargetType"] != (int)HeaderProto.ESkillObjType.SKILL_OBJ_ENEMY) continue;
            // CastDistance is in thousandths, so 2500 gives 2.5.
            float cast = Convert.ToInt32(s.actionStateList[0].stateData["CastDistance"]) * 0.001f;
            if (cast > 0f) reach = Mathf.Min(reach, cast);
            if (dis <= cast && s.Ready && s.cd > bestCd)
            {
                bestCd = s.cd;
                skillID = s.id;
            }
        }
        // With a reach of 4, a target at 3.8 and no castable skill makes the actor walk to 3.2,
        // while at 3.5 it stands and waits. If no skill has a positive cast distance, reach stays
        // float.MaxValue and the actor never moves.
        if (skillID == 0 && dis > reach * 0.9f)
        {
            mSkill.Active(false, kAutoFight);
            mMove.target = target;
            mMove.MinDistance = reach * 0.8f;
            if (!mMove.Active()) mMove.Active(true, kAutoFight);
            mMove.Update(kAutoFight);
            return;
        }
        if (mMove.Active()) mMove.Stop(kAutoFight);
        // In range but with nothing ready, the actor stops moving and does nothing until a skill
        // is ready.
        if (skillID == 0) return;
        mSkill.Target = target;
        mSkill.SkillID = skillID;
        if (!mSkill.Active()) mSkill.Active(true, kAutoFight);
        mSkill.Update(kAutoFight);
    }

    public List<Vector3> GetCurrentPath()
    {
        return mMove.GetCurrentPath();
    }
}
