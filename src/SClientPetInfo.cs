// An owned pet as the pet screens read it.
public class SClientPetInfo
{
    public ulong m_uuDBID;
    public uint m_uiTemplateID;
    public int m_iLevel;
    public ulong m_uuExp;
    public int m_iUp;
    public int m_iAbility;
    public int m_PetZXCSkillLevel;
    public int[] skillIDs = new int[0];
    public int skillLevelMax;

    public bool IsPetSkillMax()
    {
        return m_PetZXCSkillLevel >= skillLevelMax;
    }
}
