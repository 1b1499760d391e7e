/*
 * Measures how far a monster is from its nearest enemy or its nearest living same-group actor.
 * Both return float.MaxValue when no such actor exists.
 */
using UnityEngine;

public class sdBehaviourStateBlock
{
    public float UpdateDistanceOfNearestEnemy(sdBehaviourAdvancedState state)
    {
        AutoFight af = state.MonsterAutoFightComponent;
        sdActorInterface enemy = af.FindNearestEnemy(float.MaxValue, true);
        // The enemy search uses an unlimited range, and the distance is a full 3D distance.
        return enemy == null ? float.MaxValue : Vector3.Distance(enemy.transform.position, af.GetPosition());
    }

    public float UpdateDistanceOfNearestFriend(sdBehaviourAdvancedState state)
    {
        AutoFight af = state.MonsterAutoFightComponent;
        float best = float.MaxValue;
        // Excludes the monster itself and dead actors, so a lone monster gets float.MaxValue.
        foreach (sdActorInterface a in sdActorInterface.actors)
            if (a != af.Actor && !a.IsDead() && a.GetGroupID() == af.Actor.GetGroupID())
                best = Mathf.Min(best, Vector3.Distance(a.transform.position, af.GetPosition()));
        return best;
    }
}
