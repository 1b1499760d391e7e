/*
 * The object starts one unit above its caster, faces the caster's way, and moves forward at
 * SummonSpeed units per second. Strikes are handed to its sdSummonAttackCB with a running index,
 * and OnHit passes the struck actors to the battle system with the summon's table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A skill's flying object: it moves ahead of its caster and strikes around itself every 0.3 s until SummonLife ends.
public class sdSkillSummon : MonoBehaviour
{
    public Hashtable info;
    public sdActorInterface castActor;
    sdSummonAttackCB mCB;
    float mTime, mNextAttack;
    int mIndex;

    public static sdSkillSummon Create(sdActorInterface caster, Hashtable info)
    {
        GameObject go = new GameObject("Summon_" + info["name"]);
        go.transform.position = caster.transform.position + Vector3.up;
        go.transform.rotation = caster.transform.rotation;
        sdSkillSummon s = go.AddComponent<sdSkillSummon>();
        s.info = info;
        s.castActor = caster;
        s.mCB = new sdSummonAttackCB { summon = s };
        return s;
    }

    void Update()
    {
        mTime += Time.deltaTime;
        transform.position += transform.forward * Convert.ToSingle(info["SummonSpeed"]) * Time.deltaTime;
        if (mTime >= mNextAttack && castActor != null && sdGameLevel.instance != null)
        {
            // mNextAttack starts at 0, so the first strike comes on the first frame. Only one
            // strike happens per frame, so a long frame delays the strikes rather than stacking
            // them. With SummonLife 1, strikes fall at 0, 0.3, 0.6 and 0.9 s.
            mNextAttack += 0.3f;
            mCB.OnAttack(castActor, mIndex++);
        }
        // Checked after the strike, so a strike can still land on the last frame.
        if (mTime >= Convert.ToSingle(info["SummonLife"])) Destroy(gameObject);
    }

    public int OnHit(List<sdActorInterface> lstMonster, HeaderProto.ESkillEffect eSkilleffect)
    {
        return sdGameLevel.instance.battleSystem.HitAll(castActor as sdGameActor, lstMonster, info);
    }
}
