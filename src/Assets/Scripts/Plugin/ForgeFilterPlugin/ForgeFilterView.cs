/*
 * Draws the forge filter popup. It builds one row per filter item, names each row with its index
 * so ForgeFilterCtl can parse clicks, and shows the select-all state. The filter button is enabled
 * only when at least one item is on. After each draw it reports whether all items are on back to
 * the controller. While the page is open, a one-second repeating check stops itself once the page
 * is hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgeFilterView : WindowBaseView
{
	private UIPlayTween m_play_tween;
	private TabGroup m_forge_filter_window_tab_group = new TabGroup();
	private InstantianObjList m_filter_dyn_list_panel_inst = new InstantianObjList();
	private static string[] needAddWidgetObj = new string[]
	{
		"filter_page",
		"filter_btn",
		"select_all_btn"
	};

	public override void view_init(Hashtable hash_param)
	{
		base.view_init(hash_param);
		this.m_ui_container.Prepare(ForgeFilterView.needAddWidgetObj);
		this.m_play_tween = this.m_trans.GetComponent<UIPlayTween>();
		this.m_play_tween.tweenTarget = this.m_trans.gameObject;
		this.m_forge_filter_window_tab_group.AddTab(this.m_ui_container["filter_page"].transform);
		// One-column vertical list with 60-unit rows. Rows are created in SetBaseInfoRoot rather
		// than through a fill callback.
		this.m_filter_dyn_list_panel_inst.Init(this.m_ui_container["filter_dyn_list_panel"].transform, this.m_ui_container["filter_list_root"].transform, null, 60f, 0f, 1, InstantianObjList.ScrollDirection.Vertical, false);
	}

	/// <summary>
	/// Shows the popup, plays the open tween and asks the ForgeFilter controller to build the page
	/// with the same parameters.
	/// </summary>
	public override IEnumerator view_open(Hashtable hash_param)
	{
		UiUtil.SetClickable(this.m_trans, true, true);
		this.m_ui_container[this.m_trans].active = true;
		this.m_play_tween.Play(true);
		int page_state = 0;
		if (page_state == 0)
		{
			MsgManager.Broadcast(MsgHelper.Action("ForgeFilter", "action_filter_page"), hash_param);
		}
		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
		BoxCollider max_box_collider = UiUtil.SetClickable(base.transform, false, false);
		if (max_box_collider != null)
		{
			max_box_collider.enabled = true;
		}
		if (this.m_play_tween != null)
		{
			this.m_play_tween.Play(false);
		}
		else
		{
			this.m_ui_container[this.m_trans].active = false;
		}
		// Stops every repeating invoke on this view, including UpdateFilterPage.
		base.CancelInvoke();
		yield break;
	}

	public void view_filter_page(Hashtable hash_param)
	{
		this.SetFilterPage(hash_param);
	}

	/// <summary>
	/// The repeating check is cancelled first, so repeated page builds never stack several
	/// UpdateFilterPage timers.
	/// </summary>
	private void SetFilterPage(Hashtable hash_param)
	{
		base.CancelInvoke("UpdateFilterPage");
		this.m_forge_filter_window_tab_group.SetTab("filter_page", null);
		this.m_ui_container["pop_window_frame"]["window_title_desc"].text = DocmData.GetLabel(49306);
		this.SetBaseInfoRoot(hash_param);
		base.InvokeRepeating("UpdateFilterPage", 1f, 1f);
	}

	private void UpdateFilterPage()
	{
		if (!this.m_ui_container["filter_page"].active)
		{
			base.CancelInvoke("UpdateFilterPage");
			return;
		}
	}

	/// <summary>
	/// Requires fi_list in hash_param, and re_pos defaults to true. With an empty list, select-all
	/// stays true and none are selected, so the filter button is disabled.
	/// </summary>
	private void SetBaseInfoRoot(Hashtable hash_param)
	{
		List<FilterItem> fc_list = (List<FilterItem>)hash_param["fi_list"];
		bool re_pos = !hash_param.ContainsKey("re_pos") || (bool)hash_param["re_pos"];
		List<Transform> trans_list = new List<Transform>();
		this.m_filter_dyn_list_panel_inst.GopInstantiate(fc_list.Count, ref trans_list, re_pos, false, null);
		bool is_already_select_any = false;
		bool is_select_all = true;
		for (int i = 0; i < fc_list.Count; i++)
		{
			Transform tran = trans_list[i];
			FilterItem fi = fc_list[i];
			List<object> param_list = new List<object>
			{
				i
			};
			// The row name carries index i, which action__d_filter_list_item parses back to find
			// the item.
			this.m_ui_container[tran].transform.name = Util.AddParamList(param_list) + "filter_list_item";
			this.m_ui_container[tran]["name_desc"].text = fi.m_name;
			this.m_ui_container[tran]["can_select_status"]["tab_selected_bg"].active = fi.m_selected;
			this.m_ui_container[tran]["can_select_status"]["tab_unselect_bg"].active = !fi.m_selected;
			is_already_select_any |= fi.m_selected;
			if (!fi.m_selected)
			{
				is_select_all = false;
			}
		}
		this.m_ui_container["select_all_btn"]["can_select_status"]["tab_selected_bg"].active = is_select_all;
		this.m_ui_container["select_all_btn"]["can_select_status"]["tab_unselect_bg"].active = !is_select_all;
		// Tells the controller whether every item is on, so its select-all toggle flips from the
		// drawn state.
		Hashtable param = new Hashtable();
		param.Add("has_select_all", is_select_all);
		MsgManager.Broadcast(MsgHelper.Action("ForgeFilter", "action_has_select_all"), param);
		UiUtil.SetBtnClickStatus(this.m_ui_container["filter_btn"].transform, is_already_select_any);
	}

	private void SetFilterTitleItem(Transform trans, int index)
	{
		this.m_ui_container[trans]["desc"].text = "desc";
	}

	public void view__d_filter_list_item(Hashtable hash_param)
	{
		this.SetBaseInfoRoot(hash_param);
	}

	private void SetFilterListItem(Transform trans, int index)
	{
		this.m_ui_container[trans]["name_desc"].text = "name_desc";
	}

	public void view_ok_btn(Hashtable hash_param)
	{
	}

	public void view_cancel_btn(Hashtable hash_param)
	{
	}
}
