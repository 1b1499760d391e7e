// Stands in for the Unity engine's player loop: one deterministic frame per Tick(dt), running the scripts'
// lifecycle messages, coroutines, Invoke/InvokeRepeating and end-of-frame destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> live = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static string pendingScene;

        class Timer { public MonoBehaviour owner; public string method; public Action action; public float at, rate; public bool unscaled; }

        public static event Action FrameUpdate;

        public static IEnumerable<GameObject> Roots
        {
            get { foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null && !g.isPrefabAsset) yield return g; }
        }
        internal static IEnumerable<Component> LiveComponents()
        {
            foreach (var c in live.ToArray()) if (!c.destroyed && c.gameObject.InScene) yield return c;
        }
        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void Register(Component c) { live.Add(c); }
        internal static void Reparented(GameObject g) { }

        /// <summary>
        /// Unlike Unity's player loop, no FixedUpdate message is sent. WaitForFixedUpdate, and any
        /// other yielded value without its own case in Waiting, resumes like yield return null, in
        /// the next frame's update pass.
        /// </summary>
        public static void Tick(float dt)
        {
            // Destroys asked for between frames (a tap's) complete as at the end of the tap's frame, before the scene it asked for.
            FlushDestroy();
            if (pendingScene != null) SceneManager.Switch();
            Time.Advance(dt);
            foreach (var c in LiveComponents())
                if (!c.started && c.enableCalled) { c.started = true; Message(c, "Start"); }
            foreach (var c in LiveComponents()) if (c.started && c.enableCalled) Message(c, "Update");
            RunTimers();
            RunCoroutines(false);
            FrameUpdate?.Invoke();
            foreach (var c in LiveComponents()) if (c.started && c.enableCalled) Message(c, "LateUpdate");
            RunCoroutines(true);
            FlushDestroy();
        }

        public static void Reset()
        {
            // Scripts may make new objects while being destroyed (OnDisable, OnDestroy): destroy those too.
            for (int i = 0; i < 10 && objects.Exists(g => !g.destroyed); i++)
                foreach (var g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) DestroyNow(g);
            objects.Clear(); live.Clear(); coroutines.Clear(); toDestroy.Clear(); timers.Clear();
            pendingScene = null;
            Time.ResetAll();
            Input.Clear();
            DG.Tweening.DOTween.Clear();
        }

        public static void Quit()
        {
            foreach (var c in LiveComponents()) Message(c, "OnApplicationQuit");
            PlayerPrefs.Save();
        }

        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            var key = (t, name, argc);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var ty = t; ty != null && m == null; ty = ty.BaseType)
                foreach (var mi in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argc && !mi.IsGenericMethodDefinition) { m = mi; break; }
            return methods[key] = m;
        }

        internal static void Message(Component c, string name)
        {
            var m = FindMethod(c.GetType(), name, 0);
            if (m == null) return;
            var r = Call(c, m, null);
            if (r is IEnumerator e && c is MonoBehaviour mb) StartCoroutine(mb, e);
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, IEnumerator routine, string method)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && (co == null && routine == null && method == null || c == co || c.routine == routine || method != null && c.methodName == method))
                    c.done = true;
        }
        internal static void StopCoroutinesOf(GameObject g)
        {
            foreach (var c in coroutines) if (c.owner.gameObject == (object)g) c.done = true;
        }

        static bool Waiting(Coroutine c, bool endOfFrame)
        {
            switch (c.waitFor)
            {
                case WaitForEndOfFrame _: return !endOfFrame;
                case WaitForSeconds _: return Time.time < c.resumeAt;
                case Coroutine other: return !other.done;
                case AsyncOperation op: return !op.isDone;
                default: return endOfFrame;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done || c.owner.destroyed) { c.done = true; continue; }
                if (Waiting(c, endOfFrame) || c.startedFrame == Time.frameCount && !(c.waitFor is WaitForEndOfFrame)) continue;
                Step(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine c)
        {
            c.startedFrame = Time.frameCount;
            while (c.stack.Count > 0)
            {
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitFor = y;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            c.done = true;
        }

        // ---- Invoke and timers ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            timers.Add(new Timer { owner = owner, method = method, at = Time.time + time, rate = rate });
        }
        internal static void Delay(float seconds, Action action)
        {
            timers.Add(new Timer { action = action, at = Time.time + seconds, rate = -1f });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return timers.Exists(t => t.owner == (object)owner && (method == null || t.method == method));
        }
        static void RunTimers()
        {
            foreach (var t in timers.ToArray())
            {
                if (!timers.Contains(t) || Time.time < t.at) continue;
                if (t.owner != null && t.owner.destroyed) { timers.Remove(t); continue; }
                if (t.rate > 0f) t.at += t.rate; else timers.Remove(t);
                if (t.action != null) t.action();
                else
                {
                    var m = FindMethod(t.owner.GetType(), t.method, 0);
                    if (m == null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                    else Call(t.owner, m, null);
                }
            }
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object o) { if (!toDestroy.Contains(o)) toDestroy.Add(o); }
        static void FlushDestroy()
        {
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in batch) if (!o.destroyed) DestroyNow(o);
            }
        }
        internal static void DestroyNow(Object o)
        {
            if (o is GameObject g)
            {
                for (int i = g.transform.childCount - 1; i >= 0; i--) DestroyNow(g.transform.GetChild(i).gameObject);
                foreach (var c in g.components.ToArray()) if (!(c is Transform)) DestroyComponent(c);
                if (g.transform.parent != null) g.transform.SetParentSilently(null);
                g.transform.destroyed = true;
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c && !(c is Transform)) { DestroyComponent(c); c.gameObject.components.Remove(c); }
            else o.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c.enableCalled) { c.enableCalled = false; Message(c, "OnDisable"); }
            if (c.awoken) Message(c, "OnDestroy");
            c.destroyed = true;
            live.Remove(c);
            timers.RemoveAll(t => t.owner == (object)c);
            foreach (var co in coroutines) if (co.owner == (object)c) co.done = true;
        }

        internal static void DropScene()
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parent == null && !g.keepOnLoad && !g.isPrefabAsset) DestroyNow(g);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// Gives the simulated unscaled time summed from Tick's dt values, not real elapsed time as
        /// in Unity.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// No smoothing is done here; Unity averages deltaTime over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        internal static float levelLoadTime;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            unscaledTime += dt;
            // Any dt passes through unclamped, while Unity caps deltaTime at
            // Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void ResetAll() { deltaTime = unscaledDeltaTime = time = unscaledTime = levelLoadTime = 0f; frameCount = 0; timeScale = 1f; }
    }
}
