using System.Collections.Generic;

// The items: their text from doc_item, their numbers from game_item ({id: {"price", "icon"}}),
// and what the player owns from svr_item ({id: num}). game_item's "function" is what an item
// does, "display_rely" [[min, max], ...] the levels it is shown for.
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
        item.m_display_rely_list = new List<DisplayRely>();
        if (game_item != null && game_item.HasField("display_rely"))
        {
            JSONObject rely_list = game_item["display_rely"];
            for (int i = 0; i < rely_list.list_count; i++)
            {
                DisplayRely rely = new DisplayRely();
                rely.m_min_num = rely_list[i][0].i;
                rely.m_max_num = rely_list[i][1].i;
                item.m_display_rely_list.Add(rely);
            }
        }
        return item;
    }

    // an item whose use the player confirms first: game_item's "confirm" is the label asking it
    public static bool NeedConfirm(int id, ref string notice_str)
    {
        JSONObject game_item = GetGameItem(id);
        if (game_item == null || !game_item.HasField("confirm"))
            return false;
        notice_str = DocmData.GetLabel(game_item["confirm"].i);
        return true;
    }

    // uses an item; gems: its price when it is bought for the use, else 0
    public static MdNetParam RequestUseItem(int id, int gems)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "use_item");
        mdnp.AddParam("key0", id);
        mdnp.AddParam("key1", gems);
        return mdnp;
    }

    // the items that do this (game_item's "function"), in id order: those the player owns, and
    // the others too when show_all; only those on sale (with a price) when only_on_sale
    public static List<Item> GetItemsByFunction(int function, bool show_all, bool only_on_sale)
    {
        List<Item> item_list = new List<Item>();
        DataTable table = DataManager.GetTable("game_item");
        if (table == null || !JSONObject.IsValid(table.m_data))
            return item_list;
        List<int> id_list = new List<int>();
        for (int i = 0; i < table.m_data.keys.Count; i++)
        {
            int id;
            JSONObject game_item = table.m_data[table.m_data.keys[i]];
            if (int.TryParse(table.m_data.keys[i], out id) && game_item.HasField("function") && game_item["function"].i == function)
                id_list.Add(id);
        }
        id_list.Sort();
        foreach (int id in id_list)
        {
            Item item = GetItemById(id);
            if (!show_all && item.m_own <= 0)
                continue;
            if (only_on_sale && item.m_price <= 0)
                continue;
            item_list.Add(item);
        }
        return item_list;
    }
}
