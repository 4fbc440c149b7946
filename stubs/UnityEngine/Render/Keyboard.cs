// Stand-in for the Unity engine (UnityEngine.TouchScreenKeyboard): an on-screen keyboard with no screen.
// It holds the text being edited; the player or a test types into it (text, then done) like a user would.
namespace UnityEngine
{
    public enum TouchScreenKeyboardType
    {
        Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6,
        EmailAddress = 7, NintendoNetworkAccount = 8, Social = 9, Search = 10
    }

    public sealed class TouchScreenKeyboard
    {
        public enum Status { Visible = 0, Done = 1, Canceled = 2, LostFocus = 3 }

        static TouchScreenKeyboard s_Open;

        TouchScreenKeyboard() { }

        public static bool isSupported { get { return true; } }
        public static bool hideInput { get; set; }
        public static bool visible { get { return s_Open != null && s_Open.active; } }
        public static Rect area { get { return new Rect(0f, 0f, 0f, 0f); } }
        // The keyboard open now, for the player or a test to type into.
        public static TouchScreenKeyboard current { get { return s_Open; } }

        public string text { get; set; } = "";
        public bool active { get; set; }
        public Status status { get; private set; }
        public bool done { get { return status == Status.Done; } }
        public bool wasCanceled { get { return status == Status.Canceled; } }
        public TouchScreenKeyboardType type { get; private set; }
        public int characterLimit { get; set; }
        public RangeInt selection { get; set; }

        public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default, true, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType) { return Open(text, keyboardType, true, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection) { return Open(text, keyboardType, autocorrection, false, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline) { return Open(text, keyboardType, autocorrection, multiline, false, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure) { return Open(text, keyboardType, autocorrection, multiline, secure, false, ""); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert) { return Open(text, keyboardType, autocorrection, multiline, secure, alert, ""); }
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

        // The user's confirm (done) or cancel key.
        public void Submit() { Close(Status.Done); }
        public void Cancel() { Close(Status.Canceled); }

        void Close(Status how)
        {
            status = how;
            active = false;
            if (s_Open == this) s_Open = null;
        }
    }

    public struct RangeInt
    {
        public int start;
        public int length;
        public RangeInt(int start, int length) { this.start = start; this.length = length; }
        public int end { get { return start + length; } }
    }
}
