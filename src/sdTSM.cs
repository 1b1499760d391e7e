/// <summary>
/// A requested nextState applies on the next Update: it is cleared first, so Leave or Enter may
/// queue another state, and the new state is then updated in the same call.
/// </summary>
public class sdTSM
{
    public sdBaseState currentState;
    public sdBaseState nextState;

    public void Update(sdGameActor actor)
    {
        if (nextState != null)
        {
            sdBaseState next = nextState;
            nextState = null;
            if (currentState != null) currentState.Leave(actor);
            currentState = next;
            next.Enter(actor);
        }
        if (currentState != null) currentState.Update(actor);
    }
}
