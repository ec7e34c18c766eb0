/*
 * Drives the forge scrolls design window: it builds the widgets once in view_init, shows the
 * window on open, then fills a vertical dynamic list with one card per scrolls equipment entry.
 * SetScrollsDesignPage caches the entry list and two dictionaries keyed by scrolls id (selected
 * quality and requirement visibility). It must run before the list asks SetScrollsEquipItem to
 * fill items, because that callback reads all three by index and id. The quality and display
 * handlers replace those dictionaries and redraw one card or the whole list. SetBtnGrayRequest
 * grays the list and opens a mask on step 0, and undoes both on step 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgeScrollsDesignView : WindowBaseView
{
	/// <summary>
	/// Tween on the window's own transform, played forward on open and backward on close.
	/// </summary>
	private UIPlayTween m_play_tween;
	/// <summary>
	/// Indexed by the dynamic list item index, so its count must match m_tran_name_list.
	/// </summary>
	private List<ScrollsEquipBrief> m_scrolls_equip_list;
	/// <summary>
	/// Kept between calls; it changes only when a hash carries "is_filter".
	/// </summary>
	private bool m_is_filter;
	private TabGroup m_forge_scrolls_design_window_tab_group = new TabGroup();
	private DynamicScrollObjList m_scrolls_equip_list_panel_inst = new DynamicScrollObjList();
	private ButtonGroup m_equip_pos_btn_group = new ButtonGroup();
	private string m_title_desc = string.Empty;
	/// <summary>
	/// Maps scrolls id to a 1-based quality index, so a value of 1 selects m_buff_list[0].
	/// </summary>
	private Dictionary<int, int> m_select_quality_dic = new Dictionary<int, int>();
	/// <summary>
	/// Maps scrolls id to whether that card shows its requirement section.
	/// </summary>
	private Dictionary<int, bool> m_require_display_dic = new Dictionary<int, bool>();
	/// <summary>
	/// Holds one "scrolls_equip_item" entry per list entry and is handed to the dynamic list, which
	/// sizes itself from its length.
	/// </summary>
	private List<string> m_tran_name_list = new List<string>();

	/// <summary>
	/// Widget names handed to m_ui_container.Prepare in view_init, before they are looked up by
	/// name.
	/// </summary>
	private static string[] needAddWidgetObj = new string[]

	{
		"scrolls_design_page",
		"scrolls_equip_list_panel",
		"scrolls_equip_list_root",
		"set_filter_root",
		"pos_sentry_widget"
	};

	public override void view_init(Hashtable hash_param)
	{
		base.view_init(hash_param);
		m_ui_container.Prepare(needAddWidgetObj);
		m_play_tween = this.m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = this.m_trans.gameObject;
		this.m_forge_scrolls_design_window_tab_group.AddTab(this.m_ui_container["scrolls_design_page"].transform);
		// Binds the scroll panel and its content root, with SetScrollsEquipItem as the per-item
		// fill callback.
		this.m_scrolls_equip_list_panel_inst.Init(this.m_ui_container["scrolls_equip_list_panel"].transform, 
		    this.m_ui_container["scrolls_equip_list_root"].transform,new DynamicScrollObjList.SetItemValueDelegate(SetScrollsEquipItem), DynamicScrollObjList.ScrollDirection.Vertical);
		m_equip_pos_btn_group.InitGroup();
		// Adds six position buttons, 0 to 5, each named Util.AddParam(i) + "pos_tab_btn";
		// cur_select_pos in SetScrollsDesignPage must name one of them.
		for (int i = 0; i <= 5; i++)
		{
			this.m_equip_pos_btn_group.AddButtonInGroup(this.m_ui_container["scrolls_design_page"][Util.AddParam(i)+"pos_tab_btn"].transform);
		}
	}

	public override IEnumerator view_open(Hashtable hash_param)
	{
		UiUtil.SetClickable(this.m_trans, true);
		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);
		// Stored here and written to the title label later in SetScrollsDesignPage.
		m_title_desc = (string)hash_param["title_desc"];
		int page_state = 0;
		// page_state is always 0, so opening always broadcasts the design page action with the
		// same hash.
		switch (page_state)
		{
		case 0:
		{
			MsgManager.Broadcast(MsgHelper.Action("ForgeScrollsDesign", "action_scrolls_design_page"), hash_param);
			break;
		}
			
		}
		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
		// After the window is made unclickable, any collider that SetClickable returns is switched
		// back on.
		BoxCollider max_box_collider = UiUtil.SetClickable(this.transform, false);
		if (max_box_collider != null)
		{
			max_box_collider.enabled = true;
		}
		// With a tween the window plays backward; without one it is hidden at once.
		if (m_play_tween != null)
		{
			m_play_tween.Play(false);
		}
		else
		{
			m_ui_container[m_trans].active = false;
		}
		// Stops all pending Invoke calls on this component, including UpdateScrollsDesignPage.
		this.CancelInvoke();
		yield break;
	}

	public void view_scrolls_design_page(Hashtable hash_param)
	{
		this.SetScrollsDesignPage(hash_param);
	}

	private void SetScrollsDesignPage(Hashtable hash_param)
	{
		// Stops any repeating UpdateScrollsDesignPage before the page is rebuilt.
		this.CancelInvoke("UpdateScrollsDesignPage");
		this.m_forge_scrolls_design_window_tab_group.SetTab("scrolls_design_page");
		// "is_filter" is optional; when it is absent, the previous filter state stays.
		if (hash_param.Contains("is_filter") == true)
		{
			this.m_is_filter = (bool)hash_param["is_filter"];
		}
		// The sentry widget's position, taken relative to the common root; its y sets where the
		// list panel's bottom edge goes.
		Vector3 local_origin = UiUtil.GetLocalPositionByCommonRoot(m_ui_container["pos_sentry_widget"].transform,
			this.m_ui_container["scrolls_equip_list_root"].transform, this.m_ui_container["scrolls_design_page"].transform);
		Vector3 bottom_right_pos = this.m_ui_container["scrolls_equip_list_panel"]["bottom_right"].transform.localPosition;
		// With the filter row shown, the bottom edge sits at the sentry's y; without it, the edge
		// sits 115 lower, so a sentry y of -300 gives -300 or -415.
		if (m_is_filter == true)
		{
			this.m_ui_container["set_filter_root"].active = true;
			bottom_right_pos = new Vector3(bottom_right_pos.x, local_origin.y, bottom_right_pos.z);
		}
		else
		{
			this.m_ui_container["set_filter_root"].active = false;
			bottom_right_pos = new Vector3(bottom_right_pos.x, local_origin.y - 115f, bottom_right_pos.z);
		}
		this.m_ui_container["scrolls_equip_list_panel"]["bottom_right"].transform.localPosition = bottom_right_pos;
		this.m_ui_container["window_top_root"]["title"].text = this.m_title_desc;
		// These three keys are expected; if the list is missing, the Count loop below throws.
		this.m_scrolls_equip_list = (List<ScrollsEquipBrief>)hash_param["scrolls_equip_list"];
		this.m_select_quality_dic = (Dictionary<int, int>)hash_param["select_quality_dic"];
		this.m_require_display_dic = (Dictionary<int, bool>)hash_param["require_display_dic"];
		// Rebuilt each time so its length tracks the new entry list.
		this.m_tran_name_list = new List<string>();
		for (int i = 0; i < m_scrolls_equip_list.Count; i++)
		{
			this.m_tran_name_list.Add("scrolls_equip_item");
		}
		// True when "re_pos" is absent or true; false only when it is explicitly false.
		bool only_save_pos = hash_param.ContainsKey("re_pos") == false || (bool)hash_param["re_pos"];
		this.m_scrolls_equip_list_panel_inst.SetItemListByMaxIdx(this.m_tran_name_list, only_save_pos, false, null, true);
		// The empty-state widget shows only when the list has no entries.
		this.m_ui_container["non_scrolls_list_status"].active = m_scrolls_equip_list.Count > 0 ? false : true;
		// Required key; it must be 0 to 5, or the button lookup finds no matching name.
		int cur_select_index = (int)hash_param["cur_select_pos"];
		this.m_equip_pos_btn_group.ClickOnObject(this.m_ui_container["scrolls_design_page"][Util.AddParam(cur_select_index)+"pos_tab_btn"].transform);
	}

	private void UpdateScrollsDesignPage()
	{
		// Does nothing while the page is active; once the page is hidden, it cancels its own
		// repeating invoke.
		if (this.m_ui_container["scrolls_design_page"].active == false)
		{
			this.CancelInvoke("UpdateScrollsDesignPage");
			return;
		}
	}

	public void view_scrolls_design_page_back_btn(Hashtable hash_param)
	{
	}

	private void SetScrollNumInfo(Hashtable hash_param)
	{
		int scrolls_num = (int)hash_param["scrolls_num"];
		this.m_ui_container["footer"]["scroll_num_desc"].text = scrolls_num.ToString();
		// Visible only when the count is above zero and the FORGE_SCROLL_NUM config flag is true.
		this.m_ui_container["footer"]["scroll_num_desc"].active =
			scrolls_num > 0 && ConfigUtil.GetBoolField(ConfigType.FORGE_SCROLL_NUM) == true ? true : false;
		// The background is first shrunk to a width of 15, so the bounds measure the label itself;
		// it is then set to the label width plus 5, so bounds of 60 give 65 by 34.
		this.m_ui_container["footer"]["scroll_num_desc"]["bg"].tex_size = new Vector2(15f, 34f);
		Bounds adjust_size = NGUIMath.CalculateRelativeWidgetBounds(this.m_ui_container["footer"]["scroll_num_desc"].transform);
		this.m_ui_container["footer"]["scroll_num_desc"]["bg"].tex_size = new Vector2(adjust_size.size.x + 5f, 34f);
	}

	private void SetScrollsEquipItem(Transform trans, int index)
	{
		// Only transforms with this template name are filled; the item is then renamed with its
		// scrolls id through Util.AddParam.
		if (trans.name == "scrolls_equip_item")
		{
			ScrollsEquipBrief scrolls_brief = m_scrolls_equip_list[index];
			m_ui_container[trans].transform.name = Util.AddParam(scrolls_brief.m_sb.m_id)+"scrolls_equip_item";
			Transform base_root_trans = this.m_ui_container[trans]["equip_base_root"].transform;
			this.SetEquipBaseRoot(base_root_trans, scrolls_brief.m_sb, scrolls_brief.m_ge);
			// Picks the buff list for the selected 1-based quality; an id missing from
			// m_select_quality_dic throws KeyNotFoundException.
			List<EquipBuffBrief> buff_list = scrolls_brief.m_ge.m_buff_list[m_select_quality_dic[scrolls_brief.m_sb.m_id] - 1];
			Transform buff_root_trans = this.m_ui_container[trans]["equip_buff_root"].transform;
			// Passes the best quality index only when requirements are met; 0 keeps the default
			// buff title.
			int max_quality_idx = scrolls_brief.m_ge.m_is_meeted == true ? scrolls_brief.m_max_chance_index : 0;
			this.SetEquipBuffRoot(buff_root_trans, buff_list, max_quality_idx);
			Transform quality_root_trans = this.m_ui_container[trans]["equip_quality_root"].transform;
			this.SetEquipQualityRoot(quality_root_trans, m_select_quality_dic[scrolls_brief.m_sb.m_id], scrolls_brief.m_forge_chance_list, true);
			Transform forge_root_trans = this.m_ui_container[trans]["equip_forge_root"].transform;
			// The visibility lookup also throws if the id is missing from m_require_display_dic.
			this.SetEquipForgeRoot(forge_root_trans, scrolls_brief.m_ge.m_is_meeted, m_require_display_dic[scrolls_brief.m_sb.m_id]);
			Transform require_status_trans = this.m_ui_container[trans]["equip_require_status_root"].transform;
			this.SetEquipRequireStatusRoot(require_status_trans, scrolls_brief);
			Transform require_root_trans = this.m_ui_container[trans]["equip_require_root"].transform;
			if (m_require_display_dic[scrolls_brief.m_sb.m_id] == true)
			{
				this.SetNormalRequireRoot(require_root_trans, scrolls_brief.m_ge.m_require_list, scrolls_brief.m_mat_list);
			}
			else
			{
				this.m_ui_container[require_root_trans].active = false;
			}
			// Stacks the base, status and buff sections vertically with an offset of 20 between
			// them.
			UiUtil.SetWidgetUpDown(base_root_trans, require_status_trans, 20, true);
			UiUtil.SetWidgetUpDown(require_status_trans, buff_root_trans, 20, true);
			// Same shrink-then-measure step: the width stays 722 and the height becomes content
			// height plus 15.
			this.m_ui_container[trans]["item_bg"].tex_size = new Vector2(722f, 10f);
			Bounds adjust_item_size = NGUIMath.CalculateRelativeWidgetBounds(trans);
			this.m_ui_container[trans]["item_bg"].tex_size = new Vector2(722f, adjust_item_size.size.y + 15f);
		}
	}

	private void SetEquipBaseRoot(Transform equip_base_root, ScrollsBrief sb, GameEquipment ge)
	{
		this.m_ui_container[equip_base_root]["equip_icon"].icon = sb.m_icon_name;
		this.m_ui_container[equip_base_root]["name_desc"].text = sb.m_name;
		this.m_ui_container[equip_base_root]["own_num_desc"].text = DocmData.GetEscLabel(38, Util.LongValueToCommaString(sb.m_own_num));
		this.m_ui_container[equip_base_root]["lack_status"]["cannot_get_status"].active = (false);
		this.m_ui_container[equip_base_root]["can_get_status"]["gem_num_desc"].text = Util.LongValueToCommaString(sb.m_cost_gem);
		DocmBaseData.EquipmentParts parts_doc = new DocmBaseData.EquipmentParts();
		// When no parts record exists, the label shows the raw position id instead.
		if (DocmData.TryEquipmentPartsById(ge.m_pos, ref parts_doc) == true)
		{
			this.m_ui_container[equip_base_root]["pos_desc"].text = parts_doc.name;
		}
		else
		{
			this.m_ui_container[equip_base_root]["pos_desc"].text = "parts name : " + ge.m_pos + " not exist";
		}
		this.m_ui_container[equip_base_root]["forge_lv_desc"].text = DocmData.GetEscLabel(49356, ge.m_forge_level.ToString());
	}

	private void SetEquipForgeRoot(Transform equip_forge_root, bool can_forge, bool show_display)
	{
		// Hides the forge section whatever arguments are given.
		this.m_ui_container[equip_forge_root].active = false;
	}

	private void SetEquipQualityRoot(Transform quality_root, int select_quality_index, List<float> forge_chance_list, bool set_size = true)
	{
		// Hides the quality section whatever arguments are given; set_size is not read.
		this.m_ui_container[quality_root].active = false;
	}

	private void SetEquipBuffRoot(Transform buff_root, List<EquipBuffBrief> equip_buff_list, int max_quality_idx)
	{
		Transform title_item_trans = this.m_ui_container[buff_root]["buff_title_item"].transform;
		// The title defaults to label 49354 and becomes the quality name only when max_quality_idx
		// is above 0.
		this.m_ui_container[title_item_trans]["num_lb"].text = DocmData.GetLabel(49354);
		if (max_quality_idx > 0)
		{
			this.m_ui_container[title_item_trans]["num_lb"].text = EquipmentModel.GetEquipmentQualityName(max_quality_idx);
		}
		// A fresh instantiator on each call creates one row under the list root for each buff.
		ObjInstantian buff_inst = new ObjInstantian();
		buff_inst.Init(this.m_ui_container[buff_root]["buff_item_list_root"].transform, 0, 0);
		List<Transform> buff_trans_list = new List<Transform>();
		buff_inst.Instantiate(equip_buff_list.Count, ref buff_trans_list);
		for (int i = 0; i < equip_buff_list.Count; i++)
		{
			Transform buff_trans = buff_trans_list[i];
			EquipBuffBrief buff_brief = equip_buff_list[i];
			this.m_ui_container[buff_trans]["name_desc"].text = buff_brief.m_name;
			// A range shows both ends joined with "&" in the ENUM_ShowNumDesc format; equal ends
			// show one value.
			if (buff_brief.m_min_num != buff_brief.m_max_num)
			{
				this.m_ui_container[buff_trans]["num_desc"].text = DocmData.GetEscLabel(EscFormat.ENUM_ShowNumDesc, DataUtil.GetBuffNumDesc(buff_brief.m_id, buff_brief.m_type, buff_brief.m_min_num) + "&" + DataUtil.GetBuffNumDesc(buff_brief.m_id, buff_brief.m_type, buff_brief.m_max_num));

			}
			else
			{
				this.m_ui_container[buff_trans]["num_desc"].text = DataUtil.GetBuffNumDesc(buff_brief.m_id, buff_brief.m_type, buff_brief.m_min_num);
			}

			// Parity counts from 1, so row 0 uses odd_bg and row 1 uses even_bg.
			bool even = (i + 1) % 2 == 0 ? true : false;
			this.m_ui_container[buff_trans]["even_bg"].active = even;
			this.m_ui_container[buff_trans]["odd_bg"].active = !even;
		}
		// Fits the big background to the rows with a margin of 10, then positions the item root
		// against the title.
		UiUtil.SetBackgroundHeight(m_ui_container[buff_root]["buff_item_list_root"].transform, this.m_ui_container[buff_root]["bg_big"].transform, 10);
		UiUtil.SetWidgetUpDown(this.m_ui_container[buff_root]["buff_title_item"].transform, this.m_ui_container[buff_root]["buff_item_root"].transform);
	}

	private void SetEquipRequireStatusRoot(Transform require_status_root, ScrollsEquipBrief scroll_brief)
	{
		// Met requirements pick "can_forge_status"; otherwise dragon level is checked first, then
		// materials for category 0, or soul and then fragments for other categories.
		TabGroupGameobject tab_group = require_status_root.GetComponent<TabGroupGameobject>();
		if (scroll_brief.m_ge.m_is_meeted == true)
		{
			tab_group.SetTab("can_forge_status");
			int max_chance_index = scroll_brief.m_max_chance_index;
			// Category 0 shows the chance at m_max_chance_index plus that quality's name; other
			// categories show only the index.
			if (scroll_brief.m_ge.m_category == 0)
			{
				string max_chance = scroll_brief.m_forge_chance_list[scroll_brief.m_max_chance_index].ToString();
				this.m_ui_container[require_status_root]["max_quality_lb"].text =
					DocmData.GetEscLabel(49357, max_chance + "&" + EquipmentModel.GetEquipmentQualityName(max_chance_index));
			}
			else
			{
				this.m_ui_container[require_status_root]["max_quality_lb"].text =
					DocmData.GetEscLabel(49441, max_chance_index.ToString());
			}
		}
		else
		{
			if (scroll_brief.m_ge.m_is_dragon_lv_meeted == false)
			{
				tab_group.SetTab("dragon_lv_not_meet_status");
				this.m_ui_container[require_status_root]["dragon_lv_not_meet_status"].text =
					DocmData.GetEscLabel(49360, scroll_brief.m_ge.m_forge_level.ToString());
			}
			else if (scroll_brief.m_ge.m_category == 0)
			{
				// When materials are met, the tab is left as it was.
				if (scroll_brief.m_ge.m_is_mat_meeted == false)
				{
					tab_group.SetTab("lack_material_status");
				}
			}
			else
			{
				// When both soul and fragments are met, the tab is left as it was.
				if(scroll_brief.m_ge.m_is_soul_meeted == false)
				{
					tab_group.SetTab("lack_soul_status");
				}
				else
				if (scroll_brief.m_ge.m_is_fragment_meeted == false)
				{
					tab_group.SetTab("lack_fragment_status");
				}
			}
		}
	}

	private void SetNormalRequireRoot(Transform require_root, List< Requirement> require_list, List<Matter> mat_list)
	{
		// Hides the requirement section; the lists are not read.
		this.m_ui_container[require_root].active = false;
	}

	public void view_scrolls_detail_btn(Hashtable hash_param)
	{
	}

	private void view_get_scrolls_btn(Hashtable map)
	{
		SetBtnGrayRequest(map);
	}


	private void SetBtnGrayRequest(Hashtable map)
	{
		// Step 0 grays every RestoreGrayColor under the list root, inactive ones included, hides
		// the button and opens the mask; step 1 reverses this, and other values do nothing.
		int request_step_type = (int)map["request_step"];
		Transform btn_transform = (Transform)map["button"];
		if (request_step_type == 0)
		{
			foreach (RestoreGrayColor item in this.m_ui_container["scrolls_equip_list_root"].transform.GetComponentsInChildren<RestoreGrayColor>(true))
			{
				item.SetGray();
			}

			Hashtable param = new Hashtable();
			// The camera that renders the button converts its world position to the screen point
			// sent to the mask.
			Camera camera = Util.FindListCamera(btn_transform);
			Vector3 screen_pos = camera.WorldToScreenPoint(btn_transform.position);

			param.Add("status", 2);
			param.Add("button", btn_transform);
			param.Add("bounds", NGUIMath.CalculateRelativeWidgetBounds(btn_transform));
			param.Add("screen_pos", screen_pos);
			param.Add("camera", camera);
			this.m_ui_container[btn_transform].active = false;
			MsgManager.Broadcast(MsgHelper.Action("Mask", "action_open"), param);
		}
		else if (request_step_type == 1)
		{
			foreach (RestoreGrayColor item in this.m_ui_container["scrolls_equip_list_root"].transform.GetComponentsInChildren<RestoreGrayColor>(true))
			{
				item.Reset();
			}
			this.m_ui_container[btn_transform].active = true;
			MsgManager.Broadcast(MsgHelper.Action("Mask", "action_close"), null);
		}
	}

	/// <summary>
	/// Writes fixed literal strings into the name and number labels.
	/// </summary>
	private void SetBuffItem(Transform trans, int index)
	{
		this.m_ui_container[trans]["name_desc"].text = "name_desc";
		this.m_ui_container[trans]["num_desc"].text = "num_desc";
	}

	public void view__d_equip_item_quality_btn(Hashtable hash_param)
	{
		// Redraws only the buff and quality sections of the card at "trans"; here the selected
		// quality also sets the buff title, unlike SetScrollsEquipItem.
		m_select_quality_dic = (Dictionary<int, int>)hash_param["select_quality_dic"];
		ScrollsEquipBrief scrolls_brief = (ScrollsEquipBrief)hash_param["scrolls_equip_brief"];
		Transform trans = (Transform)hash_param["trans"];
		List<EquipBuffBrief> buff_list = scrolls_brief.m_ge.m_buff_list[m_select_quality_dic[scrolls_brief.m_sb.m_id] - 1];
		Transform buff_root_trans = this.m_ui_container[trans]["equip_buff_root"].transform;
		this.SetEquipBuffRoot(buff_root_trans, buff_list, m_select_quality_dic[scrolls_brief.m_sb.m_id]);
		Transform quality_root_trans = this.m_ui_container[trans]["equip_quality_root"].transform;
		this.SetEquipQualityRoot(quality_root_trans, m_select_quality_dic[scrolls_brief.m_sb.m_id], scrolls_brief.m_forge_chance_list, false);
	}

	public void view_display_btn(Hashtable hash_param)
	{
		// Replaces the visibility map, then refills the whole list with the given re_pos flag.
		m_require_display_dic = (Dictionary<int, bool>)hash_param["require_display_dic"];
		bool re_pos = (bool)hash_param["re_pos"];
		this.m_scrolls_equip_list_panel_inst.SetItemListByMaxIdx(this.m_tran_name_list, re_pos, false, null, true);
	}

	private void SetRequireItem(Transform trans, int index)
	{
		// Clears both icons and writes fixed literal strings into the labels.
		this.m_ui_container[trans]["icon"].icon = string.Empty;
		this.m_ui_container[trans]["name_desc"].text = "name_desc";
		this.m_ui_container[trans]["guide_btn"]["desc"].text = "desc";
		this.m_ui_container[trans]["matter_status"]["quality_icon"].icon = string.Empty;
	}

	public void view_guide_btn(Hashtable hash_param)
	{
	}

	public void view_scrolls_design_help_btn(Hashtable hash_param)
	{
	}

	public void view_scrolls_bag_btn(Hashtable hash_param)
	{
	}
}
