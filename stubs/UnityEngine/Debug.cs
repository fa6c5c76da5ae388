// Stand-in for UnityEngine.Debug (engine not available): writes to the console; EngineHost.Quiet silences Log and LogWarning.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { if (!EngineHost.Quiet) Console.Out.WriteLine(message); }
        /// <summary>
        /// The context is ignored; Unity uses it to point the editor at that object.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { if (!EngineHost.Quiet) Console.Out.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { if (!EngineHost.QuietErrors) Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { LogError(exception); }
    }
}
