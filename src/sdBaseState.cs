/*
 * Runs one action state of an actor. Enter plays the animation named by info and pauses the clocks
 * its StopType names, Update times a skill's single hit and its end, and Leave unpauses those
 * clocks and raises eSET_leave to StateEvent subscribers. mTime and mHit carry a skill's progress
 * between frames, so Enter must run each time the state starts before Update counts.
 */
using System;
using System.Collections;
using UnityEngine;

public class sdBaseState
{
    public int id;
    public string name = string.Empty;
    public string info = string.Empty;
    public bool bPassive;
    public bool bMoveState;
    public Hashtable stateData;
    public event Action<eStateEventType> StateEvent;
    protected float mTime;
    protected bool mHit;

    public sdBaseState() { }

    public virtual void Enter(sdGameActor _gameActor)
    {
        // Reset on every entry so a state reused by the same actor counts from zero and can hit
        // again.
        mTime = 0f;
        mHit = false;
        _gameActor.PlayAnim(info, bPassive);
        StopSides(true);
    }

    public virtual void Leave(sdGameActor _gameActor)
    {
        StopSides(false);
        if (StateEvent != null) StateEvent(eStateEventType.eSET_leave);
    }

    // A skill action may hold sides of the fight still while it plays (SkillStopType flags of its StopType).
    void StopSides(bool stop)
    {
        // Without stateData or a StopType entry the type is 0 and no clock is touched; a value
        // with SKILL_STOP_MONSTER set pauses the monster clock on Enter and releases it on Leave.
        int type = stateData == null || stateData["StopType"] == null ? 0 : (int)stateData["StopType"];
        TimeControlUtil clocks = TSingleton<TimeControlUtil>.GetSingleton();
        if ((type & SkillStopType.SKILL_STOP_PLAYER) != 0) clocks.Player.Pause(stop);
        if ((type & SkillStopType.SKILL_STOP_MONSTER) != 0) clocks.Monster.Pause(stop);
        if ((type & SkillStopType.SKILL_STOP_PET) != 0) clocks.Pet.Pause(stop);
    }

    // A skill action hits once at HitTime and gives way to the passive states after Duration.
    public virtual void Update(sdGameActor _gameActor)
    {
        if (bPassive || stateData == null) return;
        mTime += Time.deltaTime;
        // mHit keeps it to one attack per entry even though HitTime stays passed on every later
        // frame.
        if (!mHit && mTime >= Convert.ToSingle(stateData["HitTime"]))
        {
            mHit = true;
            if (sdGameLevel.instance != null) sdGameLevel.instance.battleSystem.DoSkillAttack(_gameActor, stateData);
        }
        if (mTime >= Convert.ToSingle(stateData["Duration"])) _gameActor.EndSkillState();
    }
}
