/*
 * Keeps skills by id. An id without a SkillAction row is skipped, and adding an id again replaces
 * that skill and resets its cooldown.
 */
using System.Collections.Generic;

public class sdSkillTree
{
    Dictionary<int, sdSkill> skills = new Dictionary<int, sdSkill>();

    public sdSkill getSkill(int id)
    {
        sdSkill s;
        return skills.TryGetValue(id, out s) ? s : null;
    }

    public IEnumerable<sdSkill> Skills { get { return skills.Values; } }

    public void AddSkill(int id)
    {
        sdSkill s = sdSkill.Create(id);
        if (s != null) skills[id] = s;
    }
}
