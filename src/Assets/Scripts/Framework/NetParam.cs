using System.Collections.Generic;

// A request to the server: its address, command and parameters (key0, key1, ...), and, once
// answered, its error code and reply.
public class NetParam
{
    public string m_url;
    public string m_command;
    public List<KeyValuePair<string, string>> m_params = new List<KeyValuePair<string, string>>();

    public int m_err_code = -1;
    public JSONObject m_result;

    public void AddParam(string key, object value)
    {
        m_params.Add(new KeyValuePair<string, string>(key, value == null ? string.Empty : value.ToString()));
    }
}
