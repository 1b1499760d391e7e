using System.Collections;

// One row of the SkillEffect table: a check-guarded operation a skill applies on hit.
public class SkillEffect
{
    public int bySelfCheckType, dwSelfBuffID, byTgtCheckType, dwTgtBuffID, byMonsterBodyTypeFlag, dwProbability;
    public int dwOperationID, dwOperationData, dwOperationData1, dwOperationData2, dwOperationData3, byFlag;

    public static SkillEffect Get(int id)
    {
        Hashtable row = sdConfDataMgr.Instance().GetTable("SkillEffect")[id] as Hashtable;
        if (row == null) return null;
        SkillEffect e = new SkillEffect();
        foreach (System.Reflection.FieldInfo f in typeof(SkillEffect).GetFields()) f.SetValue(e, row[f.Name]);
        return e;
    }
}
