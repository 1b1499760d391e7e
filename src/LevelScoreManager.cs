/*
 * Tracks a level's star goals. Reset reads the current level's row from the level score table and
 * adds a kill counter for each kill-type goal, Update adds up fight time while the flags are set,
 * and OnMonsterKilled counts kills only for those templates. getScoreResult reads the same row
 * again and checks each goal Type_1, Type_2 and so on against its Data_ threshold, giving 1 or 0;
 * getScoreNum adds those up. getDescriptions formats localized text for any level's goals. Reset
 * must run for the current level before kills are counted, or every kill goal reads zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelScoreManager : Singleton<LevelScoreManager> 
{
	public bool IsFight;
	public float fightTime;
	public bool IsFight_Boss;
	public float fightTime_Boss;
	
	public Dictionary<int, int> killMonsters = new Dictionary<int, int>();

	public void Reset()
	{	
		fightTime = 0;
		fightTime_Boss = 0;
		IsFight = false;
		IsFight_Boss = false;
		killMonsters.Clear();
		
		// The row is looked up by the level id as a string; if no row is found, hash is null, the
		// loop ends at once and no kills are tracked.
		Hashtable hash = sdConfDataMgr.Instance().GetLevelScoreTabel()[sdLevelInfo.GetCurLevelId().ToString()] as Hashtable;
		// Goals are numbered from 1, and the scan stops at the first missing or empty Type_ entry,
		// so goals after a gap are never read.
		for(int i = 1; hash != null && hash.ContainsKey("Type_" + i); i++)
		{
			if(string.IsNullOrEmpty(hash["Type_"+i].ToString()))
			{
				break;
			}
			
			if(int.Parse(hash["Type_"+i].ToString())==2)
			{
				// Kill goals (type 2) keep the monster template id in Ext{i}_1, and its count
				// starts at zero.
				killMonsters.Add(int.Parse(hash["Ext"+i+"_1"].ToString()), 0);
			}
		}
	}
	
	void Update()
	{
		if(IsFight)
		{
			// Time is in seconds and is added frame by frame.
			fightTime += Time.deltaTime;
			// Boss time only advances while IsFight is also true.
			if(IsFight_Boss)
			{
				fightTime_Boss += Time.deltaTime;
			}
		}
	}
	
	public void OnMonsterKilled(int templateId)
	{
		// Kills of templates that no goal names are ignored.
		if(killMonsters.ContainsKey(templateId))
		{
			killMonsters[templateId]++;
		}
	}
	
	public int getKilledMonsterCount(int templateId)
	{
		if(killMonsters.ContainsKey(templateId))
		{
			return killMonsters[templateId];
		}
		
		return 0;
	}
	
	/// <summary>
	/// Returns one entry per configured goal, in goal order; a goal type not handled below still
	/// adds 0.
	/// </summary>
	public List<int> getScoreResult()  //0表示未完成，1表示已完成
	{
		Hashtable table = sdConfDataMgr.Instance().GetLevelScoreTabel();
		List<int> result = new List<int>();
		
		for(int i=1;(table[sdLevelInfo.GetCurLevelId().ToString()] as Hashtable)!=null && (table[sdLevelInfo.GetCurLevelId().ToString()] as Hashtable).ContainsKey("Type_"+i);i++)
		{
			if(string.IsNullOrEmpty((table[sdLevelInfo.GetCurLevelId().ToString()] as Hashtable)["Type_"+i].ToString()))
			{
				Debug.LogError("关卡星级未配置");
				break;
			}
			
			int goalType = int.Parse((table[sdLevelInfo.GetCurLevelId().ToString()] as Hashtable)["Type_"+i].ToString());
			int met = 0;
			switch(goalType)
			{
			case 0:
				// A time goal passes when the elapsed seconds are at or under Data_; for example,
				// a fightTime of 42.5 against a Data_ of 60 gives 1.
				met = Singleton<LevelScoreManager>.Instance.fightTime <= float.Parse((table[sdLevelInfo.GetCurLevelId().ToString()] as Hashtable)["Data_"+i].ToString()) ? 1 : 0;
				break;
			case 1:
				met = Singleton<LevelScoreManager>.Instance.fightTime_Boss <= float.Parse((table[sdLevelInfo.GetCurLevelId().ToString()] as Hashtable)["Data_"+i].ToString()) ? 1 : 0;
				break;
			case 2:
				// A kill goal passes when the count for template Ext{i}_1 reaches Data_; for
				// example, 5 kills against 5 gives 1.
				met = Singleton<LevelScoreManager>.Instance.getKilledMonsterCount(int.Parse((table[sdLevelInfo.GetCurLevelId().ToString()] as Hashtable)["Ext"+i+"_1"].ToString())) >= float.Parse((table[sdLevelInfo.GetCurLevelId().ToString()] as Hashtable)["Data_"+i].ToString()) ? 1 : 0;
				break;
			default:
				break;
			}
			
			result.Add(met);
		}
		return result;
	}
	
	public int getScoreNum()
	{
		int num = 0;
		// The sum is the number of stars earned; for example, results [1,0,1] give 2.
		List<int> result = getScoreResult();
		if(result != null)
		{
			for(int i=0; i<result.Count; i++)
			{
				num += result[i];
			}
			return num;
		}
		return 0;
	}
	
	/// <summary>
	/// Builds one localized line per goal of the given level; the format strings get the Data_
	/// threshold and, for kill goals, the monster's Name.
	/// </summary>
	public List<string> getDescriptions(int levelID)
	{
		Hashtable table = sdConfDataMgr.Instance().GetLevelScoreTabel();
		List<string> result = new List<string>();
		
		for(int i=1;(table[levelID.ToString()] as Hashtable)!=null && (table[levelID.ToString()] as Hashtable).ContainsKey("Type_"+i);i++)
		{
			if(string.IsNullOrEmpty((table[levelID.ToString()] as Hashtable)["Type_"+i].ToString()))
			{
				Debug.LogError("关卡星级未配置");
				break;
			}
			
			int goalType = int.Parse((table[levelID.ToString()] as Hashtable)["Type_"+i].ToString());
			string desc = string.Empty;
			switch(goalType)
			{
			case 0:
				desc = string.Format(LanguageManager.GetString("LevelScoreInfo_Type0"), float.Parse((table[levelID.ToString()] as Hashtable)["Data_"+i].ToString()));
				break;
			case 1:
				desc = string.Format(LanguageManager.GetString("LevelScoreInfo_Type1"), float.Parse((table[levelID.ToString()] as Hashtable)["Data_"+i].ToString()));
				break;
			case 2:
				desc = string.Format(LanguageManager.GetString("LevelScoreInfo_Type2"), float.Parse((table[levelID.ToString()] as Hashtable)["Data_"+i].ToString()), sdConfDataMgr.Instance().GetMonsterInfo(int.Parse((table[levelID.ToString()] as Hashtable)["Ext"+i+"_1"].ToString()))["Name"]);
				break;
			default:
				break;
			}
			
			result.Add(desc);
		}
		return result;
	}
}
