/*
 * Drives the forge compose window. It lays out the four-slot compose panel, the owned-material
 * grid and the compose buttons from parameter tables it is handed. The page, refresh, tab and
 * item-click entry points each copy the selected Matter, the target Matter and the owned list out
 * of the Hashtable into fields. They then redraw through SetMatInfo, SetComposeMatInfoRoot and
 * SetCanComposeStatus, where a matter id of -1 means nothing is chosen. Grid cells are filled by
 * the SetCrystalMatItem callback, which also records the cell showing the current target.
 * view_refresh later scrolls to that cell and animates its count from the value saved before
 * compose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgeComposeView : WindowBaseView
{
	private UIPlayTween m_play_tween;
	private TabGroup m_forge_compose_tab_group = new TabGroup();
	private ButtonGroup m_mats_btn_group = new ButtonGroup();
	private InstantianObjList m_crystal_mat_list_panel_inst = new InstantianObjList();
	/// <summary>
	/// Grid cell that shows the current target matter. SetCrystalMatItem or
	/// view_custom_compose_callback fill it in, and view_open, SetForgeComposePage and SetMatInfo
	/// clear it. view_refresh reads it to decide between scrolling and previewing by index.
	/// </summary>
	private Transform m_target_matter_tran;
	/// <summary>
	/// Animation resource loaded into compose_anim_root when a compose succeeds.
	/// SetComposeMatInfoRoot hides that root again on the next redraw.
	/// </summary>
	private string m_compose_anim_path = "animation/target_mat_info_root_ef_ui01";
	private Matter m_cur_selected_matter = default(Matter);
	private Matter m_cur_target_matter = default(Matter);
	private List<Matter> m_own_mat_list = new List<Matter>();
	private int m_cur_matter_type;
	private int m_soul_pos_type;
	private int m_parts_buff_type;
	/// <summary>
	/// Target count from before the last compose, used by SetFontAnim as the start of its counting
	/// animation.
	/// </summary>
	private int m_target_num_before_compose;
	private static string[] needAddWidgetObj = new string[]
	{
		"forge_compose_page",
		"mats_tab_group",
		"mats_btn_group",
		"crystal_mat_tab_group",
		"base_info_root",
		"compose_mat_info_root"
	};

	/// <summary>
	/// Registers the widget roots, binds the tween to this window and adds the four material tab
	/// buttons to one button group. It also sets up the vertical grid, whose cells are filled on
	/// demand by SetCrystalMatItem.
	/// </summary>
	public override void view_init(Hashtable hash_param)
	{
		base.view_init(hash_param);
		this.m_ui_container.Prepare(ForgeComposeView.needAddWidgetObj);
		this.m_play_tween = this.m_trans.GetComponent<UIPlayTween>();
		this.m_play_tween.tweenTarget = this.m_trans.gameObject;
		this.m_forge_compose_tab_group.AddTab(this.m_ui_container["forge_compose_page"].transform);
		this.m_mats_btn_group.AddButtonInGroup(this.m_ui_container["mats_btn_group"]["crystal_mat_tab_btn"].transform);
		this.m_mats_btn_group.AddButtonInGroup(this.m_ui_container["mats_btn_group"]["material_mat_tab_btn"].transform);
		this.m_mats_btn_group.AddButtonInGroup(this.m_ui_container["mats_btn_group"]["soul_mat_tab_btn"].transform);
		this.m_mats_btn_group.AddButtonInGroup(this.m_ui_container["mats_btn_group"]["fragment_mat_tab_btn"].transform);
		this.m_crystal_mat_list_panel_inst.Init(this.m_ui_container["crystal_mat_list_panel"].transform, this.m_ui_container["crystal_mat_list_root"].transform, null, 186f, 188f, 4, InstantianObjList.ScrollDirection.Vertical, true);
		this.m_crystal_mat_list_panel_inst.SetDynamic(new InstantianObjList.OnInitializeItem(this.SetCrystalMatItem));
	}

	/// <summary>
	/// Makes the window clickable and visible, plays the open tween forward and clears the
	/// remembered target cell. It then hands the same parameters to the ForgeCompose plugin's
	/// action_forge_compose_page action to build the page.
	/// </summary>
	public override IEnumerator view_open(Hashtable hash_param)
	{
		UiUtil.SetClickable(this.m_trans, true, true);
		this.m_ui_container[this.m_trans].active = true;
		this.m_play_tween.Play(true);
		IconCtrl.LoadIcon(this.m_ui_container["crystal_mat_tab_group"]["can_compose_status"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, 22), false);
		this.m_target_matter_tran = null;
		int page_state = 0;
		if (page_state == 0)
		{
			MsgManager.Broadcast(MsgHelper.Action("ForgeCompose", "action_forge_compose_page"), hash_param);
		}
		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param)
	{
		// Turns off clicking on this window and re-enables the collider that SetClickable returns.
		BoxCollider max_box_collider = UiUtil.SetClickable(base.transform, false, false);
		if (max_box_collider != null)
		{
			max_box_collider.enabled = true;
		}
		// With a tween, the window hides by playing it backward; without one it is deactivated at
		// once.
		if (this.m_play_tween != null)
		{
			this.m_play_tween.Play(false);
		}
		else
		{
			this.m_ui_container[this.m_trans].active = false;
		}
		yield break;
	}

	public void view_forge_compose_page(Hashtable hash_param)
	{
		this.SetForgeComposePage(hash_param);
	}

	/// <summary>
	/// Shows the compose page with its title and background and takes the selection and target from
	/// hash_param. It then rebuilds the grid and panels via SetMatInfo. The grid only jumps to a
	/// cell when the caller supplies preview_idx.
	/// </summary>
	private void SetForgeComposePage(Hashtable hash_param)
	{
		base.CancelInvoke("UpdateForgeComposePage");
		this.m_target_matter_tran = null;
		this.m_forge_compose_tab_group.SetTab("forge_compose_page", null);
		this.m_ui_container["forge_compose_page"]["window_top_root"]["title"].text = DocmData.GetLabel(49195);
		this.m_ui_container["forge_compose_page"]["forge_compose_title_bg_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, 5);
		this.m_cur_selected_matter = (Matter)hash_param["cur_selected_matter"];
		this.m_cur_target_matter = (Matter)hash_param["cur_target_matter"];
		this.SetMatInfo(hash_param);
		if (hash_param.ContainsKey("preview_idx"))
		{
			int idx = (int)hash_param["preview_idx"];
			this.m_crystal_mat_list_panel_inst.PreviewIndex(idx);
		}
	}

	private void UpdateForgeComposePage()
	{
		if (!this.m_ui_container["forge_compose_page"].active)
		{
			base.CancelInvoke("UpdateForgeComposePage");
			return;
		}
	}

	/// <summary>
	/// Redraws after a compose or other change and then brings the target cell into view.
	/// SetMatInfo nulls m_target_matter_tran and rebuilds the grid, so the branch below depends on
	/// whether SetCrystalMatItem has recorded the target cell since then.
	/// </summary>
	public void view_refresh(Hashtable hash_param)
	{
		this.m_cur_selected_matter = (Matter)hash_param["cur_selected_matter"];
		this.m_cur_target_matter = (Matter)hash_param["cur_target_matter"];
		this.SetComposeMatInfoRoot(this.m_ui_container["base_info_root"]["compose_mat_info_root"].transform);
		this.SetCanComposeStatus();
		this.SetMatInfo(hash_param);
		// No target cell is known, so preview_idx must be in hash_param. Unboxing a missing entry
		// to int throws.
		if (this.m_target_matter_tran == null)
		{
			int idx = (int)hash_param["preview_idx"];
			this.m_crystal_mat_list_panel_inst.PreviewIndex(idx);
		}
		else if (!this.m_crystal_mat_list_panel_inst.CanLookVertical(this.m_target_matter_tran, 0f))
		{
			this.m_crystal_mat_list_panel_inst.LookInVertical(this.m_target_matter_tran);
		}
		this.SetFontAnim(this.m_target_matter_tran);
	}

	public void view_forging_details_back_btn(Hashtable hash_param)
	{
	}

	/// <summary>
	/// Draws the four source slots, the target slot and the status labels. It assumes four of one
	/// matter compose into one target and that level 6 is the cap. Example: a selection with m_num
	/// 2 shows slots 0 and 1 with its icon and slots 2 and 3 as lacking.
	/// </summary>
	private void SetComposeMatInfoRoot(Transform compose_mat_info_root)
	{
		Transform tran = this.m_ui_container[compose_mat_info_root]["select_mats_info_root"].transform;
		for (int i = 0; i < 4; i++)
		{
			Transform mats_info_tran = this.m_ui_container[tran][Util.AddParam(i) + "mats_info"].transform;
			// Nothing selected: every slot shows the empty placeholder rather than the lack
			// marker.
			if (this.m_cur_selected_matter.m_id == -1)
			{
				this.m_ui_container[mats_info_tran]["selected_status"].active = false;
				this.m_ui_container[mats_info_tran]["unselect_status"].active = true;
				this.m_ui_container[mats_info_tran]["lack_status"].active = false;
			}
			else if (this.m_cur_selected_matter.m_num > i)
			{
				this.m_ui_container[mats_info_tran]["selected_status"].active = true;
				this.m_ui_container[mats_info_tran]["unselect_status"].active = false;
				this.m_ui_container[mats_info_tran]["lack_status"].active = false;
				this.m_ui_container[mats_info_tran]["selected_status"]["icon"].icon = this.m_cur_selected_matter.m_icon_name;
				this.m_ui_container[mats_info_tran]["selected_status"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, this.m_cur_selected_matter.m_level, true);
			}
			else
			{
				this.m_ui_container[mats_info_tran]["selected_status"].active = false;
				this.m_ui_container[mats_info_tran]["unselect_status"].active = false;
				this.m_ui_container[mats_info_tran]["lack_status"].active = true;
			}
		}
		// The target slot shows an icon only when a target exists and all four source slots are
		// filled.
		if (this.m_cur_target_matter.m_id == -1 || this.m_cur_selected_matter.m_num < 4)
		{
			this.m_ui_container[compose_mat_info_root]["target_mat_info_root"]["selected_status"].active = false;
			this.m_ui_container[compose_mat_info_root]["target_mat_info_root"]["unselect_status"].active = true;
		}
		else
		{
			this.m_ui_container[compose_mat_info_root]["target_mat_info_root"]["selected_status"].active = true;
			this.m_ui_container[compose_mat_info_root]["target_mat_info_root"]["unselect_status"].active = false;
			this.m_ui_container[compose_mat_info_root]["target_mat_info_root"]["selected_status"]["icon"].icon = this.m_cur_target_matter.m_icon_name;
			this.m_ui_container[compose_mat_info_root]["target_mat_info_root"]["selected_status"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, this.m_cur_target_matter.m_level, true);
		}
		// The lack label is the default. Four or more owned hides it, and a level of 6 or more
		// swaps it for the max-level label even when fewer than four are owned.
		this.m_ui_container[compose_mat_info_root]["lack_mat_lb"].active = true;
		this.m_ui_container[compose_mat_info_root]["max_level_mat_lb"].active = false;
		if (this.m_cur_selected_matter.m_id != -1 && this.m_cur_selected_matter.m_num >= 4)
		{
			this.m_ui_container[compose_mat_info_root]["lack_mat_lb"].active = false;
		}
		if (this.m_cur_selected_matter.m_id != -1 && this.m_cur_selected_matter.m_level >= 6)
		{
			this.m_ui_container[compose_mat_info_root]["lack_mat_lb"].active = false;
			this.m_ui_container[compose_mat_info_root]["max_level_mat_lb"].active = true;
		}
		// Both description lines use escape label 43 with a "level&name" argument. The target line
		// stays hidden until four sources are owned.
		if (this.m_cur_selected_matter.m_id != -1 && this.m_cur_target_matter.m_id != -1)
		{
			this.m_ui_container[compose_mat_info_root]["compose_info"]["source_mat_desc"].text = DocmData.GetEscLabel(43, this.m_cur_selected_matter.m_level.ToString() + "&" + this.m_cur_selected_matter.m_name);
			this.m_ui_container[compose_mat_info_root]["compose_info"]["target_mat_desc"].text = DocmData.GetEscLabel(43, this.m_cur_target_matter.m_level.ToString() + "&" + this.m_cur_target_matter.m_name);
			if (this.m_cur_selected_matter.m_num < 4)
			{
				this.m_ui_container[compose_mat_info_root]["compose_info"]["target_mat_desc"].active = false;
			}
			else
			{
				this.m_ui_container[compose_mat_info_root]["compose_info"]["target_mat_desc"].active = true;
			}
		}
		else if (this.m_cur_selected_matter.m_id != -1 && this.m_cur_target_matter.m_id == -1)
		{
			this.m_ui_container[compose_mat_info_root]["compose_info"]["source_mat_desc"].text = DocmData.GetEscLabel(43, this.m_cur_selected_matter.m_level.ToString() + "&" + this.m_cur_selected_matter.m_name);
			this.m_ui_container[compose_mat_info_root]["compose_info"]["target_mat_desc"].active = false;
		}
		else
		{
			// With no selection, both lines fall back to fixed labels.
			this.m_ui_container[compose_mat_info_root]["compose_info"]["source_mat_desc"].text = DocmData.GetLabel(49241);
			this.m_ui_container[compose_mat_info_root]["compose_info"]["target_mat_desc"].text = DocmData.GetLabel(49242);
			this.m_ui_container[compose_mat_info_root]["compose_info"]["target_mat_desc"].active = true;
		}
		// Hides any compose animation left from view_ok_compose or view_custom_compose_callback,
		// so every redraw starts without it.
		this.m_ui_container["compose_mat_info_root"]["target_mat_info_root"]["compose_anim_root"].active = false;
	}

	public void view_help_info_btn(Hashtable hash_param)
	{
	}

	/// <summary>
	/// All four tab buttons redraw the same way. The tab shown comes from cur_matter_type in
	/// hash_param, not from which button fired.
	/// </summary>
	public void view_crystal_mat_tab_btn(Hashtable hash_param)
	{
		this.SetMatInfo(hash_param);
	}

	public void view_material_mat_tab_btn(Hashtable hash_param)
	{
		this.SetMatInfo(hash_param);
	}

	public void view_soul_mat_tab_btn(Hashtable hash_param)
	{
		this.SetMatInfo(hash_param);
	}

	public void view_fragment_mat_tab_btn(Hashtable hash_param)
	{
		this.SetMatInfo(hash_param);
	}

	/// <summary>
	/// Requires cur_matter_type and own_mat_list in hash_param. re_pos defaults to true when absent
	/// and is passed to the grid when its size is set.
	/// </summary>
	private void SetMatInfo(Hashtable hash_param)
	{
		this.m_cur_matter_type = (int)hash_param["cur_matter_type"];
		this.m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];
		this.SetTabBtn(this.m_cur_matter_type);
		this.m_target_matter_tran = null;
		// When the selection belongs to a different matter type than the tab now shown, both the
		// selection and the target are cleared to -1. A selection whose id is 0 is left as it is.
		if (this.m_cur_selected_matter.m_id != 0 && this.m_cur_selected_matter.m_matter_type != this.m_cur_matter_type)
		{
			this.m_cur_selected_matter.m_id = (this.m_cur_target_matter.m_id = -1);
		}
		bool re_pos = !hash_param.ContainsKey("re_pos") || (bool)hash_param["re_pos"];
		// An empty owned list switches to the no-material state with a type-specific message
		// instead of sizing the grid.
		if (this.m_own_mat_list.Count > 0)
		{
			this.m_ui_container["crystal_mat_tab_group"]["have_material_status"].SetTab(null);
			this.SetListItem(this.m_crystal_mat_list_panel_inst, this.m_own_mat_list.Count, re_pos);
		}
		else
		{
			this.m_ui_container["crystal_mat_tab_group"]["no_material_status"].SetTab(null);
			this.SetNoMatText(this.m_cur_matter_type);
		}
		this.SetComposeMatInfoRoot(this.m_ui_container["base_info_root"]["compose_mat_info_root"].transform);
		this.SetCanComposeStatus();
	}

	/// <summary>
	/// Highlights the tab button for the given matter type. A type matching none of the four leaves
	/// the group unchanged.
	/// </summary>
	private void SetTabBtn(int matter_type)
	{
		if (matter_type != MatterType.Soul)
		{
			if (matter_type != MatterType.Parts)
			{
				if (matter_type != MatterType.Matter)
				{
					if (matter_type == MatterType.Crystal)
					{
						this.m_mats_btn_group.ClickOnObject("crystal_mat_tab_btn");
					}
				}
				else
				{
					this.m_mats_btn_group.ClickOnObject("material_mat_tab_btn");
				}
			}
			else
			{
				this.m_mats_btn_group.ClickOnObject("fragment_mat_tab_btn");
			}
		}
		else
		{
			this.m_mats_btn_group.ClickOnObject("soul_mat_tab_btn");
		}
	}

	/// <summary>
	/// Picks the empty-list message by matter type. An unmatched type writes an empty string.
	/// </summary>
	private void SetNoMatText(int matter_type)
	{
		string no_mat_text = string.Empty;
		if (matter_type != MatterType.Soul)
		{
			if (matter_type != MatterType.Parts)
			{
				if (matter_type != MatterType.Matter)
				{
					if (matter_type == MatterType.Crystal)
					{
						no_mat_text = DocmData.GetLabel(49270);
					}
				}
				else
				{
					no_mat_text = DocmData.GetLabel(49272);
				}
			}
			else
			{
				no_mat_text = DocmData.GetLabel(49447);
			}
		}
		else
		{
			no_mat_text = DocmData.GetLabel(49446);
		}
		this.m_ui_container["crystal_mat_tab_group"]["no_material_status"]["no_material_desc"].text = no_mat_text;
	}

	/// <summary>
	/// Sizes the grid to at least 28 cells and otherwise rounds up to a multiple of four. For
	/// example, 10 items give 28 cells and 29 items give (29+3)/4*4 = 32. Cells past the owned
	/// count are drawn empty by SetCrystalMatItem. A count of 0 gives 0 cells.
	/// </summary>
	private void SetListItem(InstantianObjList instan, int count, bool re_pos = true)
	{
		int max = 0;
		if (count > 0)
		{
			if (count <= 28)
			{
				max = 28;
			}
			else
			{
				max = (count + 3) / 4 * 4;
			}
		}
		instan.SetLayerMaxIdx(max, re_pos, false);
	}

	/// <summary>
	/// Animates the cell's count label through each value from the saved pre-compose count up to
	/// the target's current count. For example, 3 before and 5 now plays "3","4","5". The baseline
	/// is then advanced to the current count. If the count fell, the list is empty and the label
	/// text is left alone.
	/// </summary>
	public void SetFontAnim(Transform item_tran)
	{
		if (item_tran == null)
		{
			return;
		}
		UILabel number_label = this.m_ui_container[item_tran]["num_desc"].transform.GetComponent<UILabel>();
		MyFontAnimation mfa = number_label.gameObject.GetComponent<MyFontAnimation>();
		// Adds the animation component on first use and reuses it afterwards.
		if (mfa == null)
		{
			mfa = number_label.gameObject.AddComponent<MyFontAnimation>();
		}
		List<string> value_list = new List<string>();
		for (int i = this.m_target_num_before_compose; i <= this.m_cur_target_matter.m_num; i++)
		{
			value_list.Add(i.ToString());
		}
		this.m_target_num_before_compose = this.m_cur_target_matter.m_num;
		if (value_list.Count > 0)
		{
			this.m_ui_container[item_tran]["num_desc"].text = value_list[0];
		}
		mfa.Init(number_label, number_label.fontSize, 36, 0.2f, value_list, 0.6f, false, -1, null);
		mfa.Play();
	}

	/// <summary>
	/// Handles a click on a grid cell: it stores the new selection and target and resets the count
	/// baseline so a later refresh animates only from this count. It then redraws the panel, the
	/// buttons and the grid size.
	/// </summary>
	public void view__d__d_crystal_mat_item(Hashtable hash_param)
	{
		this.m_cur_selected_matter = (Matter)hash_param["cur_selected_matter"];
		this.m_cur_target_matter = (Matter)hash_param["cur_target_matter"];
		this.m_target_num_before_compose = this.m_cur_target_matter.m_num;
		this.m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];
		this.SetComposeMatInfoRoot(this.m_ui_container["base_info_root"]["compose_mat_info_root"].transform);
		this.SetCanComposeStatus();
		bool re_pos = !hash_param.ContainsKey("re_pos") || (bool)hash_param["re_pos"];
		this.SetListItem(this.m_crystal_mat_list_panel_inst, this.m_own_mat_list.Count, re_pos);
	}

	/// <summary>
	/// Grid fill callback for one cell index. Indices past the owned list show the empty
	/// placeholder.
	/// </summary>
	private void SetCrystalMatItem(Transform trans, int index)
	{
		if (index < this.m_own_mat_list.Count)
		{
			this.m_ui_container[trans]["mat_root"].SetTab(null);
			Matter matter = this.m_own_mat_list[index];
			// Remembers this cell when it shows the current target, matched on both type and id.
			if (this.m_cur_target_matter.m_matter_type == matter.m_matter_type && this.m_cur_target_matter.m_id == matter.m_id)
			{
				this.m_target_matter_tran = trans;
			}
			// Encodes type and id into the cell name. view_custom_compose_callback rebuilds the
			// same name to find the cell under crystal_mat_list_root.
			this.m_ui_container[trans].transform.name = Util.AddParam(matter.m_matter_type) + Util.AddParam(matter.m_id) + "crystal_mat_item";
			this.m_ui_container[trans]["icon"].icon = matter.m_icon_name;
			this.m_ui_container[trans]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level, true);
			this.m_ui_container[trans]["level_desc"].text = DocmData.GetEscLabel(EscFormat.MATTER_LEVEL, matter.m_level.ToString());
			this.m_ui_container[trans]["name_desc"].text = matter.m_name;
			this.m_ui_container[trans]["num_desc"].text = Util.LongValueToCommaString(matter.m_num);
			bool is_selected = false;
			if (this.m_cur_selected_matter.m_id != -1 && this.m_cur_selected_matter.m_matter_type == matter.m_matter_type && this.m_cur_selected_matter.m_id == matter.m_id)
			{
				is_selected = true;
			}
			this.m_ui_container[trans]["tab_selected_bg"].active = is_selected;
			this.m_ui_container[trans]["tab_unselect_bg"].active = !is_selected;
			// The compose badge uses the same rule as SetCanComposeStatus: at least four owned and
			// level below 6.
			if (matter.m_num >= 4 && matter.m_level < 6)
			{
				this.m_ui_container[trans]["cannot_compose_status"].active = false;
				this.m_ui_container[trans]["can_compose_status"].active = true;
				IconCtrl.LoadIcon(this.m_ui_container[trans]["can_compose_status"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, 22), false);
			}
			else
			{
				this.m_ui_container[trans]["can_compose_status"].active = false;
				this.m_ui_container[trans]["cannot_compose_status"].active = true;
			}
		}
		else
		{
			this.m_ui_container[trans]["empty_mat_root"].SetTab(null);
		}
	}

	/// <summary>
	/// Picks between the custom-compose and normal button areas, then shows the can or cannot
	/// compose state inside the chosen one. can_compose needs a selection, at least four owned and
	/// a level below 6.
	/// </summary>
	private void SetCanComposeStatus()
	{
		bool can_compose = this.m_cur_selected_matter.m_id != -1 && this.m_cur_selected_matter.m_num >= 4 && this.m_cur_selected_matter.m_level < 6;
		int custom_compose_buff = BuffModel.GetTotalBuff(267, true);
		Transform anim_transform;
		// The custom area appears only when buff 267 totals above zero and the Matter tab is
		// shown. It offers its button only when something is selected.
		if (custom_compose_buff > 0 && this.m_cur_matter_type == MatterType.Matter)
		{
			anim_transform = this.m_ui_container["can_custom_combine_tab_status"].transform;
			this.m_ui_container[anim_transform].SetTab(null);
			if (this.m_cur_selected_matter.m_id != -1)
			{
				this.m_ui_container[anim_transform]["can_custom_compose_btn"].SetTab(null);
			}
			else
			{
				this.m_ui_container[anim_transform]["cannot_custom_compose_sp"].SetTab(null);
			}
		}
		else
		{
			anim_transform = this.m_ui_container["cannot_custom_combine_tab_status"].transform;
			this.m_ui_container[anim_transform].SetTab(null);
		}
		if (can_compose)
		{
			this.m_ui_container[anim_transform]["can_compose_tab_status"].SetTab(null);
		}
		else
		{
			this.m_ui_container[anim_transform]["cannot_compose_tab_status"].SetTab(null);
		}
	}

	/// <summary>
	/// Shows the compose animation root and loads the compose animation into it.
	/// </summary>
	private void view_ok_compose(Hashtable hash_param)
	{
		this.m_ui_container["compose_mat_info_root"]["target_mat_info_root"]["compose_anim_root"].active = true;
		ResourceManager.LoadAnimation(this.m_ui_container["compose_mat_info_root"]["target_mat_info_root"]["compose_anim_root"].transform, this.m_compose_anim_path, null);
	}

	/// <summary>
	/// Shows a custom compose result: the target slot and all four source slots are filled with the
	/// given matters whatever the counts are. It then plays the compose animation.
	/// </summary>
	private void view_custom_compose_callback(Hashtable hash_param)
	{
		Matter target_matter = (Matter)hash_param["target_matter"];
		Matter source_matter = (Matter)hash_param["source_matter"];
		Transform tran = this.m_ui_container["base_info_root"]["compose_mat_info_root"].transform;
		this.m_ui_container[tran]["target_mat_info_root"]["selected_status"].active = true;
		this.m_ui_container[tran]["target_mat_info_root"]["selected_status"]["icon"].icon = target_matter.m_icon_name;
		this.m_ui_container[tran]["target_mat_info_root"]["selected_status"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, target_matter.m_level, true);
		for (int i = 0; i < 4; i++)
		{
			Transform mats_info_tran = this.m_ui_container[tran]["select_mats_info_root"][Util.AddParam(i) + "mats_info"].transform;
			this.m_ui_container[mats_info_tran]["selected_status"].active = true;
			this.m_ui_container[mats_info_tran]["unselect_status"].active = false;
			this.m_ui_container[mats_info_tran]["lack_status"].active = false;
			this.m_ui_container[mats_info_tran]["selected_status"]["icon"].icon = source_matter.m_icon_name;
			this.m_ui_container[mats_info_tran]["selected_status"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, source_matter.m_level, true);
		}
		// Finds the result's grid cell by the name SetCrystalMatItem gave it. If the cell is
		// found, view_refresh can scroll to it and animate its count.
		UITransform item_tran = this.m_ui_container["crystal_mat_list_root"][Util.AddParam(target_matter.m_matter_type) + Util.AddParam(target_matter.m_id) + "crystal_mat_item"];
		if (item_tran != null)
		{
			this.m_target_matter_tran = item_tran.transform;
		}
		this.m_ui_container["compose_mat_info_root"]["target_mat_info_root"]["compose_anim_root"].active = true;
		ResourceManager.LoadAnimation(this.m_ui_container["compose_mat_info_root"]["target_mat_info_root"]["compose_anim_root"].transform, this.m_compose_anim_path, null);
	}
}
