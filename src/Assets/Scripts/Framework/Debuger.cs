/*
 * Passes messages to Unity's Debug only while s_log_console is on and that level's close flag is
 * off. The flags are public statics, so any code can switch levels at runtime.
 */
using UnityEngine;

// The game's log switch over Unity's Debug.
public class Debuger
{
    public static bool s_log_console = true;
    public static bool s_log_close = false;
    public static bool s_logerror_close = false;
    public static bool s_logwarning_close = false;

    public static void Log(object message)
    {
        if (!s_log_close && s_log_console)
            Debug.Log(message);
    }

    public static void LogWarning(object message)
    {
        if (!s_logwarning_close && s_log_console)
            Debug.LogWarning(message);
    }

    public static void LogError(object message)
    {
        if (!s_logerror_close && s_log_console)
            Debug.LogError(message);
    }
}
