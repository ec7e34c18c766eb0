// The alliance's rallies (mass attacks), from svr_rally_war ({action_id: {"status": n}}).
public class RallyWarModel
{
    // 0: none; 1: the rally gathers at the player's consulate
    public static int GetRallyStatus(long action_id)
    {
        DataTable table = DataManager.GetTable("svr_rally_war");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField(action_id.ToString()))
            return 0;
        return table.m_data[action_id.ToString()]["status"].i;
    }
}
