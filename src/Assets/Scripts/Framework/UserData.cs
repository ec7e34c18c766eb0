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

    // the blog's posts: {"timestamp": [time, ...]}
    public static JSONObject GetBlogTimeJson()
    {
        DataTable table = DataManager.GetTable("svr_blog");
        return table == null ? null : table.m_data;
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
