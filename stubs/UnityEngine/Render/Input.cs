// Stand-in for the Unity engine (UnityEngine Input, Touch, TouchPhase, KeyCode): no device is read;
// the state is what the player (or a test) feeds through InputFeed between frames.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
        public TouchType type { get; set; }
        public float radius { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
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
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312,
        AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333
    }

    // What the player or a test sets: the live device state. Input reads a snapshot of it per frame.
    public static class InputFeed
    {
        internal static readonly object Gate = new object();
        internal static Vector3 MousePosition;
        internal static Vector2 ScrollDelta;
        internal static readonly bool[] MouseButtons = new bool[7];
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static readonly List<Touch> Touches = new List<Touch>();
        internal static string TypedText = "";
        internal static Vector3 Acceleration = new Vector3(0f, 0f, -1f);

        public static void SetMousePosition(Vector3 position) { lock (Gate) MousePosition = position; }
        public static void SetMouseButton(int button, bool pressed) { lock (Gate) MouseButtons[button] = pressed; }
        public static void SetScrollDelta(Vector2 delta) { lock (Gate) ScrollDelta = delta; }
        public static void SetKey(KeyCode key, bool pressed) { lock (Gate) { if (pressed) Keys.Add(key); else Keys.Remove(key); } }
        public static void SetAxis(string axisName, float value) { lock (Gate) Axes[axisName] = value; }
        public static void SetAcceleration(Vector3 value) { lock (Gate) Acceleration = value; }
        // The characters typed since the last frame (Input.inputString for the next frame).
        public static void Type(string text) { lock (Gate) TypedText += text; }
        // The touches of the next frame, with the phases the caller gives them.
        public static void SetTouches(params Touch[] touches)
        {
            lock (Gate)
            {
                Touches.Clear();
                if (touches != null) Touches.AddRange(touches);
            }
        }
        public static void Clear()
        {
            lock (Gate)
            {
                Array.Clear(MouseButtons, 0, MouseButtons.Length);
                Keys.Clear();
                Axes.Clear();
                Touches.Clear();
                TypedText = "";
                ScrollDelta = Vector2.zero;
            }
        }
    }

    public sealed class Input
    {
        static bool[] s_Buttons = new bool[7], s_PrevButtons = new bool[7];
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_PrevKeys = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];
        static Vector3 s_MousePosition;
        static Vector2 s_Scroll;
        static string s_InputString = "";
        static Vector3 s_Acceleration = new Vector3(0f, 0f, -1f);
        static int s_FrameTaken = -1;

        // Called by the frame loop at the start of each frame: takes this frame's snapshot of the feed.
        internal static void BeginFrame()
        {
            lock (InputFeed.Gate)
            {
                s_PrevButtons = s_Buttons;
                s_Buttons = (bool[])InputFeed.MouseButtons.Clone();
                s_PrevKeys = s_Keys;
                s_Keys = new HashSet<KeyCode>(InputFeed.Keys);
                for (int i = 0; i < 7; i++) if (s_Buttons[i]) s_Keys.Add(KeyCode.Mouse0 + i);
                s_Touches = InputFeed.Touches.ToArray();
                // Began and Ended are one-frame phases: what follows a Began is Stationary, an Ended touch is gone.
                List<Touch> next = new List<Touch>();
                foreach (Touch t in InputFeed.Touches)
                {
                    if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                    Touch n = t;
                    n.phase = TouchPhase.Stationary;
                    n.deltaPosition = Vector2.zero;
                    next.Add(n);
                }
                InputFeed.Touches.Clear();
                InputFeed.Touches.AddRange(next);
                s_MousePosition = InputFeed.MousePosition;
                s_Scroll = InputFeed.ScrollDelta;
                InputFeed.ScrollDelta = Vector2.zero;
                s_InputString = InputFeed.TypedText;
                InputFeed.TypedText = "";
                s_Acceleration = InputFeed.Acceleration;
            }
        }

        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool touchSupported { get { return true; } }
        public static bool mousePresent { get { return true; } }
        public static bool imeIsSelected { get { return false; } }
        public static string compositionString { get { return ""; } }
        public static Vector2 compositionCursorPos { get; set; }
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static bool compensateSensors { get; set; } = true;

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Vector2 mouseScrollDelta { get { return s_Scroll; } }
        public static string inputString { get { return s_InputString; } }
        public static Vector3 acceleration { get { return s_Acceleration; } }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Length) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        public static bool GetMouseButton(int button) { return button >= 0 && button < 7 && s_Buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 7 && s_Buttons[button] && !s_PrevButtons[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 7 && !s_Buttons[button] && s_PrevButtons[button]; }

        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_PrevKeys.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return !s_Keys.Contains(key) && s_PrevKeys.Contains(key); }
        public static bool GetKey(string name) { KeyCode k; return TryKey(name, out k) && GetKey(k); }
        public static bool GetKeyDown(string name) { KeyCode k; return TryKey(name, out k) && GetKeyDown(k); }
        public static bool GetKeyUp(string name) { KeyCode k; return TryKey(name, out k) && GetKeyUp(k); }
        static bool TryKey(string name, out KeyCode key) { return Enum.TryParse(name, true, out key); }

        public static bool anyKey { get { return s_Keys.Count > 0; } }
        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode k in s_Keys) if (!s_PrevKeys.Contains(k)) return true;
                return false;
            }
        }

        public static float GetAxis(string axisName)
        {
            lock (InputFeed.Gate)
            {
                float v;
                return InputFeed.Axes.TryGetValue(axisName, out v) ? v : 0f;
            }
        }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }
        public static bool GetButtonDown(string buttonName) { return false; }
        public static bool GetButtonUp(string buttonName) { return false; }

        public static void ResetInputAxes() { InputFeed.Clear(); }
    }

    public enum IMECompositionMode { Auto = 0, On = 1, Off = 2 }
}
