using System.Collections.Generic;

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
        // With no table, there is no position: -1.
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
        // With no such building the detail holds only the position and an empty name; type and
        // level stay 0.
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
        // The name comes from the text data; without an entry it stays empty.
        if (DocmData.TryBuildingById(detail.m_type, out doc_building))
            detail.m_name = doc_building.name;
        return detail;
    }

    // the castle's kind; its level opens the other kinds (game_building's "castle_level")
    public const int CASTLE_TYPE = 1;

    // the player's buildings of a kind: how many, and the highest level (0 when there is none)
    private static int GetBuildingNumByType(int type, out int max_level)
    {
        int num = 0;
        // With no building of the type, the count and the level are both 0.
        max_level = 0;
        JSONObject building_list = GetBuildingList();
        if (!JSONObject.IsValid(building_list))
            return num;
        for (int i = 0; i < building_list.keys.Count; i++)
        {
            JSONObject building = building_list[building_list.keys[i]];
            if (building["type"].i != type)
                continue;
            num++;
            if (building["level"].i > max_level)
                max_level = building["level"].i;
        }
        return num;
    }

    public static int GetMaxLevelByType(int type)
    {
        int max_level;
        GetBuildingNumByType(type, out max_level);
        return max_level;
    }

    // the kinds of a category (BUILDING_TYPE), in id order
    private static List<int> GetKindList(Dictionary<int, GameBaseData.Building> building_dict, int category)
    {
        return GameData.GetIdList(building_dict, building => building.category == category);
    }

    // the kinds of a category the CreateBuilding window lists; only_can_build: only those the
    // player has fewer of than their limit. m_can_build: the castle is high enough
    public static List<BuildingBrief> GetBuildingBriefList(int category, bool only_can_build)
    {
        List<BuildingBrief> brief_list = new List<BuildingBrief>();
        Dictionary<int, GameBaseData.Building> building_dict = GameData.GetBuildingDict();
        // The castle level is the top level among the castles (CASTLE_TYPE).
        int castle_level = GetMaxLevelByType(CASTLE_TYPE);
        foreach (int id in GetKindList(building_dict, category))
        {
            GameBaseData.Building building = building_dict[id];
            int max_level;
            BuildingBrief brief = new BuildingBrief();
            brief.m_id = id;
            brief.m_own = GetBuildingNumByType(id, out max_level);
            // A kind the player has reached the limit of is dropped. Example: limit 1 with one
            // built is left out.
            if (only_can_build && brief.m_own >= building.limit)
                continue;
            // m_can_build is set only for the kinds kept in the list.
            brief.m_can_build = castle_level >= building.castle_level;
            brief.m_icon_name = DataUtil.GetIconName(ICON_TYPE.BUILDING, id);
            brief.m_name = string.Empty;
            brief.m_short_desc = string.Empty;
            DocmBaseData.Building doc_building;
            if (DocmData.TryBuildingById(id, out doc_building))
            {
                brief.m_name = doc_building.name;
                brief.m_short_desc = doc_building.short_desc;
            }
            brief_list.Add(brief);
        }
        return brief_list;
    }

    // by_kind: how many kinds of the category the player has built; else how many buildings
    public static int GetCurBuildingNum(int category, bool by_kind)
    {
        int cur_num = 0;
        foreach (int id in GetKindList(GameData.GetBuildingDict(), category))
        {
            int max_level;
            int num = GetBuildingNumByType(id, out max_level);
            // Example: kind A with 2 built and kind B with none give 1 by kind and 2 by building.
            cur_num += by_kind ? (num > 0 ? 1 : 0) : num;
        }
        return cur_num;
    }

    // how many kinds the category has
    public static int GetMaxBuildingNum(int category)
    {
        // Counts kinds, not plots: the by-kind value of GetCurBuildingNum reaches it once every
        // kind is built.
        return GetKindList(GameData.GetBuildingDict(), category).Count;
    }

    // whether a kind of the category (only_can_build: one still listed) may be built more than once
    public static bool HasCanBuildMultiple(int category, bool only_can_build)
    {
        Dictionary<int, GameBaseData.Building> building_dict = GameData.GetBuildingDict();
        foreach (BuildingBrief brief in GetBuildingBriefList(category, only_can_build))
        {
            // A limit above 1 means more than one of the kind is allowed.
            if (building_dict[brief.m_id].limit > 1)
                return true;
        }
        return false;
    }

    // the area a kind stands in; -1 for an unknown kind
    public static int GetAreaTypeById(int id)
    {
        GameBaseData.Building building;
        if (GameData.GetBuildingDict().TryGetValue(id, out building))
            return building.area;
        return -1;
    }

    // whether the player's buildings in the area fill all its plots
    public static bool IsBuildingMaxInArea(int area)
    {
        GameBaseData.BuildingArea building_area;
        // An unknown area is never full.
        if (!GameData.GetBuildingAreaDict().TryGetValue(area, out building_area))
            return false;
        int num = 0;
        Dictionary<int, GameBaseData.Building> building_dict = GameData.GetBuildingDict();
        foreach (KeyValuePair<int, GameBaseData.Building> pair in building_dict)
        {
            int max_level;
            if (pair.Value.area == area)
                num += GetBuildingNumByType(pair.Key, out max_level);
        }
        // Counts every kind in the area, whatever its category. Example: 4 plots with 4 buildings
        // is full.
        return num >= building_area.plots;
    }

    // whether the area of the category's kinds is full (the window warns at its top)
    public static bool NeedShowWarningTitle(int category)
    {
        Dictionary<int, GameBaseData.Building> building_dict = GameData.GetBuildingDict();
        List<int> checked_area = new List<int>();
        foreach (int id in GetKindList(building_dict, category))
        {
            int area = building_dict[id].area;
            // Each area is checked once, even when several kinds share it.
            if (checked_area.Contains(area))
                continue;
            checked_area.Add(area);
            if (IsBuildingMaxInArea(area))
                return true;
        }
        return false;
    }

    // the top level of the player's buildings of this function (kind); 0 when there is none
    public static int GetMaxLevelByFunction(int function)
    {
        // The function number goes in as a building type, so WORKSHOP (8) reads the buildings of
        // type 8.
        return GetMaxLevelByType(function);
    }
}
