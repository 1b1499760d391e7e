/// <summary>
/// Skill effect kinds: none, two shake styles, and a move.
/// </summary>
public enum UISkillEffectType
{
    SkillNone,
    SkillNormalShake,
    SkillDuangShake,
    SkillMove,
}
