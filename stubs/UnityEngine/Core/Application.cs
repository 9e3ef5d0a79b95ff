// Stand-in for the Unity engine: Application (platform, paths, OpenURL logged, the log event).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        // The game is built for Android, so the stand-in reports that platform.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Path.GetTempPath(), "game-persistent");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>
        /// This stub only logs the address, where Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[Application] OpenURL " + url); }

        static bool raising;
        internal static void RaiseLog(string text, string stack, LogType type)
        {
            LogCallback h = logMessageReceived;
            if (h == null || raising) return;
            raising = true;
            try { h(text, stack, type); }
            catch (Exception e) { Console.WriteLine("Exception: " + e); }
            finally { raising = false; }
        }
    }
}
