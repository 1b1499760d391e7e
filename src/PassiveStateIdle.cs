/*
 * Idle passive state with no behaviour beyond its end-reporting base.
 */
using UnityEngine;
using System.Collections;
// 静止状态

public class PassiveStateIdle : PassiveStateEndAble
{
	
 

    public PassiveStateIdle(Hashtable data)
        : base(data)
	{
 
	}
}
