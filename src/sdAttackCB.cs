/*
 * Base callback with empty virtual attack and hit handlers; OnHit returns zero unless a subclass
 * overrides it.
 */
using UnityEngine;
using System.Collections.Generic;

public class sdAttackCB
{
	public virtual void OnAttack( sdActorInterface _gameActor, int index )
	{
	}

    public virtual int OnHit(sdActorInterface _gameActor, System.Collections.Generic.List<sdActorInterface> lstMonster, int iHitPointIndex, object userdata, HeaderProto.ESkillEffect skilleffect)
	{
        return 0;
	}

}
