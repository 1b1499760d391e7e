/*
 * Decides whether a skill effect fires and, if it does, runs sdEffectOperation.Do with parameters
 * built from the effect. The checks run in order: caster buff, target buff, body type for monster
 * or pet targets, then a probability roll. The first check that fails returns false before
 * anything is built.
 */
using UnityEngine;

public class sdSkillEffect
{
    public static bool Add( sdActorInterface castActor, sdActorInterface target, SkillEffect effect, Transform customTrans, int skillID )
    {
        if ( !castActor.CheckBuff(effect.bySelfCheckType, effect.dwSelfBuffID) )
            return false;

        if ( target != null )
        {
            if ( !target.CheckBuff(effect.byTgtCheckType, effect.dwTgtBuffID) )
                return false;

            int bodyTypeFlag = effect.byMonsterBodyTypeFlag;

            ActorType type = target.GetActorType();
            if ( type == ActorType.AT_Monster || type == ActorType.AT_Pet )
            {
                sdGameMonster monster = (sdGameMonster)target;
                int bodyType = (int)monster.Property["BodyType"];

                // Tests bit bodyType of the flag: a flag of 5 (bits 0 and 2) allows body types 0
                // and 2 and rejects type 1.
                if ( ( bodyTypeFlag & 1<<bodyType ) == 0 )
                    return false;
            }
        }

        // Range(0, 10000) yields 0..9999, so dwProbability is in hundredths of a percent; 5000
        // passes half the time, 0 never and 10000 always.
        if ( Random.Range(0, 10000) >= effect.dwProbability )
            return false;

        sdEffectOperation.OpParameter parameter = new sdEffectOperation.OpParameter();
        {
            parameter.id            = effect.dwOperationID;

            parameter.data          = effect.dwOperationData;
            parameter.data1         = effect.dwOperationData1;
            // The skill id takes data2, so effect data 2 and 3 move to data3 and data4.
            parameter.data2         = skillID;
            parameter.data3         = effect.dwOperationData2;
            parameter.data4         = effect.dwOperationData3;

            parameter.layer         = 1;
            parameter.doType        = 0;
            parameter.attackActor   = castActor;
            parameter.targetActor   = null;
        }

        // A byFlag of 1 aims the operation at the caster and 2 at the target; any other value
        // leaves the target null.
        if ( effect.byFlag != 0 )
        {
            if ( effect.byFlag == 1 )
            {
                parameter.targetActor = castActor;
            }
            else if ( effect.byFlag == 2 )
            {
                parameter.targetActor = target;
            }
        }

        // custom position
        if ( castActor != null )
            parameter.trans = castActor.transform;

        // A custom transform takes precedence over the caster's transform.
        if ( customTrans != null )
            parameter.trans = customTrans;

        return sdEffectOperation.Do( parameter.targetActor, parameter );
    }
}
