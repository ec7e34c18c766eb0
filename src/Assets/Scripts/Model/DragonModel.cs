// The player's dragon, from svr_dragon.
public class DragonModel
{
    public static DragonBrief GetSelfDragonBrief()
    {
        DragonBrief brief = new DragonBrief();
        brief.m_name = string.Empty;
        DataTable table = DataManager.GetTable("svr_dragon");
        if (table != null && JSONObject.IsValid(table.m_data))
        {
            JSONObject dragon = table.m_data;
            if (dragon.HasField("name"))
                brief.m_name = dragon["name"].str;
            if (dragon.HasField("level"))
                brief.m_level = dragon["level"].i;
        }
        return brief;
    }
}
