using System.Collections;
using System.Text;
using UnityEngine;

// Skill levels of the role's weapon skills, saved in PlayerPrefs ("id:level;..."). Config: weapon templates give
// each weapon's skills in UI order; "skilllevel" (SkillID -> MaxLevel, Des with {0} = level); "rollskill" (job -> roll
// skill id).
public class sdGameSkillMgr : Singleton<sdGameSkillMgr>
{
    const string LevelsKey = "sdGameSkillMgr_Levels";
    Hashtable m_Levels;

    Hashtable Levels
    {
        get
        {
            if (m_Levels == null)
            {
                m_Levels = new Hashtable();
                foreach (string entry in PlayerPrefs.GetString(LevelsKey).Split(';'))
                {
                    string[] f = entry.Split(':');
                    if (f.Length == 2)
                        m_Levels[int.Parse(f[0])] = int.Parse(f[1]);
                }
            }
            return m_Levels;
        }
    }

    public void SetLevel(int id, int level)
    {
        Levels[id] = level;
        StringBuilder sb = new StringBuilder();
        foreach (DictionaryEntry e in Levels)
            sb.Append(e.Key).Append(':').Append(e.Value).Append(';');
        PlayerPrefs.SetString(LevelsKey, sb.ToString());
        PlayerPrefs.Save();
    }

    static Hashtable Row(int id)
    {
        return sdConfDataMgr.Instance().GetTable("skilllevel")[id] as Hashtable;
    }

    // Every skill starts at level 1.
    public int GetSkillLevel(int id)
    {
        return Levels.ContainsKey(id) ? (int)Levels[id] : 1;
    }

    int MaxLevel(int id)
    {
        return HashTableUtils.GetInt(Row(id), "MaxLevel", "1");
    }

    public bool IsMaxSkillLevel(int id) { return GetSkillLevel(id) >= MaxLevel(id); }

    public void UpgradeRoleSkill(int id, bool toMax)
    {
        SetLevel(id, toMax ? MaxLevel(id) : Mathf.Min(GetSkillLevel(id) + 1, MaxLevel(id)));
    }

    public string GetSkillDes(int id)
    {
        Hashtable row = Row(id);
        return row == null ? string.Empty : string.Format(row["Des"].ToString(), GetSkillLevel(id));
    }

    // The weapon's skills in UI order (empty for an unknown weapon).
    public int[] getSkillUIOrder_WithWeaponItemTID(int weaponTid)
    {
        return Singleton<WeaponTemplateManager>.Instance.getWeaponSkillList(weaponTid) ?? new int[0];
    }

    public int[] GetCurSkills()
    {
        return getSkillUIOrder_WithWeaponItemTID(Singleton<sdGameItemMgr>.Instance.CurWeaponTID);
    }

    // Skill id -> sdGameSkill of the current weapon.
    public Hashtable GetCurWeaponSkillList()
    {
        Hashtable list = new Hashtable();
        foreach (int id in GetCurSkills())
            list[id] = new sdGameSkill { templateID = id, level = GetSkillLevel(id) };
        return list;
    }

    public int GetActiveRoll(sdGameActor actor)
    {
        return (int)sdConfDataMgr.Instance().GetTable("rollskill")[actor.GetProp("Job")];
    }

    // The role's skill points, as the role's base properties show them.
    public void SetSkillPoint(int point)
    {
        (Singleton<sdGlobalDatabase>.Instance.globalData["MainCharBaseProp"] as Hashtable)[LocalRecordKey.SkillPoint] = point;
    }
}
