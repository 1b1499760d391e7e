// Job of the hero (role record "Job").
public enum RoleJob
{
    WARRIOR = 0,
    MAGE = 1,
    ASSASSIN = 2,
    ARCHER = 3,
    PRIEST = 4,
    BULLER = 5,
}
