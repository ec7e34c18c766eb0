// The player's buildings, from svr_building ({pos: {"type": t, "level": l}}).
public class BuildingModel
{
    private static JSONObject GetBuildingList()
    {
        DataTable table = DataManager.GetTable("svr_building");
        return table == null ? null : table.m_data;
    }

    // the position of the first building of this type; -1 when there is none
    public static int GetPosByType(int type)
    {
        JSONObject building_list = GetBuildingList();
        if (!JSONObject.IsValid(building_list))
            return -1;
        for (int i = 0; i < building_list.keys.Count; i++)
        {
            if (building_list[building_list.keys[i]]["type"].i == type)
                return int.Parse(building_list.keys[i]);
        }
        return -1;
    }

    public static BuildingDetail GetBuildingDetail(int pos)
    {
        BuildingDetail detail = new BuildingDetail();
        detail.m_pos_id = pos;
        detail.m_name = string.Empty;
        JSONObject building_list = GetBuildingList();
        if (!JSONObject.IsValid(building_list) || !building_list.HasField(pos.ToString()))
            return detail;
        JSONObject building = building_list[pos.ToString()];
        detail.m_type = building["type"].i;
        detail.m_level = building["level"].i;
        DocmBaseData.Building doc_building;
        if (DocmData.TryBuildingById(detail.m_type, out doc_building))
            detail.m_name = doc_building.name;
        return detail;
    }
}
