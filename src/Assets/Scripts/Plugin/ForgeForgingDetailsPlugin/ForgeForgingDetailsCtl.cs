/*
 * Runs the window for forging one piece of equipment. Each action_* coroutine handles one message
 * sent through MsgManager.Broadcast, copies the values the view needs into hash_param with
 * AddParam, and usually ends with RenderView. Category 0 equipment is forged from a per-slot
 * material list, with cost and chance recomputed as materials change. Soul equipment is forged
 * from fragments placed in numbered slots, and its buffs are merged. Most handlers rebuild the
 * page by broadcasting action_forging_details_page or action_soul_forging_details_page, which read
 * the fields below. While a forge is running, the cancel, alliance-help and speed-up handlers work
 * on m_action_detail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgeForgingDetailsCtl : WindowBaseCtl
{
	/// <summary>
	/// Which fragment filter tab is active on the soul page; it is stored as an int in
	/// m_frag_btn_group_status and sent to the view as "btn_group_status".
	/// </summary>
	private enum FRAG_BUTTON_GROUP_STATUS
	{
		ALL,
		GROUND,
		MOUNTED,
		RANGE,
		RECOMMEND
	}

	/// <summary>
	/// Message name sent with "is_forge" when the window closes; it is emptied after sending, so it
	/// fires at most once per open.
	/// </summary>
	private string m_callback = string.Empty;

	/// <summary>
	/// Set to true only after a forge request succeeds; action_open resets it, and action_close
	/// reports it through m_callback.
	/// </summary>
	private bool m_is_forge;

	/// <summary>
	/// Taken from the "status" parameter. A value of 1 blocks switching material slots, and the
	/// help and speed-up handlers pass 1 when they refresh the page.
	/// </summary>
	private int m_forge_status;

	/// <summary>
	/// Assigned by reference from m_scrolls_equip_brief.m_mat_list, so editing a slot in
	/// action__d_material_item also changes the brief's list.
	/// </summary>
	private List<Matter> m_select_mats_list = new List<Matter>();

	private GameEquipment m_game_equip;

	/// <summary>
	/// Index of the material slot being edited; it must stay within m_select_mats_list and is kept
	/// across page rebuilds that don't pass "select_mats_idx".
	/// </summary>
	private int m_select_mats_idx;

	private ScrollsEquipBrief m_scrolls_equip_brief;

	private EquipCost m_equip_cost;

	private List<float> m_forge_chance_list = new List<float>();

	/// <summary>
	/// 1-based quality index; buff lookups use m_select_quality_idx - 1, so the default 1 selects
	/// m_buff_list[0].
	/// </summary>
	private int m_select_quality_idx = 1;

	private List<EquipBuffBrief> m_equip_buff_list = new List<EquipBuffBrief>();

	/// <summary>
	/// The running forge action whose m_action_id is used to cancel, request help and speed up.
	/// </summary>
	private ActionDetail m_action_detail;

	/// <summary>
	/// Matters shown in the pick grid: owned matters matching the selected slot's type in the
	/// material flow, or filtered Parts in the soul flow.
	/// </summary>
	private List<Matter> m_own_mat_list = new List<Matter>();

	/// <summary>
	/// Soul being forged; GetAllBuffList uses its last decimal digit to pick a base buff list.
	/// </summary>
	private int m_soul_id;

	private int m_frag_btn_group_status;

	/// <summary>
	/// Fragment slot currently highlighted; -1 means none.
	/// </summary>
	private int m_select_slot_idx = -1;

	/// <summary>
	/// Number of usable fragment slots; valid slot keys run from 0 to this value minus one.
	/// </summary>
	private int m_open_slot_num;

	/// <summary>
	/// Maps fragment slot index to the placed fragment. Keys can have gaps because clicking a slot
	/// clears it.
	/// </summary>
	private Dictionary<int, Matter> m_select_fragment_dic = new Dictionary<int, Matter>();

	/// <summary>
	/// Id of the fragment last clicked in the grid, sent to the view to mark it.
	/// </summary>
	private int m_select_fragment_id;

	public override IEnumerator action_init(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_init(hash_param));
	}

	/// <summary>
	/// hash_param must hold "scrolls_equip_brief", and for soul equipment also "soul_id". The soul
	/// selection state is reset on each open, so fragments from an earlier session are not carried
	/// over.
	/// </summary>
	public override IEnumerator action_open(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_open(hash_param));
		ScrollsEquipBrief scrolls_equip_brief = (ScrollsEquipBrief)hash_param["scrolls_equip_brief"];
		AddParam(hash_param, "scrolls_equip_brief", scrolls_equip_brief);
		if (scrolls_equip_brief.m_ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL)
		{
			m_soul_id = (int)hash_param["soul_id"];
			ResetSoulEquipVariables();
		}
		// The callback is optional; without it, closing broadcasts nothing.
		m_callback = ((!hash_param.ContainsKey("callback")) ? string.Empty : ((string)hash_param["callback"]));
		m_is_forge = false;
		RenderView(hash_param);
	}

	public override IEnumerator action_close(Hashtable hash_param)
	{
		yield return StartCoroutine(base.action_close(hash_param));
		// The callback is sent after the base close has finished, and m_is_forge tells the
		// receiver whether a forge was started.
		if (!string.IsNullOrEmpty(m_callback))
		{
			Hashtable hashtable = new Hashtable();
			hashtable.Add("is_forge", m_is_forge);
			MsgManager.Broadcast(m_callback, hashtable);
		}
		m_callback = string.Empty;
		RenderView(hash_param);
	}

	/// <summary>
	/// Rebuilds the material forging page. Each input key is optional and falls back to the stored
	/// field, so callers can resend only what changed and keep the rest of the state.
	/// </summary>
	public IEnumerator action_forging_details_page(Hashtable hash_param)
	{
		m_scrolls_equip_brief = hash_param.ContainsKey("scrolls_equip_brief") ? (ScrollsEquipBrief)hash_param["scrolls_equip_brief"] : m_scrolls_equip_brief;
		m_action_detail = hash_param.ContainsKey("action_detail") ? (ActionDetail)hash_param["action_detail"] : m_action_detail;
		m_forge_status = hash_param.ContainsKey("status") ? (int)hash_param["status"] : m_forge_status;
		AddParam(hash_param, "action_detail", m_action_detail);
		AddParam(hash_param, "status", m_forge_status);
		// Cost, equipment, materials and chances always come from the brief, so a caller that
		// changes them must write them back into the brief before re-entering.
		m_equip_cost = m_scrolls_equip_brief.m_equip_cost;
		AddParam(hash_param, "equip_cost", m_equip_cost);
		m_game_equip = m_scrolls_equip_brief.m_ge;
		m_select_mats_list = m_scrolls_equip_brief.m_mat_list;
		m_select_mats_idx = ((!hash_param.ContainsKey("select_mats_idx")) ? m_select_mats_idx : ((int)hash_param["select_mats_idx"]));
		m_forge_chance_list = m_scrolls_equip_brief.m_forge_chance_list;
		// Without an explicit quality, the page preselects the brief's m_max_chance_index, so a
		// plain refresh resets any quality the player picked by hand.
		m_select_quality_idx = ((!hash_param.ContainsKey("select_quality_idx")) ? m_scrolls_equip_brief.m_max_chance_index : ((int)hash_param["select_quality_idx"]));
		// Lists the player's owned matters that match the matter type and type of the selected
		// slot; m_select_mats_idx must be a valid index here.
		m_own_mat_list = MatterModel.GetMatterListByType(m_select_mats_list[m_select_mats_idx].m_matter_type, m_select_mats_list[m_select_mats_idx].m_type, true);
		AddParam(hash_param, "own_mat_list", m_own_mat_list);
		// re_pos defaults to true here when absent, unlike the soul page, where it defaults to
		// false.
		bool re_pos = !hash_param.ContainsKey("re_pos") || (bool)hash_param["re_pos"];
		AddParam(hash_param, "re_pos", re_pos);
		AddParam(hash_param, "game_equip", m_game_equip);
		AddParam(hash_param, "select_mats_list", m_select_mats_list);
		AddParam(hash_param, "select_mats_idx", m_select_mats_idx);
		AddParam(hash_param, "forge_chance_list", m_forge_chance_list);
		AddParam(hash_param, "select_quality_idx", m_select_quality_idx);
		// Converts the 1-based quality to a 0-based index; for example, quality 3 reads
		// m_buff_list[2].
		m_equip_buff_list = m_game_equip.m_buff_list[m_select_quality_idx - 1];
		AddParam(hash_param, "equip_buff_list", m_equip_buff_list);
		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// Re-enters the page with the stored brief and re_pos true. Because no indices are passed, the
	/// material slot is kept, but the quality returns to the brief's maximum-chance index.
	/// </summary>
	public IEnumerator action_refresh(Hashtable hash_param)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("scrolls_equip_brief", m_scrolls_equip_brief);
		hashtable.Add("re_pos", true);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forging_details_page"), hashtable);
		yield break;
	}

	public IEnumerator action_forging_details_page_back_btn(Hashtable hash_param)
	{
		// Only asks this plugin to close; the m_callback broadcast then happens in action_close.
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_forge_equip_btn(Hashtable hash_param)
	{
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_show_buff_desc_btn(Hashtable hash_param)
	{
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_hide_buff_desc_btn(Hashtable hash_param)
	{
		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// The clicked button's name carries the slot index as its first parameter. Switching slots is
	/// ignored while m_forge_status is 1.
	/// </summary>
	public IEnumerator action__d_forge_material_btn(Hashtable hash_param)
	{
		if (m_forge_status == 1)
		{
			UnityEngine.Debug.Log("now is forging");
			yield break;
		}
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.name);
		int forge_selected_mat_index = 0;
		if (!int.TryParse(param_list[0], out forge_selected_mat_index))
		{
			UnityEngine.Debug.LogError("param error");
			yield break;
		}
		m_select_mats_idx = forge_selected_mat_index;
		// Reloads the pick grid for the new slot's material type; re_pos true makes the view
		// reposition it.
		m_own_mat_list = MatterModel.GetMatterListByType(m_select_mats_list[m_select_mats_idx].m_matter_type, m_select_mats_list[m_select_mats_idx].m_type, true);
		AddParam(hash_param, "select_mats_list", m_select_mats_list);
		AddParam(hash_param, "own_mat_list", m_own_mat_list);
		AddParam(hash_param, "select_mats_idx", m_select_mats_idx);
		AddParam(hash_param, "re_pos", true);
		RenderView(hash_param);
	}

	/// <summary>
	/// Same slot switch as action__d_forge_material_btn, but with no check of m_forge_status.
	/// </summary>
	public IEnumerator action__d_material_tab_btn(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.name);
		int forge_selected_mat_index = 0;
		if (!int.TryParse(param_list[0], out forge_selected_mat_index))
		{
			UnityEngine.Debug.LogError("param error");
			yield break;
		}
		m_select_mats_idx = forge_selected_mat_index;
		m_own_mat_list = MatterModel.GetMatterListByType(m_select_mats_list[m_select_mats_idx].m_matter_type, m_select_mats_list[m_select_mats_idx].m_type, true);
		AddParam(hash_param, "select_mats_list", m_select_mats_list);
		AddParam(hash_param, "own_mat_list", m_own_mat_list);
		AddParam(hash_param, "select_mats_idx", m_select_mats_idx);
		AddParam(hash_param, "re_pos", true);
		RenderView(hash_param);
	}

	/// <summary>
	/// The button name's first parameter is the 1-based quality; only the buff list changes, while
	/// cost and materials stay as they are.
	/// </summary>
	public IEnumerator action__d_equip_quality_btn(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.name);
		int selected_quality_type = 0;
		if (!int.TryParse(param_list[0], out selected_quality_type))
		{
			UnityEngine.Debug.LogError("param error");
			yield break;
		}
		m_select_quality_idx = selected_quality_type;
		m_equip_buff_list = m_game_equip.m_buff_list[m_select_quality_idx - 1];
		AddParam(hash_param, "forge_chance_list", m_forge_chance_list);
		AddParam(hash_param, "select_quality_idx", m_select_quality_idx);
		AddParam(hash_param, "equip_buff_list", m_equip_buff_list);
		AddParam(hash_param, "select_mats_list", m_select_mats_list);
		AddParam(hash_param, "select_mats_idx", m_select_mats_idx);
		RenderView(hash_param);
	}

	/// <summary>
	/// Puts the clicked matter into the selected material slot. The button name carries the matter
	/// id.
	/// </summary>
	public IEnumerator action__d_material_item(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.name);
		int selected_matter_id = 0;
		if (!int.TryParse(param_list[0], out selected_matter_id))
		{
			UnityEngine.Debug.LogError("param error");
			yield break;
		}
		// Clicking the matter already in the slot does nothing.
		if (selected_matter_id == m_select_mats_list[m_select_mats_idx].m_id)
		{
			UnityEngine.Debug.Log("select same matter");
			yield break;
		}
		Matter cur_select_matter = MatterModel.GetMatterById(MatterType.Matter, selected_matter_id);
		int select_num = 0;
		// Counts how many other slots already use this matter. For example, if two other slots
		// hold it, the player must own at least 3: with m_num 2, 2 <= 2 is rejected.
		for (int i = 0; i < m_select_mats_list.Count; i++)
		{
			if (i != m_select_mats_idx && m_select_mats_list[i].m_id == cur_select_matter.m_id)
			{
				select_num++;
			}
		}
		if (cur_select_matter.m_num <= select_num)
		{
			UnityEngine.Debug.Log("the matter num not enough");
			yield break;
		}
		// RemoveAt followed by Insert at the same index replaces the slot while keeping the other
		// slots in place.
		m_select_mats_list.RemoveAt(m_select_mats_idx);
		m_select_mats_list.Insert(m_select_mats_idx, cur_select_matter);
		// Cost and forge chances are recalculated from the whole updated list, then written back
		// into the brief, which the page handler reads them from.
		m_equip_cost = EquipmentModel.GetEquipCost(m_select_mats_list, m_game_equip.m_id);
		m_forge_chance_list = EquipmentModel.GetEquipForgeChance(m_select_mats_list);
		m_scrolls_equip_brief.m_mat_list = m_select_mats_list;
		m_scrolls_equip_brief.m_equip_cost = m_equip_cost;
		m_scrolls_equip_brief.m_forge_chance_list = m_forge_chance_list;
		// re_pos false keeps the view's current position; the current quality is passed so the
		// page does not reset it to the maximum-chance index.
		Hashtable param = new Hashtable
		{
			{ "scrolls_equip_brief", m_scrolls_equip_brief },
			{ "select_mats_idx", m_select_mats_idx },
			{ "select_quality_idx", m_select_quality_idx },
			{ "re_pos", false }
		};
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forging_details_page"), param);
	}

	/// <summary>
	/// Opens ForgeCompose for the matter in the selected slot; when composing is done, it calls
	/// back action_compose_material_btn_callback.
	/// </summary>
	public IEnumerator action_compose_material_btn(Hashtable hash_param)
	{
		Hashtable param = new Hashtable();
		param.Add("cur_selected_matter", m_select_mats_list[m_select_mats_idx]);
		param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_compose_material_btn_callback"));
		MsgManager.Broadcast(MsgHelper.Action("ForgeCompose", "action_open"), param);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_compose_material_btn_callback(Hashtable hash_param)
	{
		// Reloads the brief by scroll id so owned counts reflect the compose. If the equipment can
		// still be forged, the page is rebuilt with the same slot and quality; otherwise this
		// window closes.
		ScrollsEquipBrief scrolls_equip_brief = EquipmentModel.GetScrollsEquipBriefById(m_scrolls_equip_brief.m_sb.m_id, false);
		if (scrolls_equip_brief.m_can_forge)
		{
			Hashtable hashtable = new Hashtable();
			hashtable.Add("scrolls_equip_brief", scrolls_equip_brief);
			hashtable.Add("select_mats_idx", m_select_mats_idx);
			hashtable.Add("select_quality_idx", m_select_quality_idx);
			hashtable.Add("re_pos", true);
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forging_details_page"), hashtable);
		}
		else
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		}
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_forging_details_help_btn(Hashtable hash_param)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("src_type", (int)HELP_INFO_SRC_TYPE.FORGE_FORGING);
		MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), hashtable);
		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// Starts a normal forge. Delayed tip 58 is registered before the request and removed on
	/// failure or after the closing sequence.
	/// </summary>
	public IEnumerator action_forging_btn(Hashtable hash_param)
	{
		if (!IsCanForge())
		{
			yield break;
		}
		TipModel.AddDelayTipsContentType(58);
		MdNetParam mdnp;
		// Category 0 sends the material list. Other categories send the placed fragments in
		// dictionary enumeration order, together with m_soul_id.
		if (m_scrolls_equip_brief.m_ge.m_category == 0)
		{
			mdnp = EquipmentModel.RequestComposeEquip(m_game_equip, m_select_mats_list, m_equip_cost, false);
		}
		else
		{
			List<Matter> select_fragment_list = new List<Matter>();
			select_fragment_list.AddRange(m_select_fragment_dic.Values);
			mdnp = EquipmentModel.RequestComposeSoulEquip(m_game_equip, select_fragment_list, m_equip_cost, m_soul_id, false);
		}
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
		int err_code = NetProtocol.GetErrCode(mdnp, true);
		// On a failed request the window stays open and nothing is rendered.
		if (err_code != 0)
		{
			TipModel.DeleteDelayTipsContentType(58);
			UnityEngine.Debug.LogError("the equip forge failed");
			yield break;
		}
		// After success, a mask is shown and the view gets "is_forging". Two seconds later the
		// mask, this window and the Forge window are closed in that order, and closing this window
		// reports is_forge true.
		Hashtable mask_param = new Hashtable();
		mask_param.Add("status", 1);
		MsgManager.Broadcast(MsgHelper.Action("Mask", "action_open"), mask_param);
		m_is_forge = true;
		AddParam(hash_param, "is_forging", m_is_forge);
		AddParam(hash_param, "equip_category", m_scrolls_equip_brief.m_ge.m_category);
		RenderView(hash_param);
		yield return new WaitForSeconds(2f);
		MsgManager.Broadcast(MsgHelper.Action("Mask", "action_close"), new Hashtable());
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		MsgManager.Broadcast(MsgHelper.Action("Forge", "action_close"), new Hashtable());
		TipModel.DeleteDelayTipsContentType(58);
	}

	/// <summary>
	/// Instant forge skips the gold check but not the inventory grid check. If the gem cost is
	/// below the DataUtil.GetConsumeRemind() threshold, it goes straight to the callback; otherwise
	/// MdUtil.ConsumeRemind asks for confirmation first.
	/// </summary>
	public IEnumerator action_instant_forging_btn(Hashtable hash_param)
	{
		if (IsCanForge(true))
		{
			if (m_equip_cost.m_cost_gem < DataUtil.GetConsumeRemind())
			{
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_instant_forging_btn_callback"), new Hashtable());
				yield break;
			}
			string action = MsgHelper.Action(m_cur_plugin, "action_instant_forging_btn_callback");
			string label = DocmData.GetLabel(16030);
			MdUtil.ConsumeRemind(action, label, new Hashtable(), string.Empty, string.Empty, string.Empty);
		}
	}

	/// <summary>
	/// Same request and closing sequence as action_forging_btn, but with the instant flag true and
	/// delayed tip 34.
	/// </summary>
	public IEnumerator action_instant_forging_btn_callback(Hashtable hash_param)
	{
		TipModel.AddDelayTipsContentType(34);
		MdNetParam mdnp;
		if (m_scrolls_equip_brief.m_ge.m_category == 0)
		{
			mdnp = EquipmentModel.RequestComposeEquip(m_game_equip, m_select_mats_list, m_equip_cost, true);
		}
		else
		{
			List<Matter> select_fragment_list = new List<Matter>();
			select_fragment_list.AddRange(m_select_fragment_dic.Values);
			mdnp = EquipmentModel.RequestComposeSoulEquip(m_game_equip, select_fragment_list, m_equip_cost, m_soul_id, true);
		}
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
		int err_code = NetProtocol.GetErrCode(mdnp, true);
		if (err_code != 0)
		{
			UnityEngine.Debug.LogError("the equip forge failed");
			TipModel.DeleteDelayTipsContentType(34);
			yield break;
		}
		Hashtable mask_param = new Hashtable();
		mask_param.Add("status", 1);
		MsgManager.Broadcast(MsgHelper.Action("Mask", "action_open"), mask_param);
		m_is_forge = true;
		AddParam(hash_param, "is_forging", m_is_forge);
		AddParam(hash_param, "equip_category", m_scrolls_equip_brief.m_ge.m_category);
		RenderView(hash_param);
		yield return new WaitForSeconds(2f);
		MsgManager.Broadcast(MsgHelper.Action("Mask", "action_close"), new Hashtable());
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		MsgManager.Broadcast(MsgHelper.Action("Forge", "action_close"), new Hashtable());
		TipModel.DeleteDelayTipsContentType(34);
	}

	/// <summary>
	/// Checks inventory space first, then gold. When a check fails, the matching window is opened
	/// and false is returned.
	/// </summary>
	private bool IsCanForge(bool is_instant = false)
	{
		// Blocks forging when the used grid count has reached the limit; for example, a limit of
		// 50 with 50 used opens ForgeUnlockEquipGride.
		if (EquipmentModel.GetPlayerGridLimit() <= EquipmentModel.GetPlayerCostGrid())
		{
			MsgManager.Broadcast(MsgHelper.Action("ForgeUnlockEquipGride", "action_open"), new Hashtable());
			return false;
		}
		long total_gold = ResourceModel.GetTotalResourceById((int)ResourceType.GOLD);
		// Gold is checked only for non-instant forging. When it is short, a two-button prompt
		// leads to action_ok_add_reource.
		if (!is_instant && total_gold < m_equip_cost.m_cost_gold)
		{
			Hashtable hashtable = new Hashtable();
			hashtable.Add("button_num", 2);
			hashtable.Add("title", DocmData.GetLabel(49249));
			hashtable.Add("content", DocmData.GetLabel(49250));
			hashtable.Add("left_btn_lb", DocmData.GetLabel(17));
			hashtable.Add("right_btn_lb", DocmData.GetLabel(49251));
			hashtable.Add("right_callback", MsgHelper.Action(m_cur_plugin, "action_ok_add_reource"));
			MsgManager.Broadcast(MsgHelper.Action("PromptInfo", "action_open"), hashtable);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Opens the Resource window asking for m_cost_gold under key 0. Category 0 then comes back to
	/// recompute the cost, while other categories rebuild the soul page.
	/// </summary>
	public IEnumerator action_ok_add_reource(Hashtable hash_param)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("resource_id", 0);
		Dictionary<int, long> dictionary = new Dictionary<int, long>();
		dictionary.Add(0, m_equip_cost.m_cost_gold);
		hashtable.Add("require_dic", dictionary);
		if (m_scrolls_equip_brief.m_ge.m_category == 0)
		{
			hashtable.Add("resource_callback", MsgHelper.Action(m_cur_plugin, "action_add_resource_callback"));
		}
		else
		{
			hashtable.Add("resource_callback", MsgHelper.Action(m_cur_plugin, "action_soul_forging_details_page"));
		}
		MsgManager.Broadcast(MsgHelper.Action("Resource", "action_open"), hashtable);
		yield break;
	}

	public IEnumerator action_add_resource_callback(Hashtable hash_param)
	{
		// Recomputes the cost from the current materials after resources were added, then renders.
		m_equip_cost = EquipmentModel.GetEquipCost(m_select_mats_list, m_game_equip.m_id);
		AddParam(hash_param, "equip_cost", m_equip_cost);
		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// Shows a two-button confirmation; confirming calls action_ok_cancel.
	/// </summary>
	public IEnumerator action_cancel_btn(Hashtable hash_param)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("status", 0);
		hashtable.Add("content", DocmData.GetLabel(49147));
		hashtable.Add("right_callback", MsgHelper.Action(m_cur_plugin, "action_ok_cancel"));
		hashtable.Add("left_btn_lb", DocmData.GetLabel(31));
		hashtable.Add("right_btn_lb", DocmData.GetLabel(30));
		hashtable.Add("button_num", 2);
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hashtable);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_ok_cancel(Hashtable hash_param)
	{
		// Rereads the action first. If it no longer exists, error 10195 is shown instead of
		// sending a cancel request.
		ActionDetail ad = ActionModel.GetActionDetail(m_action_detail.m_action_id, (int)Const.ACTION_ENUM.EQUIP_FORGE);
		if (ad.m_action_id != ActionDetail.INVALID_ACTION_ID)
		{
			MdNetParam mdnp = ActionModel.RequestCancel(m_action_detail.m_action_id);
			yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
			int err_code = NetProtocol.GetErrCode(mdnp, true);
			// When cancelling fails, the handler returns without rendering.
			if (err_code != 0)
			{
				UnityEngine.Debug.LogError("the cancle equip forge failed, action_id=" + m_action_detail.m_action_id);
				yield break;
			}
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		}
		else
		{
			Hashtable hashtable = new Hashtable();
			hashtable.Add("status", 0);
			hashtable.Add("content", DocmData.GetErrorDesc(10195));
			MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), hashtable);
		}
		RenderView(hash_param);
	}

	public IEnumerator action_forge_help_btn(Hashtable hash_param)
	{
		// Requests alliance help for the running forge. If the action still exists afterwards, the
		// page is rebuilt with the updated detail and status 1; if the request fails, nothing is
		// rendered.
		MdNetParam md_param = AllianceModel.RequestHelpSelf(m_action_detail.m_action_id);
		yield return StartCoroutine(NetProtocol.SyncRequest(md_param));
		int err_code = NetProtocol.GetErrCode(md_param, true);
		if (err_code != 0)
		{
			yield break;
		}
		ActionDetail ad = ActionModel.GetActionDetail(m_action_detail.m_action_id, (int)Const.ACTION_ENUM.EQUIP_FORGE);
		if (ad.m_action_id != ActionDetail.INVALID_ACTION_ID)
		{
			Hashtable hashtable = new Hashtable();
			hashtable.Add("action_detail", ad);
			hashtable.Add("status", 1);
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forging_details_page"), hashtable);
		}
		RenderView(hash_param);
	}

	public IEnumerator action_forge_free_btn(Hashtable hash_param)
	{
		// Uses the free speed-up on the running forge and closes the window only when the request
		// succeeds.
		MdNetParam mdnp = ActionModel.RequestFreeSpeedUp(m_action_detail.m_action_id);
		yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
		int err_code = NetProtocol.GetErrCode(mdnp, true);
		if (err_code != 0)
		{
			yield break;
		}
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		RenderView(hash_param);
	}

	/// <summary>
	/// Opens the SpeedUp window for the running action, which calls back action_speed_up_callback.
	/// </summary>
	public IEnumerator action_speed_up_btn(Hashtable hash_param)
	{
		Hashtable hashtable = new Hashtable();
		hashtable.Add("action_id", m_action_detail.m_action_id);
		hashtable.Add("action_callback", MsgHelper.Action(m_cur_plugin, "action_speed_up_callback"));
		MsgManager.Broadcast(MsgHelper.Action("SpeedUp", "action_open"), hashtable);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_speed_up_callback(Hashtable hash_param)
	{
		// If the action still exists after the speed-up, the page is refreshed with status 1; if
		// it is gone, the window closes.
		ActionDetail ad = ActionModel.GetActionDetail(m_action_detail.m_action_id, (int)Const.ACTION_ENUM.EQUIP_FORGE);
		if (ad.m_action_id != ActionDetail.INVALID_ACTION_ID)
		{
			Hashtable hashtable = new Hashtable();
			hashtable.Add("action_detail", ad);
			hashtable.Add("status", 1);
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_forging_details_page"), hashtable);
		}
		else
		{
			MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
		}
		yield break;
	}

	/// <summary>
	/// Rebuilds the soul forging page from the fields. Only "scrolls_equip_brief" and "re_pos" are
	/// read from hash_param, and re_pos defaults to false.
	/// </summary>
	public IEnumerator action_soul_forging_details_page(Hashtable hash_param)
	{
		m_scrolls_equip_brief = ((!hash_param.ContainsKey("scrolls_equip_brief")) ? m_scrolls_equip_brief : ((ScrollsEquipBrief)hash_param["scrolls_equip_brief"]));
		m_game_equip = m_scrolls_equip_brief.m_ge;
		List<Matter> select_fragment_list = new List<Matter>();
		select_fragment_list.AddRange(m_select_fragment_dic.Values);
		// The cost is computed from the placed fragments, so it changes whenever a slot is filled
		// or cleared.
		m_equip_cost = EquipmentModel.GetEquipCost(select_fragment_list, m_game_equip.m_id);
		m_open_slot_num = EquipmentModel.GetFragmentSlotNum();
		// Must run after m_game_equip is set, because GetAllBuffList reads its buff lists.
		GetAllBuffList();
		bool re_pos = hash_param.ContainsKey("re_pos") && (bool)hash_param["re_pos"];
		AddParam(hash_param, "equip_cost", m_equip_cost);
		AddParam(hash_param, "slot_num", m_open_slot_num);
		AddParam(hash_param, "own_mat_list", m_own_mat_list);
		AddParam(hash_param, "re_pos", re_pos);
		AddParam(hash_param, "game_equip", m_game_equip);
		AddParam(hash_param, "select_fragment_dic", m_select_fragment_dic);
		AddParam(hash_param, "select_fragment_idx", m_select_slot_idx);
		AddParam(hash_param, "select_fragment_id", m_select_fragment_id);
		AddParam(hash_param, "equip_buff_list", m_equip_buff_list);
		AddParam(hash_param, "btn_group_status", m_frag_btn_group_status);
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_all_tab_btn(Hashtable hash_param)
	{
		// Each tab button filters the owned Parts by one value passed to FilterMatterList, records
		// the tab and rebuilds the soul page with re_pos true; this tab uses the same filter as
		// ResetSoulEquipVariables.
		m_own_mat_list = MatterModel.FilterMatterList(MatterType.Parts, new List<int> { 0 });
		m_frag_btn_group_status = (int)FRAG_BUTTON_GROUP_STATUS.ALL;
		Hashtable param = new Hashtable();
		param.Add("re_pos", true);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_soul_forging_details_page"), param);
		yield break;
	}

	public IEnumerator action_ground_tab_btn(Hashtable hash_param)
	{
		m_own_mat_list = MatterModel.FilterMatterList(MatterType.Parts, new List<int> { 10 });
		m_frag_btn_group_status = (int)FRAG_BUTTON_GROUP_STATUS.GROUND;
		Hashtable param = new Hashtable();
		param.Add("re_pos", true);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_soul_forging_details_page"), param);
		yield break;
	}

	public IEnumerator action_mounted_tab_btn(Hashtable hash_param)
	{
		m_own_mat_list = MatterModel.FilterMatterList(MatterType.Parts, new List<int> { 11 });
		m_frag_btn_group_status = (int)FRAG_BUTTON_GROUP_STATUS.MOUNTED;
		Hashtable param = new Hashtable();
		param.Add("re_pos", true);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_soul_forging_details_page"), param);
		yield break;
	}

	public IEnumerator action_range_tab_btn(Hashtable hash_param)
	{
		m_own_mat_list = MatterModel.FilterMatterList(MatterType.Parts, new List<int> { 12 });
		m_frag_btn_group_status = (int)FRAG_BUTTON_GROUP_STATUS.RANGE;
		Hashtable param = new Hashtable();
		param.Add("re_pos", true);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_soul_forging_details_page"), param);
		yield break;
	}

	public IEnumerator action_recommend_tab_btn(Hashtable hash_param)
	{
		// The recommend tab lists Parts from the same series as the soul being forged.
		Matter soul = MatterModel.GetMatterById(MatterType.Soul, m_soul_id);
		m_own_mat_list = MatterModel.GetMatterListBySeries(MatterType.Parts, soul.m_series_id);
		m_frag_btn_group_status = (int)FRAG_BUTTON_GROUP_STATUS.RECOMMEND;
		Hashtable param = new Hashtable();
		param.Add("re_pos", true);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_soul_forging_details_page"), param);
		yield break;
	}

	public IEnumerator action_show_soul_buff_desc_btn(Hashtable hash_param)
	{
		RenderView(hash_param);
		yield break;
	}

	public IEnumerator action_hide_soul_buff_desc_btn(Hashtable hash_param)
	{
		RenderView(hash_param);
		yield break;
	}

	/// <summary>
	/// Places the clicked fragment, whose id comes from the button name, into a slot and then
	/// rebuilds the soul page.
	/// </summary>
	public IEnumerator action__d_fragment_item(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.name);
		int selected_matter_id = 0;
		if (!int.TryParse(param_list[0], out selected_matter_id))
		{
			UnityEngine.Debug.LogError("param error");
			yield break;
		}
		m_select_fragment_id = selected_matter_id;
		Matter cur_select_matter = MatterModel.GetMatterById(MatterType.Parts, selected_matter_id);
		// Existing slots are checked in dictionary order. If the fragment is already placed, its
		// slot is only selected; if a fragment of the same m_type is placed, it is replaced in
		// that slot, so each type appears once.
		foreach (KeyValuePair<int, Matter> kp in m_select_fragment_dic)
		{
			if (kp.Value.m_id == cur_select_matter.m_id)
			{
				m_select_slot_idx = kp.Key;
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_soul_forging_details_page"), null);
				yield break;
			}
			if (kp.Value.m_type == cur_select_matter.m_type)
			{
				m_select_slot_idx = kp.Key;
				m_select_fragment_dic[kp.Key] = cur_select_matter;
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_soul_forging_details_page"), null);
				yield break;
			}
		}
		// Otherwise the lowest free slot index is used; for example, with 3 open slots and keys 0
		// and 2 filled, the fragment goes into slot 1.
		for (int i = 0; i < m_open_slot_num; i++)
		{
			if (!m_select_fragment_dic.ContainsKey(i))
			{
				m_select_slot_idx = i;
				m_select_fragment_dic[i] = cur_select_matter;
				MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_soul_forging_details_page"), null);
				yield break;
			}
		}
		// All open slots are filled by other types, so an error dialog is shown whose confirm
		// button rebuilds the soul page.
		Hashtable err_hash = new Hashtable();
		err_hash.Add("err_title", DocmData.GetLabel(49438));
		err_hash.Add("content", DocmData.GetLabel(49439));
		err_hash.Add("center_lb", DocmData.GetLabel(49440));
		err_hash.Add("ok_callback", MsgHelper.Action(m_cur_plugin, "action_soul_forging_details_page"));
		MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_hash);
	}

	/// <summary>
	/// Clicking a slot selects it and removes any fragment in it. The slot index comes from the
	/// button name.
	/// </summary>
	public IEnumerator action__d_forge_fragment_btn(Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param["button"];
		List<string> param_list = Util.GetParamList(tran.name);
		int select_slot_idx = 0;
		if (!int.TryParse(param_list[0], out select_slot_idx))
		{
			UnityEngine.Debug.LogError("param error");
			yield break;
		}
		// Indices at or above m_open_slot_num are locked slots, so an error is shown and the
		// selection stays unchanged.
		if (select_slot_idx >= m_open_slot_num)
		{
			Hashtable err_hash = new Hashtable();
			err_hash.Add("err_title", DocmData.GetLabel(49435));
			err_hash.Add("content", DocmData.GetLabel(49436));
			err_hash.Add("center_lb", DocmData.GetLabel(49437));
			MsgManager.Broadcast(MsgHelper.Action("Error", "action_open"), err_hash);
			yield break;
		}
		m_select_slot_idx = select_slot_idx;
		if (m_select_fragment_dic.ContainsKey(m_select_slot_idx))
		{
			m_select_fragment_dic.Remove(m_select_slot_idx);
		}
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_soul_forging_details_page"), null);
	}

	/// <summary>
	/// Combines the soul's base buffs with the buffs of every placed fragment, then merges entries
	/// of the same type with CombineSameTypeBuffList.
	/// </summary>
	private void GetAllBuffList()
	{
		m_equip_buff_list = new List<EquipBuffBrief>();
		// The last decimal digit of m_soul_id is used as a 1-based index; for example, soul id 23
		// reads m_buff_list[2], so that digit must be between 1 and the number of lists.
		m_equip_buff_list.AddRange(m_game_equip.m_buff_list[m_soul_id % 10 - 1]);
		foreach (KeyValuePair<int, Matter> item in m_select_fragment_dic)
		{
			m_equip_buff_list.AddRange(item.Value.m_ebb_list);
		}
		m_equip_buff_list = EquipmentModel.CombineSameTypeBuffList(m_equip_buff_list);
	}

	/// <summary>
	/// Restores the soul page to the all tab, using the same Parts filter as action_all_tab_btn,
	/// with no slot selected and no fragments placed.
	/// </summary>
	private void ResetSoulEquipVariables()
	{
		m_frag_btn_group_status = (int)FRAG_BUTTON_GROUP_STATUS.ALL;
		m_own_mat_list = MatterModel.FilterMatterList(MatterType.Parts, new List<int> { 0 });
		m_select_fragment_id = 0;
		m_select_slot_idx = -1;
		m_select_fragment_dic = new Dictionary<int, Matter>();
	}
}
