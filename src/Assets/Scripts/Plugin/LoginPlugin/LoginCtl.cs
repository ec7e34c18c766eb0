/*
 * Runs the login sequence once the window opens. Each static module is fetched in turn, and each
 * request finishes before the next one starts; after that the login request goes to the server. A
 * failed module is only logged, and the loop moves on. A failed login ends the coroutine, leaving
 * the window open and LoginOver false. Only a successful login sets LoginOver and broadcasts this
 * plugin's close.
 */
using System.Collections;
using UnityEngine;

// The login window: it loads the static modules and the player's tables from the server, then
// closes (GameStart removes it when its close ends).
public class LoginCtl : WindowBaseCtl
{
    // the static modules the client reads from the start
    private static string[] s_static_modules = new string[]
    {
        "doc_label",
        "doc_err_info",
        "doc_item",
        "doc_more",
        "doc_help",
        "doc_building",
        "doc_dragon_skill",
        "doc_dragon_monster_skill",
        "game_item",
        "game_more_interface",
        "game_basic_factor",
        "game_dragon_skill",
        "game_dragon_skill_monster",
        "game_dragon_show_skill",
        "game_dragon_show_skill_monster",
        "game_server",
        "doc_rewards",
        "game_lord_exp",
        "game_dragon_level",
        "doc_support_mail",
        "doc_support_mail_body",
        "game_iap",
        "game_asset",
        "game_building",
        "game_building_area",
        "game_research",
        "game_research_tree",
        "doc_research",
        "doc_research_tree",
        "doc_equipment",
        "doc_equipment_material",
        "doc_equipment_crystal",
        "doc_equipment_soul",
        "doc_equipment_pieces",
        "doc_equipment_quality",
        "doc_buff_equip_func",
        "doc_buff_info",
        "game_equipment",
        "game_equipment_material",
        "game_equipment_soul",
        "game_equipment_parts",
        "game_buff_info",
        "game_scroll",
        "game_soul_forge",
        "game_equipment_crystal",
        "game_equip_slot",
    };

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        // LoginOver is cleared first, so it reads false while the modules and the login are
        // pending, and stays false if the login fails.
        DataManager.LoginOver = false;
        foreach (string module in s_static_modules)
        {
            MdNetParam get_data = Md5Model.RequestGetData(module);
            yield return StartCoroutine(NetProtocol.SyncRequest(get_data));
            // GetErrCode is called with false here, but with its default for the login below. Here
            // the result only decides whether an error is logged.
            if (NetProtocol.GetErrCode(get_data, false) != NetProtocol.NET_OK)
                Debug.LogError("[Login] the module " + module + " failed");
        }

        MdNetParam login = new MdNetParam(Const.s_server_url, "login");
        yield return StartCoroutine(NetProtocol.SyncRequest(login));
        if (NetProtocol.GetErrCode(login) != NetProtocol.NET_OK)
            yield break;

        DataManager.LoginOver = true;
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
    }
}
