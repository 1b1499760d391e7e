/// <summary>
/// Pairs an attacking actor with a time value; holds no logic.
/// </summary>
public class AttackRecord
{
    public sdActorInterface mAttacker;
    public float mTime;

    public AttackRecord()
    {
    }
}
