/*
 * Holds a passive state whose setup comes from a Hashtable: the constructor reads the skill id and
 * name, picks a random setup animation name into info, and preloads an optional fixed effect when
 * effects are enabled. The first Enter only runs the base enter. After the first Leave sets
 * isLeave, every later Enter picks a fight or non-fight animation and shows the fixed effect on
 * the actor's "self" bind. Update counts down a timer that plays a random insert animation and
 * then re-arms itself.
 */
using UnityEngine;
using System.Collections;

public class PassiveState : sdBaseState {

	protected Hashtable data;
	/// <summary>
	/// Starts false and is never cleared, so the setup animation chosen in Init is used only on the
	/// first entry.
	/// </summary>
	private bool isLeave; //Leave标识,和角色没有关系，因此无论怎样都用一个 
	private EffectControl fixedEffect;
	private bool hasFixedEffect = false;
	
	public PassiveState(Hashtable data)
	{
		this.data = data;
		Init();
	}

	private void Init()
	{
		bPassive = true;
		id = (int)data["skillId"];
		name = (data["name"] as string);
		ActionInit();
		FixedEffectInit();
	}


	public override void Enter(sdGameActor _gameActor)
	{
		if (isLeave)
		{
            ActionEnter(_gameActor);
			FixedEffectEnter(_gameActor);
		}
		base.Enter (_gameActor);
	}

	public override void Leave (sdGameActor _gameActor)
	{
		base.Leave (_gameActor);
		FixedEffectLeave(_gameActor);
		isLeave = true;
	}

	public override void Update (sdGameActor _gameActor)
	{
        ActionUpdate(_gameActor);
		base.Update (_gameActor);
	}

	//*************************动作
	float insertAnimTime = -1;
	private void ActionInit()
	{
		string[] actions = data["setupAction"] as string[];
        // Integer Random.Range excludes its upper bound, so the index lies in 0..Length-1; an
        // empty array would throw here.
        info = actions[Random.Range(0, actions.Length)];
	}

	//一共走3个阶段，第一次进入是最开始的setUp动作,非第一次进入会设战斗和非战斗
	private void ActionEnter(sdGameActor _gameActor)
	{
        insertAnimTime = -1;
		if (_gameActor.IsFight)
		{
			if (data.ContainsKey("fightAction"))
			{
				string[] actions = data["fightAction"] as string[];
				info = actions[Random.Range(0, actions.Length)];
			}
		}else{
			if (data.ContainsKey("enterAction"))
			{
				string[] actions = data["enterAction"] as string[];
				string actionName = actions[Random.Range(0, actions.Length)];
				// The enter animation is only taken when the actor has that clip; otherwise info
				// keeps its previous value and the error is logged.
				if (_gameActor.AnimController != null && _gameActor.AnimController[actionName] != null)
				{
					if (data.ContainsKey("insertAction"))
					{
						// The timer is the enter clip's length scaled by 0.8 to 1.2, so a 2 s clip
						// gives 1.6 to 2.4 s before the first insert animation.
						insertAnimTime = _gameActor.AnimController[actionName].length * Random.Range(0.8f, 1.2f);
					}
					info = actionName;
				}else{
					HowinLog.Error("缺失动画", _gameActor.gameObject.name, actionName);
				}
			}
		}

	}

	private void ActionUpdate(sdGameActor _gameActor)
	{
		if (insertAnimTime > 0)
		{
			insertAnimTime -= Time.deltaTime;
			if (insertAnimTime <= 0)
			{
				string[] actions = data["insertAction"] as string[];
				info = actions[Random.Range(0, actions.Length)];
				_gameActor.PlayAnim(info, false);
				// Re-arming with the insert clip's own length keeps insert animations repeating
				// for as long as the state updates.
				insertAnimTime = _gameActor.AnimController[info].length * Random.Range(0.8f, 1.2f);
			}
		}
	}
	//*************

	//***************特效
	private void FixedEffectInit()
	{
		// Both the key and the quality setting are checked only once here, so hasFixedEffect does
		// not change for this instance.
		if (data.ContainsKey("fixedEffect") && QualityManager.ShowEffect)
		{
			hasFixedEffect = true;
			EffectPool.Instance.PreLoad(data["fixedEffect"] as string);
		}
	}

	private void FixedEffectEnter(sdGameActor _gameActor)
	{
		if (!hasFixedEffect)
		{
			return;
		}
		fixedEffect = EffectPool.Instance.Show(data["fixedEffect"] as string, _gameActor.GetBind("self"), Vector3.zero, Quaternion.identity, Vector3.one, 0, null, false);
	}

	private void FixedEffectLeave(sdGameActor _gameActor)
	{
		if (!hasFixedEffect)
		{
			return;
		}
		if (fixedEffect != null)
		{
			EffectPool.Instance.Hide(fixedEffect);
			fixedEffect = null;
		}
	}

	//************
}
