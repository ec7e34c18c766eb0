/*
 * The forge building's panel: it prepares widgets on init, plays a tween on open and close, and
 * fills the main page from a parameter hashtable. Opening and the public view_forge_main_page both
 * go through SetForgeMainPage, which selects the tab, broadcasts a building-info action, fills the
 * scroll view and then lays it out. When the hashtable reports forging in progress, a repeating
 * one-second invoke redraws the progress bar. Once the action's end time passes, it broadcasts
 * action_forge_main_page so the page is rebuilt. m_is_forging and m_forging_action are the state
 * that the fill step hands to that timer.
 */
using UnityEngine;
using System.Collections;

public class ForgeView : BuildingBaseView
{
	UIPlayTween m_play_tween;	
	/// <summary>
	/// Set from the "is_forging" entry each time the page is filled; the timer only touches the
	/// progress bar while it is true.
	/// </summary>
	bool m_is_forging = false;
	TabGroup    m_forge_tab_group = new TabGroup ();
	CameraView  m_forge_base_info_scroll_view = new CameraView ();
	/// <summary>
	/// Assigned only when forging, so the progress bar methods must run only while m_is_forging is
	/// true.
	/// </summary>
	ActionDetail m_forging_action;

	public ForgeView ()
	{
	}
	static readonly string[] needAddWidgetObj = new string[] {
		"split_bg",
		"forge_main_page",
		"progress_bar",
		"forging_equip_info_root",
		"split_lb",
		"top_left_pos",
	};

	public override void view_init (Hashtable hash_param)
	{
		base.view_init (hash_param);
		// The container must prepare these names before the lookups below index them.
		m_ui_container.Prepare (needAddWidgetObj);
		m_play_tween = m_trans.GetComponent<UIPlayTween> ();
		m_play_tween.tweenTarget = m_trans.gameObject;
		m_forge_tab_group.AddTab (m_ui_container ["forge_main_page"].transform);
		m_forge_base_info_scroll_view.Init (m_ui_container ["forge_base_info_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
	}

	public override IEnumerator view_open (Hashtable hash_param)
	{
		UiUtil.SetClickable (m_trans, true);
		m_ui_container [m_trans].active = true;
		m_play_tween.Play (true);
		// Hashtable.Add throws on an existing key, so the old entry is removed first; this forces
		// a scroll position reset on every open.
		hash_param.Remove ("re_pos");
		hash_param.Add ("re_pos", true);
		SetForgeMainPage(hash_param);
		yield break;
	}

	public override IEnumerator view_close (Hashtable hash_param)
	{
		BoxCollider max_box_collider =  UiUtil.SetClickable(transform, false);
		if (max_box_collider != null) {
			max_box_collider.enabled = true;
		}
		// Without a tween the root is hidden at once instead of waiting for the reverse animation.
		if(m_play_tween != null){
			m_play_tween.Play (false);
		}
		else{
			m_ui_container [m_trans].active = false;
		}
		yield break;
	}

	public void view_forge_main_page(Hashtable hash_param)
	{
		SetForgeMainPage(hash_param);
	}

	void SetForgeMainPage(Hashtable hash_param)
	{
		// Stops any running timer so that rebuilding the page never stacks a second repeat; the
		// fill step restarts it if forging is still under way.
		CancelInvoke ("UpdateForgeMainPage");
		m_forge_tab_group.SetTab ("forge_main_page");
		MsgManager.Broadcast (MsgHelper.Action (m_cur_plugin, "action_set_building_info"), new Hashtable ());
		SetForgeBaseInfoScrollView (hash_param);
		// A missing key means no reset, so pages opened through view_forge_main_page keep their
		// scroll position unless the caller asks otherwise.
		bool re_pos = (hash_param.ContainsKey("re_pos") && (bool)hash_param["re_pos"]);
		m_forge_base_info_scroll_view.UpdateView (re_pos, false, true);
	}

	void UpdateForgeMainPage ()
	{
		// The timer stops itself once the page or the forging root is hidden, for example after a
		// tab switch or close.
		if (!m_ui_container ["forge_main_page"].active || !m_ui_container ["forging_equip_info_root"].active) {
			CancelInvoke ("UpdateForgeMainPage");
			return;
		}
		if (m_is_forging) {
			long time_left = m_forging_action.m_time_end - TimerManager.GameTime ();
			if (time_left <= 0) {
				CancelInvoke ("UpdateForgeMainPage");
				// At zero time left, the page is asked to rebuild rather than drawing a full bar,
				// which refetches the forging state.
				MsgManager.Broadcast (MsgHelper.Action ("Forge", "action_forge_main_page"), new Hashtable ());
				return;
			} else {
				SetForgingProgressBar ();
			}
		}
	}

	public void view_back_btn(Hashtable hash_param)
	{
	}

	void SetForgeBaseInfoScrollView(Hashtable hash_param)
	{
		//forge scroll
		m_ui_container ["base_grid"] ["forge_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING,(int)ICON_MISSING_ID.FORGE_NORMAL_EQUIP);
		//store
		m_ui_container ["base_grid"] ["store_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING,(int)ICON_MISSING_ID.FORGE_SCROLL_STORE);
		m_ui_container ["base_grid"] ["compose_matter_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING,(int)ICON_MISSING_ID.FORGE_COMBINE);
		m_ui_container ["inventory_grid"] ["equipment_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING,(int)ICON_MISSING_ID.FORGE_INVENTORY);
		m_ui_container ["inventory_grid"] ["material_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING,(int)ICON_MISSING_ID.FORGE_MATERIAL);
		m_ui_container ["inventory_grid"] ["crystals_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING,(int)ICON_MISSING_ID.FORGE_CRYSTAL);
		m_ui_container ["inventory_grid"] ["soul_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING,(int)ICON_MISSING_ID.FORGE_SOUL);
		m_ui_container ["inventory_grid"] ["fragment_info_root"]["icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING,(int)ICON_MISSING_ID.FORGE_FRAGMENT);
		// init forging widget
		m_is_forging = (bool)hash_param ["is_forging"];
		if (m_is_forging) {
			m_ui_container["forge_main_page"]["forging_equip_info_root"].active = true;
			// Whichever root is shown on top is anchored at top_left_pos, and the scroll view's
			// top edge is then moved to that same point.
			UiUtil.SetWidgetUpDown(m_ui_container ["forge_main_page"] ["forging_equip_info_root"].transform,m_ui_container["top_left_pos"].transform,0,true);
			m_ui_container ["forge_base_info_scroll_view"]["top_left"].transform.position = m_ui_container["top_left_pos"].transform.position;
			m_forging_action = (ActionDetail)hash_param ["forging_action"];
			SetForgingInfoRoot ();
			CancelInvoke ("UpdateForgeMainPage");
			// The first tick comes after one second, then one per second; SetForgingInfoRoot has
			// already drawn the bar once.
			InvokeRepeating ("UpdateForgeMainPage", 1.0f, 1f);
		} else {
			m_ui_container["forge_main_page"]["forging_equip_info_root"].active = false;
			UiUtil.SetWidgetUpDown(m_ui_container ["forge_main_page"] ["building_info_root"].transform,m_ui_container["top_left_pos"].transform,0,true);
			m_ui_container ["forge_base_info_scroll_view"]["top_left"].transform.position = m_ui_container["top_left_pos"].transform.position;
		}
		int scrolls_num = (int)hash_param ["scrolls_num"];
		m_ui_container ["base_grid"] ["scroll_num_desc"].text = scrolls_num.ToString();
		// The count shows only when it is positive and the config flag is on.
		m_ui_container ["base_grid"] ["scroll_num_desc"].active = (scrolls_num > 0 && ConfigUtil.GetBoolField(ConfigType.FORGE_SCROLL_NUM))?true:false;
		float bg_height = m_ui_container ["base_grid"] ["scroll_num_desc"] ["bg"].tex_size.y;
		// The background is shrunk to width 5 first so the bounds measure the label, not the old
		// background. It is then sized to that width plus 5, so a 40-wide label gives a 45-wide
		// background.
		m_ui_container ["base_grid"] ["scroll_num_desc"] ["bg"].tex_size = new Vector2 (5f, bg_height);
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds (m_ui_container ["base_grid"] ["scroll_num_desc"].transform);
		m_ui_container ["base_grid"] ["scroll_num_desc"] ["bg"].tex_size = new Vector2 (bounds.size.x + 5f, bg_height);
	}

	void SetForgingInfoRoot()
	{
		// The action's parameter must be an ActionParamEquip, or this cast throws.
		ActionParamEquip equip_param = (ActionParamEquip)m_forging_action.m_param;
		GameEquipment game_equipment = EquipmentModel.GetGameEquipment (equip_param.m_game_id);
		m_ui_container ["forge_main_page"] ["forging_equip_info_root"]["equip_icon"].icon = game_equipment.m_basic.m_icon_name;
		SetForgingProgressBar ();
	}

	void SetForgingProgressBar()
	{
		long time_left = m_forging_action.m_time_end - TimerManager.GameTime ();
	    // Overdue actions are clamped to zero so the bar and the countdown never go past full.
	    if (time_left < 0)
		{
			time_left = 0;
		}

        int free_forge_time = DataUtil.GetFreeInstantTime();
        // There are three states, each with a matching foreground icon index. Free applies when
        // the time left fits within the free instant time. Help applies when the player is in an
        // alliance and both the help total and the source alliance are zero. Speed up covers
        // everything else.
        if (free_forge_time >= time_left)
		{
			m_ui_container ["forging_equip_info_root"] ["speed_up_status"].active = false;
			m_ui_container ["forging_equip_info_root"] ["free_status"].active = true;
			m_ui_container ["forging_equip_info_root"] ["help_status"].active = false;
			m_ui_container ["forging_equip_info_root"] ["forging_progress_bar"] ["fg_sp"].icon = DataUtil.GetIconName (ICON_TYPE.ACTION_FOREGROUND, 0);
		}
		else if (AllianceModel.HasJoin () && m_forging_action.m_total_can_help == 0 && m_forging_action.m_source_alliance_id == 0)
		{
			m_ui_container ["forging_equip_info_root"] ["forging_progress_bar"] ["fg_sp"].icon = DataUtil.GetIconName (ICON_TYPE.ACTION_FOREGROUND, 1);
			m_ui_container ["forging_equip_info_root"] ["speed_up_status"].active = false;
			m_ui_container ["forging_equip_info_root"] ["free_status"].active = false;
			m_ui_container ["forging_equip_info_root"] ["help_status"].active = true;
		}
		else
		{
			m_ui_container ["forging_equip_info_root"] ["forging_progress_bar"] ["fg_sp"].icon = DataUtil.GetIconName (ICON_TYPE.ACTION_FOREGROUND, 2);
			m_ui_container ["forging_equip_info_root"] ["speed_up_status"].active = true;
			m_ui_container ["forging_equip_info_root"] ["free_status"].active = false;
			m_ui_container ["forging_equip_info_root"] ["help_status"].active = false;
		}
        
		// This is the elapsed fraction: a cost of 600 with 150 left gives 0.75.
		m_ui_container["forging_equip_info_root"]["forging_progress_bar"].sliderValue = (float)(m_forging_action.m_time_cost - time_left) / m_forging_action.m_time_cost;
		m_ui_container["forging_equip_info_root"]["forging_progress_bar"]["desc"].text = Util.SecToDHMS (time_left);
		ActionParamEquip equip_param = (ActionParamEquip)m_forging_action.m_param;
		string equip_name = string.Empty;
		DocmBaseData.Equipment equipment;
		// If the equipment id is not in the data, the label shows the id in a fallback text
		// instead of a name.
		if (DocmData.TryEquipmentById (equip_param.m_game_id, out equipment)) {
			equip_name = equipment.name;
		} else {
			equip_name = "equip name : " + equip_param.m_game_id + " not exist";
		}
		// Text entry 10056 is filled in with the equipment name.
		m_ui_container["forging_equip_info_root"]["forging_progress_bar"]["action_desc"].text = DocmData.GetEscLabel (10056, equip_name);
	}
}
