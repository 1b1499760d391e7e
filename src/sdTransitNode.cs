/*
 * Base transition between two actor states: each new instance takes the next ID from a shared
 * static counter, and cond and exe return false unless a subclass overrides them.
 */
using UnityEngine;

public class sdTransitNode {

	public static int DefaultID;
	public int id = -1;
	public string info = string.Empty;
	public int priority;
	public sdBaseState fromState;
	public sdBaseState destState;

	public static int TEMP_NODE_BASE_ID = 100000;

	public sdTransitNode(string info_, int priority_)
    {
		id = DefaultID ++;
		info = info_;
		priority = priority_;
	}

	public virtual bool cond( sdGameActor _gameActor)
	{
		return false;
	}

	public virtual bool exe( sdGameActor _gameActor )
	{
		return false;
	}
}
