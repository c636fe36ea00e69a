// Stand-in for the Unity engine's Debug log: one line per message on stdout, Application.logMessageReceived
// raised, and the line kept in StandIn.LogLines.
using System;
using System.Diagnostics;
using System.Threading;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        private static readonly string[] Prefixes = { "[Error] ", "[Assert] ", "[Warning] ", "[Log] ", "[Exception] " };

        /// <summary>
        /// Always false in this stub, unlike Unity, which gives true in the Editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild => false;

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty);
        }

        public static void Assert(bool condition) { Assert(condition, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static void Assert(bool condition, object message, Object context) { Assert(condition, message); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write(LogType.Assert, string.Format(format, args)); }
        /// <summary>
        /// DrawLine and DrawRay draw nothing in this stub, unlike Unity, which draws the line in
        /// the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which pauses the Editor.
        /// </summary>
        public static void Break() { }

        private static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            // Only errors and asserts get a stack trace, so Log and Warning pass an empty one to
            // logMessageReceived, unlike Unity, which by default passes one for these too.
            Emit(type, text, type == LogType.Error || type == LogType.Assert ? new StackTrace(2, false).ToString() : string.Empty);
        }

        private static void Emit(LogType type, string condition, string stackTrace)
        {
            string text = type == LogType.Exception && stackTrace.Length > 0 ? condition + "\n" + stackTrace : condition;
            string line = Prefixes[(int)type] + text.Replace("\r\n", "\n").TrimEnd('\n').Replace("\n", " | ");
            Console.Out.WriteLine(line);
            Console.Out.Flush();
            StandIn.AddLogLine(line);
            Application.RaiseLog(condition, stackTrace, type, Thread.CurrentThread.ManagedThreadId == StandIn.MainThread);
        }
    }
}
