// Fires when the monster's HP ratio is at or below HPRate.
public class sdBehaviourEvent : System.ICloneable
{
    public float HPRate;

    public virtual object Clone()
    {
        return new sdBehaviourEvent { HPRate = HPRate };
    }

    public bool DoCheck(sdBehaviourAdvancedState state)
    {
        sdGameMonster m = state.MonsterAutoFightComponent.Monster;
        return m.MaxHP > 0 && (float)m.HP / m.MaxHP <= HPRate;
    }
}
