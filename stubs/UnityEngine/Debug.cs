// Stand-in for the Unity engine (not available here): Debug, the engine log, printed to the console.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Console.WriteLine("Warning: " + string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Console.WriteLine("Error: " + string.Format(format, args));
        }

        /// <summary>
        /// Only the type name and message are printed, while Unity's LogException also records the
        /// stack trace.
        /// </summary>
        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception.GetType().FullName + ": " + exception.Message);
        }
    }
}
