// The player's alliance: svr_player's "alliance_id" (0: none).
public class AllianceModel
{
    public static bool HasJoin()
    {
        DataTable table = DataManager.GetTable("svr_player");
        return table != null && JSONObject.IsValid(table.m_data) && table.m_data.HasField("alliance_id") && table.m_data["alliance_id"].l > 0;
    }
}
