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

    public static void SetTable(string name, JSONObject data)
    {
        DataTable table = new DataTable();
        table.m_name = name;
        table.m_data = data;
        s_tables[name] = table;
        MsgManager.Broadcast(MsgHelper.Action("data", "action_" + name + "_update"), new Hashtable());
    }
}
