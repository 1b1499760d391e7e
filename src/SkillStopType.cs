/// <summary>
/// Power-of-two values, so player, monster and pet flags can be combined bitwise.
/// </summary>
public class SkillStopType
{
    public const int SKILL_STOP_PLAYER = 1;
    public const int SKILL_STOP_MONSTER = 2;
    public const int SKILL_STOP_PET = 4;
}
