/*
 * An actor's automatic fighting. The constructor builds the AutoState through an overridable
 * factory, and SetActor binds the actor and switches that state on. Each Update hands control to
 * the state unless the fighter is disabled, unbound, dead or under the IDLE lock. Hurt notices go
 * to the same state, and target lookups read the shared list of all actors.
 */
using UnityEngine;

public class AutoFight
{
    protected sdGameActor mActor;
    protected AutoState kAutoState;
    bool enable = true;
    // Turned off (e.g. by a behaviour-tree phase), the actor stops where it is.
    public bool Enable
    {
        get { return enable; }
        set { enable = value; if (!value && mActor != null) mActor._moveVector = Vector3.zero; }
    }

    public AutoFight()
    {
        kAutoState = CreateAutoState();
    }

    public sdGameActor Actor { get { return mActor; } }

    /// <summary>
    /// Runs from the constructor, before any actor is bound.
    /// </summary>
    protected virtual AutoState CreateAutoState()
    {
        return new AutoState();
    }

    public void SetActor(sdGameActor actor)
    {
        mActor = actor;
        kAutoState.Active(true, this);
    }

    public Vector3 GetPosition()
    {
        return mActor.transform.position;
    }

    public static bool IsEnemy(sdActorInterface a, sdActorInterface b)
    {
        return a.GetGroupID() != b.GetGroupID() && !a.IsDead() && !b.IsDead();
    }

    /// <summary>
    /// Keeps the closest enemy strictly inside radius; a tie keeps the one found first, and finding
    /// none gives null.
    /// </summary>
    public sdActorInterface FindNearestEnemy(float radius, bool activeOnly)
    {
        sdActorInterface best = null;
        float bestDis = radius;
        foreach (sdActorInterface a in sdActorInterface.actors)
        {
            if (a == mActor || !IsEnemy(a, mActor) || (activeOnly && !a.gameObject.activeInHierarchy)) continue;
            float d = Vector3.Distance(a.transform.position, mActor.transform.position);
            if (d < bestDis)
            {
                bestDis = d;
                best = a;
            }
        }
        return best;
    }

    public virtual void OnChangeTarget(sdActorInterface prev, sdActorInterface cur)
    {
        // Points the actor's target marker, if it has one, at the new target.
        if (mActor.TargetEffectTarget != null) mActor.TargetEffectTarget.target = cur;
    }

    public sdActorInterface GetAttackTarget()
    {
        return kAutoState.GetAttackTarget();
    }

    public virtual void Update()
    {
        if (!Enable || mActor == null || mActor.IsDead() || mActor.HasDebuffState(HeaderProto.ECreatureActionState.CREATURE_ACTION_STATE_IDLE)) return;
        kAutoState.Update(this);
    }

    public void OnHurt(sdActorInterface attacker)
    {
        kAutoState.OnHurt(attacker, this);
    }

    public void OnFriendHurt(sdActorInterface attacker)
    {
        kAutoState.OnFriendHurt(attacker, this);
    }
}
