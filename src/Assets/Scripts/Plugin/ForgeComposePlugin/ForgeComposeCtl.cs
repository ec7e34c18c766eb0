/*
 * Runs a window where the player picks an owned matter and composes it into the matter named by
 * its upgrade id. Each action coroutine is reached through a broadcast message built by
 * MsgHelper.Action. It updates the shared fields (active tab type, selected matter, its upgrade
 * target and the owned list), copies them into hash_param and calls RenderView. A selected matter
 * whose m_id is -1 means nothing is selected. Composing first sets m_is_compose_all, either
 * directly or behind a PromptInfo confirmation, and then reaches action_ok_compose. That action
 * sends the request, covers the screen with a mask, refreshes after 1.2 seconds and removes the
 * mask 1.2 seconds later.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class ForgeComposeCtl : WindowBaseCtl
{
	/// <summary>
	/// Active tab type. It chooses which MatterModel query fills m_own_mat_list and is sent to the
	/// view as cur_matter_type.
	/// </summary>
	int m_cur_matter_type = MatterType.Matter;
	/// <summary>
	/// Filter passed to GetSoulMatterListByPos. This class sets it only to 0, when the page opens.
	/// </summary>
	int m_soul_pos_type = 0;
	/// <summary>
	/// Filter passed to GetPartsMatterListByBuff. Like m_soul_pos_type, this class only ever sets
	/// it to 0.
	/// </summary>
	int m_parts_buff_type = 0;
	/// <summary>
	/// Written by the compose buttons and prompts before action_ok_compose reads it, so it must be
	/// set before that message is broadcast.
	/// </summary>
	bool m_is_compose_all;
	/// <summary>
	/// Message name broadcast once when the window closes. It is then cleared so a later close does
	/// not fire it again.
	/// </summary>
	string m_callback = string.Empty;
	Matter m_cur_selected_matter = new Matter ();
	Matter m_cur_target_matter = new Matter ();
	/// <summary>
	/// Owned matters of the active tab, rebuilt from MatterModel on every page, tab, selection or
	/// refresh action.
	/// </summary>
	private List<Matter> m_own_mat_list = new List<Matter> ();
	
	//init current plugin
	IEnumerator action_init (Hashtable hash_param)
	{
		yield return StartCoroutine (base.action_init (hash_param));
	}
	
	//open current  plugin dialog
	public override IEnumerator action_open (Hashtable hash_param)
	{
		yield return StartCoroutine (base.action_open (hash_param));
		// A missing callback key leaves the field empty, and action_close then skips the
		// broadcast.
		m_callback = !hash_param.ContainsKey ("callback") ? string.Empty : (string)hash_param ["callback"];
		if (hash_param.ContainsKey ("cur_selected_matter")) {
			Matter cur_selected_matter = (Matter)hash_param ["cur_selected_matter"];
			// The target is looked up in the same matter type through the selection's
			// m_upgrade_id, so the view gets source and result together.
			Matter cur_target_matter = MatterModel.GetMatterById (cur_selected_matter.m_matter_type, cur_selected_matter.m_upgrade_id);
			AddParam (hash_param, "cur_selected_matter", cur_selected_matter);
			AddParam (hash_param, "cur_target_matter", cur_target_matter);
		}
		RenderView (hash_param);
	}
	
	//close current  plugin dialog
	public override IEnumerator action_close (Hashtable hash_param)
	{
		yield return StartCoroutine (base.action_close (hash_param));
	
		// The Forge main page is redrawn only if that window is still active.
		if (WindowManager.GetActive ("Forge")) {
			MsgManager.Broadcast (MsgHelper.Action ("Forge", "action_forge_main_page"), new Hashtable ());
		}

		if (!string.IsNullOrEmpty (m_callback)) {
			MsgManager.Broadcast (m_callback, new Hashtable ());
		}
		m_callback = string.Empty;
		RenderView (hash_param);	
	}
	
	//锻造熔炉页面
	IEnumerator action_forge_compose_page (Hashtable hash_param)
	{
		// Both matters are reset with m_id -1, so opening the page without cur_selected_matter
		// starts on the Matter tab with nothing selected.
		m_cur_selected_matter = new Matter ();
		m_cur_selected_matter.m_id = -1;
		
		m_cur_target_matter = new Matter ();
		m_cur_target_matter.m_id = -1;
		
		m_cur_matter_type = MatterType.Matter;
		m_soul_pos_type = 0;
		m_parts_buff_type = 0;
		
		if (hash_param.ContainsKey ("cur_selected_matter")) {
			
			m_cur_selected_matter = (Matter)hash_param ["cur_selected_matter"];
			m_cur_target_matter = MatterModel.GetMatterById (m_cur_selected_matter.m_matter_type, m_cur_selected_matter.m_upgrade_id);
			// A passed-in selection also switches the tab to its own type.
			m_cur_matter_type = m_cur_selected_matter.m_matter_type;
		}
		
		// Soul and Parts tabs use filtered queries and every other type uses the plain list. For
		// example, a selected Soul matter loads GetSoulMatterListByPos(0).
		if (m_cur_matter_type == MatterType.Soul) {
			m_own_mat_list = MatterModel.GetSoulMatterListByPos (m_soul_pos_type);
		} else if (m_cur_matter_type == MatterType.Parts) {
			m_own_mat_list = MatterModel.GetPartsMatterListByBuff (m_parts_buff_type);
		} else {
			m_own_mat_list = MatterModel.GetMatterList (m_cur_matter_type);
		}
		
		if (hash_param.ContainsKey ("cur_selected_matter")) {
			int preview_idx = 0;
			
			// The selected matter's index is searched by type and id. preview_idx is added only on
			// a match, and otherwise the key stays as the caller left it.
			for (int i = 0; i < m_own_mat_list.Count; i++) {
				if (m_cur_selected_matter.m_matter_type == m_own_mat_list [i].m_matter_type) {
					if (m_cur_selected_matter.m_id == m_own_mat_list [i].m_id) {
						preview_idx = i;
						AddParam (hash_param, "preview_idx", preview_idx);
						break;
					}
				}
			}
		}
		
		AddParam (hash_param, "cur_selected_matter", m_cur_selected_matter);
		AddParam (hash_param, "cur_target_matter", m_cur_target_matter);
		AddParam (hash_param, "cur_matter_type", m_cur_matter_type);
		AddParam (hash_param, "soul_pos_type", m_soul_pos_type);
		AddParam (hash_param, "own_mat_list", m_own_mat_list);
		AddParam (hash_param, "parts_buff_type", m_parts_buff_type);
		
		RenderView (hash_param);
		
		yield break;
	}
	
	//返回按钮
	public IEnumerator action_back_btn (Hashtable hash_param)
	{
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_close"), new Hashtable ());
		yield break;
	}
	
	//刷新界面
	public IEnumerator action_refresh (Hashtable hash_param)
	{
		// The list is reloaded after changes elsewhere, such as a compose or a Get window. This
		// always uses GetMatterList for the current type, without the soul or parts filters.
		m_own_mat_list = MatterModel.GetMatterList (m_cur_matter_type);
		
		// The selection is fetched again by id to pick up its current count, and its target is
		// fetched again too.
		if (m_cur_selected_matter.m_id != -1) {
			m_cur_selected_matter = MatterModel.GetMatterById (m_cur_selected_matter.m_matter_type, m_cur_selected_matter.m_id);
			m_cur_target_matter = MatterModel.GetMatterById (m_cur_selected_matter.m_matter_type, m_cur_selected_matter.m_upgrade_id);
		}
		
		// A selection that is missing or whose count dropped to 0 is cleared. For example, a
		// compose-all that uses up every copy leaves m_num 0, so nothing stays selected.
		// m_cur_target_matter is kept as it was.
		if (m_cur_selected_matter.m_id == -1 || (m_cur_selected_matter.m_id != -1 && m_cur_selected_matter.m_num <= 0)) {
			m_cur_selected_matter = new Matter ();
			m_cur_selected_matter.m_id = -1;
		}
		
		int preview_idx = 0;
		// The preview index is found for the target rather than the selection, so after composing
		// the view points at the product.
		for (int i = 0; i < m_own_mat_list.Count; i++) {
			if (m_cur_target_matter.m_matter_type == m_own_mat_list [i].m_matter_type) {
				if (m_cur_target_matter.m_id == m_own_mat_list [i].m_id) {
					preview_idx = i;
					AddParam (hash_param, "preview_idx", preview_idx);
					break;
				}
			}
		}
		
		// re_pos defaults to true when the key is absent. The selection handlers and the compose
		// flows pass false.
		bool re_pos = !hash_param.ContainsKey ("re_pos") || (bool)hash_param ["re_pos"];
		
		AddParam (hash_param, "re_pos", re_pos);
		
		AddParam (hash_param, "cur_selected_matter", m_cur_selected_matter);
		AddParam (hash_param, "cur_target_matter", m_cur_target_matter);
		AddParam (hash_param, "cur_matter_type", m_cur_matter_type);
		AddParam (hash_param, "soul_pos_type", m_soul_pos_type);
		AddParam (hash_param, "own_mat_list", m_own_mat_list);
		AddParam (hash_param, "parts_buff_type", m_parts_buff_type);
		
		RenderView (hash_param);
		
		yield break;
	}
	
	//帮助信息
	public IEnumerator action_help_info_btn (Hashtable hash_param)
	{
		Hashtable param = new Hashtable ();
		param.Add ("src_type", (int)HELP_INFO_SRC_TYPE.FORGE_COMPOSE);
		MsgManager.Broadcast (MsgHelper.Action ("HelpInfo", "action_open"), param);
		RenderView (hash_param);
		yield break;
	}
	
	//结晶标签
	public IEnumerator action_crystal_mat_tab_btn (Hashtable hash_param)
	{
		m_cur_matter_type = MatterType.Crystal;
		
		// The selection and target ids are set to -1 only when the selected matter belongs to
		// another type. Switching back to the same tab keeps them.
		if (m_cur_selected_matter.m_id != 0 && m_cur_selected_matter.m_matter_type != m_cur_matter_type) {
			m_cur_selected_matter.m_id = m_cur_target_matter.m_id = -1;
		}
		
		m_own_mat_list = MatterModel.GetMatterList (m_cur_matter_type);
		AddParam (hash_param, "cur_matter_type", m_cur_matter_type);
		AddParam (hash_param, "own_mat_list", m_own_mat_list);
		RenderView (hash_param);
		
		yield break;
	}
	
	//材料标签
	public IEnumerator action_material_mat_tab_btn (Hashtable hash_param)
	{
		m_cur_matter_type = MatterType.Matter;
		
		// Same tab-switch rule as the crystal tab, for MatterType.Matter.
		if (m_cur_selected_matter.m_id != 0 && m_cur_selected_matter.m_matter_type != m_cur_matter_type) {
			m_cur_selected_matter.m_id = m_cur_target_matter.m_id = -1;
		}
		
		m_own_mat_list = MatterModel.GetMatterList (m_cur_matter_type);
		AddParam (hash_param, "cur_matter_type", m_cur_matter_type);
		AddParam (hash_param, "own_mat_list", m_own_mat_list);
		RenderView (hash_param);
		
		yield break;
	}
	
	//血魂标签
	public IEnumerator action_soul_mat_tab_btn (Hashtable hash_param)
	{
		m_cur_matter_type = MatterType.Soul;
		
		// Same tab-switch rule for MatterType.Soul. The list here comes from GetMatterList, not
		// the position-filtered query used when the page opens.
		if (m_cur_selected_matter.m_id != 0 && m_cur_selected_matter.m_matter_type != m_cur_matter_type) {
			m_cur_selected_matter.m_id = m_cur_target_matter.m_id = -1;
		}
		
		m_own_mat_list = MatterModel.GetMatterList (m_cur_matter_type);
		AddParam (hash_param, "cur_matter_type", m_cur_matter_type);
		AddParam (hash_param, "own_mat_list", m_own_mat_list);
		RenderView (hash_param);
		yield break;
	}
	
	//碎片标签
	public IEnumerator action_fragment_mat_tab_btn (Hashtable hash_param)
	{
		m_cur_matter_type = MatterType.Parts;
		
		// Same tab-switch rule for MatterType.Parts, again loaded through GetMatterList rather
		// than the buff filter.
		if (m_cur_selected_matter.m_id != 0 && m_cur_selected_matter.m_matter_type != m_cur_matter_type) {
			m_cur_selected_matter.m_id = m_cur_target_matter.m_id = -1;
		}
		
		m_own_mat_list = MatterModel.GetMatterList (m_cur_matter_type);
		AddParam (hash_param, "cur_matter_type", m_cur_matter_type);
		AddParam (hash_param, "own_mat_list", m_own_mat_list);
		RenderView (hash_param);
		yield break;
	}
	
	//碎片actions
	public IEnumerator action__d__d_parts_mat_item (Hashtable hash_param)
	{
		// The clicked button's name carries the type and the id. For example, if GetParamList
		// returns ["3","12"], this selects type 3 and id 12. A non-numeric part logs an error and
		// stops.
		Transform tran = (Transform)hash_param ["button"];
		List<string> param_list = Util.GetParamList (tran.name);
		
		int mat_type = 0;
		if (!int.TryParse (param_list [0], out mat_type)) {
			Debug.LogError ("param error");
			yield break;
		}
		
		int mat_id = 0;
		if (!int.TryParse (param_list [1], out mat_id)) {
			Debug.LogError ("param error");
			yield break;
		}
		
		// Clicking the matter that is already selected does nothing.
		if (m_cur_selected_matter.m_id != -1 && m_cur_selected_matter.m_matter_type == mat_type && m_cur_selected_matter.m_id == mat_id) {
			Debug.Log ("selected same matter");
			yield break;
		}
		
		Matter matter = MatterModel.GetMatterById (mat_type, mat_id);
		// A matter that is missing or has a count of 0 is not selected. Instead a refresh is
		// broadcast with re_pos false, so the list updates without moving.
		if (matter.m_id == -1 || (matter.m_id != -1 && matter.m_num <= 0)) {
			Hashtable param = new Hashtable ();
			param.Add ("re_pos", false);
			MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_refresh"), param);
			yield break;
		}
		
		m_cur_selected_matter = matter;
		m_cur_target_matter = MatterModel.GetMatterById (mat_type, matter.m_upgrade_id);
		AddParam (hash_param, "cur_selected_matter", m_cur_selected_matter);
		AddParam (hash_param, "cur_target_matter", m_cur_target_matter);
		// The Parts list is rebuilt with the buff filter, while the crystal handler uses
		// GetMatterList for the current type.
		m_own_mat_list = MatterModel.GetPartsMatterListByBuff (m_parts_buff_type);
		AddParam (hash_param, "own_mat_list", m_own_mat_list);
		bool re_pos = false;
		// re_pos false keeps the list where the player clicked.
		AddParam (hash_param, "re_pos", re_pos);
		RenderView (hash_param);
		
		yield break;	
	}
	
	//结晶actions
	public IEnumerator action__d__d_crystal_mat_item (Hashtable hash_param)
	{
		Transform tran = (Transform)hash_param ["button"];
		List<string> param_list = Util.GetParamList (tran.name);
		
		int mat_type = 0;
		if (!int.TryParse (param_list [0], out mat_type)) {
			Debug.LogError ("param error");
			yield break;
		}
		
		int mat_id = 0;
		if (!int.TryParse (param_list [1], out mat_id)) {
			Debug.LogError ("param error");
			yield break;
		}
		
		if (m_cur_selected_matter.m_id != -1 && m_cur_selected_matter.m_matter_type == mat_type && m_cur_selected_matter.m_id == mat_id) {
			Debug.Log ("selected same matter");
			yield break;
		}
		
		Matter matter = MatterModel.GetMatterById (mat_type, mat_id);
		if (matter.m_id == -1 || (matter.m_id != -1 && matter.m_num <= 0)) {
			Hashtable param = new Hashtable ();
			param.Add ("re_pos", false);
			MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_refresh"), param);
			yield break;
		}
		
		m_cur_selected_matter = matter;
		m_cur_target_matter = MatterModel.GetMatterById (mat_type, matter.m_upgrade_id);
		AddParam (hash_param, "cur_selected_matter", m_cur_selected_matter);
		AddParam (hash_param, "cur_target_matter", m_cur_target_matter);
		m_own_mat_list = MatterModel.GetMatterList (m_cur_matter_type);
		AddParam (hash_param, "own_mat_list", m_own_mat_list);
		bool re_pos = false;
		AddParam (hash_param, "re_pos", re_pos);
		RenderView (hash_param);
		
		yield break;	
	}
	
	//合成按钮
	public IEnumerator action_compose_btn (Hashtable hash_param)
	{
		// Composing needs a selection and at least 4 of it. For example, m_num 3 only logs an
		// error and broadcasts nothing.
		if (m_cur_selected_matter.m_id == -1) {
			Debug.LogError ("must select compose matter");
			yield break;
		}
		
		if (m_cur_selected_matter.m_num < 4) {
			Debug.LogError ("not enough compose");
			yield break;
		}
		
		m_is_compose_all = false;
		// These buttons skip the confirmation prompt and go straight to action_ok_compose with the
		// flag set.
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_ok_compose"), new Hashtable ());
	}
	
	//全部合成按钮
	public IEnumerator action_compose_all_btn (Hashtable hash_param)
	{
		if (m_cur_selected_matter.m_id == -1) {
			Debug.LogError ("must select compose matter");
			yield break;
		}
		
		if (m_cur_selected_matter.m_num < 4) {
			Debug.LogError ("not enough compose");
			yield break;
		}
		
		m_is_compose_all = true;
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_ok_compose"), new Hashtable ());
	}
	
	//可自定义合成按钮
	public IEnumerator action_can_custom_compose_btn (Hashtable hash_param)
	{
		Hashtable param = new Hashtable ();
		param.Add ("material_id", m_cur_selected_matter.m_id);
		MsgManager.Broadcast (MsgHelper.Action ("CustomCombineMaterial", "action_open"), param);
		yield break;
	}
	
	//合成
	public IEnumerator action_compose_one (Hashtable hash_param)
	{
		// The flag is set now because confirming later only broadcasts action_ok_compose, which
		// reads it. The prompt's right button carries that callback.
		m_is_compose_all = false;
		Hashtable err_param = new Hashtable ();
		err_param.Add ("status", 0);
		err_param.Add ("title", DocmData.GetLabel (49192));
		err_param.Add ("content", DocmData.GetLabel (49244));
		err_param.Add ("button_num", 2);
		err_param.Add ("left_btn_lb", DocmData.GetLabel (17));
		err_param.Add ("right_btn_lb", DocmData.GetLabel (49192));
		err_param.Add ("right_callback", MsgHelper.Action (m_cur_plugin, "action_ok_compose"));
		MsgManager.Broadcast (MsgHelper.Action ("PromptInfo", "action_open"), err_param);
		yield break;
	}
	
	//全部合成
	public IEnumerator action_compose_all (Hashtable hash_param)
	{
		// Same confirmation prompt as action_compose_one, but it marks the request as compose-all.
		m_is_compose_all = true;
		Hashtable err_param = new Hashtable ();
		err_param.Add ("status", 0);
		err_param.Add ("title", DocmData.GetLabel (49192));
		err_param.Add ("content", DocmData.GetLabel (49244));
		err_param.Add ("button_num", 2);
		err_param.Add ("left_btn_lb", DocmData.GetLabel (17));
		err_param.Add ("right_btn_lb", DocmData.GetLabel (49192));
		err_param.Add ("right_callback", MsgHelper.Action (m_cur_plugin, "action_ok_compose"));
		MsgManager.Broadcast (MsgHelper.Action ("PromptInfo", "action_open"), err_param);
		yield break;
	}
	
	//确定合成
	public IEnumerator action_ok_compose (Hashtable hash_param)
	{
	
		// The request uses the selected matter's type and id and the compose-all flag, so the
		// selection must be valid when the confirmation arrives.
		MdNetParam mdnp = EquipmentModel.RequestComposeMatter (m_cur_selected_matter.m_matter_type,
		                                                      m_cur_selected_matter.m_id, m_is_compose_all);
		
		yield return StartCoroutine (NetProtocol.SyncRequest (mdnp));
		int err_code = NetProtocol.GetErrCode (mdnp, true);
		// Any nonzero error code closes the window instead of playing the compose sequence.
		if (err_code != 0) {
			MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_close"), new Hashtable ());
			yield break;
		}
		
		Hashtable mask_param = new Hashtable ();
		// The mask opens with status 1 for the whole animation and is closed only after the second
		// wait.
		mask_param.Add ("status", 1);
		MsgManager.Broadcast (MsgHelper.Action ("Mask", "action_open"), mask_param);
		
		RenderView (hash_param);
		
		MusicManager.Play (Enum_Music.ronghe.ToString (), true, 1f, false);
		
		// Timing: the refresh happens at 1.2 seconds and the mask closes at 2.4 seconds after the
		// request succeeds.
		yield return new WaitForSeconds (1.2f);
		
		Hashtable param = new Hashtable ();
		param.Add ("re_pos", false);
		// Refreshing with re_pos false reloads counts and clears the selection once it is used up,
		// without moving the list.
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_refresh"), param);
		
		yield return new WaitForSeconds (1.2f);
		MsgManager.Broadcast (MsgHelper.Action ("Mask", "action_close"), new Hashtable ());
		
		yield break;
	}
	
	//血魂获取按钮
	public IEnumerator action_get_soul_btn (Hashtable hash_param)
	{
		Hashtable param = new Hashtable ();
		param.Add ("chest_type_status", 1);
		
		List<int> chest_type_list = new List<int> ();
		// The Get window is opened with status 1 and a list of chest types, the mall type plus 5.
		// The same pattern repeats with 6 for parts and with the world map for materials.
		chest_type_list.Add ((int)ChestDetail.ChestType.CHEST_TYPE_MALL);
		chest_type_list.Add (5);
		
		param.Add ("chest_type_list", chest_type_list);
		param.Add ("window_title", DocmData.GetLabel (61003));
		// When the Get window closes it calls action_refresh here, so newly obtained matters show
		// up.
		param.Add ("callback", MsgHelper.Action (m_cur_plugin, "action_refresh"));
		MsgManager.Broadcast (MsgHelper.Action ("Get", "action_open"), param);
		
		yield break;
	}
	
	//插件获取按钮
	public IEnumerator action_get_parts_btn (Hashtable hash_param)
	{
		Hashtable param = new Hashtable ();
		param.Add ("chest_type_status", 1);
		
		List<int> chest_type_list = new List<int> ();
		chest_type_list.Add ((int)ChestDetail.ChestType.CHEST_TYPE_MALL);
		chest_type_list.Add (6);
		
		param.Add ("chest_type_list", chest_type_list);
		param.Add ("window_title", DocmData.GetLabel (61003));
		param.Add ("callback", MsgHelper.Action (m_cur_plugin, "action_refresh"));
		MsgManager.Broadcast (MsgHelper.Action ("Get", "action_open"), param);
		
		yield break;
	}
	
	//结晶获取按钮
	public IEnumerator action_get_crystal_btn (Hashtable hash_param)
	{
		Hashtable param = new Hashtable ();
		// The crystal Get window is opened with a single chest_type rather than a list. The
		// special crystal button sends the same parameters.
		param.Add ("chest_type", (int)ChestDetail.ChestType.CrystalChest);
		param.Add ("callback", MsgHelper.Action (m_cur_plugin, "action_refresh"));
		MsgManager.Broadcast (MsgHelper.Action ("Get", "action_open"), param);
		
		yield break;
	}
	
	//材料获取按钮
	public IEnumerator action_get_material_btn (Hashtable hash_param)
	{
		Hashtable param = new Hashtable ();
		param.Add ("chest_type_status", 1);
		
		List<int> chest_type_list = new List<int> ();
		chest_type_list.Add ((int)ChestDetail.ChestType.CHEST_TYPE_MALL);
		chest_type_list.Add ((int)ChestDetail.ChestType.CHEST_TYPE_WORLD_MAP);
		
		param.Add ("chest_type_list", chest_type_list);
		param.Add ("window_title", DocmData.GetLabel (61003));
		param.Add ("callback", MsgHelper.Action (m_cur_plugin, "action_refresh"));
		MsgManager.Broadcast (MsgHelper.Action ("Get", "action_open"), param);
		
		yield break;
	}
	
	//特殊结晶获取按钮
	public IEnumerator action_get_special_crystal_btn (Hashtable hash_param)
	{
		Hashtable param = new Hashtable ();
		param.Add ("chest_type", (int)ChestDetail.ChestType.CrystalChest);
		param.Add ("callback", MsgHelper.Action (m_cur_plugin, "action_refresh"));
		MsgManager.Broadcast (MsgHelper.Action ("Get", "action_open"), param);
		
		yield break;
	}
	
	//可自定义合成回调
	public IEnumerator action_custom_compose_callback (Hashtable hash_param)
	{
		// target_level comes from the custom compose window. The target id is built from that
		// level and the source id from the level below, both with the selection's m_type. For
		// example, level 3 targets level 3 made from level 2.
		int level = (int)hash_param ["target_level"];
		Matter target_matter = MatterModel.GetMatterById (
			m_cur_selected_matter.m_matter_type, EquipmentModel.LevelTypeToId (new LevelType (){ m_level = level, m_type = m_cur_selected_matter.m_type }));
		
		Matter source_matter = MatterModel.GetMatterById (
			m_cur_selected_matter.m_matter_type, EquipmentModel.LevelTypeToId (new LevelType (){ m_level = level - 1, m_type = m_cur_selected_matter.m_type }));
		
		// Both matters are fetched again by id, so the shared fields hold the model's current
		// entries for the next refresh.
		m_cur_target_matter = MatterModel.GetMatterById (target_matter.m_matter_type, target_matter.m_id);
		m_cur_selected_matter = MatterModel.GetMatterById (source_matter.m_matter_type, source_matter.m_id);
		
		// These keys differ from the cur_selected_matter and cur_target_matter keys used by the
		// other actions.
		AddParam (hash_param, "target_matter", target_matter);
		AddParam (hash_param, "source_matter", source_matter);
		MusicManager.Play (Enum_Music.ronghe.ToString (), true, 1f, false);
		
		Hashtable mask_param = new Hashtable ();
		mask_param.Add ("status", 1);
		MsgManager.Broadcast (MsgHelper.Action ("Mask", "action_open"), mask_param);
		
		RenderView (hash_param);
		
		// Same 1.2 plus 1.2 second mask and refresh sequence as action_ok_compose, but no request
		// is sent here.
		yield return new WaitForSeconds (1.2f);
		
		Hashtable param = new Hashtable ();
		param.Add ("re_pos", false);
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_refresh"), param);
		
		yield return new WaitForSeconds (1.2f);
		MsgManager.Broadcast (MsgHelper.Action ("Mask", "action_close"), new Hashtable ());
	}
}
