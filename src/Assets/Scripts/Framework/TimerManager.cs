using System;
using UnityEngine;

// Device time and game (server) time, in unix seconds.
public class TimerManager
{
    /// <summary>
    /// fixed once; later device clock changes do not move UnixTime, which follows
    /// realtimeSinceStartup
    /// </summary>
    private static readonly long s_start_unix = DateTimeOffset.UtcNow.ToUnixTimeSeconds() - (long)Time.realtimeSinceStartup;

    // server time - device time, set from the server's answers
    public static long s_svr_time_diff = 0;

    public static long UnixTime()
    {
        return s_start_unix + (long)Time.realtimeSinceStartup;
    }

    public static long GameTime()
    {
        return UnixTime() + s_svr_time_diff;
    }
}
