// Stands in for UnityEngine.Input, KeyCode, Touch and TouchPhase: presses come from the console device, one frame each.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> pressed = new Dictionary<KeyCode, int>();

        public static void PressKey(KeyCode key) { pressed[key] = Time.frameCount + 1; }
        internal static void Clear() { pressed.Clear(); }
        public static void PressMouse(int button) { PressKey(KeyCode.Mouse0 + button); }

        static KeyCode Parse(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        public static bool GetKeyDown(KeyCode key) => pressed.TryGetValue(key, out int f) && f == Time.frameCount;
        /// <summary>
        /// Presses last one frame here, so GetKey matches GetKeyDown, whereas Unity's stays true
        /// for every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => GetKeyDown(key);
        public static bool GetKeyUp(KeyCode key) => pressed.TryGetValue(key, out int f) && f + 1 == Time.frameCount;
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKey(string name) => GetKey(Parse(name));
        public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static bool anyKeyDown { get { foreach (int f in pressed.Values) if (f == Time.frameCount) return true; return false; } }
        public static Vector3 mousePosition { get; set; }
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => new Touch();
        /// <summary>
        /// Always 0, where Unity reads the configured axis.
        /// </summary>
        public static float GetAxis(string axis) => 0f;
    }
}
