using System.Collections.Generic;

// The world map's tiles the client has fetched.
public class MapModel
{
    private static Dictionary<int, JSONObject> s_tile_cache = new Dictionary<int, JSONObject>();

    public static void ClearCache()
    {
        s_tile_cache.Clear();
    }
}
