// Events an action state raises; eSET_leave when it is left.
public enum eStateEventType
{
    eSET_leave,
}
