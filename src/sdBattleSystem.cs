using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Hit detection and damage for the level's fights.
public class sdBattleSystem
{
    public sdBattleSystem() { }

    public virtual bool init() { return true; }
    public virtual void finl() { }

    // Living enemies (or friends, the attacker included) within radius of pos (their body shape touched) and within half of angle (degrees) of forward.
    public List<sdActorInterface> FindTargets(sdActorInterface attacker, Vector3 pos, Vector3 forward, float radius, float angle, bool enemy)
    {
        List<sdActorInterface> list = new List<sdActorInterface>();
        foreach (sdActorInterface a in sdActorInterface.actors)
        {
            if (a.IsDead() || (enemy ? !AutoFight.IsEnemy(a, attacker) : a.GetGroupID() != attacker.GetGroupID())) continue;
            Vector3 d = a.transform.position - pos;
            d.y = 0f;
            if (InReach(a, pos, radius, d) && (angle >= 360f || d.sqrMagnitude < 0.01f || Vector3.Angle(forward, d) <= angle * 0.5f)) list.Add(a);
        }
        return list;
    }

    // A body with a collider is hit when the strike's sphere touches its capsule, else when its centre is inside.
    static bool InReach(sdActorInterface a, Vector3 pos, float radius, Vector3 d)
    {
        Collider body = a.GetComponent<Collider>();
        if (body == null) return d.magnitude <= radius;
        sdCapsuleShape shape = new sdCapsuleShape();
        CharacterController cc = body as CharacterController;
        if (cc != null) shape.SetInfo(cc);
        else shape.SetInfo(body);
        return shape.IsIntersect(pos, radius);
    }

    public int DoSkillAttack(sdGameActor attacker, Hashtable skill)
    {
        if ((bool)skill["Summon"])
        {
            sdSkillSummon.Create(attacker, skill);
            return 0;
        }
        List<sdActorInterface> hits = FindTargets(attacker, attacker.transform.position, attacker.transform.forward, Convert.ToSingle(skill["HitRadius"]), Convert.ToSingle(skill["HitAngle"]),
            (int)skill["byTargetType"] == (int)HeaderProto.ESkillObjType.SKILL_OBJ_ENEMY);
        int n = HitAll(attacker, hits, skill);
        if (n > 0 && attacker == sdGameLevel.instance.mainChar && (int)skill["AtkPercent"] > 0) Singleton<sdUICharacter>.Instance.ShowComboWnd(true, n);
        return n;
    }

    public int DoSDAttack(sdActorInterface attacker, Hashtable info, Vector3 pos, int index, sdAttackCB cb)
    {
        List<sdActorInterface> hits = FindTargets(attacker, pos, Vector3.forward, Convert.ToSingle(info["HitRadius"]), 360f, true);
        return hits.Count == 0 ? 0 : cb.OnHit(attacker, hits, index, info, default(HeaderProto.ESkillEffect));
    }

    // Damages every hit actor by the skill's AtkPercent and applies its Effects; returns how many were hit.
    public int HitAll(sdGameActor attacker, List<sdActorInterface> hits, Hashtable skill)
    {
        if (attacker == null) return 0;
        int n = 0;
        foreach (sdActorInterface a in hits)
        {
            sdGameActor t = a as sdGameActor;
            if (t == null || t.IsDead()) continue;
            if ((int)skill["AtkPercent"] > 0) Damage(attacker, t, (int)skill["AtkPercent"]);
            foreach (string id in (skill["Effects"] as string).Split(';'))
            {
                SkillEffect e = id.Length > 0 ? SkillEffect.Get(int.Parse(id)) : null;
                if (e != null) sdSkillEffect.Add(attacker, t, e, null, (int)skill["id"]);
            }
            n++;
        }
        return n;
    }

    // Damage = random attack in [AtkDmgMin, AtkDmgMax] * percent/100 - Def/2 (at least 1), doubled on a
    // critical hit (chance Cri per thousand).
    public int Damage(sdGameActor attacker, sdGameActor target, int percent)
    {
        int atk = UnityEngine.Random.Range(attacker.GetProp("AtkDmgMin"), attacker.GetProp("AtkDmgMax") + 1);
        int dmg = Mathf.Max(1, atk * percent / 100 - target.GetProp("Def") / 2);
        bool critical = UnityEngine.Random.Range(0, 1000) < attacker.GetProp("Cri");
        if (critical) dmg *= 2;
        target.OnHurt(attacker, dmg, critical);
        return dmg;
    }
}
