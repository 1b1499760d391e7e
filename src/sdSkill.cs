/*
 * Builds a skill with its cooldown and one action state from its SkillAction row, and tells when
 * it can be cast again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class sdSkill
{
    public int id;
    public float cd;
    /// <summary>
    /// Far in the past, so Ready holds from the start for any cd up to 1000 + Time.time.
    /// </summary>
    public float lastCastTime = -1000f;
    public List<sdBaseState> actionStateList = new List<sdBaseState>();

    public bool Ready { get { return Time.time - lastCastTime >= cd; } }

    // Reads the skill's action from the SkillAction table; null if the skill has none.
    public static sdSkill Create(int id)
    {
        Hashtable row = sdConfDataMgr.Instance().GetTable("SkillAction")[id] as Hashtable;
        if (row == null) return null;
        sdSkill skill = new sdSkill();
        skill.id = id;
        skill.cd = Convert.ToSingle(row["CD"]);
        sdBaseState state = new sdBaseState();
        state.id = id;
        state.name = row["name"] as string;
        state.info = row["info"] as string;
        // The state keeps the whole row, so it can read columns beyond name and info.
        state.stateData = row;
        skill.actionStateList.Add(state);
        return skill;
    }
}
