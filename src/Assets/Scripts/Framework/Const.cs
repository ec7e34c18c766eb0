using UnityEngine;

// The client's build flags, addresses and intervals. SetHost (GameStart) fills the addresses.
public class Const
{
    // the kinds of action (ActionDetail.m_action_type)
    public enum ACTION_ENUM
    {
        MARCH = 1,
        SPECIAL_REINFORCE = 2, // 增援
        ACTION_RESEARCH = 3,
        EQUIP_FORGE = 4,
        ALLIANCE_MASS_ATTACK = 5, // 共同作战
    }

    // where a march is (ActionDetail.m_action_status)
    public enum ACTION_STATUS
    {
        MARCHING = 1,
        RETURNING = 2,
        CONSULATE = 3, // 驻扎在领馆
    }

    // the depth of the windows' base layer
    public const int LAYER_BASIC = 0;

    /// <summary>
    /// Static and not const, so they can be set at start-up.
    /// </summary>
    public static bool IS_RELEASE = false;
    public static bool WITH_ENCRYPT = true;
    public static bool WITH_GAME_CENTER = true;
    public static bool WITH_GOOGLECONVERSION = true;
    public static bool LOG_CLOSE = false;
    public static bool WRITE_PROTOCOL = false;

    // prefix of a static table's extension table (doc_x -> sub_doc_x)
    public static string SUB_PREFIX = "sub_";

    public static int CLIENT_AD_VERSION = 1;
    public static string BUGLY_APP_ID = string.Empty;

    // seconds in the background after which the game reloads, refreshes chat, reconnects
    public static long RELOAD_INTERVAL = 1800;
    public static long BACKGROUND_INTERVAL = 300;
    public static long BACKGROUND_NET_RECONNECT_INTERVAL = 60;

    /// <summary>
    /// Empty until SetHost fills them.
    /// </summary>
    public static string s_server_url = string.Empty;
    public static string m_rank_url = string.Empty;
    public static string s_static_url = string.Empty;
    public static string s_iap_url = string.Empty;
    public static string s_chat_url = string.Empty;
    public static string s_account_url = string.Empty;
    public static string s_help_url = string.Empty;
    public static string s_socket_url = string.Empty;
    public static string s_blog_url = string.Empty;

    public static bool IsReleaseOrEditor()
    {
        // True in the editor on macOS or Windows whatever IS_RELEASE is.
        return IS_RELEASE || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor;
    }

    // the platform's content: its crash-report app and its ad version
    public static void SetContent()
    {
        // Every platform other than the iPhone player, the editor included, gets the second
        // values.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            BUGLY_APP_ID = "bugly_ios";
            CLIENT_AD_VERSION = 2;
        }
        else
        {
            BUGLY_APP_ID = "bugly_android";
            CLIENT_AD_VERSION = 1;
        }
    }
}
