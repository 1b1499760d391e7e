/*
 * Applies one effect to a target actor, chosen by OpParameter.id, and returns false for a missing,
 * non-game or dead target. Damage only counts as done when the battle system reports more than
 * zero.
 */
using UnityEngine;

// Operations: 1 damage (data = % of attack), 2 heal (data points + data1 % of max HP), 3 buff (data = id, data1 = ms).
public class sdEffectOperation
{
    public class OpParameter
    {
        public int id, data, data1, data2, data3, data4, layer, doType;
        public sdActorInterface attackActor, targetActor;
        public Transform trans;
    }

    public static bool Do(sdActorInterface target, OpParameter p)
    {
        sdGameActor t = target as sdGameActor;
        if (t == null || t.IsDead()) return false;
        switch (p.id)
        {
            case 1:
                sdGameActor attacker = p.attackActor as sdGameActor;
                return attacker != null && sdGameLevel.instance.battleSystem.Damage(attacker, t, p.data) > 0;
            case 2:
                // With integer maths, data 50, data1 10 and MaxHP 800 heal 50 + 8000/100 = 130
                // points.
                t.AddHP(p.data + t.MaxHP * p.data1 / 100);
                return true;
            case 3:
                // Milliseconds become seconds, so data1 1500 gives a 1.5 s buff.
                t.AddBuff(p.data, p.data1 * 0.001f);
                return true;
        }
        return false;
    }
}
