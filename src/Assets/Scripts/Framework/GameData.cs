using System.Collections.Generic;

// The static number data, parsed from the game_ tables the server sent.
public class GameData
{
    public static Dictionary<int, GameBaseData.MoreInterface> GetMoreInterfaceDict()
    {
        Dictionary<int, GameBaseData.MoreInterface> dict;
        DataTable table = DataManager.GetTable("game_more_interface");
        if (table == null || !BaseDataUtil.TryParse(table.m_data, out dict))
            dict = new Dictionary<int, GameBaseData.MoreInterface>();
        return dict;
    }
}
