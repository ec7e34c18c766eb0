// The developer's menu settings of a non-release build: the server and socket addresses the
// player chose, kept in the config file. Set, they replace every address the game uses.
public class Meau
{
    private static string Field(ConfigType type)
    {
        JSONObject field = ConfigUtil.GetField(type);
        return field == null ? string.Empty : field.str;
    }

    public static bool USE_MEAU_PARAM
    {
        get { return !string.IsNullOrEmpty(Field(ConfigType.MEAU_SERVER_URL)); }
    }

    // http://host:port of the game server
    private static string Host { get { return Field(ConfigType.MEAU_SERVER_URL).TrimEnd('/'); } }

    public static string s_server_url { get { return Host + "/module=hu/"; } }
    public static string m_rank_url { get { return Host + "/module=rank/"; } }
    public static string s_static_url { get { return Host + "/pro_sys/index.php?"; } }
    public static string s_iap_url { get { return Host + "/module=purchase_check/"; } }
    public static string s_chat_url { get { return Host + "/module=chat_svr/"; } }
    public static string s_account_url { get { return Host + "/account/index.php?"; } }

    // host:port of the game socket, and of the log server (UDP)
    public static string s_socket_url { get { return Field(ConfigType.MEAU_SOCKET_URL); } }

    // the menu's socket address in place of host and port, where it is set
    public static void GetSocketAddress(ref string host, ref int port)
    {
        if (!USE_MEAU_PARAM || !s_socket_url.Contains(":"))
            return;
        string[] parts = s_socket_url.Split(':');
        host = parts[0];
        port = int.Parse(parts[1]);
    }
}
