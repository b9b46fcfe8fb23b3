// Stand-in for the Unity engine: Debug logging to the console (stdout), errors also kept for tests (EngineHost.Errors); UnityException.
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }

    public static class Debug
    {

        private static void Write(string prefix, object message)
        {
            EngineHost.LogOutput?.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
        }

        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context argument is ignored in this stub, while Unity uses it to highlight that
        /// object in the editor.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { LogFormat(format, args); }

        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { LogWarningFormat(format, args); }

        public static void LogError(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            EngineHost.Errors.Add(text);
            Write("Error: ", text);
        }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { LogErrorFormat(format, args); }

        public static void LogException(Exception exception)
        {
            EngineHost.Errors.Add(exception.ToString());
            Write("Exception: ", exception);
        }
        public static void LogException(Exception exception, Object context) { LogException(exception); }
    }
}
