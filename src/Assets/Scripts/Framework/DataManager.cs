using System.Collections;
using System.Collections.Generic;

// The tables the server sent, by name. A change of a table broadcasts data:action_<name>_update.
public class DataManager
{
    public static bool WRITE_PROTOCOL = false;
    public static bool LoginOver = false;
    public static bool IsPlaying = true;

    private static Dictionary<string, DataTable> s_tables = new Dictionary<string, DataTable>();

    public static DataTable GetTable(string name)
    {
        DataTable table;
        s_tables.TryGetValue(name, out table);
        return table;
    }

    // data null: the table was parsed and its JSON is no longer kept
    public static void SetTable(string name, JSONObject data, string md5, long? seq_num)
    {
        DataTable table = GetTable(name) ?? new DataTable();
        table.m_name = name;
        table.m_data = data;
        if (md5 != null)
            table.m_md5 = md5;
        // each new content is a new version of the table
        table.m_seq_num = seq_num != null ? (long)seq_num : table.m_seq_num + 1;
        s_tables[name] = table;
        MsgManager.Broadcast(MsgHelper.Action("data", "action_" + name + "_update"), new Hashtable());
    }
}
