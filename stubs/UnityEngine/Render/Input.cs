// Stand-in for the Unity engine (UnityEngine Input, Touch, TouchPhase, KeyCode): no device is read;
// Input reads a per-frame snapshot of InputFeed, the device state, which stays at rest until something sets it (InputFeed.Finger).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Escape = 27,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329
    }

    // The live device state (at rest: no device here). Input reads a snapshot of it per frame.
    public static class InputFeed
    {
        internal static readonly object Gate = new object();
        internal static Vector3 MousePosition;
        internal static readonly bool[] MouseButtons = new bool[7];
        internal static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();
        internal static readonly List<Touch> Touches = new List<Touch>();

        // One finger on the screen, in this phase from the next frame on; like Unity, the first finger is also the left mouse button.
        public static void Finger(Vector2 position, TouchPhase phase)
        {
            lock (Gate)
            {
                Vector2 last = Touches.Count > 0 ? Touches[0].position : position;
                Touches.Clear();
                Touches.Add(new Touch { position = position, deltaPosition = position - last, phase = phase });
                MousePosition = position;
                MouseButtons[0] = phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
            }
        }
    }

    public sealed class Input
    {
        static bool[] s_Buttons = new bool[7], s_PrevButtons = new bool[7];
        static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_PrevKeys = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];
        static Vector3 s_MousePosition;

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
            }
        }

        public static Vector3 mousePosition { get { return s_MousePosition; } }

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
        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key) && !s_PrevKeys.Contains(key); }

        public static float GetAxis(string axisName)
        {
            lock (InputFeed.Gate)
            {
                float v;
                return InputFeed.Axes.TryGetValue(axisName, out v) ? v : 0f;
            }
        }
    }
}
