// Stand-in for Unity's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle, GUIContent): nothing
// is drawn; each frame's labels, buttons and toggles are kept for the host to show, and a button or
// toggle answers a click that the host made on its label.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public string text;

        public GUIContent(string text)
        {
            this.text = text;
        }

        /// <summary>
        /// The tooltip argument is dropped and only the text is kept, unlike Unity, which stores it
        /// in GUIContent.tooltip.
        /// </summary>
        public GUIContent(string text, string tooltip)
        {
            this.text = text;
        }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public int fontSize;
        public float fixedWidth;
        public float fixedHeight;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle();
        public GUIStyle toggle = new GUIStyle();
        public GUIStyle verticalScrollbar = new GUIStyle();
        public GUIStyle horizontalScrollbar = new GUIStyle();
        public GUIStyle verticalScrollbarThumb = new GUIStyle();
        public GUIStyle horizontalScrollbarThumb = new GUIStyle();
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        private static List<string> s_Drawing = new List<string>();
        private static readonly HashSet<string> s_Clicks = new HashSet<string>();

        public static GUISkin skin { get; set; } = new GUISkin();

        /// <summary>What the last frame drew: "[Title]" for windows, "(Button)", "[x] Toggle", text.</summary>
        public static IReadOnlyList<string> Drawn { get; private set; } = new List<string>();

        /// <summary>Host: clicks the button or toggle with this label on the next frame.</summary>
        public static void Click(string label)
        {
            s_Clicks.Add(label);
        }

        internal static void BeginFrame()
        {
            s_Drawing = new List<string>();
        }

        internal static void EndFrame()
        {
            Drawn = s_Drawing;
            s_Clicks.Clear();
        }

        internal static void Reset()
        {
            s_Clicks.Clear();
            Drawn = new List<string>();
            skin = new GUISkin();
        }

        internal static void Add(string line)
        {
            s_Drawing.Add(line);
        }

        internal static bool Clicked(string label) => s_Clicks.Remove(label);
    }

    public static class GUILayout
    {
        public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text)
        {
            GUI.Add("[" + text + "]");
            func(id);
            return screenRect;
        }

        public static void Label(string text)
        {
            GUI.Add(text);
        }

        public static bool Button(string text) => Button(new GUIContent(text));

        public static bool Button(GUIContent content)
        {
            GUI.Add("(" + content.text + ")");
            return GUI.Clicked(content.text);
        }

        public static bool Toggle(bool value, GUIContent content)
        {
            bool result = GUI.Clicked(content.text) ? !value : value;
            GUI.Add((result ? "[x] " : "[ ] ") + content.text);
            return result;
        }

        public static bool Toggle(bool value, string text) => Toggle(value, new GUIContent(text));

        /// <summary>
        /// The position comes back unchanged, so nothing ever scrolls, unlike Unity, which returns
        /// the position after the user scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition) => scrollPosition;

        public static void EndScrollView()
        {
        }

        /// <summary>
        /// No group is opened, so the items go into the drawn list one after another, unlike Unity,
        /// which lays them out side by side in a row.
        /// </summary>
        public static void BeginHorizontal()
        {
        }

        public static void EndHorizontal()
        {
        }
    }
}
