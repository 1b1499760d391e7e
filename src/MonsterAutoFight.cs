/// <summary>
/// Auto-fight for a monster: it sets ChaseDistance to 15 and EyeDistance to 8, and its per-frame
/// decisions come from a MonsterAutoState.
/// </summary>
public class MonsterAutoFight : AutoFight
{
    public float ChaseDistance { get; set; }
    public float EyeDistance { get; set; }
    public sdGameMonster Monster { get { return mActor as sdGameMonster; } }

    public MonsterAutoFight()
    {
        ChaseDistance = 15f;
        EyeDistance = 8f;
    }

    protected override AutoState CreateAutoState()
    {
        return new MonsterAutoState();
    }
}
