/*
 * Shows a forge window page that lists scrolls with their equipment, quality tabs, buff lists and
 * requirement status. All data comes in through Hashtables from message handlers and is cached in
 * fields. Opening the view broadcasts the design-page action, and the response arrives in
 * view_scrolls_design_page. That handler stores the lists and rebuilds the dynamic scroll list,
 * which calls SetScrollsEquipItem for each row. Quality-button and display-button handlers replace
 * the cached dictionaries and then refresh a single row or the whole list, so those dictionaries
 * must stay keyed by the same scroll ids as the equipment list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgeScrollsForgeView : WindowBaseView {
	private UIPlayTween m_play_tween = null;
	private TabGroup m_forge_scrolls_forge_window_tab_group = new TabGroup();
	private DynamicScrollObjList m_scrolls_equip_list_panel_inst = new DynamicScrollObjList();
    /// <summary>
    /// Row data for the dynamic list, replaced on every design-page refresh; SetScrollsEquipItem
    /// indexes it by row index.
    /// </summary>
    private List<ScrollsEquipBrief> m_scrolls_equip_list = null;
    /// <summary>
    /// Selected quality per scroll id, 1-based; index 1 picks the first buff list and matches
    /// quality button 1.
    /// </summary>
    private Dictionary<int, int> m_select_quality_dic = new Dictionary<int, int>();
    /// <summary>
    /// Per scroll id, whether the requirement panel is shown; SetScrollsEquipItem reads it for
    /// every row, so each listed id needs an entry.
    /// </summary>
    private Dictionary<int, bool> m_require_display_dic = new Dictionary<int, bool>();
    /// <summary>
    /// Holds one template name per equipment entry; the dynamic list uses it to decide how many
    /// rows to create and which template each one uses.
    /// </summary>
    private List<string> m_tran_name_list = new List<string>();

	static private string[] needAddWidgetObj = {
		"scrolls_design_page"
	};
	/// <summary>
	/// Prepares the widget cache, registers the single design page as a tab, and binds the vertical
	/// list to SetScrollsEquipItem as its per-row fill callback.
	/// </summary>
	public override void view_init(Hashtable hash_param) {
		base.view_init(hash_param);

		m_ui_container.Prepare(needAddWidgetObj);
		
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;

		m_forge_scrolls_forge_window_tab_group.AddTab(m_ui_container[ "scrolls_design_page" ].transform);

        m_scrolls_equip_list_panel_inst.Init(m_ui_container["scrolls_equip_list_panel"].transform, m_ui_container["scrolls_equip_list_root"].transform,
                                             SetScrollsEquipItem, DynamicScrollObjList.ScrollDirection.Vertical,
                                             null, null, null, 0, 50);
	}
	
	/// <summary>
	/// page_state is always 0 here, so opening always requests the design page by broadcasting with
	/// the same parameters the view was opened with.
	/// </summary>
	public override IEnumerator view_open(Hashtable hash_param) {
		UiUtil.SetClickable(m_trans, true);
		m_ui_container[ m_trans ].active = true;
		m_play_tween.Play(true);
		int page_state = 0;
		switch (page_state) {
			case 0: {
	            MsgManager.Broadcast(MsgHelper.Action("ForgeScrollsForge", "action_scrolls_design_page"), hash_param); 
			}
			break;
		}
		yield break;
	}

	public override IEnumerator view_close(Hashtable hash_param) {
		// Turns off clicking on the window, then enables the collider returned by that call again
		// if one exists.
		BoxCollider max_box_collider = UiUtil.SetClickable(base.transform, false);
		if (max_box_collider != null) {
			max_box_collider.enabled = true;
		}
		// With a tween, the reverse play handles hiding; without one, the root is deactivated at
		// once.
		if (m_play_tween != null) {
			m_play_tween.Play(false);
		}
		else {
			m_ui_container[ m_trans ].active = false;
		}
        // Stops every pending Invoke on this component, including the once-per-second
        // UpdateScrollsDesignPage started in SetScrollsDesignPage.
        CancelInvoke();
        yield break;
	}

	public void view_scrolls_design_page(Hashtable hash_param) {
        SetScrollsDesignPage(hash_param);
	}

    /// <summary>
    /// Expects scroll_type, scrolls_equip_list, select_quality_dic and require_display_dic in the
    /// table; a missing key makes the cast or SetScrollBtnGroup fail.
    /// </summary>
    private void SetScrollsDesignPage(Hashtable hash_param) {
        // Cancels the running repeat before it is restarted at the end, so repeated refreshes keep
        // only one UpdateScrollsDesignPage schedule.
        CancelInvoke("UpdateScrollsDesignPage");
        m_forge_scrolls_forge_window_tab_group.SetTab("scrolls_design_page");
        SetScrollBtnGroup(hash_param);

        m_ui_container[ "window_top_root" ][ "title" ].text = DocmData.GetLabel(49350);
        m_scrolls_equip_list = (List<ScrollsEquipBrief>)hash_param["scrolls_equip_list"];
        m_select_quality_dic = (Dictionary<int, int>)hash_param["select_quality_dic"];
        m_require_display_dic = (Dictionary<int, bool>)hash_param["require_display_dic"];
        // Every row uses the same template, so the name list only serves to carry the row count;
        // an empty equipment list gives an empty list and shows the empty-status widget.
        m_tran_name_list = new List<string>();
        for (int i = 0; i < m_scrolls_equip_list.Count; i++) {
            m_tran_name_list.Add("scrolls_equip_item");
        }
        // When re_pos is absent it defaults to true; a caller must pass false explicitly to keep
        // the current scroll position.
        bool re_pos = (!hash_param.ContainsKey("re_pos")) || ((bool)hash_param["re_pos"]);
        m_scrolls_equip_list_panel_inst.SetItemListByMaxIdx(m_tran_name_list, re_pos);
        m_ui_container[ "non_scrolls_list_status" ].active = m_scrolls_equip_list.Count <= 0;

        InvokeRepeating("UpdateScrollsDesignPage", 1.0f, 1.0f);
    }

    private void SetScrollBtnGroup(Hashtable param) {
        // Type 0 highlights the normal button and 1 the soul button; any other value falls back to
        // the all button.
        int scroll_type = (int)param["scroll_type"];
        switch (scroll_type) {
            case 0: {
                m_ui_container["scroll_btn_group"]["normal_group_btn"].SetButton();
                break;
            }
            case 1: {
                m_ui_container["scroll_btn_group"]["soul_group_btn"].SetButton();
                break;
            }
            default: {
                m_ui_container["scroll_btn_group"]["all_group_btn"].SetButton();
                break;
            }
        }
    }

    /// <summary>
    /// Runs every second after a refresh and cancels its own schedule once the design page is no
    /// longer active.
    /// </summary>
    private void UpdateScrollsDesignPage() {
        if (!m_ui_container[ "scrolls_design_page" ].active) {
            CancelInvoke("UpdateScrollsDesignPage");
            return;
        }
    }

    public void view_scrolls_design_page_back_btn(Hashtable hash_param) {
    }
    
    /// <summary>
    /// Called by the dynamic list for each visible row. Sections are filled first, then stacked top
    /// to bottom as base, quality, requirement status and buffs, and finally the background is
    /// sized to the content.
    /// </summary>
    private void SetScrollsEquipItem(Transform trans, int index) {
        if (trans.name == "scrolls_equip_item") {
            ScrollsEquipBrief scrolls_equip_brief = m_scrolls_equip_list[index];
            // Renames the row with the scroll id placed in front of the template name through
            // Util.AddParam.
            m_ui_container[trans].transform.name = Util.AddParam(scrolls_equip_brief.m_sb.m_id) + "scrolls_equip_item";
            Transform equip_base_root = m_ui_container[trans][ "equip_base_root" ].transform;
            SetEquipBaseRoot(equip_base_root, scrolls_equip_brief.m_sb, scrolls_equip_brief.m_ge, scrolls_equip_brief.m_can_forge);
            // The scroll id must be in m_select_quality_dic. The quality is 1-based, so quality 3
            // reads m_buff_list[2].
            int quality_index = m_select_quality_dic[scrolls_equip_brief.m_sb.m_id];
            List<EquipBuffBrief> equip_buff_list = scrolls_equip_brief.m_ge.m_buff_list[quality_index - 1];
            Transform equip_buff_root = m_ui_container[trans][ "equip_buff_root" ].transform;
            // When requirements are not met, 0 is passed so SetEquipBuffRoot keeps the default
            // title label instead of a quality name.
            int max_quality_idx = !scrolls_equip_brief.m_ge.m_is_meeted ? 0 : scrolls_equip_brief.m_max_chance_index;
            SetEquipBuffRoot(equip_buff_root, equip_buff_list, max_quality_idx);
            Transform equip_quality_root = m_ui_container[trans][ "equip_quality_root" ].transform;
            SetEquipQualityRoot(equip_quality_root, m_select_quality_dic[scrolls_equip_brief.m_sb.m_id], scrolls_equip_brief.m_forge_chance_list, scrolls_equip_brief.m_ge.m_category, true, scrolls_equip_brief.m_ge.m_is_meeted);
            Transform equip_forge_root = m_ui_container[trans][ "equip_forge_root" ].transform;
            SetEquipForgeRoot(equip_forge_root, scrolls_equip_brief.m_ge.m_is_meeted, m_require_display_dic[scrolls_equip_brief.m_sb.m_id]);
            Transform equip_require_root = m_ui_container[trans][ "equip_require_root" ].transform;
            if (m_require_display_dic[scrolls_equip_brief.m_sb.m_id]) {
                SetNormalRequireRoot(equip_require_root, scrolls_equip_brief.m_ge.m_require_list, scrolls_equip_brief.m_mat_list);
            }
            else {
                m_ui_container[equip_require_root].active = false;
            }
            Transform equip_require_status_root = m_ui_container[trans][ "equip_require_status_root" ].transform;
            SetEquipRequireStatusRoot(equip_require_status_root, scrolls_equip_brief);

            UiUtil.SetWidgetUpDown(equip_base_root, equip_quality_root);
            UiUtil.SetWidgetUpDown(equip_quality_root, equip_require_status_root);
            UiUtil.SetWidgetUpDown(equip_require_status_root, equip_buff_root);

            // The background is first shrunk to height 10 so that its old size does not enlarge
            // the measured bounds. It is then set to the content height plus 15; content 300 tall
            // gives 315.
            m_ui_container[ trans ][ "item_bg" ].tex_size = new Vector2(722, 10);
            Bounds child_bounds = NGUIMath.CalculateRelativeWidgetBounds(trans);
            m_ui_container[trans][ "item_bg" ].tex_size = new Vector2(722, child_bounds.size.y + 15);
        }
    }

    /// <summary>
    /// Hides the panel when all requirements are met. Otherwise the first unmet condition picks the
    /// tab: dragon level, then material for category 0, then soul and then fragment for other
    /// categories.
    /// </summary>
    private void SetEquipRequireStatusRoot(Transform require_status_root, ScrollsEquipBrief scroll_brief) {
        m_ui_container[ require_status_root ].active = true;
        if (scroll_brief.m_ge.m_is_meeted) {
            m_ui_container[ require_status_root].active = false;
            return;
        }
        TabGroupGameobject require_status_tab = require_status_root.GetComponent<TabGroupGameobject>();
        if (!scroll_brief.m_ge.m_is_dragon_lv_meeted) {
            require_status_tab.SetTab("dragon_lv_not_meet_status");
            m_ui_container[ require_status_root ][ "dragon_lv_not_meet_status" ].text = DocmData.GetEscLabel(49360, scroll_brief.m_ge.m_forge_level.ToString());
        }
        else if (scroll_brief.m_ge.m_category == 0) {
            if (!scroll_brief.m_ge.m_is_mat_meeted) {
                require_status_tab.SetTab("lack_material_status");
            }
        }
        else if (!scroll_brief.m_ge.m_is_soul_meeted) {
            require_status_tab.SetTab("lack_soul_status");
        }
        else if (!scroll_brief.m_ge.m_is_fragment_meeted) {
            require_status_tab.SetTab("lack_fragment_status");
        }
    }

    /// <summary>
    /// Resets have_no_core_desc and both forge-status flags on every call, because list rows are
    /// reused and may still hold another scroll's state.
    /// </summary>
    private void SetEquipBaseRoot(Transform equip_base_root, ScrollsBrief sb, GameEquipment ge, bool can_forge) {
        m_ui_container[ equip_base_root ][ "equip_icon" ].icon = sb.m_icon_name;
        m_ui_container[ equip_base_root ][ "name_desc" ].text = sb.m_name;
        m_ui_container[ equip_base_root ][ "can_forge_status" ].active = can_forge;
        m_ui_container[ equip_base_root ][ "cannot_forge_status" ].active = !can_forge;
        m_ui_container[ equip_base_root ][ "have_no_core_desc" ].active = false;
        m_ui_container[ equip_base_root ][ "own_num_desc" ].text = DocmData.GetEscLabel(38, Util.LongValueToCommaString(sb.m_own_num));
        DocmBaseData.EquipmentParts parts = default(DocmBaseData.EquipmentParts);
        // When the part id is unknown, the raw position id is shown in the text instead of a part
        // name.
        if (DocmData.TryEquipmentPartsById(ge.m_pos, ref parts)) {
            m_ui_container[ equip_base_root ][ "pos_desc" ].text = parts.name;
        }
        else {
            m_ui_container[ equip_base_root ][ "pos_desc" ].text = "parts name : " + ge.m_pos + " not exist";
        }
        m_ui_container[equip_base_root]["forge_lv_desc"].text = DocmData.GetEscLabel(49356, ge.m_forge_level.ToString());
        // For soul equipment, being forgeable in general is not enough. If no soul matter is held
        // for the selected quality, the row switches to cannot-forge and shows the no-core note.
        if (ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL) {
            if (can_forge && m_select_quality_dic.ContainsKey(sb.m_id)) {
                int quality_idx = m_select_quality_dic[sb.m_id];
                int num = MatterModel.GetMatterNumById(MatterType.Soul, EquipmentModel.LevelTypeToId(ge.m_soul_type, quality_idx));
                if (num <= 0) {
                    m_ui_container[equip_base_root]["have_no_core_desc"].active = true;
                    m_ui_container[equip_base_root]["can_forge_status"].active = false;
                    m_ui_container[equip_base_root]["cannot_forge_status"].active = true;
                }
            }
        }
        // Category 0 uses label 49418 on both status buttons and every other category uses 49419,
        // whichever status is visible.
        if (ge.m_category == 0) {
            m_ui_container[equip_base_root]["cannot_forge_status"]["lb"].text = DocmData.GetLabel(49418);
            m_ui_container[equip_base_root]["can_forge_status"]["lb"].text = DocmData.GetLabel(49418);
        }
        else {
            m_ui_container[equip_base_root]["cannot_forge_status"]["lb"].text = DocmData.GetLabel(49419);
            m_ui_container[equip_base_root]["can_forge_status"]["lb"].text = DocmData.GetLabel(49419);
        }
    }

    private void SetEquipForgeRoot(Transform equip_forge_root, bool can_forge, bool show_display) {
        m_ui_container[equip_forge_root].active = false;
    }

    /// <summary>
    /// Fills six quality buttons numbered 1 to 6. forge_chance_list and the returned size_list are
    /// read at index i, so both need at least 7 entries; index 0 is never read.
    /// </summary>
    private void SetEquipQualityRoot(Transform quality_root, int select_quality_index, List<float> forge_chance_list, int equip_category, bool set_size = true, bool show_quality = true) {
        if (!show_quality) {
            m_ui_container[quality_root].active = false;
            return;
        }
        // Button widths come from the chance list spread over a total width of 665.
        List<int> size_list = EquipmentModel.GetQualityBgSize(forge_chance_list, 665);
        UITransform select_bg = null;
        for (int i = 1; i <= 6; i++) {
            Transform btn = m_ui_container[quality_root][Util.AddParam(i) + "equip_item_quality_btn"].transform;
            // Category 0 shows the forge chance of each quality; other categories show only the
            // quality number.
            if (equip_category == 0) {
                m_ui_container[btn]["desc"].text = DocmData.GetEscLabel(EscFormat.FORGE_EQUIP_QUALITY, forge_chance_list[i].ToString());
            }
            else {
                m_ui_container[btn]["desc"].text = DocmData.GetEscLabel(6, i.ToString());
            }
            bool is_selected = i == select_quality_index;
            if (is_selected) {
                select_bg = m_ui_container[btn]["tab_selected_bg"];
            }
            // Both backgrounds are cleared on every button, and only the selected button's
            // background is turned back on after the loop. If no button matches, none is
            // highlighted.
            m_ui_container[btn]["tab_selected_bg"].active = false;
            m_ui_container[btn]["tab_unselect_bg"].active = false;
            if (set_size) {
                // The selected background is 12 wider than the button, and the collider is 50 tall
                // compared with the 38-pixel visual, which gives a taller touch area.
                m_ui_container[btn]["tab_selected_bg"].tex_size = new Vector2(size_list[i] + 12, 50);
                m_ui_container[btn].tex_size = new Vector2(size_list[i], 38);
                m_ui_container[btn].boxcollider.size = new Vector3(size_list[i], 50, 0);
                if (i == 1) {
                    // Only the first button is placed absolutely, using integer division. A width
                    // of 120 gives x = 69 + 15 = 84, and each later button is laid 3 pixels right
                    // of the one before it.
                    m_ui_container[btn].transform.localPosition = new Vector3(69 + (size_list[i] - 90) / 2, 0, 0);
                }
                else {
                    UiUtil.SetWidgetLeftRight(m_ui_container[quality_root][Util.AddParam(i - 1) + "equip_item_quality_btn"].transform, m_ui_container[btn].transform, 3);
                }
            }
        }
        if (select_bg != null) {
            select_bg.active = true;
        }
    }

    /// <summary>
    /// Creates one row per buff under item_list_root, sets the title, resizes the list background,
    /// and places item_root below the title.
    /// </summary>
    private void SetEquipBuffRoot(Transform buff_root, List<EquipBuffBrief> equip_buff_list, int max_quality_idx) {
        ObjInstantian buff_inst = new ObjInstantian();
        buff_inst.Init(m_ui_container[buff_root][ "item_list_root" ].transform, 0, 0, 1);
        Transform buff_title_item = m_ui_container[buff_root][ "buff_title_item" ].transform;
        m_ui_container[ buff_title_item ][ "num_lb" ].text = DocmData.GetLabel(49354);
        // A positive index replaces the default title with that quality's name; 0 or less keeps
        // label 49354.
        if (max_quality_idx > 0) {
            m_ui_container[ buff_title_item ][ "num_lb" ].text = EquipmentModel.GetEquipmentQualityName(max_quality_idx);
        }
        List<Transform> item_list = new List<Transform>();
        buff_inst.Instantiate(equip_buff_list.Count, ref item_list);
        for (int i = 0; i < equip_buff_list.Count; i++) {
            item_list[i].localScale = Vector3.one;
            Transform buff_item = item_list[i];
            EquipBuffBrief equip_buff = equip_buff_list[i];
            m_ui_container[ buff_item ][ "name_desc" ].text = equip_buff.m_name;
            // Unequal min and max are joined with "&" and formatted as a range; equal values show
            // a single number.
            if (equip_buff.m_min_num != equip_buff.m_max_num) {
                m_ui_container[ buff_item ][ "num_desc" ].text = DocmData.GetEscLabel(EscFormat.ENUM_ShowNumDesc, DataUtil.GetBuffNumDesc(equip_buff.m_id, equip_buff.m_type, equip_buff.m_min_num) + "&" + DataUtil.GetBuffNumDesc(equip_buff.m_id, equip_buff.m_type, equip_buff.m_max_num));
            }
            else {
                m_ui_container[ buff_item ][ "num_desc" ].text = DataUtil.GetBuffNumDesc(equip_buff.m_id, equip_buff.m_type, equip_buff.m_min_num);
            }
            // Row backgrounds alternate: i = 0 uses odd_bg, i = 1 uses even_bg, and so on.
            bool is_even = ((i + 1) % 2) == 0;
            m_ui_container[ buff_item ][ "even_bg"].active = is_even;
            m_ui_container[ buff_item ][ "odd_bg"].active = !is_even;
        }
        UiUtil.SetBackgroundHeight(m_ui_container[ buff_root ][ "item_list_root" ].transform, m_ui_container[ buff_root ][ "item_root" ][ "item_bg" ].transform, 6, 0);
        UiUtil.SetWidgetUpDown(m_ui_container[ buff_root ][ "buff_title_item" ].transform, m_ui_container[ buff_root ][ "item_root" ].transform, 0);
    }

    private void SetNormalRequireRoot(Transform require_root, List<Requirement> require_list, List<Matter> mat_list) {
        m_ui_container[require_root].active = false;
    }

    public void view_normal_can_forge_btn(Hashtable hash_param) {
    }

    private void SetBuffItem(Transform trans, int index) {
        m_ui_container[ trans ][ "name_desc" ].text = "name_desc";
        m_ui_container[ trans ][ "num_desc" ].text = "num_desc";
    }
    
    /// <summary>
    /// Refreshes a single row after a quality change. set_size is false so the button widths and
    /// positions from the full fill are kept, and the selected quality index is passed as the buff
    /// title index.
    /// </summary>
    public void view__d_equip_item_quality_btn(Hashtable hash_param) {
        m_select_quality_dic = (Dictionary<int, int>)hash_param["select_quality_dic"];
        ScrollsEquipBrief scrolls_equip_brief = (ScrollsEquipBrief)hash_param["scrolls_equip_brief"];
        Transform trans = (Transform)hash_param["trans"];
        Transform equip_base_root = m_ui_container[trans][ "equip_base_root" ].transform;
        SetEquipBaseRoot(equip_base_root, scrolls_equip_brief.m_sb, scrolls_equip_brief.m_ge, scrolls_equip_brief.m_can_forge);
        // Uses the newly received dictionary, so the scroll id must be present and its quality
        // 1-based, as in SetScrollsEquipItem.
        List<EquipBuffBrief> equip_buff_list = scrolls_equip_brief.m_ge.m_buff_list[m_select_quality_dic[scrolls_equip_brief.m_sb.m_id] - 1];
        Transform equip_buff_root = m_ui_container[trans][ "equip_buff_root" ].transform;
        SetEquipBuffRoot(equip_buff_root, equip_buff_list, m_select_quality_dic[scrolls_equip_brief.m_sb.m_id]);
        Transform equip_quality_root = m_ui_container[trans][ "equip_quality_root" ].transform;
        SetEquipQualityRoot(equip_quality_root, m_select_quality_dic[scrolls_equip_brief.m_sb.m_id], scrolls_equip_brief.m_forge_chance_list, scrolls_equip_brief.m_ge.m_category, false, true);
    }
    
    /// <summary>
    /// Rebuilds the list with the existing name list, so each visible row calls SetScrollsEquipItem
    /// again and reads the new display flags. Unlike the design-page refresh, re_pos is required
    /// here.
    /// </summary>
    public void view_display_btn(Hashtable hash_param) {
        m_require_display_dic = (Dictionary<int, bool>)hash_param["require_display_dic"];
        bool re_pos = (bool)hash_param["re_pos"];
        m_scrolls_equip_list_panel_inst.SetItemListByMaxIdx(m_tran_name_list, re_pos);
    }
    
    private void SetRequireItem(Transform trans, int index) {
        m_ui_container[ trans ][ "icon" ].icon = string.Empty;
        m_ui_container[ trans ][ "name_desc" ].text = "name_desc";
        m_ui_container[ trans ][ "guide_btn" ][ "desc" ].text = "desc";
        m_ui_container[ trans ][ "matter_status" ][ "quality_icon" ].icon = string.Empty;
    }
    
    public void view_guide_btn(Hashtable hash_param) {
    }

    public void view_scrolls_design_help_btn(Hashtable hash_param) {
    }

	public void view_filter_btn(Hashtable hash_param) {
	}
	
	public void view_scrolls_bag_btn(Hashtable hash_param) {
	}
}
