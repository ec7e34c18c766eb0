using System.Collections.Generic;

// A request to a module of the server, with how it is sent.
public class MdNetParam : NetParam
{
    public int m_timeout;
    public bool m_show_loading;
    public bool m_retry;
    public bool m_encrypt;
    public bool m_need_token;
    public bool m_is_background;
    // the tables as they were before the request's change was applied at once (AsyncRequest
    // puts them back when the server refuses it)
    public Dictionary<string, JSONObject> m_backup_tables = new Dictionary<string, JSONObject>();

    /// <summary>
    /// defaults: timeout 10, the loading shown, no retry, no encryption, no token, not in the
    /// background
    /// </summary>
    public MdNetParam(string url, string command)
        : this(url, command, 10, true, false, false, false, false)
    {
    }

    /// <summary>
    /// keeps the settings only; the form fields go in m_params, which SyncRequest sends after
    /// command and uid
    /// </summary>
    public MdNetParam(string url, string command, int timeout, bool show_loading, bool retry, bool encrypt, bool need_token, bool is_background)
    {
        m_url = url;
        m_command = command;
        m_timeout = timeout;
        m_show_loading = show_loading;
        m_retry = retry;
        m_encrypt = encrypt;
        m_need_token = need_token;
        m_is_background = is_background;
    }
}
