/*
 * Base component for combat actors. Enabled actors join a shared static list that target and
 * distance searches scan. Each actor also keeps timed buffs keyed by id and a list of debuff
 * states.
 */
using System.Collections.Generic;
using UnityEngine;
using HeaderProto;

public class sdActorInterface : MonoBehaviour
{
    public static List<sdActorInterface> actors = new List<sdActorInterface>();
    public ActorType actorType;
    public int groupID;
    protected List<ECreatureActionState> debuffStates = new List<ECreatureActionState>();
    protected Dictionary<int, float> buffs = new Dictionary<int, float>();

    protected virtual void OnEnable()
    {
        // The Contains check stops an actor that is enabled again from being listed twice.
        if (!actors.Contains(this)) actors.Add(this);
    }

    protected virtual void OnDisable()
    {
        actors.Remove(this);
    }

    public ActorType GetActorType() { return actorType; }
    public int GetGroupID() { return groupID; }
    public virtual bool IsDead() { return false; }

    public void AddBuff(int buffId, float time)
    {
        // Stores the buff's end time: a duration of 5 at Time.time 10 ends at 15, and a duration
        // of zero or less lasts forever. Adding the same id again replaces the end time.
        buffs[buffId] = time > 0 ? Time.time + time : float.MaxValue;
    }

    public bool HasBuff(int buffId)
    {
        float end;
        if (!buffs.TryGetValue(buffId, out end)) return false;
        // An expired buff is removed only when it is queried here.
        if (end >= Time.time) return true;
        buffs.Remove(buffId);
        return false;
    }

    // checkType 1: the buff must be on, 2: it must be off, else no check.
    public bool CheckBuff(int checkType, int buffId)
    {
        if (checkType == 1) return HasBuff(buffId);
        if (checkType == 2) return !HasBuff(buffId);
        return true;
    }

    public void AddDebuffState(ECreatureActionState state) { debuffStates.Add(state); }
    /// <summary>
    /// List.Remove drops one occurrence, so a state added twice needs two removals before
    /// HasDebuffState returns false.
    /// </summary>
    public void RemoveDebuffState(ECreatureActionState state) { debuffStates.Remove(state); }
    public bool HasDebuffState(ECreatureActionState state) { return debuffStates.Contains(state); }
}
