// A row of a static-data table, parsed from the table's JSON.
public interface BaseData
{
    bool TryParse(JSONObject json);
}
