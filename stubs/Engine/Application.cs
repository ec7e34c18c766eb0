// Stand-ins for UnityEngine.Application and Debug. The app runs as a Linux player; log lines go
// to standard error and to Application.logMessageReceived, as in Unity.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum SystemLanguage { Chinese = 6, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stack_trace, LogType type);

        public static event LogCallback logMessageReceived;

        /// <summary>
        /// These are fixed in this stub to LinuxPlayer, English and "1.0". Unity reports the
        /// running platform, the device's language and the app's version through read-only
        /// properties.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static string version = "1.0";

        /// <summary>The URLs the game asked the system to open, newest last.</summary>
        public static readonly System.Collections.Generic.List<string> s_opened_urls = new System.Collections.Generic.List<string>();

        private static string s_persistent;

        /// <summary>Where the player's files are kept; beside the program unless set.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_persistent == null)
                {
                    s_persistent = Path.Combine(AppContext.BaseDirectory, "persistent");
                    Directory.CreateDirectory(s_persistent);
                }
                return s_persistent;
            }
            set { s_persistent = value; Directory.CreateDirectory(value); }
        }

        /// <summary>
        /// Always true in this stub. Unity gives false in the editor outside Play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        /// <summary>
        /// This stub only records the URL. Unity hands the URL to the system to open.
        /// </summary>
        public static void OpenURL(string url) { s_opened_urls.Add(url); }

        public static void Quit() { EngineLoop.ApplicationQuit(); }

        internal static void Log(string condition, string stack_trace, LogType type)
        {
            if (Debug.s_echo) Console.Error.WriteLine("[" + type + "] " + condition + (type == LogType.Exception ? "\n" + stack_trace : string.Empty));
            LogCallback cb = logMessageReceived;
            if (cb != null) cb(condition, stack_trace, type);
        }
    }

    public static class Debug
    {
        /// <summary>Whether log lines are echoed to standard error.</summary>
        public static bool s_echo = true;

        public static void Log(object message) { Application.Log(Convert.ToString(message), string.Empty, LogType.Log); }
        public static void LogWarning(object message) { Application.Log(Convert.ToString(message), string.Empty, LogType.Warning); }
        public static void LogError(object message) { Application.Log(Convert.ToString(message), string.Empty, LogType.Error); }
        public static void LogException(Exception e) { Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace ?? string.Empty, LogType.Exception); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
    }
}
