// The player's own data, read from the server's tables.
public class UserData
{
    private static int s_server_id = -1;
    private static int s_kindom_id = -1;

    private static JSONObject Player()
    {
        DataTable table = DataManager.GetTable("svr_player");
        return table == null ? null : table.m_data;
    }

    public static long GetUserId()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("uid") ? player["uid"].l : 0;
    }

    public static string GetCityName()
    {
        JSONObject player = Player();
        return JSONObject.IsValid(player) && player.HasField("city_name") ? player["city_name"].str : string.Empty;
    }

    // the player's city: svr_player's "city_id", "city_name" and "coord": [x, y]
    public static BaseBasic GetBaseBasic()
    {
        BaseBasic city = new BaseBasic();
        JSONObject player = Player();
        if (!JSONObject.IsValid(player))
            return city;
        city.m_name = GetCityName();
        if (player.HasField("city_id"))
            city.m_id = player["city_id"].i;
        if (player.HasField("coord"))
            city.m_coord = new Coord(player["coord"][0].i, player["coord"][1].i);
        return city;
    }

    // the blog's posts: {"timestamp": [time, ...]}
    public static JSONObject GetBlogTimeJson()
    {
        DataTable table = DataManager.GetTable("svr_blog");
        return table == null ? null : table.m_data;
    }

    // the dragon's skill points not spent yet: svr_dragon's "skill_point"
    public static int GetDragonRemainPoint()
    {
        DataTable table = DataManager.GetTable("svr_dragon");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField("skill_point"))
            return 0;
        return table.m_data["skill_point"].i;
    }

    // the monster skill points not spent yet: svr_dragon's "monster_skill_point"
    public static int GetMonsterRemainPoint()
    {
        DataTable table = DataManager.GetTable("svr_dragon");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField("monster_skill_point"))
            return 0;
        return table.m_data["monster_skill_point"].i;
    }

    // -1: choose again at the next login
    public static void SwitchServer(int server_id)
    {
        s_server_id = server_id;
    }

    public static void SwitchKindom(int kindom_id)
    {
        s_kindom_id = kindom_id;
    }
}
