// Stands in for the engine's legacy Animation and AnimationState: a played clip runs for its length in scaled
// time, then stops unless it loops, and queued clips follow. Nothing moves.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animation : Behaviour, IEnumerable
    {
        public AnimationClip clip;
        public AnimationClip[] clips = new AnimationClip[0];
        public AnimationCullingType cullingType;
        List<AnimationState> states;
        readonly List<AnimationState> queue = new List<AnimationState>();

        List<AnimationState> States
        {
            get
            {
                if (states != null) return states;
                states = new List<AnimationState>();
                var all = new List<AnimationClip>(clips) { clip };
                foreach (AnimationClip c in all)
                    if (c != null && !states.Exists(s => s.name == c.name)) states.Add(new AnimationState(c, c.name));
                return states;
            }
        }

        public AnimationState this[string name] => States.Find(s => s.name == name);
        public IEnumerator GetEnumerator() => States.ToArray().GetEnumerator();
        public int GetClipCount() => States.Count;
        public bool isPlaying => States.Exists(s => s.enabled);
        public bool IsPlaying(string name) => this[name]?.enabled == true;

        public void AddClip(AnimationClip clip, string newName)
        {
            if (clip.name != newName) { clip = Instantiate(clip); clip.name = newName; }
            States.RemoveAll(s => s.name == newName);
            states.Add(new AnimationState(clip, newName));
            clips = Array.FindAll(clips, c => c.name != newName);
            Array.Resize(ref clips, clips.Length + 1);
            clips[clips.Length - 1] = clip;
        }

        public void RemoveClip(AnimationClip clip)
        {
            States.RemoveAll(s => s.clip == clip);
            queue.RemoveAll(s => s.clip == clip);
            clips = Array.FindAll(clips, c => c != clip);
        }

        public bool Play() => clip != null && Play(clip.name);
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            queue.Clear();
            foreach (AnimationState o in States)
                if (o != s && (mode == PlayMode.StopAll || o.layer == s.layer)) o.Stop();
            s.enabled = true;
            return true;
        }

        /// <summary>
        /// The fadeLength is ignored and the switch happens at once, where Unity blends the weights
        /// over that time.
        /// </summary>
        public void CrossFade(string animation, float fadeLength = 0.3f) { Play(animation); }

        /// <summary>
        /// Unity's PlayQueued returns a new cloned state for each queued play; this stub queues and
        /// returns the clip's own state.
        /// </summary>
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers)
        {
            AnimationState s = this[animation];
            if (s == null) return null;
            if (queue == QueueMode.PlayNow || !isPlaying) s.enabled = true;
            else this.queue.Add(s);
            return s;
        }

        public void Stop()
        {
            queue.Clear();
            foreach (AnimationState s in States) s.Stop();
        }

        void Update()
        {
            foreach (AnimationState s in States.ToArray()) if (s.enabled) s.Advance(Time.deltaTime);
            if (queue.Count > 0 && !isPlaying) { queue[0].enabled = true; queue.RemoveAt(0); }
        }
    }

    public class AnimationState
    {
        internal AnimationState(AnimationClip clip, string name) { this.clip = clip; this.name = name; wrapMode = clip.wrapMode; }
        public AnimationClip clip { get; }
        public string name { get; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float length => clip.length;
        public int layer { get; set; }
        public WrapMode wrapMode { get; set; }

        internal void Stop() { enabled = false; time = 0f; }
        internal void Advance(float dt)
        {
            time += dt;
            if (time >= length && wrapMode != WrapMode.Loop && wrapMode != WrapMode.PingPong && wrapMode != WrapMode.ClampForever) Stop();
        }
    }
}
