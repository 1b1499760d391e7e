// Stands in for the engine's immediate-mode debug drawing: GUILayout (OnGUI, run by the console device) and Gizmos
// (nothing drawn; OnDrawGizmos is never called here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
        public readonly string kind;
        public readonly float value;
        internal GUILayoutOption(string kind, float value) { this.kind = kind; this.value = value; }
    }

    // Immediate-mode GUI: the console device runs each OnGUI as one pass (Pass). What it draws goes to the screen
    // lines, a horizontal group as one line; the Button or Toggle labelled `click` answers the tap, and the
    // TextField drawn after the Label `field` takes `typed`. Outside a pass nothing is drawn or hit.
    public static class GUILayout
    {
        static List<string> lines;
        static string row, click, field, typed, lastLabel;
        static bool hit;

        internal static bool Pass(Action onGui, List<string> output, string clickText, string fieldLabel, string text)
        {
            lines = output; click = clickText; field = fieldLabel; typed = text; row = lastLabel = null; hit = false;
            try { onGui(); }
            catch (Exception e) { Debug.LogException(e is System.Reflection.TargetInvocationException ? e.InnerException : e); }
            if (row != null) lines?.Add(row);
            lines = null; row = null;
            return hit;
        }

        static void Draw(string s)
        {
            if (lines == null) return;
            if (row == null) lines.Add(s);
            else row += (row.Length > 0 ? "  " : "") + s;
        }

        static bool Hit(string text)
        {
            if (hit || click == null || text != click) return false;
            return hit = true;
        }

        static string Q(string s) => "\"" + (s ?? "").Replace("\n", "\\n") + "\"";

        public static GUILayoutOption Width(float w) => new GUILayoutOption("Width", w);
        public static GUILayoutOption MinWidth(float w) => new GUILayoutOption("MinWidth", w);
        public static void Label(string text, params GUILayoutOption[] options) { lastLabel = text; Draw(Q(text)); }
        public static void Box(string text, params GUILayoutOption[] options) { Draw("[" + Q(text) + "]"); }
        public static bool Button(string text, params GUILayoutOption[] options) { Draw("Button " + Q(text)); return Hit(text); }

        public static string TextField(string text, params GUILayoutOption[] options)
        {
            if (!hit && field != null && lastLabel == field) { hit = true; text = typed; }
            Draw("TextField " + Q(text));
            return text;
        }

        public static bool Toggle(bool value, string text, params GUILayoutOption[] options)
        {
            if (Hit(text)) value = !value;
            Draw("Toggle " + Q(text) + (value ? " on" : " off"));
            return value;
        }

        public static void BeginHorizontal(params GUILayoutOption[] options) { if (lines != null && row == null) row = ""; }
        public static void EndHorizontal() { if (row != null && row.Length > 0) lines?.Add(row); row = null; }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) => scrollPosition;
        public static void EndScrollView() { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
