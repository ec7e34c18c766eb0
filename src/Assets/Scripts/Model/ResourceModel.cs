// The player's resources, from svr_resource ({resource_id: amount}, ResourceType).
public class ResourceModel
{
    public static long GetTotalResourceById(int resource_id)
    {
        DataTable table = DataManager.GetTable("svr_resource");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField(resource_id.ToString()))
            return 0;
        return table.m_data[resource_id.ToString()].l;
    }
}
