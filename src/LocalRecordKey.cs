// Names of the saved role tables (RoleRecordData) and of their fields.
public static class LocalRecordKey
{
    /// <summary>
    /// These strings are stored with the saved data, so changing a value stops existing saves from
    /// being found under it.
    /// </summary>
    public const string Prop = "Prop";
    public const string Equip = "Equip";
    public const string Dress = "Dress";
    public const string Pet = "Pet";
    public const string PetTeam = "PetTeam";
    public const string PetPiece = "PetPiece";
    public const string LevelInfo = "LevelInfo";
    public const string LevelQuickEnd = "LevelQuickEnd";
    public const string ItemPackage = "ItemPackage";

    /// <summary>
    /// Field names follow, with mixed casing such as tid and PId, which must be kept exactly.
    /// </summary>
    public const string TId = "tid";
    public const string PetId = "PId";
    public const string PetPieceCt = "PetPieceCt";
    public const string PetPieceTid = "PetPieceTid";
    public const string Job = "Job";
    public const string SkillPoint = "SkillPoint";
    public const string EP = "EP";
    public const string SharedEquipLv = "SharedEquipLv";
    public const string LevelID = "LevelID";
    public const string LevelUsedTimes = "LevelUsedTimes";
    public const string LevelStar = "LevelStar";
    /// <summary>
    /// A separate key from LevelStar, so both can sit in one record.
    /// </summary>
    public const string LevelStar_List = "LevelStar_List";
    public const string LevelQuickEndDate = "LevelQuickEndDate";
    public const string LevelQuickEndTimes = "LevelQuickEndTimes";
}
