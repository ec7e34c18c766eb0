using System.Collections.Generic;
using System.Globalization;

// The store's rules.
public class IapModel
{
    // seconds in the background after which the store's promotion may pop up on return
    private static long s_background_pop_interval = 600;

    public static long GetBackgroundPopInterval()
    {
        return s_background_pop_interval;
    }

    // the gem packs on sale, from the static table game_iap ([{"key", "gems", "price"}, ...])
    public static List<IapBrief> GetIapBriefList()
    {
        List<IapBrief> ib_list = new List<IapBrief>();
        DataTable table = DataManager.GetTable("game_iap");
        if (table == null || !JSONObject.IsValid(table.m_data))
            return ib_list;
        for (int i = 0; i < table.m_data.list_count; i++)
        {
            JSONObject json = table.m_data[i];
            IapBrief ib = new IapBrief();
            ib.m_key = json["key"].AsString();
            ib.m_gems = json["gems"].AsInt();
            ib.m_price = float.Parse(json["price"].AsString(), CultureInfo.InvariantCulture);
            ib_list.Add(ib);
        }
        return ib_list;
    }

    // asks the purchase-check server to verify a store receipt and grant its gems
    public static MdNetParam RequestPurchaseCheck(string product_id, string receipt)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_iap_url, "purchase_check");
        mdnp.AddParam("key0", product_id);
        mdnp.AddParam("key1", receipt);
        return mdnp;
    }
}
