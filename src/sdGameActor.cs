/*
 * Holds a combat actor's property table, its passive idle, walk and dead states, and its skill
 * casting, all run through one state machine. Callers queue logicTSM.nextState, and
 * logicTSM.Update applies it each frame. InitPassiveStates must run first, because it creates the
 * passive states and queues idle. Update lets the auto-fight act, returns a passive actor to walk
 * or idle, and moves it at the current state's speed. Damage runs OnHurt → AddHP → OnDead, and the
 * attacker is reported to this actor's auto-fight and to those of its group.
 */
using System;
using System.Collections;
using UnityEngine;
using HeaderProto;

public class sdGameActor : sdActorInterface
{
    public Hashtable Property = new Hashtable();
    public Vector3 _moveVector;
    public sdTSM logicTSM = new sdTSM();
    public sdSkillTree skillTree = new sdSkillTree();
    public AutoFight autoFight;
    public Action<int> NotifySkillEnter;
    public TargetEffect TargetEffectTarget;
    public bool injected = true;
    public int petSkillLevel;
    protected sdBaseState idleState, walkState, deadState;
    /// <summary>
    /// It starts far in the past so that a new actor does not count as fighting.
    /// </summary>
    protected float lastFightTime = -100f;
    Animation anim;
    Chronos.Timeline timeline;

    public Vector3 TargetFaceDirection
    {
        get { return transform.forward; }
        // Near-zero directions are ignored, since LookRotation needs a nonzero vector.
        set { if (value.sqrMagnitude > 0.0001f) transform.rotation = Quaternion.LookRotation(value); }
    }

    public Animation AnimController
    {
        // The component is found once and cached; null means the hierarchy has no Animation, which
        // callers check.
        get { if (anim == null) anim = GetComponentInChildren<Animation>(); return anim; }
    }

    public int HP { get { return GetProp("HP"); } }
    public int MaxHP { get { return GetProp("MaxHP"); } }
    public bool IsFight { get { return Time.time - lastFightTime < 3f; } }
    /// <summary>
    /// An actor whose table has no HP entry is never dead.
    /// </summary>
    public override bool IsDead() { return Property.ContainsKey("HP") && HP <= 0; }

    public int GetProp(string key)
    {
        object v = Property[key];
        // Missing keys read as 0, and stored values of any convertible type become ints.
        return v == null ? 0 : Convert.ToInt32(v);
    }

    public void InitPassiveStates()
    {
        Hashtable table = sdConfDataMgr.Instance().GetTable("PassiveState");
        // Each id builds its state only if its PassiveState row exists; a missing row leaves that
        // state null.
        foreach (int id in new int[] { SkillIDConstant.PASSIVE_DEATH, SkillIDConstant.PASSIVE_IDLE, SkillIDConstant.PASSIVE_WALK })
        {
            Hashtable row = table[id] as Hashtable;
            if (row == null) continue;
            Hashtable data = new Hashtable();
            data["skillId"] = id;
            data["name"] = row["name"];
            foreach (string k in new string[] { "setupAction", "fightAction", "enterAction", "insertAction" })
                if (!string.IsNullOrEmpty(row[k] as string)) data[k] = (row[k] as string).Split(';');
            if (!string.IsNullOrEmpty(row["fixedEffect"] as string)) data["fixedEffect"] = row["fixedEffect"];
            bool pet = actorType == ActorType.AT_Pet;
            // Pets get their own idle and walk variants, while the dead state is the same class
            // for all.
            if (id == SkillIDConstant.PASSIVE_DEATH) deadState = new PassiveStateDead(data);
            else if (id == SkillIDConstant.PASSIVE_IDLE) idleState = pet ? new PassiveStatePetIdle(data) : new PassiveStateIdle(data);
            else walkState = pet ? new PassiveStatePetWalk(data) : new PassiveStateWalk(data);
        }
        // Idle is queued rather than set, so the state machine enters it on its next Update.
        logicTSM.nextState = idleState;
    }

    public bool CastSkill(int id)
    {
        int reason = 0;
        return CastSkill(id, ref reason);
    }

    public bool CastSkill(int id, Vector3 dir)
    {
        TargetFaceDirection = dir;
        return CastSkill(id);
    }

    // failReason (shown as "Error_<n>"): 1 cooling down, 3 not possible now (dead, locked, busy or no such skill).
    public bool CastSkill(int id, ref int failReason)
    {
        sdSkill skill = skillTree.getSkill(id);
        sdBaseState cur = logicTSM.currentState;
        // While a non-passive state runs, only the skill whose first action state that is may be
        // cast; any other skill fails with 3.
        if (IsDead() || HasDebuffState(ECreatureActionState.CREATURE_ACTION_STATE_LIMIT_SKILL) || HasDebuffState(ECreatureActionState.CREATURE_ACTION_STATE_IDLE)
            || skill == null || skill.actionStateList.Count == 0 || (cur != null && !cur.bPassive && skill.actionStateList[0] != cur)) failReason = 3;
        else if (!skill.Ready) failReason = 1;
        else
        {
            // The cast is stamped both on the skill and for IsFight's three-second window.
            skill.lastCastTime = Time.time;
            lastFightTime = Time.time;
            logicTSM.nextState = skill.actionStateList[0];
            if (NotifySkillEnter != null) NotifySkillEnter(id);
            return true;
        }
        return false;
    }

    public void EndSkillState()
    {
        // A state that is already queued is kept; otherwise this falls back to dead or idle.
        if (logicTSM.nextState == null) logicTSM.nextState = IsDead() ? deadState : idleState;
    }

    public void ResetHighPrior()
    {
        logicTSM.nextState = null;
    }

    public void PlayAnim(string clip, bool loop)
    {
        Animation a = AnimController;
        // A missing Animation or clip makes this call do nothing.
        if (a == null || a[clip] == null) return;
        a[clip].wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
        a.Play(clip);
    }

    public Transform GetBind(string name)
    {
        if (name == "self") return transform;
        Transform t = FindDeep(transform, name);
        // Unknown bind names fall back to the actor's root, so callers always get a transform.
        return t != null ? t : transform;
    }

    static Transform FindDeep(Transform t, string name)
    {
        // The search is depth-first in child order, so a match deep in an early branch wins over a
        // shallower later sibling.
        for (int i = 0; i < t.childCount; i++)
        {
            Transform c = t.GetChild(i);
            if (c.name == name) return c;
            c = FindDeep(c, name);
            if (c != null) return c;
        }
        return null;
    }

    // The actor's side of the fight (TimeControlUtil's Player, Pet or Monster clock) holds its animated model.
    public void BindClock(TimeControlVO side)
    {
        timeline = side.AddTimeLine(AnimController != null ? AnimController.gameObject : gameObject);
    }

    public void Inject(bool bForce) { injected = true; }
    public void UnInject(bool bForce) { injected = false; }

    public void ShowPetSkillLevelEffect(bool show)
    {
        Transform t = FindDeep(transform, "SkillLevelEffect");
        if (t != null) t.gameObject.SetActive(show && petSkillLevel > 0);
    }

    public void AddHP(int v)
    {
        if (IsDead()) return;
        // HP is clamped to 0..MaxHP. HP 30, MaxHP 100 and v -50 give 0 and call OnDead once,
        // because a dead actor returns at the top.
        Property["HP"] = Mathf.Clamp(HP + v, 0, MaxHP);
        if (IsDead()) OnDead();
    }

    public virtual void OnHurt(sdActorInterface attacker, int damage, bool critical)
    {
        if (IsDead()) return;
        lastFightTime = Time.time;
        Bubble.Show(this, damage, critical);
        AddHP(-damage);
        if (autoFight != null && attacker != null) autoFight.OnHurt(attacker);
        // It iterates a copy, so the loop is unaffected if the actor list changes during the
        // notifications.
        foreach (sdActorInterface a in sdActorInterface.actors.ToArray())
        {
            sdGameActor friend = a as sdGameActor;
            // Only same-group actors with an auto-fight hear of the attack, and only when the
            // attacker is known.
            if (friend != null && friend != this && friend.groupID == groupID && friend.autoFight != null && attacker != null)
                friend.autoFight.OnFriendHurt(attacker);
        }
    }

    protected virtual void OnDead()
    {
        _moveVector = Vector3.zero;
        logicTSM.nextState = deadState;
    }

    protected virtual void Update()
    {
        // While its side's clock is paused (a skill stopping that side), the actor stands still.
        if (timeline != null && timeline.timeScale == 0f) return;
        if (autoFight != null && !IsDead()) autoFight.Update();
        logicTSM.Update(this);
        sdBaseState cur = logicTSM.currentState;
        bool locked = HasDebuffState(ECreatureActionState.CREATURE_ACTION_STATE_IDLE);
        if (cur != null && cur.bPassive && logicTSM.nextState == null && !IsDead())
        {
            // The actor walks when the move vector is non-trivial and no idle debuff holds, and
            // idles otherwise; the state is queued only when it changes.
            sdBaseState want = _moveVector.sqrMagnitude > 0.01f && !locked && walkState != null ? walkState : idleState;
            if (want != null && want != cur) logicTSM.nextState = want;
        }
        // Walking uses the actor's MoveSpeed, a skill action its own (a roll's dash), others stand.
        float speed = cur == null ? 0f : Convert.ToSingle(cur.bMoveState ? Property["MoveSpeed"] : cur.stateData == null ? null : cur.stateData["MoveSpeed"]);
        // Each frame moves speed × deltaTime along the normalized vector; speed 5 at 0.02 s moves
        // 0.1 units.
        if (!locked && !IsDead() && speed > 0f && _moveVector.sqrMagnitude > 0.01f)
        {
            Vector3 dir = _moveVector.normalized;
            transform.position += dir * speed * Time.deltaTime;
            // Only walking turns the actor toward its movement; skill moves keep their facing.
            if (cur.bMoveState) TargetFaceDirection = dir;
        }
    }
}
