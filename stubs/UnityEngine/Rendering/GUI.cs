// Stand-in for the Unity engine: the immediate-mode GUI; nothing is drawn and no button is ever pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown, MouseUp, MouseMove, MouseDrag, KeyDown, KeyUp, ScrollWheel, Repaint, Layout }

    public class Event
    {
        public EventType type { get; set; }

        // Events exist only while OnGUI runs, and the stand-in never runs it.
        public static Event current
        {
            get { return null; }
        }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public bool wordWrap { get; set; }

        public float lineHeight
        {
            get { return fontSize > 0 ? fontSize : 13; }
        }
    }

    public class GUISkin : Object
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

        public GUIStyle GetStyle(string name)
        {
            GUIStyle style;
            if (!styles.TryGetValue(name, out style)) styles[name] = style = new GUIStyle();
            return style;
        }
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static void Box(Rect position, string text, GUIStyle style) { }
    }
}
