// Stands in for PlayMaker's PlayMakerFSM component: runs its Fsm while enabled (starts it on enable, stops it on disable).
using HutongGames.PlayMaker;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
    [SerializeField] Fsm fsm = new Fsm();

    public Fsm Fsm { get { fsm.Owner = this; return fsm; } }

    public void SendEvent(string eventName) { Fsm.Event(eventName); }

    void OnEnable() { Fsm.Start(); }
    void OnDisable() { Fsm.Stop(); }
    void Update() { Fsm.Update(); }
}
