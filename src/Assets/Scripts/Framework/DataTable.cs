// One table of the server's data (svr_...) or of the static data (doc_...).
public class DataTable
{
    public string m_name = string.Empty;
    public JSONObject m_data;
    public string m_md5 = string.Empty;
    public long m_seq_num = -1;
}
