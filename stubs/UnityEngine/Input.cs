// Stand-in for the Unity engine's Input: keys and mouse buttons pressed by the host (StandIn.PressKey, ClickMouse)
// for the next frame; no touches.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265,
        KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293, F13 = 294, F14 = 295, F15 = 296,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public enum IMECompositionMode
    {
        Auto = 0,
        On = 1,
        Off = 2,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        private static readonly List<KeyValuePair<KeyCode, bool>> queued = new List<KeyValuePair<KeyCode, bool>>();
        private static readonly List<KeyCode> autoRelease = new List<KeyCode>();
        private static Vector3? queuedMouse;

        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Scroll delta, touch count and touch support are fixed at zero, zero and false here, and
        /// a mouse is always reported present, whereas Unity reads these from the device.
        /// </summary>
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static int touchCount => 0;
        public static bool touchSupported => false;
        public static bool mousePresent => true;
        public static string inputString { get; private set; } = string.Empty;
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static string compositionString => string.Empty;
        public static Vector2 compositionCursorPos { get; set; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return held.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return up.Contains(KeyCode.Mouse0 + button); }
        /// <summary>
        /// Every axis reads 0 and every virtual button reads false, whatever the name. Unity reads
        /// the configured input axes and throws an ArgumentException for a name that is not set up.
        /// </summary>
        public static float GetAxis(string axisName) { return 0f; }
        public static float GetAxisRaw(string axisName) { return 0f; }
        public static bool GetButton(string buttonName) { return false; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }
        public static Touch GetTouch(int index) { throw new UnityException("Index out of bounds."); }

        internal static void QueueMouse(Vector3 position)
        {
            lock (queued)
            {
                queuedMouse = position;
            }
        }

        internal static void Queue(KeyCode key, bool press, bool tap)
        {
            lock (queued)
            {
                queued.Add(new KeyValuePair<KeyCode, bool>(key, press));
                if (tap)
                {
                    autoRelease.Add(key);
                }
            }
        }

        // At the start of a frame: last frame's taps are released, then queued presses and releases take effect.
        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            lock (queued)
            {
                foreach (KeyCode k in autoRelease.Where(k => held.Contains(k) && !queued.Any(q => q.Key == k)).ToList())
                {
                    held.Remove(k);
                    up.Add(k);
                    autoRelease.Remove(k);
                }
                foreach (KeyValuePair<KeyCode, bool> q in queued)
                {
                    if (q.Value && held.Add(q.Key))
                    {
                        down.Add(q.Key);
                    }
                    else if (!q.Value && held.Remove(q.Key))
                    {
                        up.Add(q.Key);
                    }
                }
                queued.Clear();
                mousePosition = queuedMouse ?? mousePosition;
                queuedMouse = null;
            }
            // The typed text is built from the KeyCode values of the keys that went down this
            // frame: A gives 'a', Backspace gives '\b' and Return gives '\n'. Shift is not
            // applied, so there are no capitals, and keypad keys add nothing. When several keys go
            // down together, their order follows the set's enumeration, not the order they were
            // pressed. Unity gives the characters actually typed.
            inputString = new string(down.Where(k => k >= KeyCode.Space && k < KeyCode.Delete || k == KeyCode.Backspace || k == KeyCode.Return)
                .Select(k => k == KeyCode.Return ? '\n' : (char)k).ToArray());
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            lock (queued)
            {
                queued.Clear();
                autoRelease.Clear();
                queuedMouse = null;
            }
            inputString = string.Empty;
            mousePosition = Vector3.zero;
        }
    }
}
