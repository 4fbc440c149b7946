// Stand-in for the Unity engine (UnityEngine.TouchScreenKeyboard): an on-screen keyboard with no screen.
// It holds the text being edited and its status; opening another keyboard makes the open one lose focus.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default = 0
    }

    public sealed class TouchScreenKeyboard
    {
        public enum Status { Visible = 0, Done = 1, Canceled = 2, LostFocus = 3 }

        static TouchScreenKeyboard s_Open;

        TouchScreenKeyboard() { }

        /// <summary>
        /// Always true here, whereas Unity reports support per platform and gives false in desktop
        /// players.
        /// </summary>
        public static bool isSupported { get { return true; } }

        public string text { get; set; } = "";
        public bool active { get; set; }
        public Status status { get; private set; }
        public bool done { get { return status == Status.Done; } }
        public bool wasCanceled { get { return status == Status.Canceled; } }
        public TouchScreenKeyboardType type { get; private set; }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) { return Open(text, keyboardType, autocorrection, multiline, secure, false, ""); }
        /// <summary>
        /// The autocorrection, multiline, secure, alert and placeholder arguments are ignored here;
        /// Unity passes them on to the system keyboard.
        /// </summary>
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            if (s_Open != null && s_Open.active) s_Open.Close(Status.LostFocus);
            TouchScreenKeyboard k = new TouchScreenKeyboard();
            k.text = text ?? "";
            k.type = keyboardType;
            k.active = true;
            k.status = Status.Visible;
            s_Open = k;
            return k;
        }

        void Close(Status how)
        {
            status = how;
            active = false;
            if (s_Open == this) s_Open = null;
        }
    }
}
