using System.Collections.Generic;

// The static number data, parsed from the game_ tables the server sent.
public class GameData
{
    // the game's basic factors: game_basic_factor {id: value}; 0 when absent
    public static int GetBasicFactor(int id)
    {
        DataTable table = DataManager.GetTable("game_basic_factor");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField(id.ToString()))
            return 0;
        return table.m_data[id.ToString()].i;
    }

    // a game_ table's rows {id: row}, parsed; empty when the table is missing or does not parse
    public static Dictionary<int, T> GetDict<T>(string table_name) where T : BaseData, new()
    {
        Dictionary<int, T> dict;
        DataTable table = DataManager.GetTable(table_name);
        if (table == null || !BaseDataUtil.TryParse(table.m_data, out dict))
            dict = new Dictionary<int, T>();
        return dict;
    }

    // the ids of a table's rows that match, in order
    public static List<int> GetIdList<T>(Dictionary<int, T> dict, System.Predicate<T> match)
    {
        List<int> id_list = new List<int>();
        foreach (KeyValuePair<int, T> pair in dict)
        {
            if (match(pair.Value))
                id_list.Add(pair.Key);
        }
        id_list.Sort();
        return id_list;
    }

    // one row of a game_ table {id: row}, parsed alone; the empty row when it is missing or does
    // not parse
    public static bool TryRow<T>(string table_name, int id, out T row) where T : BaseData, new()
    {
        row = new T();
        DataTable table = DataManager.GetTable(table_name);
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField(id.ToString()))
            return false;
        T parsed = new T();
        if (!parsed.TryParse(table.m_data[id.ToString()]))
            return false;
        row = parsed;
        return true;
    }

    // a lord level's row of game_lord_exp {level: {"exp", "force", "skill_point", "reward"}}
    public static bool TryGetLordExpById(int level, out GameBaseData.LordExp lord_exp)
    {
        return TryRow("game_lord_exp", level, out lord_exp);
    }

    public static Dictionary<int, GameBaseData.MoreInterface> GetMoreInterfaceDict()
    {
        return GetDict<GameBaseData.MoreInterface>("game_more_interface");
    }

    // the dragon skills by the place they are shown at (0, 1, ...): game_dragon_show_skill
    public static Dictionary<int, GameBaseData.ShowSkill> GetDragonShowSkillDict()
    {
        return GetDict<GameBaseData.ShowSkill>("game_dragon_show_skill");
    }

    // the monster skills by the place they are shown at: game_dragon_show_skill_monster
    public static Dictionary<int, GameBaseData.ShowSkill> GetDragonShowSkillMonsterDict()
    {
        return GetDict<GameBaseData.ShowSkill>("game_dragon_show_skill_monster");
    }

    // the kinds of building (game_building), by kind
    public static Dictionary<int, GameBaseData.Building> GetBuildingDict()
    {
        return GetDict<GameBaseData.Building>("game_building");
    }

    // the areas of the city (game_building_area), by area
    public static Dictionary<int, GameBaseData.BuildingArea> GetBuildingAreaDict()
    {
        return GetDict<GameBaseData.BuildingArea>("game_building_area");
    }

    // the researches (game_research), by id
    public static Dictionary<int, GameBaseData.Research> GetResearchDict()
    {
        return GetDict<GameBaseData.Research>("game_research");
    }

    // the categories of researches (game_research_tree), by category
    public static Dictionary<int, GameBaseData.ResearchTree> GetResearchTreeDict()
    {
        return GetDict<GameBaseData.ResearchTree>("game_research_tree");
    }

    // the buffs (game_buff_info), by id
    public static Dictionary<int, GameBaseData.BuffInfo> GetBuffInfoDict()
    {
        return GetDict<GameBaseData.BuffInfo>("game_buff_info");
    }

    public static bool TryGetBuffInfoById(int id, out GameBaseData.BuffInfo info)
    {
        return TryRow("game_buff_info", id, out info);
    }

    // the dragon skills (game_dragon_skill), by id
    public static Dictionary<int, GameBaseData.Skill> GetDragonSkillDict()
    {
        return GetDict<GameBaseData.Skill>("game_dragon_skill");
    }

    public static bool TryGetDragonSkillById(int id, out GameBaseData.Skill skill)
    {
        return TryRow("game_dragon_skill", id, out skill);
    }

    // the monster skills (game_dragon_skill_monster), by id
    public static Dictionary<int, GameBaseData.Skill> GetDragonSkillMonsterDict()
    {
        return GetDict<GameBaseData.Skill>("game_dragon_skill_monster");
    }

    public static bool TryGetDragonSkillMonsterById(int id, out GameBaseData.Skill skill)
    {
        return TryRow("game_dragon_skill_monster", id, out skill);
    }

    // the lord's skills (game_lord_skill), by id
    public static bool TryGetLordSkillById(int id, out GameBaseData.Skill skill)
    {
        return TryRow("game_lord_skill", id, out skill);
    }

    // the lord's skills by the place they are shown at: game_lord_show_skill
    public static Dictionary<int, GameBaseData.ShowSkill> GetLordShowSkillDict()
    {
        return GetDict<GameBaseData.ShowSkill>("game_lord_show_skill");
    }
}
