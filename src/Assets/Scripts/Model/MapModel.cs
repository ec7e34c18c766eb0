using System.Collections.Generic;
using System.IO;
using UnityEngine;

// The world map's tiles the client has fetched.
public class MapModel
{
    private static Dictionary<int, JSONObject> s_tile_cache = new Dictionary<int, JSONObject>();

    // the server whose map is shown; 0 until set
    private static int s_map_svr_id = 0;

    public static void ClearCache()
    {
        s_tile_cache.Clear();
    }

    // the server whose map is shown: the player's own (svr_player server_id) until one is set
    public static int GetMapSvrId()
    {
        if (s_map_svr_id != 0)
            return s_map_svr_id;
        return UserData.GetServerId();
    }

    // shows a server's map: loads its lakes from the downloaded file static_files/op_<id>_all_lake.bytes.txt
    // as the table op_<id>_all_lake
    public static void SetMapSvrId(int svr_id)
    {
        s_map_svr_id = svr_id;
        string lake_file = AssetUpdateManager.GetAssetPath("static_files", "op_" + svr_id + "_all_lake.bytes.txt");
        if (!File.Exists(lake_file))
        {
            Debug.LogError("[MapModel] no lake file for the server " + svr_id);
            return;
        }
        JSONObject lake_json = new JSONObject(File.ReadAllText(lake_file));
        DataManager.SetTable("op_" + svr_id + "_all_lake", lake_json, null, null);
    }
}
