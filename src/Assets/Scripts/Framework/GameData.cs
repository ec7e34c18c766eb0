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

    public static Dictionary<int, GameBaseData.MoreInterface> GetMoreInterfaceDict()
    {
        Dictionary<int, GameBaseData.MoreInterface> dict;
        DataTable table = DataManager.GetTable("game_more_interface");
        if (table == null || !BaseDataUtil.TryParse(table.m_data, out dict))
            dict = new Dictionary<int, GameBaseData.MoreInterface>();
        return dict;
    }
}
