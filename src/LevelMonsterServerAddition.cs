/*
 * Keeps per-level HP and attack multipliers for monsters, taken from a server string and saved
 * through LPlayerUtils. checkData stores a new non-empty server string and rebuilds the
 * dictionary. getAdditionData returns (1,1) for unknown levels or when no build has happened yet.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelMonsterServerAddition
{
    public struct serverAddAtt
    {
        public float HP;
        public float ATK;
        public  serverAddAtt(float hp, float atk)
        {
            HP = hp;
            ATK = atk;
        }
        public static readonly serverAddAtt defaultValue = new serverAddAtt(1, 1);
    }
    static Dictionary<int, serverAddAtt> Datas;

    static public serverAddAtt getAdditionData(int levelID)
    {
        if (Datas != null && Datas.ContainsKey(levelID))
        {
            return Datas[levelID];
        }
        return serverAddAtt.defaultValue;
    }


    static public void checkData()
    {
        string s = Singleton<ServerDataManager>.Instance.getLevelMonsterAdditionData();
        // An empty server string keeps the saved record, so the last known multipliers survive.
        if (!string.IsNullOrEmpty(s) && s != LevelMonsterServerAdditionRecord)
        {
            LevelMonsterServerAdditionRecord = s;
            createDatas();
        }

        if (Datas == null)
        {
            createDatas();
        }

    }

    static void createDatas()
    {
        Datas = new Dictionary<int, serverAddAtt>();
        string s = LevelMonsterServerAdditionRecord;
        if (string.IsNullOrEmpty(s))
        {
            return;
        }

        // Records are comma-separated "levelID|hp|atk" entries with hp and atk as percentages, so
        // "1001|150|120" gives HP 1.5 and ATK 1.2. A repeated level ID makes Add throw.
        string[] records = s.Split(new char[] { ',' });
        for (int i = 0; i < records.Length; i++)
        {
            string[] record = records[i].Split(new char[] { '|' });
            Datas.Add(int.Parse(record[0]), new serverAddAtt(int.Parse(record[1]) * 0.01f, int.Parse(record[2]) * 0.01f));
        }
    }
    public static string LevelMonsterServerAdditionRecord
    {
        get
        {
            return LPlayerUtils.GetString("LevelMonsterServerAdditionRecord", string.Empty);
        }

        set
        {
            LPlayerUtils.Save("LevelMonsterServerAdditionRecord", value);
        }
    }
}
