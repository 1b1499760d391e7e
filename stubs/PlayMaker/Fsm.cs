// Stands in for PlayMaker's state machine (Fsm, FsmState, FsmStateAction, FsmEvent): states hold actions and
// event -> state transitions, built from code. Entering a state calls OnEnter on its actions, each frame OnUpdate on
// the unfinished ones; when all have finished, FINISHED is sent. An event follows the current state's transition.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class Fsm : ICloneOnInstantiate
    {
        public string Name;
        public string StartState;
        public readonly List<FsmState> States = new List<FsmState>();
        public PlayMakerFSM Owner { get; internal set; }
        public GameObject GameObject { get { return Owner != null ? Owner.gameObject : null; } }
        public FsmState ActiveState { get; private set; }
        public string ActiveStateName { get { return ActiveState == null ? null : ActiveState.Name; } }

        // Adds a state with actions already set up; the first state added is the start state.
        public FsmState AddState(string name, params FsmStateAction[] actions)
        {
            var s = new FsmState { Name = name };
            States.Add(s);
            if (StartState == null) StartState = name;
            foreach (var a in actions) { a.Fsm = this; s.Actions.Add(a); }
            return s;
        }

        // Adds a new action with its Reset defaults (as the editor does) to a state and returns it for setting up.
        public T AddAction<T>(string state) where T : FsmStateAction, new()
        {
            var a = new T { Fsm = this };
            a.Reset();
            Find(state).Actions.Add(a);
            return a;
        }

        public void AddTransition(string from, string eventName, string to) { Find(from).Transitions[eventName] = to; }

        FsmState Find(string name) { return States.Find(s => s.Name == name); }

        public void Start(string state = null)
        {
            Stop();
            Enter(Find(state ?? StartState));
        }

        public void Stop()
        {
            var s = ActiveState;
            ActiveState = null;
            if (s != null) foreach (var a in s.Actions) a.OnExit();
        }

        public void Event(FsmEvent fsmEvent) { if (fsmEvent != null) Event(fsmEvent.Name); }

        public void Event(string eventName)
        {
            string to;
            if (ActiveState == null || eventName == null || !ActiveState.Transitions.TryGetValue(eventName, out to)) return;
            Stop();
            Enter(Find(to));
        }

        void Enter(FsmState s)
        {
            ActiveState = s;
            if (s == null) return;
            foreach (var a in s.Actions) a.Finished = false;
            foreach (var a in s.Actions)
            {
                a.OnEnter();
                if (ActiveState != s) return;
            }
            CheckFinished(s);
        }

        public void Update()
        {
            var s = ActiveState;
            if (s == null) return;
            foreach (var a in s.Actions)
            {
                if (a.Finished) continue;
                a.OnUpdate();
                if (ActiveState != s) return;
            }
            CheckFinished(s);
        }

        void CheckFinished(FsmState s)
        {
            if (ActiveState == s && s.Actions.TrueForAll(a => a.Finished)) Event(FsmEvent.Finished);
        }

        public GameObject GetOwnerDefaultTarget(FsmOwnerDefault ownerDefault)
        {
            return ownerDefault == null || (object)ownerDefault.GameObject == null ? GameObject : ownerDefault.GameObject;
        }

        // A copied PlayMakerFSM gets its own graph: same states and transitions, copies of the actions.
        public object CloneForInstantiate(Func<object, object> remap)
        {
            var c = new Fsm { Name = Name, StartState = StartState };
            foreach (var s in States)
            {
                var n = c.AddState(s.Name, s.Actions.ConvertAll(a => a.Copy()).ToArray());
                foreach (var t in s.Transitions) n.Transitions[t.Key] = t.Value;
            }
            return c;
        }
    }

    public class FsmState
    {
        public string Name;
        public readonly List<FsmStateAction> Actions = new List<FsmStateAction>();
        public readonly Dictionary<string, string> Transitions = new Dictionary<string, string>();
    }

    public abstract class FsmStateAction
    {
        public Fsm Fsm { get; internal set; }
        public bool Finished { get; internal set; }
        public virtual void Reset() { }
        public virtual void OnEnter() { }
        public virtual void OnUpdate() { }
        public virtual void OnExit() { }
        public void Finish() { Finished = true; }
        internal FsmStateAction Copy() { return (FsmStateAction)MemberwiseClone(); }
    }

    public class FsmEvent
    {
        static readonly Dictionary<string, FsmEvent> events = new Dictionary<string, FsmEvent>();
        public string Name { get; private set; }
        public FsmEvent(string name) { Name = name; }
        public static FsmEvent GetFsmEvent(string name)
        {
            FsmEvent e;
            if (!events.TryGetValue(name, out e)) events[name] = e = new FsmEvent(name);
            return e;
        }
        public static FsmEvent Finished { get { return GetFsmEvent("FINISHED"); } }
    }
}
