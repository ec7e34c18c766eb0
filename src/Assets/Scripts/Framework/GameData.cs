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

    // a lord level's row of game_lord_exp {level: {"exp", "force", "skill_point", "reward"}}
    public static bool TryGetLordExpById(int level, out GameBaseData.LordExp lord_exp)
    {
        lord_exp = new GameBaseData.LordExp();
        DataTable table = DataManager.GetTable("game_lord_exp");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField(level.ToString()))
            return false;
        return lord_exp.TryParse(table.m_data[level.ToString()]);
    }

    public static Dictionary<int, GameBaseData.MoreInterface> GetMoreInterfaceDict()
    {
        Dictionary<int, GameBaseData.MoreInterface> dict;
        DataTable table = DataManager.GetTable("game_more_interface");
        if (table == null || !BaseDataUtil.TryParse(table.m_data, out dict))
            dict = new Dictionary<int, GameBaseData.MoreInterface>();
        return dict;
    }
}
