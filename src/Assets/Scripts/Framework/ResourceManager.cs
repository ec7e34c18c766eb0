using UnityEngine;

// Loads the game's assets: text and prefabs from Resources.
public class ResourceManager
{
    public static Object Load(string path)
    {
        return Resources.Load(path);
    }

    // a copy of the prefab at path, named as the prefab; null if path holds no prefab
    public static GameObject LoadInstantiate(string path)
    {
        GameObject prefab = Load(path) as GameObject;
        if (prefab == null)
            return null;
        GameObject go = Object.Instantiate(prefab);
        // named without "(Clone)", so LoadAnimation can find an earlier copy by name
        go.name = prefab.name;
        return go;
    }

    // one copy of the animation's prefab under parent (a copy already there is replaced);
    // on_loaded gets the copy
    public static GameObject LoadAnimation(Transform parent, string path, Callback<GameObject> on_loaded = null)
    {
        GameObject go = LoadInstantiate(path);
        // no prefab at path: parent is untouched and on_loaded is not called
        if (go == null)
            return null;
        foreach (Transform child in parent)
        {
            if (child.name == go.name)
                Object.DestroyImmediate(child.gameObject);
        }
        // false, then position and scale reset, so the copy sits at the parent's origin at scale 1
        go.transform.SetParent(parent, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        if (on_loaded != null)
            on_loaded(go);
        return go;
    }
}
