/*
 * Builds the store's running promotions from the server table. GetIapPromoteDetailDict makes one
 * detail for the theme type and one for the normal type, then fills them from the promote list,
 * keeping only entries whose end time is still ahead of the game clock. GetTopIapPromote and
 * TryGetIapPromote rebuild that dictionary on every call, so they always see the table as it is
 * now. IsBlackUser reads its flag from the same table directly.
 */
using System.Collections.Generic;
using System.Globalization;

// The store's promotions, from the server's table svr_iap_promote:
// {"black_user": 0|1, "promote": [{instant_id, project_id, type, iap_type, product_id, ...}]}.
public class IapPromoteModel
{
    // the running promotions of each type (IAP_PROMOTE_TYPE: theme, normal), both always present
    public static Dictionary<int, IapPromoteDetail> GetIapPromoteDetailDict()
    {
        Dictionary<int, IapPromoteDetail> ipd_dict = new Dictionary<int, IapPromoteDetail>();
        // Only these two types are kept; a promotion of any other type is skipped in the loop
        // below.
        int[] type_list = new int[] { (int)IAP_PROMOTE_TYPE.THEME_PROMOTE, (int)IAP_PROMOTE_TYPE.NORMAL_PROMOTE };
        foreach (int type in type_list)
        {
            IapPromoteDetail ipd = new IapPromoteDetail();
            ipd.m_ipb_list = new List<IapPromoteBrief>();
            // Both keys exist before the loop, so the lookups in GetTopIapPromote can't miss even
            // when no promotion runs.
            ipd_dict[type] = ipd;
        }

        JSONObject promote_list = GetPromoteJson();
        long now = TimerManager.GameTime();
        for (int i = 0; i < promote_list.list_count; i++)
        {
            JSONObject promote = promote_list[i];
            int type = promote["type"].AsInt();
            if (!ipd_dict.ContainsKey(type))
                continue;
            IapPromoteBrief ipb = ParseIapPromoteBrief(promote);
            // A promotion ending exactly now counts as ended: with end_time 1000 and now 1000 it
            // is skipped.
            if (ipb.m_end_time <= now)
                continue;
            IapPromoteDetail ipd = ipd_dict[type];
            ipd.m_ipb_list.Add(ipb);
            ipd.m_is_available = true;
            // Writing ipd back keeps the added brief and the flag whether IapPromoteDetail is a
            // class or a struct.
            ipd_dict[type] = ipd;
        }
        return ipd_dict;
    }

    // the promotion shown first: the first running theme promotion, else the first running normal one
    public static IapPromoteBrief GetTopIapPromote()
    {
        Dictionary<int, IapPromoteDetail> ipd_dict = GetIapPromoteDetailDict();
        IapPromoteDetail theme = ipd_dict[(int)IAP_PROMOTE_TYPE.THEME_PROMOTE];
        // m_is_available is set only after a brief was added, so index 0 exists here; it is the
        // earliest in the table's order.
        if (theme.m_is_available)
            return theme.m_ipb_list[0];
        IapPromoteDetail normal = ipd_dict[(int)IAP_PROMOTE_TYPE.NORMAL_PROMOTE];
        if (normal.m_is_available)
            return normal.m_ipb_list[0];
        // Empty strings and an empty bonus list let callers read every field of "no promotion"
        // without null checks.
        IapPromoteBrief none = new IapPromoteBrief();
        none.m_product_id = string.Empty;
        none.m_name = string.Empty;
        none.m_ui_style = string.Empty;
        none.m_ui_theme = string.Empty;
        none.m_bonus_list = new List<Reward>();
        return none;
    }

    // a running promotion by its instant id; false when none runs with that id
    public static bool TryGetIapPromote(int instant_id, out IapPromoteBrief ipb)
    {
        // Only running promotions of the two kept types can match; if an id repeats, the first
        // found wins.
        foreach (IapPromoteDetail ipd in GetIapPromoteDetailDict().Values)
        {
            foreach (IapPromoteBrief brief in ipd.m_ipb_list)
            {
                if (brief.m_instant_id == instant_id)
                {
                    ipb = brief;
                    return true;
                }
            }
        }
        ipb = new IapPromoteBrief();
        return false;
    }

    // a black-listed player is shown no gem packs
    public static bool IsBlackUser()
    {
        DataTable table = DataManager.GetTable("svr_iap_promote");
        if (table == null || !JSONObject.IsValid(table.m_data) || !table.m_data.HasField("black_user"))
            return false;
        return table.m_data["black_user"].AsInt() == 1;
    }

    private static JSONObject GetPromoteJson()
    {
        DataTable table = DataManager.GetTable("svr_iap_promote");
        // A missing table or "promote" field gives an empty array, so callers' loops run zero
        // times.
        if (table == null || !JSONObject.IsValid(table.m_data) || !JSONObject.IsValid(table.m_data["promote"]))
            return new JSONObject(JSONObject.Type.ARRAY);
        return table.m_data["promote"];
    }

    private static IapPromoteBrief ParseIapPromoteBrief(JSONObject json)
    {
        IapPromoteBrief ipb = new IapPromoteBrief();
        ipb.m_instant_id = json["instant_id"].AsInt();
        ipb.m_project_id = json["project_id"].AsInt();
        ipb.m_iap_type = json["iap_type"].AsInt();
        ipb.m_product_id = json["product_id"].AsString();
        ipb.m_name = json["name"].AsString();
        ipb.m_end_time = json["end_time"].l;
        ipb.m_get_gems = json["get_gems"].AsInt();
        ipb.m_present_gems = json["present_gems"].AsInt();
        ipb.m_present_item_value = json["present_item_value"].AsInt();
        // The price comes as a string; the invariant culture parses "4.99" the same on any device
        // locale.
        ipb.m_price = float.Parse(json["price"].AsString(), CultureInfo.InvariantCulture);
        ipb.m_ui_style = json["ui_style"].AsString();
        ipb.m_ui_theme = json["ui_theme"].AsString();
        ipb.m_bonus_list = DataUtil.ParseRewardList(json["bonus"]);
        return ipb;
    }
}
