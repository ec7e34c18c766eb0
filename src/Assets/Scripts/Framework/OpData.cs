// The operations data: the md5 of each static module (op_md5: {module: [md5, need_reload]}).
public class OpData
{
    public static DataTable GetMd5Table()
    {
        return DataManager.GetTable("op_md5");
    }

    public static JSONObject GetMd5Json()
    {
        DataTable table = GetMd5Table();
        return table == null ? null : table.m_data;
    }
}
