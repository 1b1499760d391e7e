// Stands in for DOTween (DG.Tweening): tweens, tweeners and sequences, advanced each frame by DOTween.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> get;
        readonly DOSetter<T> set;
        readonly Func<T, T, float, T> op;
        internal Func<T, T, T> prep;
        T start, end, change;

        internal TweenerCore(object target, DOGetter<T> get, DOSetter<T> set, T end, float duration, Func<T, T, float, T> op)
        {
            this.target = target; this.get = get; this.set = set; this.end = end; this.duration = duration; this.op = op;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            start = get();
            if (isRelative) end = op(start, end, 1);
            if (prep != null) end = prep(start, end);
            change = op(end, start, -1);
        }

        internal override void Apply(float e, int inc, int loop) => set(op(start, change, inc + e));
        internal override void ToStart() => set(start);
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, delayLeft, fullPos;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal UnityEngine.AnimationCurve curve;
        internal bool active = true, isPlaying = true, autoKill = true, independent, isRelative, started, doneFired;
        internal Sequence parent;
        internal TweenCallback onStart, onComplete;

        internal virtual void Startup() { }
        internal abstract void Apply(float e, int inc, int loop);
        internal abstract void ToStart();

        internal virtual bool Dead => target is UnityEngine.Object o && o == null;
        internal float Span => duration <= 0 ? 0 : loops < 0 ? float.PositiveInfinity : duration * loops;
        internal float ChildSpan => delay + (loops < 0 ? duration : Span);
        internal bool IsComplete => started && fullPos >= Span;

        bool Begin()
        {
            if (!started) { started = true; Startup(); onStart?.Invoke(); }
            return active;
        }

        internal void Render(float full)
        {
            fullPos = full;
            int loop = 0;
            float f = 1;
            if (duration > 0)
            {
                loop = (int)(full / duration);
                if (loops >= 0 && loop >= loops) loop = loops - 1;
                else f = (full - loop * duration) / duration;
            }
            else loop = Math.Max(loops - 1, 0);
            if (loopType == LoopType.Yoyo && loop % 2 == 1) f = 1 - f;
            float e = curve != null ? curve.Evaluate(f) : EaseFunc.Eval(ease, f);
            Apply(e, loopType == LoopType.Incremental ? loop : 0, loop);
        }

        internal void Tick(float dt)
        {
            if (!isPlaying) return;
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft; delayLeft = 0;
            }
            if (!Begin()) return;
            float span = Span, full = Math.Min(fullPos + dt, span);
            Render(full);
            if (active && full >= span) Finish();
        }

        void Finish()
        {
            isPlaying = false;
            onComplete?.Invoke();
            if (autoKill && !isPlaying) Kill();
        }

        internal void SetChildTime(float local)
        {
            if (!active || Dead) return;
            float d = local - delay;
            float span = loops < 0 ? duration : Span;
            if (d < 0 && (!started || fullPos <= 0) || d >= span && doneFired) return;
            if (!Begin()) return;
            d = Math.Clamp(d, 0, span);
            Render(d);
            if (d < span) doneFired = false;
            else if (!doneFired) { doneFired = true; onComplete?.Invoke(); }
        }

        internal void ResetChild()
        {
            if (started) { ToStart(); fullPos = 0; doneFired = false; }
        }

        internal void Complete()
        {
            if (!active || loops < 0 || !Begin()) return;
            delayLeft = 0;
            Render(Span);
            Finish();
        }

        public void Kill(bool complete = false)
        {
            if (!active) return;
            if (complete) Complete();
            if (!active) return;
            active = false; isPlaying = false;
            if (this is Sequence s) s.KillChildren();
        }

        public void Rewind(bool includeDelay = true)
        {
            if (!active) return;
            isPlaying = false; fullPos = 0; doneFired = false;
            delayLeft = includeDelay ? delay : 0;
            if (started) ToStart();
        }

        public void Restart(bool includeDelay = true)
        {
            if (!active) return;
            Rewind(includeDelay);
            isPlaying = true;
        }
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween t, TweenCallback cb)> items = new List<(float, Tween, TweenCallback)>();
        float lastAt, prevT = -1;
        int curLoop;

        internal Sequence() { ease = Ease.Linear; DOTween.Add(this); }

        void Add(float at, Tween t, TweenCallback cb)
        {
            if (t == null && cb == null) return;
            items.Add((at, t, cb));
            if (t != null) { DOTween.Remove(t); t.parent = this; t.isPlaying = false; }
            duration = Math.Max(duration, at + (t != null ? t.ChildSpan : 0));
        }

        /// <summary>
        /// This takes any non-null tween, even one that is killed or already nested in another
        /// sequence, and it still adds to a sequence that has already started. DOTween ignores such
        /// tweens and locks a started sequence against further Append, Join, AppendInterval and
        /// AppendCallback calls.
        /// </summary>
        public Sequence Append(Tween t) { if (t != null) { lastAt = duration; Add(duration, t, null); } return this; }
        public Sequence Join(Tween t) { Add(lastAt, t, null); return this; }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) { Add(duration, null, callback); return this; }

        internal override bool Dead => base.Dead || items.Exists(i => i.t != null && i.t.Dead);

        internal void KillChildren()
        {
            foreach (var it in items) it.t?.Kill();
        }

        internal override void Apply(float e, int inc, int loop)
        {
            float t = e * duration;
            if (loop != curLoop)
            {
                bool oldBack = loopType == LoopType.Yoyo && curLoop % 2 == 1;
                Run(oldBack ? 0 : duration);
                if (loopType != LoopType.Yoyo) ToStart();
                curLoop = loop;
            }
            Run(t);
        }

        internal override void ToStart()
        {
            for (int i = items.Count - 1; i >= 0; i--) items[i].t?.ResetChild();
            prevT = -1; curLoop = 0;
        }

        void Run(float t)
        {
            bool back = t < prevT;
            for (int n = 0; n < items.Count; n++)
            {
                var it = items[back ? items.Count - 1 - n : n];
                if (it.t != null) it.t.SetChildTime(t - it.at);
                else if (!back && prevT < it.at && it.at <= t) it.cb();
                if (!active) return;
            }
            prevT = t;
        }
    }
}
