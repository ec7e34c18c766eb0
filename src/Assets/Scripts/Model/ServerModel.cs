// The kingdoms' servers, from the static table game_server ({"sid": {"manor_res_id": n}}).
public class ServerModel
{
    // the resource id of a server's manor (its throne's art); 0 for a server not listed
    public static int GetSerManorResId(int sid)
    {
        DataTable table = DataManager.GetTable("game_server");
        if (table == null || !JSONObject.IsValid(table.m_data))
            return 0;
        JSONObject server = table.m_data[sid.ToString()];
        if (server == null || !server.HasField("manor_res_id"))
            return 0;
        return server["manor_res_id"].AsInt();
    }
}
