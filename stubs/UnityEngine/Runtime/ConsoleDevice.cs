// Stands in for the player's screen and touch: console actions run between frames (DESIGN.md, 'The engine stand-in').
// Beyond DESIGN's list: `tap` (a touch on no button), `drag NAME DX DY` (a swipe by DX,DY pixels on that object),
// `press NAME` (the finger goes down on that object and stays) and `release` (it lifts there, a click as in Unity).
// As Unity's raycast, a `click` is refused when an active raycast-target graphic drawn after the button covers it;
// only a full-screen graphic (anchors stretched from 0,0 to 1,1, such as a mask) is taken to cover. Drawing order:
// the sorting order of the nearest root or override-sorting Canvas, then tree order.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class ConsoleDevice
    {
        static GameObject held;

        public static int Run(TextReader input, TextWriter output, float step = 1f / 30f, bool quitAtEnd = true)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0) continue;
                output.WriteLine("> " + line);
                string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                string arg = w.Length > 1 ? w[1] : "";
                try
                {
                    switch (w[0])
                    {
                        case "quit": Engine.Quit(); output.Flush(); return 0;
                        case "screen":
                            var lines = new List<string>();
                            foreach (GameObject go in Roots()) Collect(go, 0, lines);
                            Gui(lines, null, null, null);
                            foreach (string l in lines) output.WriteLine(l);
                            break;
                        case "wait":
                            int n = (int)Math.Ceiling(float.Parse(arg, CultureInfo.InvariantCulture) / step - 1e-4);
                            for (int i = 0; i < n; i++) Engine.Tick(step);
                            break;
                        case "key":
                            if (!Enum.TryParse(arg, true, out KeyCode k)) { output.WriteLine("no key " + arg); break; }
                            Input.PressKey(k);
                            Engine.Tick(step);
                            break;
                        case "click":
                            Selectable b = (Selectable)Find<Button>(arg, x => x.IsInteractable()) ?? Find<Toggle>(arg, x => x.IsInteractable());
                            if (b == null && !Gui(null, arg, null, null)) { output.WriteLine("no button " + arg); break; }
                            Graphic cover = b == null ? null : Cover(b.gameObject);
                            if (cover != null) { output.WriteLine("tap on " + arg + " refused: " + cover.name + " covers it"); break; }
                            Input.PressMouse(0);
                            (b as IPointerClickHandler)?.OnPointerClick(new PointerEventData(null));
                            Engine.Tick(step);
                            break;
                        case "tap":
                            Input.PressMouse(0);
                            Engine.Tick(step);
                            break;
                        case "drag":
                            GameObject d = Active(arg);
                            if (d == null) { output.WriteLine("no object " + arg); break; }
                            float[] by = (w.Length > 2 ? w[2] : "0 0").Split(' ').Select(x => float.Parse(x, CultureInfo.InvariantCulture)).ToArray();
                            var pe = new PointerEventData(null) { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
                            foreach (var h in d.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(pe);
                            Engine.Tick(step);
                            pe.delta = new Vector2(by[0], by[1]);
                            pe.position += pe.delta;
                            // One OnDrag call carries the whole delta here; Unity sends OnDrag on
                            // each frame the pointer moves.
                            foreach (var h in d.GetComponents<IDragHandler>()) h.OnDrag(pe);
                            foreach (var h in d.GetComponents<IEndDragHandler>()) h.OnEndDrag(pe);
                            Engine.Tick(step);
                            break;
                        case "press":
                            held = Active(arg);
                            if (held == null) { output.WriteLine("no object " + arg); break; }
                            foreach (var h in held.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData(null) { position = new Vector2(Screen.width / 2f, Screen.height / 2f) });
                            Engine.Tick(step);
                            break;
                        case "release":
                            if (held == null) { output.WriteLine("nothing pressed"); break; }
                            foreach (var h in held.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData(null));
                            foreach (var h in held.GetComponents<IPointerClickHandler>()) h.OnPointerClick(new PointerEventData(null));
                            held = null;
                            Engine.Tick(step);
                            break;
                        case "type":
                            InputField f = Find<InputField>(arg, x => x.IsInteractable());
                            string text = w.Length > 2 ? w[2] : "";
                            if (f == null && !Gui(null, null, arg, text)) { output.WriteLine("no input field " + arg); break; }
                            if (f != null) { f.text = text; f.onEndEdit.Invoke(text); }
                            Engine.Tick(step);
                            break;
                        default: output.WriteLine("unknown action " + w[0] + " (click, tap, drag, press, release, type, key, wait, screen, quit)"); break;
                    }
                }
                catch (Exception e) { output.WriteLine("! " + e); }
                output.Flush();
                if (Application.quitting) { Application.quitting = false; return 0; }
            }
            if (quitAtEnd) Engine.Quit();
            Application.quitting = false;
            return 0;
        }

        static List<GameObject> Roots() => Engine.Roots.ToList();

        // The first active object so named (drag, press).
        static GameObject Active(string name) => Roots().SelectMany(Tree).FirstOrDefault(g => g.activeInHierarchy && Same(g.name, name));

        // One OnGUI pass of every active behaviour that has one: drawn under "<object> (OnGUI)", or the tap / typing
        // given to the GUI control so named. True when a control took it.
        static bool Gui(List<string> lines, string click, string field, string text)
        {
            foreach (GameObject go in Roots().SelectMany(Tree).Where(g => g.activeInHierarchy).ToList())
                foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>())
                {
                    var onGui = m.enabled ? m.GetType().GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) : null;
                    if (onGui == null) continue;
                    var drawn = lines == null ? null : new List<string>();
                    if (GUILayout.Pass(() => onGui.Invoke(m, null), drawn, click, field, text)) return true;
                    if (drawn != null && drawn.Count > 0)
                    {
                        lines.Add(go.name + " (OnGUI)");
                        lines.AddRange(drawn.Select(l => "  " + l));
                    }
                }
            return false;
        }

        // The topmost full-screen raycast target drawn after the object and outside it, if any.
        static Graphic Cover(GameObject target)
        {
            var all = Roots().SelectMany(Tree).ToList();
            (int, int) Order(GameObject g)
            {
                Canvas c = null;
                for (Transform t = g.transform; t != null; t = t.parent)
                {
                    Canvas k = t.GetComponent<Canvas>();
                    if (k == null || !k.enabled) continue;
                    c = k;
                    if (k.overrideSorting) break;
                }
                return (c != null ? c.sortingOrder : 0, all.IndexOf(g));
            }
            var at = Order(target);
            return all.Where(g => g.activeInHierarchy && !g.transform.IsChildOf(target.transform))
                .Select(g => g.GetComponent<Graphic>())
                .Where(gr => gr != null && gr.enabled && gr.raycastTarget && gr.rectTransform.anchorMin == Vector2.zero && gr.rectTransform.anchorMax == Vector2.one
                    && Order(gr.gameObject).CompareTo(at) > 0)
                .LastOrDefault();
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
                foreach (GameObject d in Tree(go.transform.GetChild(i).gameObject)) yield return d;
        }

        static bool Same(string name, string want) => name == want || Regex.Replace(name, @"^(\[[^\]]*\])+|\(Clone\)$", "") == want;

        static T Find<T>(string path, Func<T, bool> usable) where T : Behaviour
        {
            string[] want = path.Split('/');
            foreach (GameObject go in Roots().SelectMany(Tree))
            {
                T c = go.GetComponent<T>();
                if (c == null || !c.isActiveAndEnabled || !usable(c)) continue;
                Transform t = go.transform;
                int i = want.Length - 1;
                for (; i >= 0 && t != null && Same(t.name, want[i]); i--) t = t.parent;
                if (i < 0) return c;
            }
            return null;
        }

        static void Collect(GameObject go, int depth, List<string> lines)
        {
            if (!go.activeInHierarchy) return;
            string pad = new string(' ', depth * 2);
            int at = lines.Count;
            foreach (Component c in go.GetComponents<Component>())
            {
                string s = Describe(c);
                if (s != null) lines.Add(pad + go.name + ": " + s);
            }
            bool own = lines.Count > at;
            for (int i = 0; i < go.transform.childCount; i++) Collect(go.transform.GetChild(i).gameObject, depth + 1, lines);
            if (!own && lines.Count > at) lines.Insert(at, pad + go.name);
        }

        static string Quote(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";

        static string Describe(Component c)
        {
            if (c is Behaviour b && !b.enabled) return null;
            switch (c)
            {
                case Text t: return "Text " + Quote(t.text);
                case Image i: return (i.overrideSprite != null ? "Image " + i.overrideSprite.name : "Image") + (i.fillAmount < 1f ? " fill " + i.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "");
                case RawImage r: return r.texture != null ? "RawImage " + r.texture.name : "RawImage";
                case Button bt: return bt.IsInteractable() ? "Button" : "Button (not interactable)";
                case InputField f: return "InputField " + Quote(f.text);
                case Toggle tg: return "Toggle " + (tg.isOn ? "on" : "off");
                default: return null;
            }
        }
    }
}
