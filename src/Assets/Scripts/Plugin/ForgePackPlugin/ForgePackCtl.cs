/*
 * Runs a forge equipment-pack window. Each action is a coroutine, started by name through
 * MsgManager broadcasts, that updates fields and hands a Hashtable to RenderView. List actions
 * fetch the equipment at the current position, narrow it with the stored filter items and pass the
 * result to the view. Clicking an item records its id and then opens the details page. From the
 * details page, crystal inlay, crystal removal, slot unlocking and destruction open other windows
 * or send requests, and the other windows get a callback that reloads the details. Details actions
 * read m_svr_equip, so action_forge_equip_details_page must run before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgePackCtl : WindowBaseCtl
{
	/// <summary>
	/// Set from the "status" parameter on open, 0 when absent. At 0 the details back button returns
	/// to the list and closing tells an active Forge window to show its main page; at 1 the back
	/// button closes this window.
	/// </summary>
	private int m_page_status;
	/// <summary>
	/// Message name broadcast with an empty table when the window closes; cleared on each open and
	/// after close so a stale callback never fires twice.
	/// </summary>
	private string m_callback;
	/// <summary>
	/// Position passed to GetEquipPackageList; the tab handlers set 0 to 5, and the unlock and back
	/// handlers send it to action_forge_pack_page to stay on the same tab.
	/// </summary>
	private int m_cur_equip_pos;
	private int m_equip_grid_limit;
	private int m_equip_grid_cost;
	/// <summary>
	/// Kept in a field because the crystal move finishes in a separate broadcast handler,
	/// action_move_crystal_btn_callback, which reads it.
	/// </summary>
	private int m_slot_index;

	private List<HeroSvrEquipment> m_svr_equip_list = new List<HeroSvrEquipment>();
	/// <summary>
	/// -1 means no item selected; reset on every open and sent to the view with the list.
	/// </summary>
	private long m_cur_select_svr_equip_id = -1L;
	
	/// <summary>
	/// Equipment shown on the details page; the crystal, unlock, refresh and destroy handlers all
	/// read it.
	/// </summary>
	private HeroSvrEquipment m_svr_equip = new HeroSvrEquipment();

	/// <summary>
	/// Persists across openings; rebuilt on open only when empty or when the model's reset flag is
	/// set, and replaced by the filter window through action_refresh_page.
	/// </summary>
	private List<FilterItem> m_fc_list = new List<FilterItem>();

	public ForgePackCtl()
	{

	}

	private IEnumerator action_init(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_init(hash_param));
	}
	
	/// <summary>
	/// Page status and selection are reset before reading parameters, so values from a previous
	/// opening never carry over. In status 1 the passed "svr_equip" is read and put back through
	/// AddParam, and the filter list is left as it is.
	/// </summary>
	public override IEnumerator action_open(Hashtable hash_param)
	{	
		yield return StartCoroutine(base.action_open(hash_param));
		m_page_status = 0;
		m_cur_select_svr_equip_id = -1L;
		if (hash_param.ContainsKey("status"))
		{
			m_page_status = (int)hash_param["status"];
		}
		if (m_page_status == 1)
		{
			HeroSvrEquipment svr_equip = (HeroSvrEquipment)hash_param["svr_equip"];
			AddParam(hash_param, "svr_equip", svr_equip);
		}
		else if (EquipmentModel.need_reset_equip_pack_filter || m_fc_list.Count == 0)
		{
			// The model flag is cleared right after rebuilding, so later openings keep the user's
			// filter choices until something sets the flag again.
			m_fc_list = BuffInfoModel.GetAllFilterItemList();
			EquipmentModel.need_reset_equip_pack_filter = false;
		}
		m_callback = null;
		if (hash_param.ContainsKey("callback"))
		{
			m_callback = (string)hash_param["callback"];
		}
		AddParam(hash_param, "page_status", m_page_status);
		RenderView(hash_param);
	}

	/// <summary>
	/// The stored callback is broadcast after the base close finishes, then dropped.
	/// </summary>
	public override IEnumerator action_close(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_close(hash_param));
		if (!string.IsNullOrEmpty(m_callback))
		{
			MsgManager.Broadcast(m_callback, new Hashtable());
		}
		m_callback = null;
		// Only list-mode openings notify the Forge window, and only while it is active.
		if (m_page_status == 0 && WindowManager.GetActive("Forge"))
		{
			MsgManager.Broadcast(MsgHelper.Action("Forge", "action_forge_main_page"), new Hashtable());
		}
		RenderView(hash_param);
	}

	/// <summary>
	/// Full list load used on entry and when returning from details. re_pos defaults to true; the
	/// details back button passes false. Unlike the tab handlers, this also sends the filter state,
	/// grid limit, used grid count and current selection.
	/// </summary>
	public IEnumerator action_forge_pack_page(Hashtable hash_param)
	{
		m_cur_equip_pos = 0;
		if (hash_param.ContainsKey("cur_equip_pos"))
		{
			m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
		}
		var re_pos = true;
		if (hash_param.ContainsKey("re_pos"))
		{
			re_pos = (bool)hash_param["re_pos"];
		}
		m_svr_equip_list = EquipmentModel.GetEquipPackageList(m_cur_equip_pos);
		// Filtering runs after the position fetch, so the list holds only items at that position
		// that pass m_fc_list.
		m_svr_equip_list = EquipmentModel.FilterSvrEquipBriefList(m_svr_equip_list, m_fc_list);
		m_equip_grid_limit = EquipmentModel.GetPlayerGridLimit();
		m_equip_grid_cost = EquipmentModel.GetPlayerCostGrid();
		AddParam(hash_param, "is_filter_on", IsFilterOn());
		AddParam(hash_param, "svr_equip_list", m_svr_equip_list);
		AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
		AddParam(hash_param, "equip_gride_limit", m_equip_grid_limit);
		AddParam(hash_param, "equip_gride_cost", m_equip_grid_cost);
		AddParam(hash_param, "cur_select_svr_equip_id", m_cur_select_svr_equip_id);
		AddParam(hash_param, "re_pos", re_pos);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_forge_pack_back_btn(Hashtable hash_param)
	{
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// Each tab handler sets its position (all 0, head 1, chest 2, leg 3, widget 4, weapon 5) and
	/// rebuilds only the list and position parameters; is_filter_on, grid counts and re_pos are not
	/// re-sent.
	/// </summary>
	public IEnumerator action_all_tab_btn(Hashtable hash_param)
	{
		m_cur_equip_pos = 0;
		m_svr_equip_list = EquipmentModel.GetEquipPackageList(m_cur_equip_pos);
		m_svr_equip_list = EquipmentModel.FilterSvrEquipBriefList(m_svr_equip_list, m_fc_list);
		AddParam(hash_param, "svr_equip_list", m_svr_equip_list);
		AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_head_tab_btn(Hashtable hash_param)
	{
		m_cur_equip_pos = 1;
		m_svr_equip_list = EquipmentModel.GetEquipPackageList(m_cur_equip_pos);
		m_svr_equip_list = EquipmentModel.FilterSvrEquipBriefList(m_svr_equip_list, m_fc_list);
		AddParam(hash_param, "svr_equip_list", m_svr_equip_list);
		AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_chest_tab_btn(Hashtable hash_param)
	{
		m_cur_equip_pos = 2;
		m_svr_equip_list = EquipmentModel.GetEquipPackageList(m_cur_equip_pos);
		m_svr_equip_list = EquipmentModel.FilterSvrEquipBriefList(m_svr_equip_list, m_fc_list);
		AddParam(hash_param, "svr_equip_list", m_svr_equip_list);
		AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_leg_tab_btn(Hashtable hash_param)
	{
		m_cur_equip_pos = 3;
		m_svr_equip_list = EquipmentModel.GetEquipPackageList(m_cur_equip_pos);
		m_svr_equip_list = EquipmentModel.FilterSvrEquipBriefList(m_svr_equip_list, m_fc_list);
		AddParam(hash_param, "svr_equip_list", m_svr_equip_list);
		AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_weapon_tab_btn(Hashtable hash_param)
	{
		m_cur_equip_pos = 5;
		m_svr_equip_list = EquipmentModel.GetEquipPackageList(m_cur_equip_pos);
		m_svr_equip_list = EquipmentModel.FilterSvrEquipBriefList(m_svr_equip_list, m_fc_list);
		AddParam(hash_param, "svr_equip_list", m_svr_equip_list);
		AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_widget_tab_btn(Hashtable hash_param)
	{
		m_cur_equip_pos = 4;
		m_svr_equip_list = EquipmentModel.GetEquipPackageList(m_cur_equip_pos);
		m_svr_equip_list = EquipmentModel.FilterSvrEquipBriefList(m_svr_equip_list, m_fc_list);
		AddParam(hash_param, "svr_equip_list", m_svr_equip_list);
		AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// The equipment id is the first parameter parsed from the clicked button's name. Handling
	/// stops with a log when parsing fails, the id is negative, or the model returns a record whose
	/// id is -1.
	/// </summary>
	public IEnumerator action__d_equip_pack_item(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.name);
		long svr_equip_id = 0L;
		if (!long.TryParse(param_list[0], out svr_equip_id))
		{
			Debug.LogError("param error");
			yield break;
		}
		if (svr_equip_id < 0)
		{
			Debug.Log("svr equip id is invalid, svr_equip_id=" + svr_equip_id);
			yield break;
		}
		HeroSvrEquipment svr_equip = EquipmentModel.GetSvrEquipment(svr_equip_id);
		if (svr_equip.m_svr_equip_id == -1)
		{
			Debug.LogError("the svr_equip_id is invalid, svr_equip_id=" + svr_equip_id);
			yield break;
		}
		m_cur_select_svr_equip_id = svr_equip_id;
		AddParam(hash_param, "cur_select_svr_equip_id", m_cur_select_svr_equip_id);
		RenderView(hash_param);
		// The selection is rendered first; the details page opens 0.2 seconds later through a
		// broadcast to the "ForgePack" plugin.
		yield return new WaitForSeconds(0.2f);
		Hashtable param = new Hashtable();
		param.Add("svr_equip", svr_equip);
		MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_forge_equip_details_page"), param);
	}

	/// <summary>
	/// Sends the add-grid request and waits for it. A non-zero error code ends the coroutine; on
	/// success the pack page is reloaded at the same position so the grid limit and cost are
	/// fetched again.
	/// </summary>
	private IEnumerator action_use_item_unlock_btn(Hashtable map)
	{
		MdNetParam net_param = EquipmentModel.RequestAddEquipGrid();
		yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
		int err = NetProtocol.GetErrCode(net_param, true);
		if (err != 0)
		{
			yield break;
		}
		Hashtable param = new Hashtable();
		param.Add("cur_equip_pos", m_cur_equip_pos);
		MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_forge_pack_page"), param);
	}

	/// <summary>
	/// Only forwards to action_use_gem_unlock_btn_callback, which sends the same add-grid request
	/// and reload as the item unlock.
	/// </summary>
	private IEnumerator action_use_gem_unlock_btn(Hashtable map)
	{
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_use_gem_unlock_btn_callback"), new Hashtable());
		yield break;
	}

	private IEnumerator action_use_gem_unlock_btn_callback(Hashtable map)
	{
		MdNetParam net_param = EquipmentModel.RequestAddEquipGrid();
		yield return StartCoroutine(NetProtocol.SyncRequest(net_param));
		int err = NetProtocol.GetErrCode(net_param, true);
		if (err != 0)
		{
			yield break;
		}
		Hashtable param = new Hashtable();
		param.Add("cur_equip_pos", m_cur_equip_pos);
		MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_forge_pack_page"), param);
	}

	/// <summary>
	/// The model validity check runs first, then the -1 check; either failure logs and broadcasts
	/// the details back button, which returns to the list or closes depending on m_page_status.
	/// </summary>
	public IEnumerator action_forge_equip_details_page(Hashtable hash_param)
	{
		m_svr_equip = (HeroSvrEquipment)hash_param["svr_equip"];
		if (!EquipmentModel.CheckSvrEquipValid(m_svr_equip.m_svr_equip_id))
		{
			Debug.LogError("the svr_equip id invalid, id = " + m_svr_equip.m_svr_equip_id);
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_equip_details_back_btn"), new Hashtable());
			yield break;
		}
		if (m_svr_equip.m_svr_equip_id == -1)
		{
			Debug.LogError("the svr_equip is invalid");
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_equip_details_back_btn"), new Hashtable());
			yield break;
		}
		AddParam(hash_param, "svr_equip", m_svr_equip);
		RenderView(hash_param);
	}

	/// <summary>
	/// In status 0 the list reloads at the stored position with re_pos false; in status 1 the
	/// window closes. Other status values only re-render.
	/// </summary>
	public IEnumerator action_forge_equip_details_back_btn(Hashtable hash_param)
	{
		if (m_page_status == 0)
		{
			Hashtable param = new Hashtable();
			param.Add("cur_equip_pos", m_cur_equip_pos);
			param.Add("re_pos", false);
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_pack_page"), param);
		}
		else if (m_page_status == 1)
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		}
		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// Used as the callback of the inlay, removal and research windows: fetches the current record
	/// by the stored id from the model and reopens the details page with it, so changes made
	/// elsewhere show up.
	/// </summary>
	public IEnumerator action_refresh_forge_equip_details(Hashtable hash_param)
	{
		Hashtable param = new Hashtable();
		param.Add("svr_equip", EquipmentModel.GetSvrEquipment(m_svr_equip.m_svr_equip_id));
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_equip_details_page"), param);
		yield break;
	}

	/// <summary>
	/// The slot position comes from the name of the button's grandparent, not of the button itself.
	/// The inlay window gets that slot, the equipment and a refresh callback.
	/// </summary>
	public IEnumerator action_inlay_crystal_btn(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.parent.parent.name);
		int slot_pos = 0;
		if (!int.TryParse(param_list[0], out slot_pos))
		{
			Debug.LogError("param error");
			yield break;
		}
		Hashtable param = new Hashtable();
		param.Add("slot_pos", slot_pos);
		param.Add("svr_equip", m_svr_equip);
		param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh_forge_equip_details"));
		MsgManager.Broadcast(MsgHelper.Action("ForgeHeroInlaySelectCrystal", "action_open"), param);
		RenderView(hash_param);
	}

	/// <summary>
	/// If the crystal being moved has an m_ebb_list entry with m_id 265, the other slots are
	/// scanned, skipping the moved slot and empty slots (m_id -1), for two crystals of the same
	/// m_type. Example: types [A, B, A], moving slot 1 with that entry leaves A and A, so has_multi
	/// becomes true and error 10259 is shown instead of the removal window. Without that entry the
	/// scan is skipped and removal proceeds.
	/// </summary>
	public IEnumerator action_move_crystal_btn(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.parent.parent.name);
		m_slot_index = 0;
		if (!int.TryParse(param_list[0], out m_slot_index))
		{
			Debug.LogError("param error");
			yield break;
		}
		var need_attention = false;
		var move_crystal = m_svr_equip.m_crystal_list[m_slot_index];
		for (var i = 0; i < move_crystal.m_ebb_list.Count; i++)
		{
			if (move_crystal.m_ebb_list[i].m_id == 265)
			{
				need_attention = true;
				break;
			}
		}
		var has_multi = false;
		if (need_attention)
		{
			var type_list = new List<int>();
			for (var i = 0; i < m_svr_equip.m_crystal_list.Count; i++)
			{
				if (i == m_slot_index)
				{ 
					continue;
				}
				 
				var mat = m_svr_equip.m_crystal_list[i];
				if (mat.m_id == -1)
				{
					continue;
				}
				
				if (!type_list.Contains(mat.m_type))
				{
					type_list.Add(mat.m_type);
				}
				else
				{
					has_multi = true;
					break;
				}
			}
		}
		if (!has_multi)
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_move_crystal_btn_callback"), new Hashtable());
		}
		else
		{
			Hashtable param = new Hashtable();
			param.Add("button_num", 1);
			param.Add("content", DocmData.GetErrorDesc(10259));
			MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
		}
	}

	/// <summary>
	/// Opens the removal window for m_slot_index with a refresh callback; the field must already
	/// hold the slot set by action_move_crystal_btn.
	/// </summary>
	public IEnumerator action_move_crystal_btn_callback(Hashtable hash_param)
	{
		Hashtable param = new Hashtable();
		param.Add("slot_index", m_slot_index);
		param.Add("svr_equip", m_svr_equip);
		param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh_forge_equip_details"));
		MsgManager.Broadcast(MsgHelper.Action("ForgeRemoveCrystal", "action_open"), param);
		yield break;
	}

	/// <summary>
	/// Shows details for the crystal in the slot parsed from the button's grandparent name.
	/// </summary>
	public IEnumerator action_icon(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.parent.parent.name);
		int slot_index = 0;
		if (!int.TryParse(param_list[0], out slot_index))
		{
			Debug.LogError("param error");
			yield break;
		}
		Matter crystal = m_svr_equip.m_crystal_list[slot_index];
		Hashtable param = new Hashtable();
		param.Add("matter", crystal);
		MsgManager.Broadcast(MsgHelper.Action("ForgeMatterDetails", "action_open"), param);
	}

	/// <summary>
	/// The research id comes from the equipment's position and category. When that research node's
	/// status is 0, a two-button prompt opens whose right button runs action_ok_unlock_slot; any
	/// other status shows error 10266.
	/// </summary>
	public IEnumerator action_unlock_slot_btn(Hashtable hash_param)
	{
		int tech_id = EquipmentModel.GetSpecialSlotResearchIdByPos(m_svr_equip.m_ge.m_pos, m_svr_equip.m_ge.m_category);
		Hashtable param = new Hashtable();
		if (ResearchModel.GetResearchBrief(tech_id).m_node_status == 0)
		{
			param.Add("button_num", 2);
			param.Add("title", DocmData.GetLabel(49218));
			param.Add("content", DocmData.GetLabel(49219));
			param.Add("right_btn_lb", DocmData.GetLabel(49220));
			param.Add("right_callback", MsgHelper.Action(m_cur_plugin, "action_ok_unlock_slot"));
			MsgManager.Broadcast(MsgHelper.Action("PromptInfo", "action_open"), param);
		}
		else
		{
			param.Add("content", DocmData.GetErrorDesc(10266));
			param.Add("title", DocmData.GetLabel(49218));
			MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), param);
		}
		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// Stops with error 10186 when GetMaxLevelByFunction(2) is 0 or less. Otherwise it opens the
	/// Research window with page_status 2, the research id and a refresh callback.
	/// </summary>
	public IEnumerator action_ok_unlock_slot(Hashtable hash_param)
	{
		if (BuildingModel.GetMaxLevelByFunction(2) <= 0)
		{
			Hashtable err_param = new Hashtable();
			err_param.Add("status", 0);
			err_param.Add("content", DocmData.GetErrorDesc(10186));
			MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
			yield break;
		}
		int tech_id = EquipmentModel.GetSpecialSlotResearchIdByPos(m_svr_equip.m_ge.m_pos, m_svr_equip.m_ge.m_category);
		int page_status = 2;
		Hashtable param = new Hashtable();
		param.Add("page_status", page_status);
		param.Add("tech_id", tech_id);
		param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh_forge_equip_details"));
		MsgManager.Broadcast(MsgHelper.Action("Research", "action_open"), param);
	}

	public IEnumerator action_get_crystal_btn(Hashtable hash_param)
	{
		Hashtable param = new Hashtable();
		param.Add("chest_type", (int)ChestDetail.ChestType.CrystalChest);
		MsgManager.Broadcast(MsgHelper.Action("Get", "action_open"), param);
		yield break;
	}

	/// <summary>
	/// Opens a two-button confirmation; only the left button is wired, to action_ok_resolve_equip.
	/// </summary>
	public IEnumerator action_resolve_equip_btn(Hashtable hash_param)
	{
		Hashtable err_param = new Hashtable();
		err_param.Add("status", 0);
		err_param.Add("content", DocmData.GetLabel(49215));
		err_param.Add("button_num", 2);
		err_param.Add("left_btn_lb", DocmData.GetLabel(49216));
		err_param.Add("right_btn_lb", DocmData.GetLabel(49217));
		err_param.Add("left_callback", MsgHelper.Action(m_cur_plugin, "action_ok_resolve_equip"));
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_param);
		yield break;
	}

	/// <summary>
	/// The destroy request's flag is true only for category 0. A non-zero error code stops; on
	/// success the details back button runs, returning to the list in status 0 or closing in status
	/// 1.
	/// </summary>
	public IEnumerator action_ok_resolve_equip(Hashtable hash_param)
	{
		MdNetParam mdnp;
		if (m_svr_equip.m_ge.m_category == 0)
		{
			mdnp = EquipmentModel.RequestDestroyEquip(m_svr_equip.m_svr_equip_id, true);
		}
		else
		{
			mdnp = EquipmentModel.RequestDestroyEquip(m_svr_equip.m_svr_equip_id, false);
		}
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
		int err_code = NetProtocol.GetErrCode(mdnp, true);
		if (err_code != 0)
		{
			yield break;
		}
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forge_equip_details_back_btn"), new Hashtable());
	}

	/// <summary>
	/// Closes this window before opening the scroll store.
	/// </summary>
	public IEnumerator action_advice_to_forge_btn(Hashtable hash_param)
	{
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		MsgManager.Broadcast(MsgHelper.Action("ForgeScrollsStore", "action_open"), new Hashtable());
		yield break ;
	} 

	/// <summary>
	/// Passes the live m_fc_list to the filter window, which returns its result to
	/// action_refresh_page under "fi_list".
	/// </summary>
	public IEnumerator action_filter_btn(Hashtable hash_param)
	{
		var param = new Hashtable();
		param.Add("fi_list", m_fc_list);
		param.Add("call_back_action", MsgHelper.Action(m_cur_plugin, "action_refresh_page"));
		MsgManager.Broadcast(MsgHelper.Action("ForgeFilter", "action_open"), param);
		yield break;
	}

	public IEnumerator action_help_info_btn(Hashtable hash_param)
	{
		var param = new Hashtable();
		param.Add("src_type", (int)HELP_INFO_SRC_TYPE.FORGE_FORGING);
		MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), param);
		yield break;
	}

	/// <summary>
	/// True only when some, but not all, items are selected. Example: [true, false] gives any true
	/// and all false, so true. [true, true] gives false, and so do all-false and an empty list.
	/// </summary>
	private bool IsFilterOn()
	{
		if (m_fc_list.Count == 0)
		{
			return false;
		}
		var any_selected = false;
		var all_selected = true;
		for (var i = 0; i < m_fc_list.Count; i++)
		{
			any_selected |= m_fc_list[i].m_selected;
			all_selected &= m_fc_list[i].m_selected;	
		}
		if (all_selected)
		{
			return false;
		}
		return any_selected;
	}

	/// <summary>
	/// The returned items replace the contents of m_fc_list in place, so the list object stays the
	/// same. Without "fi_list" the list is only fetched and filtered again at the current position.
	/// </summary>
	public IEnumerator action_refresh_page(Hashtable hash_param)
	{
		if (hash_param.ContainsKey("fi_list"))
		{
			m_fc_list.Clear();
			m_fc_list.AddRange((List<FilterItem>)hash_param["fi_list"]);
		}
		m_svr_equip_list = EquipmentModel.GetEquipPackageList(m_cur_equip_pos);
		m_svr_equip_list = EquipmentModel.FilterSvrEquipBriefList(m_svr_equip_list, m_fc_list);
		AddParam(hash_param, "is_filter_on", IsFilterOn());
		AddParam(hash_param, "svr_equip_list", m_svr_equip_list);
		AddParam(hash_param, "cur_equip_pos", m_cur_equip_pos);
		RenderView(hash_param);
		yield break;
	}

}
