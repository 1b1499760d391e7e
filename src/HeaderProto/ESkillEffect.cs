/*
 * Skill effect kinds; the enum declares no named values.
 */
namespace HeaderProto
{
    public enum ESkillEffect
    {
    }
}
