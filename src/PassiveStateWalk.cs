/*
 * End-reporting passive state that sets bMoveState in its constructor.
 */
using UnityEngine;
using System.Collections;
//走动状态

public class PassiveStateWalk : PassiveStateEndAble
{
	public PassiveStateWalk(Hashtable data)
        : base(data)
	{
		bMoveState = true;
	}
}
