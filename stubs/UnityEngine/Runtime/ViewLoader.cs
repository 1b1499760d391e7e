// Stands in for Unity's prefab assets: builds a GameObject tree from a view file (DESIGN.md, 'Views').
// One node a line, two spaces of indent a level: `Name: Comp Comp field=value Comp.field=value ...`.
// The name is all before the first ':' (so it may hold spaces and markers like [s][b]), or a "quoted" name.
// After it, tokens are split at spaces, except inside "quotes" (\" \n \\ escapes) and [lists]; a token with '=' is
// a setting. Lines that are blank or start with '#' are skipped. Settings: active=false, layer=N, tag=X, else the
// first listed component (then the Transform) with a field or settable property of that name; values: numbers,
// bools, enum names, "strings", Vector2/3/4 as 1,2,3 (in a list as (1,2,3)), Color as #RRGGBB[AA], asset names
// (placeholders), @Path/From/Root references, [a, b] lists, {field=value;...} serializable objects, an AnimationCurve
// as its keys [time:value, ...] (e.g. [0:0, 1:1]), null. Unset serialized reference fields take the nearest
// descendant (breadth-first) named like the field. The whole view gets RectTransforms if any node has a UI component.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        class Node
        {
            public string name;
            public GameObject go;
            public List<Type> types = new List<Type>();
            public List<string> settings = new List<string>();
            public List<Component> comps = new List<Component>();
            public List<Node> kids = new List<Node>();
        }

        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static bool triedGame;

        public static GameObject Build(string text, string viewName)
        {
            var stack = new List<Node>();
            Node root = null;
            bool rect = false;
            foreach (string raw in text.Split('\n'))
            {
                string body = raw.Trim();
                if (body.Length == 0 || body[0] == '#') continue;
                var n = new Node();
                string rest;
                if (body[0] == '"')
                {
                    int e = body.IndexOf('"', 1);
                    n.name = body.Substring(1, e - 1);
                    rest = body.Substring(e + 1).TrimStart().TrimStart(':');
                }
                else
                {
                    int c = body.IndexOf(':');
                    n.name = (c < 0 ? body : body.Substring(0, c)).Trim();
                    rest = c < 0 ? "" : body.Substring(c + 1);
                }
                foreach (string tok in Tokens(rest))
                {
                    if (tok.Contains('=')) { n.settings.Add(tok); continue; }
                    Type t = FindType(tok);
                    if (t == null) Debug.LogWarning("View " + viewName + ": no component type " + tok);
                    else { n.types.Add(t); rect |= IsUi(t); }
                }
                int depth = Math.Min((raw.Length - raw.TrimStart(' ').Length) / 2, stack.Count);
                if (depth == 0 && root != null) depth = 1;
                stack.RemoveRange(depth, stack.Count - depth);
                if (depth == 0) root = n; else stack[depth - 1].kids.Add(n);
                stack.Add(n);
            }
            if (root == null) return null;
            var all = new List<Node>();
            Create(root, null, rect, all);
            var named = new HashSet<(Component, string)>();
            foreach (Node n in all)
                foreach (string s in n.settings) Apply(n, s, root, named);
            foreach (Node n in all) Wire(n, named);
            // Objects are turned inactive only after every node has been created, set and wired,
            // so components are added and set on objects that are still active; a Unity prefab
            // stores each object's active flag with it instead.
            foreach (Node n in all)
                if (n.settings.Contains("active=false")) n.go.SetActive(false);
            return root.go;
        }

        static void Create(Node n, Transform parent, bool rect, List<Node> all)
        {
            n.go = rect ? new GameObject(n.name, typeof(RectTransform)) : new GameObject(n.name);
            n.go.isPrefabAsset = true;
            if (parent != null) n.go.transform.SetParent(parent, false);
            foreach (Type t in n.types)
                if (!typeof(Transform).IsAssignableFrom(t))
                {
                    Component c = n.go.GetComponent(t) ?? n.go.AddComponent(t);
                    if (c != null) n.comps.Add(c);
                }
            all.Add(n);
            foreach (Node k in n.kids) Create(k, n.go.transform, rect, all);
        }

        static bool IsUi(Type t)
        {
            if (t.Name.StartsWith("Canvas") || t.Name == "RectTransform") return true;
            for (; t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.UI" || t.Namespace == "UnityEngine.EventSystems") return true;
            return false;
        }

        static IEnumerable<string> Tokens(string s)
        {
            var sb = new StringBuilder();
            bool quoted = false;
            int depth = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (quoted && c == '\\' && i + 1 < s.Length) { sb.Append(c).Append(s[++i]); continue; }
                if (c == '"') quoted = !quoted;
                else if (!quoted && c == '[') depth++;
                else if (!quoted && c == ']') depth--;
                else if (!quoted && depth == 0 && char.IsWhiteSpace(c))
                {
                    if (sb.Length > 0) yield return sb.ToString();
                    sb.Clear();
                    continue;
                }
                sb.Append(c);
            }
            if (sb.Length > 0) yield return sb.ToString();
        }

        static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            if (!triedGame) { triedGame = true; try { Assembly.Load("Game"); } catch (Exception) { } }
            int rank = 9;
            Assembly stubs = typeof(Component).Assembly;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm != stubs && !asm.GetReferencedAssemblies().Any(a => a.Name == stubs.GetName().Name)) continue;
                Type[] all;
                try { all = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in all)
                {
                    if ((t.Name != name && t.FullName != name) || !typeof(Component).IsAssignableFrom(t)) continue;
                    int r = t.FullName == name ? 0 : string.IsNullOrEmpty(t.Namespace) ? 1 : t.Namespace.StartsWith("UnityEngine") ? 2 : 3;
                    if (r < rank) { rank = r; found = t; }
                }
            }
            if (found != null) types[name] = found;
            return found;
        }

        static void Apply(Node n, string setting, Node root, HashSet<(Component, string)> named)
        {
            int eq = setting.IndexOf('=');
            string key = setting.Substring(0, eq), value = setting.Substring(eq + 1);
            if (key == "active") return;
            if (key == "layer") { n.go.layer = int.Parse(value); return; }
            if (key == "tag") { n.go.tag = Unquote(value); return; }
            int dot = key.IndexOf('.');
            string comp = dot < 0 ? null : key.Substring(0, dot);
            if (dot >= 0) key = key.Substring(dot + 1);
            foreach (Component c in n.comps.Append(n.go.transform))
            {
                if (comp != null && c.GetType().Name != comp) continue;
                MemberInfo m = Member(c.GetType(), key);
                if (m == null) continue;
                try
                {
                    if (m is FieldInfo f) f.SetValue(c, Convert(value, f.FieldType, root));
                    else ((PropertyInfo)m).SetValue(c, Convert(value, ((PropertyInfo)m).PropertyType, root));
                }
                catch (Exception e) { Debug.LogWarning("View " + root.name + ": " + n.name + " " + setting + ": " + e.Message); }
                named.Add((c, key));
                return;
            }
            Debug.LogWarning("View " + root.name + ": " + n.name + " has no member for " + setting);
        }

        static MemberInfo Member(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Inst | BindingFlags.DeclaredOnly);
                if (f != null) return f;
                PropertyInfo p = t.GetProperty(name, Inst | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite) return p;
            }
            return null;
        }

        static object Convert(string v, Type t, Node root)
        {
            v = v.Trim();
            if (v == "null") return null;
            Type elem = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
            if (elem != null)
            {
                var items = Split(v.Trim('[', ']')).Select(s => Convert(s, elem, root)).ToList();
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(elem, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (object o in items) list.Add(o);
                return list;
            }
            if (v.StartsWith("@")) return Reference(Find(root, v.Substring(1)), t);
            if (t == typeof(string)) return Unquote(v);
            if (t.IsEnum) return Enum.Parse(t, v, true);
            if (t.IsPrimitive) return System.Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
            if (t == typeof(Color)) return HexColor(v);
            if (t == typeof(AnimationCurve))
                return new AnimationCurve(Split(v.Trim('[', ']')).Select(k => k.Split(':').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray())
                    .Select(k => new Keyframe(k[0], k[1])).ToArray());
            // Unity objects such as sprites, clips or materials are named and fetched through
            // Resources.Load, whereas a Unity prefab keeps a direct reference to the asset.
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(Unquote(v), t);
            if (v.StartsWith("{"))
            {
                object o = Activator.CreateInstance(t);
                foreach (string kv in v.Trim('{', '}').Split(';').Where(x => x.Contains('=')))
                {
                    var m = (FieldInfo)Member(t, kv.Substring(0, kv.IndexOf('=')).Trim());
                    m.SetValue(o, Convert(kv.Substring(kv.IndexOf('=') + 1), m.FieldType, root));
                }
                return o;
            }
            float[] f = v.Trim('(', ')').Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).Concat(new float[4]).ToArray();
            if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
            if (t == typeof(Vector3)) return new Vector3(f[0], f[1], f[2]);
            if (t == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
            throw new NotSupportedException("can't set a " + t.Name);
        }

        static Color HexColor(string v)
        {
            string h = v.TrimStart('#');
            if (h.Length == 6) h += "FF";
            uint x = uint.Parse(h, NumberStyles.HexNumber);
            return new Color((x >> 24) / 255f, (x >> 16 & 255) / 255f, (x >> 8 & 255) / 255f, (x & 255) / 255f);
        }

        static IEnumerable<string> Split(string s)
        {
            var sb = new StringBuilder();
            bool quoted = false;
            int group = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '"' && (i == 0 || s[i - 1] != '\\')) quoted = !quoted;
                if (!quoted) group += c == '(' ? 1 : c == ')' ? -1 : 0;
                if (c == ',' && !quoted && group == 0) { yield return sb.ToString(); sb.Clear(); }
                else sb.Append(c);
            }
            if (sb.ToString().Trim().Length > 0) yield return sb.ToString();
        }

        static string Unquote(string v)
        {
            if (v.Length < 2 || v[0] != '"' || v[v.Length - 1] != '"') return v;
            var sb = new StringBuilder();
            for (int i = 1; i < v.Length - 1; i++)
            {
                char c = v[i];
                if (c == '\\' && i + 1 < v.Length - 1) { c = v[++i]; if (c == 'n') c = '\n'; }
                sb.Append(c);
            }
            return sb.ToString();
        }

        static Node Find(Node root, string path)
        {
            Node n = root;
            foreach (string seg in path.Split('/'))
                if (seg.Length > 0 && seg != ".") n = n?.kids.FirstOrDefault(k => k.name == seg);
            if (n == null) Debug.LogWarning("View " + root.name + ": no node " + path);
            return n;
        }

        static object Reference(Node n, Type t)
        {
            if (n == null) return null;
            if (t == typeof(GameObject)) return n.go;
            if (t.IsInstanceOfType(n.go.transform)) return n.go.transform;
            return n.go.GetComponent(t);
        }

        static void Wire(Node n, HashSet<(Component, string)> named)
        {
            foreach (Component c in n.comps)
                for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Inst | BindingFlags.DeclaredOnly))
                    {
                        Type ft = f.FieldType;
                        if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsDefined(typeof(NonSerializedAttribute)) || named.Contains((c, f.Name))
                            || !(ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft)) || f.GetValue(c) as Object != null) continue;
                        var queue = new Queue<Node>(n.kids);
                        while (queue.Count > 0)
                        {
                            Node k = queue.Dequeue();
                            object r = k.name == f.Name ? Reference(k, ft) : null;
                            if (r as Object != null) { f.SetValue(c, r); break; }
                            foreach (Node kk in k.kids) queue.Enqueue(kk);
                        }
                    }
        }
    }
}
