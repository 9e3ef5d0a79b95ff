// Stand-in for the Unity engine: the immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle); box texts are recorded instead of drawn and no button is pressed.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyle
    {
        public string name = "";
    }

    public class GUISkin : ScriptableObject
    {
        readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();
        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle s;
            if (!styles.TryGetValue(styleName, out s)) { s = new GUIStyle { name = styleName }; styles[styleName] = s; }
            return s;
        }
    }

    public sealed class GUILayoutOption { }

    public class GUI
    {
        // The texts of the boxes drawn so far, in order, for a test to read (and clear); nothing else is kept.
        public static readonly List<string> DrawnForTests = new List<string>();

        public static GUISkin skin { get; set; }
        public static void Box(Rect position, string text) { DrawnForTests.Add(text); }
        public static bool Button(Rect position, string text) { return false; }
    }

    public class GUILayout
    {
        public static void BeginArea(Rect screenRect) { }
        public static void EndArea() { }
        public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void BeginHorizontal(params GUILayoutOption[] options) { }
        public static void EndHorizontal() { }
        public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.DrawnForTests.Add(text); }
        public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
        public static void Space(float pixels) { }
        public static GUILayoutOption ExpandWidth(bool expand) { return new GUILayoutOption(); }
    }
}
