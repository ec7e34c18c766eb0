// Replacement for the Unity asset-store library "JSONObject": a small tree of JSON nodes with the
// members the game calls. Parsing is handed to System.Text.Json (JsonDocument) and writing to
// System.Text.Json (Utf8JsonWriter); this file only keeps the tree.
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    // OBJECT: keys[k] names list[k]. ARRAY: list holds the items, keys stays empty.
    public readonly List<string> keys = new List<string>();
    public readonly List<JSONObject> list = new List<JSONObject>();

    private Type m_type;
    private string m_str;
    private long m_long;        // NUMBER: the integer value (truncated when not an integer)
    private double m_double;    // NUMBER: the value as written
    private bool m_is_integer;  // NUMBER: written as an integer that fits in 64 bits
    private bool m_bool;
    private Dictionary<string, int> m_index;   // OBJECT: key -> position in keys/list

    private static readonly JsonDocumentOptions s_read_options = new JsonDocumentOptions
    {
        AllowTrailingCommas = true,
        CommentHandling = JsonCommentHandling.Skip,
    };

    private static readonly JsonWriterOptions s_write_options = new JsonWriterOptions
    {
        Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
    };

    private JSONObject() { m_type = Type.NULL; }

    public JSONObject(Type type)
    {
        m_type = type;
        if (type == Type.OBJECT) m_index = new Dictionary<string, int>();
    }

    // Parses JSON text. Empty or malformed text gives a NULL node (JSONObject.IsValid is false).
    public JSONObject(string json)
    {
        m_type = Type.NULL;
        if (string.IsNullOrEmpty(json)) return;
        try
        {
            using (JsonDocument doc = JsonDocument.Parse(json, s_read_options))
            {
                CopyFrom(FromElement(doc.RootElement));
            }
        }
        catch (JsonException)
        {
            m_type = Type.NULL;
        }
    }

    public JSONObject(bool value)
    {
        m_type = Type.BOOL;
        m_bool = value;
    }

    public JSONObject(long value)
    {
        SetInteger(value);
    }

    public JSONObject(int value)
    {
        SetInteger(value);
    }

    // ---- reading ----

    public Type type
    {
        get { return m_type; }
    }

    public static bool IsValid(JSONObject json)
    {
        return json != null && json.m_type != Type.NULL;
    }

    public bool IsTable()
    {
        return m_type == Type.OBJECT;
    }

    // The value of a field, or null when this is not an object or has no such field.
    public JSONObject this[string key]
    {
        get
        {
            int pos = IndexOf(key);
            return pos < 0 ? null : list[pos];
        }
    }

    // The item at a position of an array (or the value at a position of an object), or null.
    public JSONObject this[int index]
    {
        get
        {
            if (index < 0 || index >= list.Count) return null;
            return list[index];
        }
    }

    public bool HasField(string key)
    {
        return IndexOf(key) >= 0;
    }

    // Number of fields of an object; 0 for anything else.
    public int keys_count
    {
        get { return keys.Count; }
    }

    // Number of items of an array (values of an object); 0 for anything else.
    public int list_count
    {
        get { return list.Count; }
    }

    public string keys_at(int index)
    {
        return keys[index];
    }

    // The text of a STRING node; null for any other node.
    public string str
    {
        get { return m_type == Type.STRING ? m_str : null; }
    }

    // A BOOL node's value; a number is true when not 0; anything else is false.
    public bool b
    {
        get
        {
            if (m_type == Type.BOOL) return m_bool;
            if (m_type == Type.NUMBER) return m_double != 0;
            return false;
        }
    }

    // The number as a 64-bit integer (full precision for integers); true/false give 1/0; else 0.
    public long l
    {
        get
        {
            if (m_type == Type.NUMBER) return m_long;
            if (m_type == Type.BOOL) return m_bool ? 1 : 0;
            return 0;
        }
    }

    // The number as an int (as the callers add it into ints).
    public int i
    {
        get { return (int)l; }
    }

    public int AsInt()
    {
        if (m_type == Type.STRING)
        {
            int value;
            return int.TryParse(m_str, out value) ? value : 0;
        }
        return (int)l;
    }

    // A STRING node's text; a number or bool as its JSON text; an object or array as JSON; NULL gives null.
    public string AsString()
    {
        if (m_type == Type.STRING) return m_str;
        if (m_type == Type.NULL) return null;
        return ToString();
    }

    // ---- writing ----

    // Sets a field (replacing a field of the same name). A node that is not an object becomes an empty object first.
    public void SetField(string key, JSONObject value)
    {
        if (m_type != Type.OBJECT)
        {
            Clear();
            m_type = Type.OBJECT;
            m_index = new Dictionary<string, int>();
        }
        if (value == null) value = new JSONObject();
        int pos = IndexOf(key);
        if (pos >= 0)
        {
            list[pos] = value;
        }
        else
        {
            m_index[key] = keys.Count;
            keys.Add(key);
            list.Add(value);
        }
    }

    public void AddField(string key, JSONObject value)
    {
        SetField(key, value);
    }

    public void AddField(string key, string value)
    {
        SetField(key, MakeString(value));
    }

    public void AddField(string key, int value)
    {
        SetField(key, new JSONObject(value));
    }

    // Merges another table into this one: an object's fields are set in this object (replacing
    // same names), an array's items are appended to this array; other pairings change nothing.
    public void AddTotalField(JSONObject other)
    {
        if (!IsValid(other)) return;
        if (other.m_type == Type.OBJECT && m_type == Type.OBJECT)
        {
            for (int k = 0; k < other.keys.Count; k++) SetField(other.keys[k], other.list[k]);
        }
        else if (other.m_type == Type.ARRAY && m_type == Type.ARRAY)
        {
            list.AddRange(other.list);
        }
    }

    // Compact JSON text.
    public override string ToString()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, s_write_options))
            {
                Write(writer);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    // ---- inside ----

    private int IndexOf(string key)
    {
        int pos;
        if (m_type != Type.OBJECT || key == null || !m_index.TryGetValue(key, out pos)) return -1;
        return pos;
    }

    private void SetInteger(long value)
    {
        m_type = Type.NUMBER;
        m_long = value;
        m_double = value;
        m_is_integer = true;
    }

    private void Clear()
    {
        keys.Clear();
        list.Clear();
        m_index = null;
        m_str = null;
        m_long = 0;
        m_double = 0;
        m_is_integer = false;
        m_bool = false;
    }

    private void CopyFrom(JSONObject other)
    {
        m_type = other.m_type;
        m_str = other.m_str;
        m_long = other.m_long;
        m_double = other.m_double;
        m_is_integer = other.m_is_integer;
        m_bool = other.m_bool;
        m_index = other.m_index;
        keys.AddRange(other.keys);
        list.AddRange(other.list);
    }

    private static JSONObject MakeString(string value)
    {
        JSONObject node = new JSONObject();
        if (value != null)
        {
            node.m_type = Type.STRING;
            node.m_str = value;
        }
        return node;
    }

    private static JSONObject FromElement(JsonElement element)
    {
        switch (element.ValueKind)
        {
            case JsonValueKind.Object:
            {
                JSONObject node = new JSONObject(Type.OBJECT);
                foreach (JsonProperty property in element.EnumerateObject())
                {
                    node.SetField(property.Name, FromElement(property.Value));
                }
                return node;
            }
            case JsonValueKind.Array:
            {
                JSONObject node = new JSONObject(Type.ARRAY);
                foreach (JsonElement item in element.EnumerateArray())
                {
                    node.list.Add(FromElement(item));
                }
                return node;
            }
            case JsonValueKind.String:
                return MakeString(element.GetString());
            case JsonValueKind.Number:
            {
                long whole;
                if (element.TryGetInt64(out whole)) return new JSONObject(whole);
                JSONObject node = new JSONObject();
                node.m_type = Type.NUMBER;
                node.m_double = element.GetDouble();
                node.m_long = (long)node.m_double;
                return node;
            }
            case JsonValueKind.True:
                return new JSONObject(true);
            case JsonValueKind.False:
                return new JSONObject(false);
            default:
                return new JSONObject();
        }
    }

    private void Write(Utf8JsonWriter writer)
    {
        switch (m_type)
        {
            case Type.OBJECT:
                writer.WriteStartObject();
                for (int k = 0; k < keys.Count; k++)
                {
                    writer.WritePropertyName(keys[k]);
                    list[k].Write(writer);
                }
                writer.WriteEndObject();
                break;
            case Type.ARRAY:
                writer.WriteStartArray();
                for (int k = 0; k < list.Count; k++) list[k].Write(writer);
                writer.WriteEndArray();
                break;
            case Type.STRING:
                writer.WriteStringValue(m_str);
                break;
            case Type.NUMBER:
                if (m_is_integer) writer.WriteNumberValue(m_long);
                else writer.WriteNumberValue(m_double);
                break;
            case Type.BOOL:
                writer.WriteBooleanValue(m_bool);
                break;
            default:
                writer.WriteNullValue();
                break;
        }
    }
}
