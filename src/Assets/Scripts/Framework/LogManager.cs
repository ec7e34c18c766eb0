using System.Collections.Generic;

// The client's behaviour log: lines are written to the console log and, when asked, sent to
// the log server through UDPSender.
public class LogManager
{
    public static List<string> s_cb_logs = new List<string>();

    public static void CBLog(string content, bool upload, bool with_time = false)
    {
        string line = with_time ? "[" + TimerManager.UnixTime() + "]" + content : content;
        s_cb_logs.Add(line);
        Debuger.Log(line);
        if (upload)
            UDPSender.sendMessage(line);
    }

    public static void DebugLog(string content)
    {
        Debuger.Log(content);
    }
}
