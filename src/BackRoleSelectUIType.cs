// Which page the hub opens on when a level returns to it.
public enum BackRoleSelectUIType
{
    NONE,
    EQUITMENT,
    PARTNER,
}
