// Stand-in for the Unity engine (immediate-mode GUI: GUI, GUILayout, GUILayoutUtility, GUIUtility, GUIStyle, GUIContent, GUISkin, GUITexture, Event): holds values, draws nothing, no input arrives.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft = 0, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
        Repaint = 7, Layout = 8, Used = 12,
        mouseDown = 0, mouseUp = 1
    }

    public class Event
    {
        static readonly Event s_Current = new Event();

        // No input arrives: the only event is the layout pass.
        public static Event current { get { return s_Current; } }

        public EventType type { get; set; } = EventType.Layout;
        public Vector2 mousePosition { get; set; }
        public int clickCount { get; set; }

        public void Use() { type = EventType.Used; }
    }

    public class GUIContent
    {
        public GUIContent() { text = ""; }
        public GUIContent(string text) { this.text = text; }
        public GUIContent(string text, Texture image) { this.text = text; this.image = image; }

        public string text { get; set; }
        public Texture image { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle() { name = ""; }

        public GUIStyle(GUIStyle other)
        {
            name = other.name;
            alignment = other.alignment;
            fixedHeight = other.fixedHeight;
            fontSize = other.fontSize;
        }

        public string name { get; set; }
        public TextAnchor alignment { get; set; }
        public float fixedHeight { get; set; }
        public int fontSize { get; set; }

        // A style named by a string, as GUI.skin finds it.
        public static implicit operator GUIStyle(string str)
        {
            // Always a new blank style with only the name set, unlike Unity, which returns the
            // current skin's existing style of that name with all its settings, or an error style
            // with a logged message when there is none.
            GUIStyle s = new GUIStyle();
            s.name = str;
            return s;
        }

        public void Draw(Rect position, GUIContent content, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
        public void Draw(Rect position, string text, bool isHover, bool isActive, bool on, bool hasKeyboardFocus) { }
    }

    public sealed class GUILayoutOption
    {
        internal GUILayoutOption() { }
    }

    public class GUISkin : Object
    {
        public GUIStyle label { get; set; } = "label";
    }

    public static class GUI
    {
        static GUISkin s_Skin;

        public static GUISkin skin { get { return s_Skin ?? (s_Skin = new GUISkin()); } set { s_Skin = value; } }
        public static Color color { get; set; } = Color.white;

        public static bool Button(Rect position, string text) { return false; }
    }

    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
        public static bool Button(string text, params GUILayoutOption[] options) { return false; }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void FlexibleSpace() { }
        public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
        public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
    }

    public static class GUIUtility
    {
        // No system clipboard: the copied text is held here.
        public static string systemCopyBuffer { get; set; } = "";
    }

    public static class GUILayoutUtility
    {
        // Nothing is laid out: a rect of the asked size at the origin.
        public static Rect GetRect(float width, float height) { return new Rect(0f, 0f, width, height); }
        /// <summary>
        /// Always an empty rect at the origin, whatever the content and style, unlike Unity, which
        /// reserves a rect sized to fit the content.
        /// </summary>
        public static Rect GetRect(GUIContent content, GUIStyle style) { return new Rect(0f, 0f, 0f, 0f); }
    }

    public class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
        public Color color { get; set; } = Color.gray;
    }
}
