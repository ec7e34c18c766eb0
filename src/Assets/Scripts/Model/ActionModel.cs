using System.Collections.Generic;

// The actions: the player's own (svr_p_action_list) and the alliance's (svr_al_action_list),
// each {action_id: {"type", "status", "begin", "end", "cost", "src_name", "src_coord": [x, y],
// "src_aid", "can_help", "param": {"total", "troops": [{"id", "num"}]}}}.
public class ActionModel
{
    /// <summary>
    /// Index 0 is the player's list and 1 the alliance's; list_type and GetItemActionByBuffId rely
    /// on this order.
    /// </summary>
    private static string[] s_action_tables = new string[] { "svr_p_action_list", "svr_al_action_list" };

    private static JSONObject GetActionList(string table_name)
    {
        DataTable table = DataManager.GetTable(table_name);
        // Null when the table is missing; callers check the result with JSONObject.IsValid.
        return table == null ? null : table.m_data;
    }

    private static ActionDetail ParseActionDetail(string id, JSONObject json)
    {
        ActionDetail detail = new ActionDetail();
        // The id is the JSON key; a key that is not a number makes long.Parse throw
        // FormatException.
        detail.m_action_id = long.Parse(id);
        detail.m_action_type = json["type"].i;
        detail.m_action_status = json["status"].i;
        detail.m_time_begin = json["begin"].l;
        detail.m_time_end = json["end"].l;
        detail.m_time_cost = json["cost"].l;
        detail.m_source_user_name = json["src_name"].str;
        detail.m_source_coord = new Coord(json["src_coord"][0].i, json["src_coord"][1].i);
        detail.m_source_alliance_id = json["src_aid"].l;
        detail.m_total_can_help = json["can_help"].i;
        JSONObject param = json["param"];
        // The fields decide the kind, in this order: "troops", then "game_id", then "id". A param
        // with troops is a march even if it also has an id; with none of them m_param stays null.
        if (JSONObject.IsValid(param) && param.HasField("troops"))
        {
            ActionParamMarch march = new ActionParamMarch();
            march.m_total_num = param["total"].i;
            for (int i = 0; i < param["troops"].list_count; i++)
            {
                TroopSize troop = new TroopSize();
                troop.m_id = param["troops"][i]["id"].i;
                troop.m_num = param["troops"][i]["num"].l;
                march.m_troop_list.Add(troop);
            }
            detail.m_param = march;
        }
        else if (JSONObject.IsValid(param) && param.HasField("game_id")) // a forge: {"game_id"}
        {
            ActionParamEquip equip = new ActionParamEquip();
            equip.m_game_id = param["game_id"].i;
            detail.m_param = equip;
        }
        else if (JSONObject.IsValid(param) && param.HasField("id")) // a research: {"id"}
        {
            ActionParamResearch research = new ActionParamResearch();
            research.m_id = param["id"].i;
            detail.m_param = research;
        }
        return detail;
    }

    // the actions of a kind (Const.ACTION_ENUM): the player's own (list_type 0), also the
    // alliance's (list_type 1)
    public static List<ActionDetail> GetActionDetailList(int action_type, int list_type)
    {
        List<ActionDetail> detail_list = new List<ActionDetail>();
        // list_type 0 reads only the player's table and 1 reads both; a larger value stops at the
        // tables there are. Example: list_type 5 still reads t = 0 and 1.
        for (int t = 0; t <= list_type && t < s_action_tables.Length; t++)
        {
            JSONObject action_list = GetActionList(s_action_tables[t]);
            if (!JSONObject.IsValid(action_list))
                continue;
            for (int i = 0; i < action_list.keys.Count; i++)
            {
                JSONObject json = action_list[action_list.keys[i]];
                // Filtered on type alone; any status is taken.
                if (json["type"].i == action_type)
                    detail_list.Add(ParseActionDetail(action_list.keys[i], json));
            }
        }
        return detail_list;
    }

    public static List<ActionDetail> GetActionDetailList(Const.ACTION_ENUM action_type, int list_type)
    {
        return GetActionDetailList((int)action_type, list_type);
    }

    // the player's action of an item that gives the buff (param {"buff_id"}); INVALID_ACTION_ID
    // when there is none
    public static ActionDetail GetItemActionByBuffId(int buff_id)
    {
        // Only the player's own list is searched, and the first match in key order is returned.
        JSONObject action_list = GetActionList(s_action_tables[0]);
        if (JSONObject.IsValid(action_list))
        {
            for (int i = 0; i < action_list.keys.Count; i++)
            {
                JSONObject param = action_list[action_list.keys[i]]["param"];
                if (JSONObject.IsValid(param) && param.HasField("buff_id") && param["buff_id"].i == buff_id)
                    return ParseActionDetail(action_list.keys[i], action_list[action_list.keys[i]]);
            }
        }
        return GetInvalidAction();
    }

    // no action: its id INVALID_ACTION_ID
    public static ActionDetail GetInvalidAction()
    {
        ActionDetail invalid = new ActionDetail();
        invalid.m_action_id = ActionDetail.INVALID_ACTION_ID;
        return invalid;
    }

    public static ActionDetail GetActionDetail(long action_id)
    {
        // The player's list is searched before the alliance's, so an id found in both gives the
        // player's action.
        foreach (string table_name in s_action_tables)
        {
            JSONObject action_list = GetActionList(table_name);
            if (JSONObject.IsValid(action_list) && action_list.HasField(action_id.ToString()))
                return ParseActionDetail(action_id.ToString(), action_list[action_id.ToString()]);
        }
        return GetInvalidAction();
    }

    // finishes an action at once for gems
    public static MdNetParam RequestGemSpeedUp(long action_id, int gem_cost)
    {
        // Nothing is sent here; the request is returned to the caller.
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "gem_speed_up");
        // Arguments go as key0 and key1: the action id, then the gem cost.
        mdnp.AddParam("key0", action_id);
        mdnp.AddParam("key1", gem_cost);
        return mdnp;
    }

    // finishes an action whose time left is within the free time
    public static MdNetParam RequestFreeSpeedUp(long action_id)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "free_speed_up");
        mdnp.AddParam("key0", action_id);
        return mdnp;
    }

    public static MdNetParam RequestCancel(long action_id)
    {
        MdNetParam mdnp = new MdNetParam(Const.s_server_url, "cancel_action");
        mdnp.AddParam("key0", action_id);
        return mdnp;
    }

    // action_type: the kind (Const.ACTION_ENUM) the caller holds; an action id is one in all
    // kinds and lists, so the id alone finds it
    public static ActionDetail GetActionDetail(long action_id, int action_type)
    {
        return GetActionDetail(action_id);
    }
}
