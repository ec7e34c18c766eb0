/*
 * Runs the consulate building window, which has three pages: the consulate page, the reinforcement
 * page and a detail page for one encamped troop. action_open picks a page from "page_status",
 * defaulting to the consulate page, then broadcasts that page's own open action, which reloads the
 * reinforcement list and space from ConsulateModel and renders. The list row handlers and the
 * detail page share m_reinforce_list, m_cur_select_index, m_cur_page and m_switchback_page. Row
 * buttons set the selected index, the detail page records the page it came from, and the back and
 * recall handlers reopen that page. Server action-list updates refresh only the consulate page,
 * and only while it is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConsulateCtl : BuildingBaseCtl
{
	/// <summary>
	/// Index into m_reinforce_list, set by action__d_troop_item and read by the detail, recall,
	/// mail and location handlers.
	/// </summary>
	int m_cur_select_index = 0;
	private ConsulateSpace m_consulate_space;
	private List<ActionDetail> m_reinforce_list = new List<ActionDetail>();
	/// <summary>
	/// Holds a CONSULATE_PAGE value as an int; -1 until a page has been opened.
	/// </summary>
	private int m_cur_page = -1;
    /// <summary>
    /// The page the detail page returns to; switch_back_page resets it to INVALID_PAGE after use.
    /// </summary>
    private CONSULATE_PAGE m_switchback_page = CONSULATE_PAGE.INVALID_PAGE;

    public static void Init()
    {
        MsgManager.AddListener("data:action_svr_p_action_list_update", MsgHelper.Action("Consulate", "action_svr_p_action_list_update"), false);
    }

    #region override method

    public override IEnumerator action_init(Hashtable map)
    {
        yield return StartCoroutine(base.action_init(map));

        yield break;
           
    }

	public override IEnumerator action_open(Hashtable map)
	{
		// When the caller gives no position, it is looked up by building type before
		// base.action_open runs. This lets callers such as the dismiss callback reopen the window
		// with an empty Hashtable.
		if (!map.ContainsKey("building_pos"))
		{
			int building_pos = BuildingModel.GetPosByType(4);
			map.Add("building_pos", building_pos);
		}

		yield return StartCoroutine(base.action_open(map));

		if(this.gameObject.activeSelf == false)
		{
			this.gameObject.SetActive(true);
		}

		CONSULATE_PAGE page_status = CONSULATE_PAGE.CONSULATE_PAGE;
		if (map.ContainsKey("page_status"))
		{
			page_status = (CONSULATE_PAGE)((int)map["page_status"]);
		}

		int pos;
		if (map.ContainsKey("building_pos"))
		{
			pos = (int)map["building_pos"];
		}
		else
		{
			pos = m_building_detail.m_pos_id;
		}

		// A negative position shows error 20217 and closes the window without rendering a page.
		if (pos < 0)
		{
			this.SetErrorWindow(DocmData.GetErrorDesc(20217), 0);
			MsgManager.Broadcast(MsgHelper.Action("Consulate", "action_close"), null);
			yield break;
		}
		
		// Each case records the page, renders, and then broadcasts the page's own open action,
		// which loads fresh data and renders again.
		switch(page_status)
		{
			case CONSULATE_PAGE.CONSULATE_PAGE:
				m_cur_page = (int)CONSULATE_PAGE.CONSULATE_PAGE;
				RenderView(map);
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open_consulate_page"), null);
				break;
			case CONSULATE_PAGE.REINFORCE_PAGE:
				m_cur_page = (int)CONSULATE_PAGE.REINFORCE_PAGE;
				RenderView(map);
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open_reinforce_page"), null);
				break;
			case CONSULATE_PAGE.ENCAMPED_TROOPS_DETAILS_PAGE:
				m_cur_page = (int)CONSULATE_PAGE.ENCAMPED_TROOPS_DETAILS_PAGE;
				RenderView(map);
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open_encamped_troops_details_page"), null);
				break;
			default:
				UnityEngine.Debug.LogError("CONSULATE_PAGE type error!");
				break;
		}

		yield break;
	}

	public override IEnumerator action_close(Hashtable map)
	{
		yield return StartCoroutine(base.action_close(map));
		
		RenderView(map);
		
		yield break;
	}

	#endregion

	#region action method 

	IEnumerator action_back_btn(Hashtable map)
	{
        MsgManager.Broadcast(MsgHelper.Action("Consulate", "action_close"), null);
		yield break;
	}
    
	/// <summary>
	/// Members of an alliance get the alliance member list, with a flag set when the newhand
	/// alliance status is 1. Players without an alliance have this window closed and the Alliance
	/// window opened.
	/// </summary>
	IEnumerator action_reinforce_btn(Hashtable map)
	{
		PlayerDetail detail = PlayerModel.GetSelfPlayerDetail();
		if(detail.m_alliance_id > 0)
		{
            Hashtable hash_table = new Hashtable();
            hash_table.Add("aid", detail.m_alliance_id);
            hash_table.Add("newhand_alliance", detail.m_newhand_alliance_status == 1);
            MsgManager.Broadcast(MsgHelper.Action("AllianceMember", "action_open"), hash_table);
		}
		else
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
			MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_open"), new Hashtable());
		}
        
		yield break;
	}
    
	IEnumerator action_consulate_detail_back_btn(Hashtable map)
	{
		switch_back_page();
		yield break;
	}
    
	/// <summary>
	/// Asks for confirmation first; status 1 on the Error window carries a confirm action that runs
	/// action_recall_btn_callback.
	/// </summary>
	IEnumerator action_recall_btn(Hashtable map)
	{
		Hashtable err_param = new Hashtable();
		err_param.Add("status", 1);
		err_param.Add("content", DocmData.GetLabel(22021));
		err_param.Add("confirm", MsgHelper.Action(m_cur_plugin, "action_recall_btn_callback"));
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
		yield break;
	}
    
	/// <summary>
	/// Recalls the selected troop. On success the page stored in m_switchback_page is reopened; on
	/// a non-zero error code the window stays as it is.
	/// </summary>
	IEnumerator action_recall_btn_callback(Hashtable map)
	{
		ActionDetail cur_troop = m_reinforce_list[m_cur_select_index];
		MdNetParam mdnp = ConsulateModel.RequestRecall(cur_troop.m_action_id);
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
		int err_code = NetProtocol.GetErrCode(mdnp, true);
		if (err_code != 0)
		{
			yield break;
		}

		Hashtable hash_param = new Hashtable();
		hash_param.Add("page_status", m_switchback_page);

		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), hash_param);

		yield break;
	}

    #endregion


	/// <summary>
	/// Only the consulate page gets the building position here; other pages get it from the lookup
	/// in action_open. The reset afterwards means the next detail opening records its return page
	/// anew.
	/// </summary>
	private void switch_back_page()
	{
        Hashtable param = new Hashtable();
        param.Add("page_status", m_switchback_page);
        if (m_switchback_page == CONSULATE_PAGE.CONSULATE_PAGE)
        {
            param.Add("building_pos", m_building_detail.m_pos_id);
        }

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), param);
        m_switchback_page = CONSULATE_PAGE.INVALID_PAGE;
	}
	
	private void SetErrorWindow(string content, int status = 0)
	{
		Hashtable param = new Hashtable();
		param.Add("status", status);
		param.Add("content", content);
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
	}

    #region consulate page

    /// <summary>
    /// Also marks the consulate page as the return page. "re_pos" defaults to true unless the
    /// caller supplies it, as the refresh action does with false.
    /// </summary>
    IEnumerator action_open_consulate_page(Hashtable map)
    {
		m_cur_page = (int)CONSULATE_PAGE.CONSULATE_PAGE;
        m_reinforce_list = ConsulateModel.GetReinforceList();
        m_switchback_page = CONSULATE_PAGE.CONSULATE_PAGE;

        m_consulate_space = ConsulateModel.GetConsulateSpace();

        bool re_pos = true;
        if (map.ContainsKey("re_pos"))
        {
            re_pos = (bool)map["re_pos"];
        }
		AddParam(map, "re_pos", re_pos);
        AddParam(map, "consulate_space", m_consulate_space);
        AddParam(map, "consulate_reinforce_list", m_reinforce_list);

        RenderView(map);

        yield break;
    }

	IEnumerator action_refresh_consulate_page(Hashtable map)
	{
		Hashtable hash = new Hashtable();
		hash.Add("re_pos", false);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open_consulate_page"), hash);
		yield break;
	}

    /// <summary>
    /// Players in an alliance open the alliance assistance window with status 2; the others open
    /// the Alliance window.
    /// </summary>
    IEnumerator action_reinfore_btn(Hashtable map)
    {
        PlayerDetail user_info = PlayerModel.GetSelfPlayerDetail();
        if (!string.IsNullOrEmpty(user_info.m_alliance_name))
        {
            Hashtable param = new Hashtable();
            param.Add("status", 2);
            yield return MsgManager.Broadcast(MsgHelper.Action("AllianceAssistance", "action_open"), param);
        }
        else
        {
            Hashtable hash = new Hashtable();
            yield return MsgManager.Broadcast(MsgHelper.Action("Alliance", "action_open"), hash);
        }

        yield break;
    }
    
	/// <summary>
	/// The row index is the first parameter of the button parent's name. It indexes a list read
	/// fresh from ConsulateModel, and the troop's details then come from ActionModel. The mail
	/// window opens addressed to the troop owner, with the address not editable.
	/// </summary>
	IEnumerator action_troop_list_item_mail_btn(Hashtable map)
	{
		Transform item_tran = (Transform)map["button"];
		Transform item = item_tran.parent;
		List<string> name_list = Util.GetParamList(item.name);
		int idx = int.Parse(name_list[0]);
        List<ActionDetail> detail_list = ConsulateModel.GetReinforceList();

		ActionDetail cur_troop = ActionModel.GetActionDetail(detail_list[idx].m_action_id, 1);
		string owner_name = cur_troop.m_source_user_name;
		
		List<string> player_list = new List<string>();
		player_list.Add(owner_name);
		Hashtable param = new Hashtable();
		param.Add("type", 0);
		param.Add("address_list", player_list);
		param.Add("can_addr_edit", false);
		MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_open"), param);
		
		yield break;
	}
    
	#endregion
    
	#region reinforce page

	/// <summary>
	/// Like the consulate page, but it also passes the city name and coordinates to the view.
	/// </summary>
	IEnumerator action_open_reinforce_page(Hashtable map)
	{
		m_cur_page = (int)CONSULATE_PAGE.REINFORCE_PAGE;
        m_reinforce_list = ConsulateModel.GetReinforceList();

		string city_name = UserData.GetCityName();
		Coord city_coord = UserData.GetBaseBasic().m_coord;

        m_switchback_page = CONSULATE_PAGE.REINFORCE_PAGE;
        m_consulate_space = ConsulateModel.GetConsulateSpace();

        AddParam(map, "consulate_space", m_consulate_space);
        AddParam(map, "city_name", city_name);
        AddParam(map, "city_coord", city_coord);
        AddParam(map, "consulate_reinforce_list", m_reinforce_list);

        RenderView(map);

		yield break;
	}

	IEnumerator action_troop_detail_mail_btn(Hashtable map)
	{
		ActionDetail cur_troop = m_reinforce_list[m_cur_select_index];
		string owner_name = cur_troop.m_source_user_name;
		
		List<string> player_list = new List<string>();
		player_list.Add(owner_name);
		Hashtable param = new Hashtable();
		param.Add("type", 0);
		param.Add("address_list", player_list);
		param.Add("can_addr_edit", false);
		MsgManager.Broadcast(MsgHelper.Action("MailWrite", "action_open"), param);

		yield break;
	}

	#endregion

	#region encamped_troops_details

	IEnumerator action_open_encamped_troops_details_page(Hashtable map)
	{
		// The current page is saved as the return page before switching, so the back button
		// returns to whichever of the consulate or reinforcement pages opened the details.
		m_switchback_page = (CONSULATE_PAGE)m_cur_page;
		m_cur_page = (int)CONSULATE_PAGE.ENCAMPED_TROOPS_DETAILS_PAGE;

		ActionDetail troop_detail = m_reinforce_list[m_cur_select_index];
		// An invalid action id logs an error and leaves the page unrendered.
		if (troop_detail.m_action_id == ActionDetail.INVALID_ACTION_ID)
		{
			UnityEngine.Debug.LogError("[Consulate]Action id is invalid!");
			yield break;
		}

		AddParam(map, "troop_detail", troop_detail);

		RenderView(map);
		yield break;
	}

	/// <summary>
	/// The row button's name carries the list index as its first parameter; the index is stored
	/// before the detail page opens, because that page reads it.
	/// </summary>
	public IEnumerator action__d_troop_item(Hashtable map)
	{
		Transform item_tran = (Transform)map["button"];
		List<string> param = Util.GetParamList(item_tran.name);
		int idx = int.Parse(param[0]);
		m_cur_select_index = idx;
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open_encamped_troops_details_page"), null);
        yield break;
	}

	IEnumerator action_item_sent_location(Hashtable map)
	{
		Transform button = (Transform)map["button"];
		// The location button sits two levels below the row root, whose name holds the index. The
		// window closes before the map moves to the troop's source coordinates.
		Transform item_root = button.parent.parent;
		List<string> param = Util.GetParamList(item_root.name);		
		int index = int.Parse(param[0]);
		Coord coord = m_reinforce_list[index].m_source_coord;

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
		SwitchToWorldMap(coord);

		yield break;
	}

	/// <summary>
	/// Uses the selected detail troop; the map switch happens before the close here.
	/// </summary>
	IEnumerator action_troop_derail_sent_location(Hashtable map)
	{
		Coord coord = m_reinforce_list[m_cur_select_index].m_source_coord;		
		SwitchToWorldMap(coord);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		yield break;
	}

	#endregion

	/// <summary>
	/// Shows a reminder with title and content labels; confirming runs action_dismiss_btn_callback.
	/// </summary>
	IEnumerator action_dismiss_btn(Hashtable map)
	{
		string title = DocmData.GetLabel(28130);
		string content = DocmData.GetLabel(17049);
		string callback = MsgHelper.Action(m_cur_plugin, "action_dismiss_btn_callback");

        Hashtable hash = new Hashtable();

		MdUtil.ConsumeRemind(callback, content, hash, title, string.Empty, string.Empty);

		yield break;
	}

	/// <summary>
	/// A failed dismiss closes the window. On success it reopens with an empty Hashtable, which
	/// gives the consulate page at the looked-up building position.
	/// </summary>
	IEnumerator action_dismiss_btn_callback(Hashtable map)
	{
		MdNetParam mdnp = ConsulateModel.RequestDismiss();
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));

		int err_code = NetProtocol.GetErrCode(mdnp, true);
		if (err_code != 0)
		{
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
			yield break;
		}

        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open"), new Hashtable());

		yield break;

	}

    /// <summary>
    /// Sums troops across all reinforcements by troop id. For example, reinforcement A with 100 of
    /// id 1, and B with 50 of id 1 and 30 of id 2, gives [id 1: 150, id 2: 30]. troop_num adds each
    /// march's m_total_num.
    /// </summary>
    public IEnumerator action_all_troop_btn(Hashtable hash_param)
    {
        List<TroopSize> troop_list = new List<TroopSize>();
        int troop_num = 0;
        for(int i = 0; i < m_reinforce_list.Count; i++)
        {
			ActionParamMarch param = (ActionParamMarch)m_reinforce_list[i].m_param;
            troop_num += param.m_total_num;
            for (int j = 0; j < param.m_troop_list.Count; j++)
            {
                bool need_add = true;
                for(int m = 0; m < troop_list.Count; m++)
                {
                    if (troop_list[m].m_id == param.m_troop_list[j].m_id)
                    {
                        need_add = false;
                        // The merged entry is removed, updated and reinserted at the same index,
                        // so the first-seen order of ids is kept.
                        TroopSize temp = troop_list[m];
                        troop_list.RemoveAt(m);
                        temp.m_num += param.m_troop_list[j].m_num;
                        troop_list.Insert(m, temp);
                        break;
                    }
                }
                if (need_add)
                {
                    troop_list.Add(param.m_troop_list[j]);
                }
            }
        }
        Hashtable map = new Hashtable();
        map.Add("troop_brief_list", troop_list);
        map.Add("troop_num", troop_num);
        MsgManager.Broadcast(MsgHelper.Action("TotalTroop", "action_open"), map);
        yield break;
    }

    /// <summary>
    /// Only the consulate page listens for list changes; the other pages keep the data they loaded
    /// until they are reopened.
    /// </summary>
    public IEnumerator action_svr_p_action_list_update(Hashtable hash_param)
    {
        if (m_cur_page == (int)CONSULATE_PAGE.CONSULATE_PAGE)
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_refresh_consulate_page"), null);
        }

        yield break;
    }

    #region private_methods
    void SwitchToWorldMap(Coord coord)
    {
        MdUtil.SwitchToWorldMap(coord.m_x, coord.m_y, true, false, false);
    }
    #endregion

}
