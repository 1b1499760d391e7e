using System.Collections;
using System.Collections.Generic;

// The role's pets, kept in the role record: Pet (dbid -> {PId, Lv, Exp, Up, SkLv}), PetTeam ("0" -> carried dbid)
// and PetPiece (fragment item tid -> {PetPieceCt, PetPieceTid}). Config: "pet" templates (GID: fragment item),
// "petlevel" (Exp to leave a level, AttCoe), "petgather" (fragment item -> fragments making the pet).
public class sdNewPetMgr : Singleton<sdNewPetMgr>
{
    // Skill level of the pet taken into the next fight.
    public int CarryPetSkillLevel;

    static Hashtable Pets { get { return RoleRecordData.GetTable(LocalRecordKey.Pet); } }
    static Hashtable Team { get { return RoleRecordData.GetTable(LocalRecordKey.PetTeam); } }

    public Hashtable GetPetRecord(ulong dbid)
    {
        return Pets[dbid.ToString()] as Hashtable;
    }

    ulong FindDBID(int tid)
    {
        foreach (DictionaryEntry e in Pets)
            if (HashTableUtils.GetString((Hashtable)e.Value, LocalRecordKey.PetId, "") == tid.ToString())
                return ulong.Parse(e.Key.ToString());
        return 0;
    }

    public bool IsGetPetByTemplateID(int tid) { return FindDBID(tid) != 0; }

    public bool hasPet(string tid) { return IsGetPetByTemplateID(int.Parse(tid)); }

    public SClientPetInfo GetPetInfoByTemplateID(int tid) { return GetPetInfo(FindDBID(tid)); }

    public SClientPetInfo GetPetInfo(ulong dbid)
    {
        Hashtable rec = GetPetRecord(dbid);
        if (rec == null)
            return null;
        SClientPetInfo info = new SClientPetInfo();
        info.m_uuDBID = dbid;
        info.m_uiTemplateID = HashTableUtils.GetUInt(rec, LocalRecordKey.PetId, "0");
        info.m_iLevel = HashTableUtils.GetInt(rec, "Lv", "1");
        info.m_uuExp = (ulong)HashTableUtils.GetInt(rec, "Exp", "0");
        info.m_iUp = HashTableUtils.GetInt(rec, "Up", "0");
        info.m_PetZXCSkillLevel = HashTableUtils.GetInt(rec, "SkLv", "1");
        Hashtable template = sdConfDataMgr.Instance().GetPetTemplate(info.m_uiTemplateID.ToString());
        info.m_iAbility = HashTableUtils.GetInt(template, "Ability", "1");
        info.skillIDs = new int[] { HashTableUtils.GetInt(template, "SpSkill", "0") };
        info.skillLevelMax = HashTableUtils.GetInt(template, "SkillLevelMax", "5");
        return info;
    }

    // The pet template with the owned pet's Level, Up and skill level; "SpSkill" is an int.
    public Hashtable GetPetPropertyFromDBID(ulong dbid)
    {
        SClientPetInfo info = GetPetInfo(dbid);
        Hashtable props = new Hashtable(sdConfDataMgr.Instance().GetPetTemplate(info.m_uiTemplateID.ToString()));
        props["SpSkill"] = info.skillIDs[0];
        props["Level"] = info.m_iLevel;
        props["Up"] = info.m_iUp;
        props["SkillLevel"] = info.m_PetZXCSkillLevel;
        return props;
    }

    public ulong GetCarriedPetuID()
    {
        ulong dbid = HashTableUtils.GetUInt(Team, "0", "0");
        return GetPetRecord(dbid) == null ? 0 : dbid;
    }

    public bool IsCarryPet() { return GetCarriedPetuID() != 0; }

    public bool IsCarryPet(int tid)
    {
        return IsCarryPet() && FindDBID(tid) == GetCarriedPetuID();
    }

    // Template id of the carried pet, -1 without one.
    public int ActivePetId
    {
        get
        {
            SClientPetInfo info = GetPetInfo(GetCarriedPetuID());
            return info == null ? -1 : (int)info.m_uiTemplateID;
        }
    }

    // Level of the first pet got, 0 without pets.
    public int GetFirstPetLevel()
    {
        ulong first = ulong.MaxValue;
        foreach (object key in Pets.Keys)
            first = System.Math.Min(first, ulong.Parse(key.ToString()));
        SClientPetInfo info = GetPetInfo(first);
        return info == null ? 0 : info.m_iLevel;
    }

    // Pets the role may see and buy: those whose UnlockLevel (level-map index) is reached.
    public List<int> unlockPetId
    {
        get
        {
            List<int> ids = new List<int>();
            int reached = Singleton<NewLevelManger>.Instance.LevelIndex;
            foreach (DictionaryEntry e in sdConfDataMgr.Instance().GetPetTemplateTable())
                if (HashTableUtils.GetInt((Hashtable)e.Value, "UnlockLevel", "0") <= reached)
                    ids.Add(int.Parse(e.Key.ToString()));
            return ids;
        }
    }

    // Exp a pet needs to leave level; 0 at the top level.
    public ulong GetPetCurLevelNeedExp(uint tid, int ability, int level)
    {
        Hashtable row = sdConfDataMgr.Instance().GetTable("petlevel")[level] as Hashtable;
        return row == null ? 0 : (ulong)((int)row["Exp"] * System.Math.Max(1, ability));
    }

    // Attack coefficient of a pet at a level, raised 10% per breakthrough.
    public float GetPetAttCoe(uint tid, int up, int level)
    {
        Hashtable row = sdConfDataMgr.Instance().GetTable("petlevel")[level] as Hashtable;
        int ability = HashTableUtils.GetInt(sdConfDataMgr.Instance().GetPetTemplate(tid.ToString()), "Ability", "1");
        return row == null ? 0f : (float)row["AttCoe"] * ability * (1f + 0.1f * up);
    }

    // The pet's fragment item (template GID), 0 for an unknown pet.
    public static int GetGatherId(int petId)
    {
        return HashTableUtils.GetInt(sdConfDataMgr.Instance().GetPetTemplate(petId.ToString()), "GID", "0");
    }

    public static int GetFragmentCount(int itemTid)
    {
        return HashTableUtils.GetInt(RoleRecordData.GetTable(LocalRecordKey.PetPiece)[itemTid.ToString()] as Hashtable, LocalRecordKey.PetPieceCt, "0");
    }

    public int getPetGatherCurNumByPetId(int petId) { return GetFragmentCount(GetGatherId(petId)); }

    // Fragments that make the pet ("petgather": fragment item -> count), 0 when it has none.
    public int getPetGatherMaxNumByPetId(int petId)
    {
        object num = sdConfDataMgr.Instance().GetTable("petgather")[GetGatherId(petId)];
        return num == null ? 0 : (int)num;
    }

    // Red dot: a pet not owned has all its fragments.
    public bool IsPetBtnFlag()
    {
        foreach (object key in sdConfDataMgr.Instance().GetPetTemplateTable().Keys)
        {
            int id = int.Parse(key.ToString());
            int max = getPetGatherMaxNumByPetId(id);
            if (max > 0 && !IsGetPetByTemplateID(id) && getPetGatherCurNumByPetId(id) >= max)
                return true;
        }
        return false;
    }

    // Before a level: the carried pet's skill level for the fight, and its level and exp for the result screen.
    public void OnEnterLevel()
    {
        SClientPetInfo info = GetPetInfo(GetCarriedPetuID());
        CarryPetSkillLevel = info == null ? 0 : info.m_PetZXCSkillLevel;
        sdUICharacter.Instance.petOldLevel = info == null ? 0 : info.m_iLevel;
        sdUICharacter.Instance.petOldExp = info == null ? 0 : info.m_uuExp;
    }

    // The carried pet gains exp, levelling up while it has enough.
    public void AddCarriedPetExp(int exp)
    {
        SClientPetInfo info = GetPetInfo(GetCarriedPetuID());
        if (info == null)
            return;
        ulong total = info.m_uuExp + (ulong)exp;
        int level = info.m_iLevel;
        ulong need;
        while ((need = GetPetCurLevelNeedExp(info.m_uiTemplateID, info.m_iAbility, level)) > 0 && total >= need)
        {
            total -= need;
            level++;
        }
        Hashtable rec = GetPetRecord(info.m_uuDBID);
        rec["Lv"] = level;
        rec["Exp"] = (int)total;
        RoleRecordData.Save();
    }
}
