// Stand-in for the Bugly crash-report SDK (BuglyAgent): no report leaves the machine; it keeps
// its settings and the lines it was asked to print.
using System.Collections.Generic;

public enum LogSeverity { Log = 0, LogDebug, LogInfo, LogWarning, LogAssert, LogError, LogException }

public static class BuglyAgent
{
    public static bool s_debug_mode;
    public static string s_app_id;
    public static string s_channel, s_version, s_user;
    public static LogSeverity s_report_level;
    public static bool s_exception_handler;
    public static readonly List<string> s_logs = new List<string>();

    public static void ConfigDebugMode(bool enable) { s_debug_mode = enable; }

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        s_channel = channel;
        s_version = version;
        s_user = user;
    }

    public static void ConfigAutoReportLogLevel(LogSeverity level) { s_report_level = level; }

    public static void InitWithAppId(string app_id) { s_app_id = app_id; }

    public static void EnableExceptionHandler() { s_exception_handler = true; }

    public static void PrintLog(LogSeverity level, string format, params object[] args)
    {
        s_logs.Add(level + ": " + (args == null || args.Length == 0 ? format : string.Format(format, args)));
    }
}
