// Whom a skill aims at (skill action byTargetType).
namespace HeaderProto
{
    public enum ESkillObjType
    {
        SKILL_OBJ_ENEMY = 1,
    }
}
