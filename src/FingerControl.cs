/*
 * Player input takes priority over the inherited auto-fight. Update does nothing while a roll runs
 * or a stick direction is held, runs the base auto logic only in the level's auto mode, and
 * otherwise stops the actor. Targets live in the auto state's TargetState, which stick movement
 * cancels and ResearchTarget refills.
 */
using UnityEngine;

// The hero's control: the joystick moves it, the skill buttons cast at the nearest enemy, a swipe
// rolls, and in auto mode it fights by itself.
public class FingerControl : AutoFight
{
    RollState mRoll = new RollState();
    Vector3 mManualMove;

    public FingerControl() { }

    public void SetMove(Vector3 dir)
    {
        mManualMove = dir;
        if (dir != Vector3.zero && kAutoState.GetTargetState().Active()) kAutoState.GetTargetState().Active(false, this);
        // While rolling, the roll owns the move vector, so the stick value is only remembered.
        if (!mRoll.Active()) mActor._moveVector = dir;
    }

    public void Roll(Vector3 dir)
    {
        if (mRoll.Active()) return;
        mRoll.vDir = dir;
        mRoll.Active(true, this);
    }

    public void ResearchTarget()
    {
        mManualMove = Vector3.zero;
        TargetState ts = kAutoState.GetTargetState();
        sdActorInterface last = ts.target;
        if (ts.Active()) ts.Active(false, this);
        ts.target = FindNearestEnemy(10000f, true);
        if (ts.target != null && sdGameLevel.instance != null && sdGameLevel.instance.AutoMode)
        {
            ts.LastHurtedTime = Time.time;
            // The chase starts only in auto mode; BP_Unknown lets any attacker with a known
            // priority take the target over.
            ts.BeatPriority = EBeatPriority.BP_Unknown;
            ts.Active(true, this);
        }
        OnChangeTarget(last, ts.target);
    }

    public bool CastSkill(int skillId, ref int failReason)
    {
        sdActorInterface target = GetAttackTarget();
        if (target == null) target = FindNearestEnemy(10000f, true);
        if (target != null)
        {
            Vector3 dir = target.transform.position - GetPosition();
            // Flattening keeps the facing level: a target 3 up and 4 ahead gives a facing of
            // straight ahead.
            dir.y = 0f;
            mActor.TargetFaceDirection = dir.normalized;
            OnChangeTarget(null, target);
        }
        return mActor.CastSkill(skillId, ref failReason);
    }

    public override void Update()
    {
        if (mRoll.Active() || mManualMove != Vector3.zero) return;
        if (sdGameLevel.instance != null && sdGameLevel.instance.AutoMode) base.Update();
        else mActor._moveVector = Vector3.zero;
    }
}
