/*
 * Builds a monster's phase chain from config rows and runs it every frame. Load groups the
 * monster's rows by Node in ascending order and turns each row into a behaviour state. It links
 * each node's action to the states of the node before it. Update runs each pending node's action
 * once that node's start check passes, then updates the root so active nodes tick.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// A monster's scripted phases from the MonsterBehaviour table: each node (rows of one Node number) starts
// when its HP trigger passes, leaving the states of the node before it and entering its own.
public class sdBehaviourAdvancedState
{
    MonsterAutoFight mAutoFight;
    sdBehaviourStateBlock mBlock = new sdBehaviourStateBlock();
    sdBehaviourEventRootNode mRoot = new sdBehaviourEventRootNode();
    /// <summary>
    /// Nodes whose action has not fired yet. Each entry is removed after its action runs, so an
    /// action runs at most once.
    /// </summary>
    List<KeyValuePair<sdBehaviourEventNode, sdBehaviourAction>> mPending = new List<KeyValuePair<sdBehaviourEventNode, sdBehaviourAction>>();

    public MonsterAutoFight MonsterAutoFightComponent { get { return mAutoFight; } }
    public sdBehaviourStateBlock BehaviourStateBlock { get { return mBlock; } }

    public static sdBehaviourAdvancedState Load(MonsterAutoFight autoFight, int monsterID)
    {
        // SortedDictionary enumerates node numbers in ascending order, which sets the chain: node
        // 2 leaves node 1's states even if node 2's rows appear first in the table.
        SortedDictionary<int, List<Hashtable>> nodes = new SortedDictionary<int, List<Hashtable>>();
        foreach (Hashtable row in sdConfDataMgr.Instance().GetTable("MonsterBehaviour").Values)
        {
            if ((int)row["Monster"] != monsterID) continue;
            int node = (int)row["Node"];
            if (!nodes.ContainsKey(node)) nodes[node] = new List<Hashtable>();
            nodes[node].Add(row);
        }
        // A monster without rows gets null, not an empty state machine.
        if (nodes.Count == 0) return null;
        sdBehaviourAdvancedState adv = new sdBehaviourAdvancedState();
        adv.mAutoFight = autoFight;
        adv.mRoot.Name = monsterID.ToString();
        List<sdBehaviourState> previous = new List<sdBehaviourState>();
        foreach (KeyValuePair<int, List<Hashtable>> n in nodes)
        {
            sdBehaviourEventNode node = new sdBehaviourEventNode();
            node.ID = n.Key;
            // The HP threshold comes from the node's first row only; HPRate on the node's other
            // rows is ignored.
            node.AddBehaviourTrigger(new sdBehaviourTrigger { owner = adv, HPRate = (float)n.Value[0]["HPRate"] });
            sdBehaviourAction action = new sdBehaviourAction();
            action.leaveStates.AddRange(previous);
            foreach (Hashtable row in n.Value)
            {
                sdBehaviourState s = CreateState(row);
                s.BehaviourAdvancedState = adv;
                node.AddBehaviourState(s);
                action.enterStates.Add(s);
            }
            node.AddBehaviourAction(action);
            // previous refers to this action's own enterStates list. The next node copies its
            // items into leaveStates through AddRange.
            previous = action.enterStates;
            adv.mRoot.AddChildBehaviourEventNode(node);
            adv.mPending.Add(new KeyValuePair<sdBehaviourEventNode, sdBehaviourAction>(node, action));
        }
        return adv;
    }

    static sdBehaviourState CreateState(Hashtable row)
    {
        float delay = (float)row["DelayTime"];
        // Type must spell an EBehaviourStateType member exactly, or Enum.Parse throws. Any member
        // without its own case falls to default and builds a path-walk state.
        switch ((EBehaviourStateType)Enum.Parse(typeof(EBehaviourStateType), row["Type"] as string))
        {
            case EBehaviourStateType.enBST_Skill:
                // Each skill row adds exactly one skill, with weight 1.
                sdSkillBehaviourState skill = new sdSkillBehaviourState { Count = (int)row["Count"], DelayTime = delay, IntervalTime = (float)row["IntervalTime"], DetectDistance = (bool)row["DetectDistance"] };
                skill.AddSkill((int)row["SkillID"], 1f);
                return skill;
            case EBehaviourStateType.enBST_Auto_Fight:
                return new sdAutoFightBehaviourState { DelayTime = delay, ActiveBln = (bool)row["ActiveBln"] };
            case EBehaviourStateType.enBST_Model_Active:
                return new sdModelActiveBehaviourState { DelayTime = delay, ActiveBln = (bool)row["ActiveBln"], MeshName = row["MeshName"] as string };
            case EBehaviourStateType.enBST_Path_Away:
                sdPathAwayBehaviourState away = new sdPathAwayBehaviourState();
                away.pathAwayVO.delayTime = delay;
                away.pathAwayVO.radius = (float)row["Radius"];
                away.pathAwayVO.pathAwayType = (sdPathAwayBehaviourState.PathAwayType)Enum.Parse(typeof(sdPathAwayBehaviourState.PathAwayType), row["Mode"] as string);
                return away;
            default:
                sdPathWalkBehaviourState walk = new sdPathWalkBehaviourState();
                walk.pathWalkVO.delayTime = delay;
                walk.pathWalkVO.intervalTime = (float)row["IntervalTime"];
                walk.pathWalkVO.count = (int)row["Count"];
                walk.pathWalkVO.pathWalkType = (sdPathWalkBehaviourState.PathWalkType)Enum.Parse(typeof(sdPathWalkBehaviourState.PathWalkType), row["Mode"] as string);
                return walk;
        }
    }

    public void Update()
    {
        for (int i = 0; i < mPending.Count; i++)
        {
            if (!mPending[i].Key.VirtualStart()) continue;
            mPending[i].Value.Do();
            // The i-- keeps the entry that shifts into slot i from being skipped. Several nodes
            // can fire in one frame, in load order.
            mPending.RemoveAt(i--);
        }
        // Runs every frame, even after all pending actions have fired.
        mRoot.VirtualUpdate();
    }
}
