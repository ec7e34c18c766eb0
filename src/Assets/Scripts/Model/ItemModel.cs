// The items: their text from doc_item, their numbers from game_item ({id: {"price", "icon"}}),
// and what the player owns from svr_item ({id: num}).
public class ItemModel
{
    private static JSONObject GetGameItem(int id)
    {
        DataTable table = DataManager.GetTable("game_item");
        return table == null || !JSONObject.IsValid(table.m_data) ? null : table.m_data[id.ToString()];
    }

    public static int GetItemOwn(int id)
    {
        DataTable table = DataManager.GetTable("svr_item");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField(id.ToString()))
            return 0;
        return table.m_data[id.ToString()].i;
    }

    public static int GetItemNowPrice(int id)
    {
        JSONObject game_item = GetGameItem(id);
        return game_item == null || !game_item.HasField("price") ? 0 : game_item["price"].i;
    }

    public static Item GetItemById(int id)
    {
        Item item = new Item();
        item.m_id = id;
        DocmBaseData.Item doc_item;
        if (DocmData.TryItemById(id, out doc_item))
        {
            item.m_name = doc_item.name;
            item.m_desc = doc_item.desc;
        }
        JSONObject game_item = GetGameItem(id);
        item.m_icon_name = game_item != null && game_item.HasField("icon") ? game_item["icon"].str : string.Empty;
        item.m_price = GetItemNowPrice(id);
        item.m_own = GetItemOwn(id);
        return item;
    }
}
