/// <summary>
/// Kind of actor: the hero, a monster or a pet.
/// </summary>
public enum ActorType
{
    AT_Player,
    AT_Monster,
    AT_Pet,
}
