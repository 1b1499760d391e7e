// Action locks on a creature: IDLE cannot act or move, LIMIT_SKILL cannot cast.
namespace HeaderProto
{
    public enum ECreatureActionState
    {
        CREATURE_ACTION_STATE_IDLE,
        CREATURE_ACTION_STATE_LIMIT_SKILL,
    }
}
