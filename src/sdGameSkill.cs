/// <summary>
/// A skill template id with the role's level in it.
/// </summary>
public class sdGameSkill
{
    public int templateID;
    public int level;
}
