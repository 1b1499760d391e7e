// Stands in for the Unity engine's GameObject: active flags, layer, tag, components and lookup.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool selfActive = true;
        internal bool keepOnLoad;
        // A loaded view (prefab) held by Resources: not in the scene; its scripts don't run until it is instantiated.
        public bool isPrefabAsset;
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag in this stub, while Unity throws when a tag is set that
        /// is not defined in its tag manager.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, Array.Exists(components, t => typeof(RectTransform).IsAssignableFrom(t)))
        {
            foreach (var t in components) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Engine.Register(this);
        }

        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (!t.gameObject.selfActive || t.gameObject.isPrefabAsset || t.gameObject.destroyed) return false;
                return true;
            }
        }
        internal bool InScene
        {
            get { for (var t = transform; t != null; t = t.parent) if (t.gameObject.isPrefabAsset) return false; return true; }
        }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            RefreshActive();
        }
        internal void SetActiveSilently(bool value) { selfActive = value; }

        // Brings every component of this tree in line with its active state: Awake, OnEnable, OnDisable as in Unity.
        internal void RefreshActive()
        {
            bool active = activeInHierarchy;
            foreach (var c in components.ToArray()) c.RefreshState(active);
            if (!active) Engine.StopCoroutinesOf(this);
            for (int i = 0; i < transform.childCount; i++) transform.GetChild(i).gameObject.RefreshActive();
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            var c = AddComponentSilently(type);
            c.RefreshState(activeInHierarchy);
            return c;
        }
        internal Component AddComponentSilently(Type type)
        {
            if (typeof(RectTransform).IsAssignableFrom(type) && !(transform is RectTransform))
            {
                var rt = new RectTransform();
                rt.gameObject = this;
                rt.CopyLocal(transform);
                rt.TakeChildren(transform);
                components[0] = rt;
                transform = rt;
                return rt;
            }
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            foreach (RequireComponent rq in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rq.m_Type0, rq.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddComponentSilently(t);
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t && !c.destroyed) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        public Component GetComponent(string type) { foreach (var c in components) if (c.GetType().Name == type && !c.destroyed) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Collect(this, includeInactive, l);
            return l.ToArray();
        }
        static void Collect<T>(GameObject go, bool inactive, List<T> l)
        {
            if (!inactive && !go.activeInHierarchy && go.InScene) return;
            foreach (var c in go.components) if (c is T t && !c.destroyed) l.Add(t);
            for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, inactive, l);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        /// <summary>
        /// The options argument is ignored and a missing receiver is silently skipped, while Unity
        /// logs an error under RequireReceiver when no component has the method.
        /// </summary>
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (var c in components.ToArray())
            {
                var m = Engine.FindMethod(c.GetType(), methodName, value == null ? 0 : 1);
                if (m != null) Engine.Call(c, m, value == null ? null : new[] { value });
            }
        }

        public static GameObject Find(string name)
        {
            foreach (var root in Engine.Roots)
            {
                if (!root.activeInHierarchy) continue;
                if (root.name == name) return root;
                var t = name.Contains("/") ? root.transform.Find(name.Substring(name.IndexOf('/') + 1)) : null;
                if (t != null && name.StartsWith(root.name + "/") && t.gameObject.activeInHierarchy) return t.gameObject;
                var found = FindDeep(root.transform, name);
                if (found != null) return found;
            }
            return null;
        }
        static GameObject FindDeep(Transform t, string name)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                var c = t.GetChild(i);
                if (!c.gameObject.activeSelf) continue;
                if (c.name == name) return c.gameObject;
                var f = FindDeep(c, name);
                if (f != null) return f;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var c in Engine.LiveComponents()) if (c is Transform && c.gameObject.tag == tag && c.gameObject.activeInHierarchy) return c.gameObject;
            return null;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
