using System.Collections;

// The pet requests (Send_CS_*), answered at once by the game itself, and the pet messages a server would send.
public static class sdPetMsg
{
    static sdNewPetMgr Mgr { get { return Singleton<sdNewPetMgr>.Instance; } }

    static LTPartnerUI Panel
    {
        get
        {
            LTPartnerUI ui = RPGPanelBase<LTPartnerUI>.instance;
            return ui != null && ui.gameObject.activeInHierarchy ? ui : null;
        }
    }

    // A pet template joins the role (once); the first pet is carried.
    public static void msg_SC_PET_ADD_NTF_Offline(int petTid)
    {
        if (Mgr.IsGetPetByTemplateID(petTid))
            return;
        Hashtable pets = RoleRecordData.GetTable(LocalRecordKey.Pet);
        ulong dbid = 1;
        foreach (object key in pets.Keys)
            dbid = System.Math.Max(dbid, ulong.Parse(key.ToString()) + 1);
        Hashtable rec = new Hashtable();
        rec[LocalRecordKey.PetId] = petTid.ToString();
        rec["Lv"] = 1;
        rec["Exp"] = 0;
        rec["Up"] = 0;
        rec["SkLv"] = 1;
        pets[dbid.ToString()] = rec;
        if (!Mgr.IsCarryPet())
            RoleRecordData.GetTable(LocalRecordKey.PetTeam)["0"] = dbid.ToString();
        RoleRecordData.Save();
    }

    // count fragments (item itemId) are added.
    public static void msg_SC_GATHER_SINGLE_ENTER_NTF_Offline(int itemId, int count)
    {
        Hashtable pieces = RoleRecordData.GetTable(LocalRecordKey.PetPiece);
        Hashtable rec = new Hashtable();
        rec[LocalRecordKey.PetPieceTid] = itemId.ToString();
        rec[LocalRecordKey.PetPieceCt] = System.Math.Max(0, sdNewPetMgr.GetFragmentCount(itemId) + count).ToString();
        pieces[itemId.ToString()] = rec;
        RoleRecordData.Save();
    }

    public static void Send_CS_PET_BUY(int petTid)
    {
        msg_SC_PET_ADD_NTF_Offline(petTid);
        if (Panel != null)
            Panel.OnBuyPetCallback();
    }

    // The pet goes up one level (none at the top level); the panel is answered either way.
    public static void Send_CS_PET_GET_EXP_RPT(ulong dbid)
    {
        SClientPetInfo info = Mgr.GetPetInfo(dbid);
        if (info == null)
            return;
        if (Mgr.GetPetCurLevelNeedExp(info.m_uiTemplateID, info.m_iAbility, info.m_iLevel) > 0)
        {
            Hashtable rec = Mgr.GetPetRecord(dbid);
            rec["Lv"] = info.m_iLevel + 1;
            rec["Exp"] = 0;
            RoleRecordData.Save();
        }
        if (Panel != null)
            Panel.PetUpgradeCallBack();
    }

    // The pet's skill goes up one level.
    public static void Send_CS_PET_EVOLUTION(ulong dbid, int petTid)
    {
        SClientPetInfo info = Mgr.GetPetInfo(dbid);
        if (info == null || info.IsPetSkillMax())
            return;
        Mgr.GetPetRecord(dbid)["SkLv"] = info.m_PetZXCSkillLevel + 1;
        RoleRecordData.Save();
        if (Panel != null)
            Panel.PetSkillUpgradeCallBack(info.m_PetZXCSkillLevel + 1);
    }

    // Ten of the pet's fragments raise its breakthrough by one.
    public static void Send_CS_PET_BREAKTHROUGH(ulong dbid, int petTid)
    {
        int gid = sdNewPetMgr.GetGatherId(petTid);
        SClientPetInfo info = Mgr.GetPetInfo(dbid);
        if (info == null || sdNewPetMgr.GetFragmentCount(gid) < 10)
            return;
        msg_SC_GATHER_SINGLE_ENTER_NTF_Offline(gid, -10);
        Mgr.GetPetRecord(dbid)["Up"] = info.m_iUp + 1;
        RoleRecordData.Save();
        if (Panel != null)
            Panel.RefreshPetInfo(0);
    }

    public static void Send_CS_SET_BATTLE_PET_REQ(int slot, ulong dbid)
    {
        RoleRecordData.GetTable(LocalRecordKey.PetTeam)[slot.ToString()] = dbid.ToString();
        RoleRecordData.Save();
    }

    // A full set of fragments (item gatherId) becomes its pet.
    public static void Send_CS_GATHER_ITEM_MERGE_REQ(int gatherId)
    {
        foreach (object key in sdConfDataMgr.Instance().GetPetTemplateTable().Keys)
        {
            int petId = int.Parse(key.ToString());
            int num = Mgr.getPetGatherMaxNumByPetId(petId);
            if (sdNewPetMgr.GetGatherId(petId) != gatherId || num == 0 || Mgr.IsGetPetByTemplateID(petId) || sdNewPetMgr.GetFragmentCount(gatherId) < num)
                continue;
            msg_SC_GATHER_SINGLE_ENTER_NTF_Offline(gatherId, -num);
            Send_CS_PET_BUY(petId);
            return;
        }
    }
}
