// Stand-ins for the native SDKs the client calls: Prime31's Google Cloud Messaging (push
// notifications), CGameCenter (the Game Center sign-in), ExternalLib (the native library) and
// ExportFunction (the native bridge that reports ad conversions). None reaches a device or a
// service; each records what it was asked.
using System.Collections.Generic;

namespace Prime31
{
    public static class GoogleCloudMessaging
    {
        public static int s_cancel_count;
        public static void cancelAll() { s_cancel_count++; }
    }
}

public static class CGameCenter
{
    /// <summary>Set by a test to act as a change of the signed-in user; read once.</summary>
    public static bool s_user_changed;
    public static string s_local_user = string.Empty;

    public static bool IsUserChanged()
    {
        bool changed = s_user_changed;
        s_user_changed = false;
        return changed;
    }

    public static string GetLocalUser() { return s_local_user; }
}

public static class ExternalLib
{
    /// <summary>The native library encrypts a query for the ad attribution; here it is passed on as is.</summary>
    public static void EncryptUrl(string query, ref string result) { result = query; }
}

public static class ExportFunction
{
    public static readonly List<string> s_conversions = new List<string>();

    public static void GoogleConversionTracking(string tracking_id, string label, string amount, bool repeatable)
    {
        s_conversions.Add(tracking_id + "|" + label + "|" + amount + "|" + repeatable);
    }
}
