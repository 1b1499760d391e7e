//死亡状态
using UnityEngine;
using System.Collections;

public class PassiveStateDead : PassiveState 
{
	public PassiveStateDead(Hashtable data):base(data)
	{

	}

	private string resetLifeEffect = string.Empty;
	
	public override void Enter (sdGameActor _gameActor)
	{
		base.Enter (_gameActor);
		// Clears movement after the base enter so the dead actor stops moving.
		_gameActor._moveVector = Vector3.zero;
		_gameActor.ResetHighPrior();
	}
	
	public override void Leave (sdGameActor _gameActor)
	{
		base.Leave (_gameActor);
		// Stays empty until SetRestLifeEffect is called, so the revive effect only shows on leave
		// after that call.
		if (resetLifeEffect.Length > 0)
		{
			EffectPool.Instance.Show(resetLifeEffect, _gameActor.GetBind("self"), Vector3.zero, Quaternion.identity, Vector3.one, 2);
		}
	}

	public void SetRestLifeEffect()
	{
		resetLifeEffect = "Effect/MainChar/Buff/Fx_Manxuefuhuo_001";
		// Preloading at this point readies the effect before Leave shows it.
		EffectPool.Instance.PreLoad(resetLifeEffect);
	}
}
