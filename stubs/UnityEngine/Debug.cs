// Stand-in for UnityEngine.Debug: the log goes to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { write("", message); }
        public static void LogFormat(string format, params object[] args) { write("", string.Format(format, args)); }
        public static void LogWarning(object message) { write("Warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { write("Warning: ", string.Format(format, args)); }
        public static void LogError(object message) { write("Error: ", message); }
        public static void LogErrorFormat(string format, params object[] args) { write("Error: ", string.Format(format, args)); }
        public static void LogException(Exception exception) { write("Exception: ", exception); }
        /// <summary>
        /// The context object is dropped; Unity uses it to highlight that object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(Object context, string format, params object[] args) { LogFormat(format, args); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarningFormat(format, args); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { LogErrorFormat(format, args); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception, Object context) { LogException(exception); }

        static void write(string level, object message)
        {
            // Unity's log carries no frame number or level prefix; both are added here.
            lock (typeof(Debug)) Console.WriteLine("[{0}] {1}{2}", Time.frameCount, level, message);
        }
    }
}
