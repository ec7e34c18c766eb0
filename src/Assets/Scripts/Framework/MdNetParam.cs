using System.Collections.Generic;

// One request to the server: its address, command and parameters (key0, key1, ...), and, once
// answered, its error code and reply.
public class MdNetParam
{
    public string m_url;
    public string m_command;
    public int m_timeout;
    public bool m_show_loading;
    public List<KeyValuePair<string, string>> m_params = new List<KeyValuePair<string, string>>();

    public int m_err_code = -1;
    public JSONObject m_result;

    public MdNetParam(string url, string command)
        : this(url, command, 10, true, false, false, false, false)
    {
    }

    public MdNetParam(string url, string command, int timeout, bool show_loading, bool retry, bool encrypt, bool need_token, bool is_background)
    {
        m_url = url;
        m_command = command;
        m_timeout = timeout;
        m_show_loading = show_loading;
    }

    public void AddParam(string key, object value)
    {
        m_params.Add(new KeyValuePair<string, string>(key, value == null ? string.Empty : value.ToString()));
    }
}
