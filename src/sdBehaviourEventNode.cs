/*
 * Holds one node of a behaviour tree, which owns triggers, actions, states, events and child
 * nodes, each filled through its Add method. VirtualStart asks whether any trigger fires.
 * VirtualUpdate ticks this node's states and then recurses into every child, so one call on a root
 * updates the whole subtree. Clone rebuilds the lists by cloning each element, and copies the ID
 * and advanced-state reference as they are. The root subclass repeats this and adds a Name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// 行为事件（主要用于BehaviourTree, 可以是行为事件的根节点, 也可以是从根节点上挎下来的事件节点）
public class sdBehaviourEventNode : System.ICloneable
{
	/// <summary>
	/// Each list keeps insertion order, which is the order used to check triggers and events and to
	/// update states.
	/// </summary>
	protected List<sdBehaviourTrigger> mBehaviourTriggerList = new List<sdBehaviourTrigger> ();
	protected List<sdBehaviourAction> mBehaviourActionList = new List<sdBehaviourAction> ();
	protected List<sdBehaviourState> mBehaviourStateList = new List<sdBehaviourState> ();
	protected List<sdBehaviourEvent> mBehaviourEventList = new List<sdBehaviourEvent> ();
	protected List<sdBehaviourEventNode> mChildBehaviourEventNodeList = new List<sdBehaviourEventNode> ();
	protected int mID;
	/// <summary>
	/// Handed to each event's DoCheck; Clone assigns the reference rather than cloning it, so
	/// copies point at the same object.
	/// </summary>
	protected sdBehaviourAdvancedState mBehaviourAdvancedState = null;

	public sdBehaviourEventNode ()
	{
	}

	public int ID {
		get { return mID; }
		set { mID = value; }
	}

	public virtual object Clone ()
	{
		// Child nodes are cloned through their own Clone, so the copy is built recursively down
		// the subtree.
		sdBehaviourEventNode aBEN = new sdBehaviourEventNode ();

		foreach (sdBehaviourTrigger rBT in mBehaviourTriggerList) {
			aBEN.AddBehaviourTrigger (rBT.Clone () as sdBehaviourTrigger);
		}

		foreach (sdBehaviourAction rBA in mBehaviourActionList) {
			aBEN.AddBehaviourAction (rBA.Clone () as sdBehaviourAction);
		}

		foreach (sdBehaviourState rBS in mBehaviourStateList) {
			aBEN.AddBehaviourState (rBS.Clone () as sdBehaviourState);
		}

		foreach (sdBehaviourEvent rBE in mBehaviourEventList) {
			aBEN.AddBehaviourEvent (rBE.Clone () as sdBehaviourEvent);
		}

		foreach (sdBehaviourEventNode rBEN in mChildBehaviourEventNodeList) {
			aBEN.AddChildBehaviourEventNode (rBEN.Clone () as sdBehaviourEventNode);
		}

		aBEN.ID = ID;
		aBEN.mBehaviourAdvancedState = mBehaviourAdvancedState;

		return aBEN;
	}

	public void AddBehaviourTrigger (sdBehaviourTrigger rBT)
	{
		mBehaviourTriggerList.Add (rBT);
	}

	public void AddBehaviourAction (sdBehaviourAction rBA)
	{
		mBehaviourActionList.Add (rBA);
	}

	public void AddBehaviourState (sdBehaviourState rBS)
	{
		mBehaviourStateList.Add (rBS);
	}

	public void AddBehaviourEvent (sdBehaviourEvent rBE)
	{
		mBehaviourEventList.Add (rBE);
	}

	public void AddChildBehaviourEventNode (sdBehaviourEventNode rBEN)
	{
		mChildBehaviourEventNodeList.Add (rBEN);
	}

	public virtual bool VirtualStart ()
	{
		// True as soon as one trigger's DoCheck returns true, and later triggers are then not
		// checked; a node with no triggers returns false.
		return DoCheckTrigger ();
	}

	protected bool DoCheckTrigger ()
	{
		foreach (sdBehaviourTrigger rBT in mBehaviourTriggerList) {
			if (rBT.DoCheck ()) {
				return true;
			}
		}

		return false;
	}

	protected bool DoFireBehaviourEvent ()
	{
		foreach (sdBehaviourEvent rBE in mBehaviourEventList) {
			if (rBE.DoCheck (mBehaviourAdvancedState)) {
				return true;
			}
		}

		return false;
	}

	public virtual void VirtualUpdate ()
	{
		// A node's own states tick before any child, giving a depth-first, parent-first walk.
		foreach (sdBehaviourState rBS in mBehaviourStateList) {
			rBS.UpdateState ();
		}

		foreach (sdBehaviourEventNode rBEN in mChildBehaviourEventNodeList) {
			rBEN.VirtualUpdate ();
		}
	}
}


// 行为事件（根节点）
public class sdBehaviourEventRootNode : sdBehaviourEventNode
{
	protected string mName;

	public sdBehaviourEventRootNode ()
	{
	}

	public string Name {
		get { return mName; }
		set { mName = value; }
	}

	public override object Clone ()
	{
		// Repeats the base body because the base builds a plain sdBehaviourEventNode; only this
		// copy keeps the root type and its Name.
		sdBehaviourEventRootNode aBERN = new sdBehaviourEventRootNode ();

		foreach (sdBehaviourTrigger rBT in mBehaviourTriggerList) {
			aBERN.AddBehaviourTrigger (rBT.Clone () as sdBehaviourTrigger);
		}

		foreach (sdBehaviourAction rBA in mBehaviourActionList) {
			aBERN.AddBehaviourAction (rBA.Clone () as sdBehaviourAction);
		}

		foreach (sdBehaviourState rBS in mBehaviourStateList) {
			aBERN.AddBehaviourState (rBS.Clone () as sdBehaviourState);
		}

		foreach (sdBehaviourEvent rBE in mBehaviourEventList) {
			aBERN.AddBehaviourEvent (rBE.Clone () as sdBehaviourEvent);
		}

		foreach (sdBehaviourEventNode rBEN in mChildBehaviourEventNodeList) {
			aBERN.AddChildBehaviourEventNode (rBEN.Clone () as sdBehaviourEventNode);
		}
		
		aBERN.ID = ID;
		aBERN.mBehaviourAdvancedState = mBehaviourAdvancedState;
		aBERN.Name = Name;
		
		return aBERN;
	}
}
