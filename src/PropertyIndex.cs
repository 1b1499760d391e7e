// Actor stats shown on the attribute panel; ToString() is the actor property key.
public enum PropertyIndex
{
    AtkDmgMin,
    AtkDmgMax,
    Def,
    MaxHP,
    Cri,
}
