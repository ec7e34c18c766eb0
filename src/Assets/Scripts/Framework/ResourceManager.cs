using UnityEngine;

// Loads the game's assets: text and prefabs from Resources.
public class ResourceManager
{
    public static Object Load(string path)
    {
        return Resources.Load(path);
    }

}
