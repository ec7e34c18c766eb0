/*
 * Turns static-data JSON into typed dictionaries or lists, and turns such collections back into
 * JSON. Each TryParse first assigns an empty result, so callers get a non-null collection even on
 * failure. It then creates one row per entry and lets the row parse itself. It stops at the first
 * entry that fails and returns false, keeping the rows parsed before it.
 */
using System.Collections.Generic;

// Parses static-data tables ({"id": row, ...} or [row, ...]) into their rows, and writes them back.
public class BaseDataUtil
{
    public static bool TryParse<T>(JSONObject json, out Dictionary<int, T> result) where T : BaseData, new()
    {
        result = new Dictionary<int, T>();
        if (json == null || !json.IsTable())
            return false;
        for (int i = 0; i < json.keys.Count; i++)
        {
            int id;
            T row = new T();
            // A key that is not an integer, such as "a", fails the whole table just as a row that
            // does not parse does.
            if (!int.TryParse(json.keys[i], out id) || !row.TryParse(json[json.keys[i]]))
                return false;
            // The indexer overwrites, so a key seen twice keeps its last row.
            result[id] = row;
        }
        return true;
    }

    public static bool TryParse<T>(JSONObject json, out Dictionary<string, T> result) where T : BaseData, new()
    {
        result = new Dictionary<string, T>();
        if (json == null || !json.IsTable())
            return false;
        for (int i = 0; i < json.keys.Count; i++)
        {
            T row = new T();
            if (!row.TryParse(json[json.keys[i]]))
                return false;
            result[json.keys[i]] = row;
        }
        return true;
    }

    public static bool TryParse<T>(JSONObject json, out List<T> result) where T : BaseData, new()
    {
        result = new List<T>();
        if (json == null)
            return false;
        for (int i = 0; i < json.list.Count; i++)
        {
            T row = new T();
            if (!row.TryParse(json.list[i]))
                return false;
            result.Add(row);
        }
        return true;
    }

    public static bool TryParse(JSONObject json, out Dictionary<int, string> result)
    {
        result = new Dictionary<int, string>();
        if (json == null || !json.IsTable())
            return false;
        for (int i = 0; i < json.keys.Count; i++)
        {
            int id;
            if (!int.TryParse(json.keys[i], out id))
                return false;
            // Values are read as text whatever their JSON type, so only a non-integer key can make
            // this overload fail.
            result[id] = json[json.keys[i]].AsString();
        }
        return true;
    }

    public static bool TryParse(JSONObject json, out List<string> result)
    {
        result = new List<string>();
        if (json == null)
            return false;
        // Unlike the row overloads, nothing here can fail once json is not null.
        for (int i = 0; i < json.list.Count; i++)
            result.Add(json.list[i].AsString());
        return true;
    }

    public static bool TryParse(JSONObject json, out Dictionary<string, string> result)
    {
        result = new Dictionary<string, string>();
        if (json == null || !json.IsTable())
            return false;
        for (int i = 0; i < json.keys.Count; i++)
            result[json.keys[i]] = json[json.keys[i]].AsString();
        return true;
    }

    private static JSONObject Row(object row)
    {
        // Strings go through JsonSerializer so they come out as quoted, escaped JSON strings (hi
        // becomes "hi"). Any other value is parsed from its ToString text, so 5 stays the number
        // 5.
        return row is string ? new JSONObject(System.Text.Json.JsonSerializer.Serialize((string)row)) : new JSONObject(row.ToString());
    }

    public static JSONObject ToJson<K, T>(Dictionary<K, T> table)
    {
        if (table == null)
            return new JSONObject(JSONObject.Type.NULL);
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        foreach (KeyValuePair<K, T> pair in table)
            json.AddField(pair.Key.ToString(), Row(pair.Value));
        return json;
    }

    public static JSONObject ToJson<T>(List<T> table)
    {
        if (table == null)
            return new JSONObject(JSONObject.Type.NULL);
        JSONObject json = new JSONObject(JSONObject.Type.ARRAY);
        foreach (T row in table)
            json.list.Add(Row(row));
        return json;
    }
}
