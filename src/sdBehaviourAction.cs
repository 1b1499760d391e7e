using System.Collections.Generic;

// Switches phases: leaves the states of the previous node and enters those of its own.
public class sdBehaviourAction : System.ICloneable
{
    public List<sdBehaviourState> enterStates = new List<sdBehaviourState>();
    public List<sdBehaviourState> leaveStates = new List<sdBehaviourState>();

    public virtual object Clone()
    {
        sdBehaviourAction a = new sdBehaviourAction();
        a.enterStates.AddRange(enterStates);
        a.leaveStates.AddRange(leaveStates);
        return a;
    }

    public void Do()
    {
        foreach (sdBehaviourState s in leaveStates) s.DoLeaveState();
        foreach (sdBehaviourState s in enterStates) s.DoEnterState();
    }
}
