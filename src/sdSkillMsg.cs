// The skill messages a server would send, answered by the game itself.
public static class sdSkillMsg
{
    // The role learns a skill: it is kept at level 1 unless already learned.
    public static void msg_SCID_SKILL_INFO_NTF_Offline(uint skillId)
    {
        sdGameSkillMgr mgr = Singleton<sdGameSkillMgr>.Instance;
        mgr.SetLevel((int)skillId, mgr.GetSkillLevel((int)skillId));
    }
}
