// Stand-in for the Unity engine: input (keys, mouse, touches), the screen and the on-screen keyboard; there is no device, so input reads nothing until a test sets it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Return = 13, Space = 32, Z = 122 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Test-only state; the stand-in never sets or clears it by itself.
        public static readonly List<Touch> TouchesForTests = new List<Touch>();
        public static readonly HashSet<KeyCode> KeysDownForTests = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> KeysUpForTests = new HashSet<KeyCode>();
        public static readonly HashSet<int> MouseButtonsDownForTests = new HashSet<int>();
        public static Vector3 MousePositionForTests;

        public static int touchCount { get { return TouchesForTests.Count; } }
        public static Touch GetTouch(int index) { return TouchesForTests[index]; }
        public static Vector3 mousePosition { get { return MousePositionForTests; } }
        /// <summary>
        /// Always empty here; Unity gives the characters typed in the current frame.
        /// </summary>
        public static string inputString { get { return ""; } }
        /// <summary>
        /// True for as long as the key stays in the set, unlike Unity, where it is true only in the
        /// frame the key went down.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return KeysDownForTests.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return KeysUpForTests.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return MouseButtonsDownForTests.Contains(button); }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1920 by 1080 here; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1920; } }
        public static int height { get { return 1080; } }
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum TouchScreenKeyboardType { Default = 0 }

    // The keyboard opens and stays open with its text until the test closes it.
    public class TouchScreenKeyboard
    {
        public static TouchScreenKeyboard LastOpenedForTests;

        public string text { get; set; }
        public bool active { get; set; }
        public bool done { get; private set; }
        public bool wasCanceled { get; private set; }

        public static TouchScreenKeyboard Open(string text) { return Open(text, TouchScreenKeyboardType.Default); }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType)
        {
            LastOpenedForTests = new TouchScreenKeyboard { text = text ?? "", active = true };
            return LastOpenedForTests;
        }

        public void CloseForTests(string text, bool canceled)
        {
            this.text = text ?? "";
            done = !canceled;
            wasCanceled = canceled;
            active = false;
        }
    }
}
