// Passes once the monster's HP has fallen to HPRate of its maximum (1 = at once).
public class sdBehaviourTrigger : System.ICloneable
{
    public sdBehaviourAdvancedState owner;
    public float HPRate = 1f;

    public virtual object Clone()
    {
        return new sdBehaviourTrigger { owner = owner, HPRate = HPRate };
    }

    public bool DoCheck()
    {
        sdGameMonster m = owner.MonsterAutoFightComponent.Monster;
        return m.MaxHP <= 0 || (float)m.HP / m.MaxHP <= HPRate;
    }
}
