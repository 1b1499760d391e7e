// Stands in for Chronos (time control): a Timekeeper holding global clocks by key, clocks chained to a parent
// (a paused clock, or one under a paused parent, runs at 0), and Timeline components that follow a clock.
using System.Collections.Generic;
using UnityEngine;

namespace Chronos
{
    public enum TimelineMode { Global }

    public class GlobalClock
    {
        public string key;
        public GlobalClock parent;
        public bool paused;
        public float localTimeScale = 1f;

        public GlobalClock(string key) { this.key = key; }

        public float timeScale { get { return paused ? 0f : localTimeScale * (parent != null ? parent.timeScale : 1f); } }
    }

    // One per scene; the game reaches it through its Singleton<Timekeeper>.
    public class Timekeeper : MonoBehaviour
    {
        internal static Timekeeper current;
        readonly Dictionary<string, GlobalClock> clocks = new Dictionary<string, GlobalClock>();

        void Awake() { current = this; }

        public GlobalClock AddClock(string key) { return clocks[key] = new GlobalClock(key); }

        public GlobalClock Clock(string key)
        {
            GlobalClock c;
            return key != null && clocks.TryGetValue(key, out c) ? c : null;
        }
    }

    public class Timeline : MonoBehaviour
    {
        public TimelineMode mode;
        public string globalClockKey;

        public float time { get; private set; }

        public float timeScale
        {
            get
            {
                var c = Timekeeper.current != null ? Timekeeper.current.Clock(globalClockKey) : null;
                return c != null ? c.timeScale : 1f;
            }
        }

        public float deltaTime { get { return Time.deltaTime * timeScale; } }

        void Update() { time += deltaTime; }
    }
}
