// How urgently a monster fights back at an attacker: a lower value wins; BP_Unknown yields to any known one.
public enum EBeatPriority
{
    BP_Middle = 1,
    BP_Unknown = 3,
}
