// Stand-in for the Unity engine: Debug logging to standard output (also raised as Application.logMessageReceived).
using System;

namespace UnityEngine
{
    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        static void Write(string text, LogType type, string stack)
        {
            Console.WriteLine(text);
            // Listeners get the text with its Warning:, Error: or Exception: prefix, unlike Unity,
            // which raises the message alone.
            Application.RaiseLog(text, stack ?? "", type);
        }
        public static void Log(object message) { Write(Text(message), LogType.Log, null); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Write("Warning: " + Text(message), LogType.Warning, null); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Write("Error: " + Text(message), LogType.Error, null); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { Write("Exception: " + exception, LogType.Exception, exception == null ? null : exception.StackTrace); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
        static string Text(object m) { return m == null ? "Null" : m.ToString(); }
    }
}
