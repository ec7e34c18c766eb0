/*
 * Reads and writes one JSON object on disk, keyed by each ConfigType's enum name, for example
 * "MEAU_SERVER_URL". Nothing is cached: every getter loads and parses the file again. ModifyField
 * loads the file, sets one field and rewrites the whole file. A missing file, or one whose JSON is
 * not an object, reads as an empty object.
 */
using System.IO;
using UnityEngine;

// The player's config file (persistentDataPath/config.json): one field for each ConfigType.
public class ConfigUtil
{
    private static string ConfigPath()
    {
        return Path.Combine(Application.persistentDataPath, "config.json");
    }

    public static bool HasConfigFile()
    {
        return File.Exists(ConfigPath());
    }

    private static JSONObject Load()
    {
        if (!HasConfigFile())
            return new JSONObject(JSONObject.Type.OBJECT);
        JSONObject json = new JSONObject(File.ReadAllText(ConfigPath()));
        // A file holding an array or a scalar counts as empty, so the next ModifyField replaces it
        // with an object holding only the new field.
        return json.type == JSONObject.Type.OBJECT ? json : new JSONObject(JSONObject.Type.OBJECT);
    }

    public static JSONObject GetField(ConfigType type)
    {
        return Load()[type.ToString()];
    }

    public static int GetIntField(ConfigType type)
    {
        JSONObject field = GetField(type);
        return field == null ? 0 : field.i;
    }

    public static bool GetBoolField(ConfigType type)
    {
        JSONObject field = GetField(type);
        return field != null && field.b;
    }

    public static void ModifyField(ConfigType type, JSONObject value)
    {
        JSONObject json = Load();
        json.SetField(type.ToString(), value);
        File.WriteAllText(ConfigPath(), json.ToString());
    }
}
