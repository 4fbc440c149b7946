// Stand-in for the Unity engine (UnityEngine GUI, GUILayout, GUILayoutOption, GUIStyle, GUIStyleState, GUISkin,
// Font, FontStyle, TextAnchor): the immediate-mode debug GUI draws nothing and reports no clicks.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only two of Unity's FontStyle values are declared here, and TextAnchor below has only two of
    /// Unity's nine values. Italic, BoldAndItalic and the other anchors cannot be named.
    /// </summary>
    public enum FontStyle { Normal = 0, Bold = 1 }

    public enum TextAnchor { UpperLeft = 0, MiddleCenter = 4 }

    public class Font : Object
    {
        public Font() { }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
        public Texture2D background { get; set; }
    }

    public sealed class GUIStyle
    {
        public GUIStyle() { }
        public GUIStyle(GUIStyle other)
        {
            if (other == null) return;
            name = other.name;
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            alignment = other.alignment;
            wordWrap = other.wordWrap;
            richText = other.richText;
            font = other.font;
            normal.textColor = other.normal.textColor;
            normal.background = other.normal.background;
        }

        public string name { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }
        public bool richText { get; set; } = true;
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
    }

    public sealed class GUILayoutOption
    {
        /// <summary>
        /// Both arguments are dropped, so every option is the same and carries no size. Unity's
        /// GUILayoutOption keeps its kind and value for the layout pass.
        /// </summary>
        internal GUILayoutOption(string kind, float value) { }
    }

    // No OnGUI pass is run and nothing is shown: controls return their inputs unchanged and buttons are never pressed.
    public class GUI
    {
        static GUISkin s_Skin;

        public static Color color { get; set; } = Color.white;
        public static Color contentColor { get; set; } = Color.white;
        public static GUISkin skin
        {
            get { if (s_Skin == null) s_Skin = new GUISkin(); return s_Skin; }
            set { s_Skin = value; }
        }

        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static bool Button(Rect position, string text) { return false; }
        public static void DragWindow(Rect position) { }
    }

    public class GUILayout
    {
        public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption("ExpandWidth", expand ? 1f : 0f); }
        public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
        public static void Box(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static bool Toggle(bool value, string text, GUIStyle style, params GUILayoutOption[] options) { return value; }
        public static void Space(float pixels) { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
    }
}
