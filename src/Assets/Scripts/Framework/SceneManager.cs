// The scene the game shows: the city ("FreeMap", where it starts after the login) or the world
// map ("WorldMap"). MdUtil's switches change it.
public class SceneManager
{
    private static string s_cur_scene = "FreeMap";

    public static string GetCurScene()
    {
        return s_cur_scene;
    }

    public static void SetCurScene(string scene)
    {
        s_cur_scene = scene;
    }
}
