/*
 * Decides which hurt monsters show an HP bar, using only monsters within 60 degrees of the main
 * character's facing. A new monster is added directly only while fewer than three are listed;
 * otherwise it must be nearer than the farthest listed one, whose bar is then hidden.
 * OnMonsterHurtHandler marks and adds entries, LateUpdate clears each entry's per-frame flags and
 * shows its bar, and onDeactiveUI removes an entry. Angle and distance are worked out again at
 * most once per frame for each entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterHpShowLogic : Singleton<MonsterHpShowLogic> 
{
	[System.Serializable]
	private class showMonsterHpuiData
	{
		public sdGameMonster monster;
		public bool	 isNew;
		public bool  isCalculated;
		public float angle;
		public float distance;
		public showMonsterHpuiData(sdGameMonster m, Transform player)
		{
			monster = m;
			isNew = true;
			isCalculated = true;
			angle = Vector3.Angle(player.forward, m.transform.position - player.position);
			distance = Vector3.Distance(player.position, m.transform.position);
		}

		public void Calculate(Transform player)
		{
			isCalculated = true;
			angle = Vector3.Angle(player.forward, monster.transform.position - player.position);
			distance = Vector3.Distance(player.position, monster.transform.position);
		}
	}

	private float maxDistance;

	private int maxCount = 3;
	private float showAngle = 60;
	private static Transform _mainChar;
	/// <summary>
	/// Looked up from the level's main character on first use and cached.
	/// </summary>
	private static Transform mainChar
	{
		get 
		{
			if(_mainChar == null)
			{
				_mainChar = sdGameLevel.instance.mainChar.transform;
			} 
			return _mainChar;
		}
	}

	private List<showMonsterHpuiData> monsterList;

	#region Public Methods
	void Awake()
	{
		monsterList = new List<showMonsterHpuiData>();
		maxDistance = 0;
	}

	public void OnMonsterHurtHandler(sdGameMonster monster)
	{
		bool has = false;
		// An entry already marked this frame is left alone; otherwise it is marked again and the
		// list is refreshed without adding it a second time.
		for (int i = 0; i < monsterList.Count; i++)
		{
			if(monster == monsterList[i].monster)
			{
				has = true;
				if(monsterList[i].isNew)
				{
					return;
				}
				else
				{
					monsterList[i].isNew = true;
					break;
				}
			}
		}

		// getIndex ends on the farthest listed entry, the one a nearer newcomer would push out.
		int getIndex = 0;
		for (int i = 0; i < monsterList.Count; i++)
		{
			if(!monsterList[i].isCalculated)
			{
				monsterList[i].Calculate(mainChar);
				// A listed monster that has left the view cone loses its bar.
				if(monsterList[i].angle > showAngle)
				{
					monsterList[i].monster.DeactiveHPUI();
					i--;
					continue;
				}
			}

			if(!has)
			{
				getIndex = monsterList[i].distance > monsterList[getIndex].distance ? i : getIndex;
			}
		}

		if(!has)
		{
			showMonsterHpuiData element = new showMonsterHpuiData(monster, mainChar);
			// A newcomer outside the view cone gets no bar at all.
			if(element.angle < showAngle)
			{
				for (int i = 0; i < monsterList.Count; i++)
				{
					if(monsterList[i].monster == element.monster)
					{
						return;
					}
				}
				if(monsterList.Count < maxCount)
				{
					monsterList.Add(element);
				}
				else if(element.distance < monsterList[getIndex].distance)
				{
					monsterList[getIndex].monster.DeactiveHPUI();
					monsterList.Add(element);
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// Runs after the frame's hurt events: it removes destroyed monsters, resets the flags so the
	/// next hurt recalculates, and keeps each remaining bar active.
	/// </summary>
	public void LateUpdate()
	{
		for (int i = 0; i < monsterList.Count; i++)
		{
			if(monsterList[i].monster == null)
			{
				monsterList.RemoveAt(i);
				i--;
			}else{
				monsterList[i].isNew = false;
				monsterList[i].isCalculated = false;
				monsterList[i].monster.ActiveHPUI();
			}
		}
	}
	
	/// <summary>
	/// Removes only the first entry for this monster, if there is one.
	/// </summary>
	public void onDeactiveUI(sdGameMonster monster)
	{
		for (int i = 0; i < monsterList.Count; i++)
		{
			if(monsterList[i].monster == monster)
			{
				monsterList.RemoveAt(i);
				break;
			}
		}
	}
}
