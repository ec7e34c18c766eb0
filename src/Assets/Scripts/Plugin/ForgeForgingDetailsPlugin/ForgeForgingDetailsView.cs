/*
 * Drives a forging-detail window with two pages, one for ordinary equipment and one for soul
 * equipment, shown one at a time through a top-level tab group. On open, the view reads the
 * equipment category and broadcasts an action named for the matching page. The view_* methods then
 * receive hashtables of forge data and redraw the header, slots, quality bar, buff list, material
 * grid and footer in a fixed order. Button handlers either redraw parts directly, or flip
 * m_is_show_buff_list and broadcast so the next render takes the expanded-buff branch. The fields
 * carry state from each render pass into the per-cell callbacks of the InstantianObjList grids, so
 * they must be set before a grid is laid out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Both pages share m_ui_container and m_trans, which the class uses without declaring, so they
/// come from WindowBaseView. The view_init/view_open/view_close overrides hook this view into that
/// base class's lifecycle.
/// </summary>
public class ForgeForgingDetailsView : WindowBaseView
{
	#region [=== 字段区域 ===]
	#region [--- TabGroup ---]
	// forging_details_window这一级的tab包含：forging_details_page、soul_forging_details_page
	private TabGroup m_forge_forging_details_window_tab_group = new TabGroup();									// 武装字段tab
    // forging_details_page下的tab包含：matter_tab_status、expand_buff_status
    private TabGroup m_forge_detail_tab_group = new TabGroup();														// 普通武器锻造详情tab组
    /// <summary>
    /// Holds the same two tab names as m_forge_detail_tab_group, but looks them up under
    /// soul_forging_details_page.
    /// </summary>
    private TabGroup m_soul_forge_detail_tab_group = new TabGroup();											// 军魂锻造详情tab组
    #endregion

    #region
    // Instantian
    private InstantianObjList m_matter_list_panel_inst = new InstantianObjList();														// 材料list实例
    /// <summary>
    /// Material grid of the soul page; its cells are filled by SetSoulMaterialItem.
    /// </summary>
    private InstantianObjList m_soul_matter_list_panel_inst = new InstantianObjList();														// 材料list实例
    /// <summary>
    /// Scrolling buff lists of the two pages. Both are bound to SetBuffListItem, so both read their
    /// rows from m_expand_buff_list.
    /// </summary>
    private InstantianObjList m_expanded_buff_inst = new InstantianObjList();      // 武装buff实例
    private InstantianObjList m_soul_expanded_buff_inst = new InstantianObjList(); // 军魂buff实例

    // conf role
    private List<EquipBuffBrief> m_expand_buff_list = new List<EquipBuffBrief>();            // 装备buff列表（添加）
    private List<EquipBuffBrief> m_equip_buff_list = new List<EquipBuffBrief>();         // 装备buff列表
    #endregion

    #region [--- 其他 ---]
    /// <summary>
    /// Filled in view_init from the root transform and played on every view_open.
    /// </summary>
    private UIPlayTween m_play_tween;							// 动画tween
	/// <summary>
	/// Shared by both pages. When true, the buff and matter-list methods take their expanded-buff
	/// branch and return early, so the compact buff row and the material grid are not drawn.
	/// </summary>
	private bool m_is_show_buff_list = false;						// 是否显示buff list
	private int m_forge_status = 0;									// 当前锻造状态
    /// <summary>
    /// Slot index to the fragment placed in that slot. SetSelectFragmentRoot and
    /// SetSoulFooterForgeStatus replace it from the hashtable, and SetSoulForgingAnimation iterates
    /// its keys to choose which slots get an effect.
    /// </summary>
    private Dictionary<int, Matter> m_select_fragment_dic = new Dictionary<int, Matter>();
    /// <summary>
    /// Owned materials for whichever page last ran its matter-list method. The grid callbacks
    /// compare each cell index against its Count to choose a filled cell or an empty one.
    /// </summary>
    private List<Matter> m_own_mat_list;								// 对象材料列表
	/// <summary>
	/// Which of the selected-material slots is active. SetMaterialItem reads m_select_mats_list at
	/// this index, so the index must be valid for that list.
	/// </summary>
	private int m_select_mats_idx;									// 选中材料index
    /// <summary>
    /// Materials currently placed in the slots. SetMaterialItem counts matching ids in it to reduce
    /// the displayed stock.
    /// </summary>
    private List<Matter> m_select_mats_list;							// 选中材料列表
    /// <summary>
    /// Id that SetSoulMaterialItem compares against to highlight a fragment cell.
    /// </summary>
    private int m_select_fragment_id;								// 选中碎片id
	/// <summary>
	/// The part after the last '/', "forging_effect01", is the child name that SetForgingAnimation
	/// searches for when it removes the effect.
	/// </summary>
	private string m_forging_ani_name_path = "animation/forge/forging_effect01";                     // 锻造动画路径
    private string m_soul_forging_ani_name_path = "animation/forge/soul_forging_effect01";                     // 军魂锻造动画路径

    #endregion

    #endregion


    #region --- 系统函数 ---
    public ForgeForgingDetailsView() { }

	//ui层级：ForgeView_win_10201——forging_details-Window_win_10301——forging_details-Page-1(普通武装)/forging_details-Page-2(军魂)
	//											               ——deliver_details-Window
	// 准备就绪的控件
	static string[] needAddWidgetObj =
	{
        "forging_details_page", "forge_detail_tab_group", "matter_tab_status", "buff_tab_status", "forging_progress_bar", "equip_quality_root",
        "buff_list_root", "materials_btn_group", "matter_list_panel", "material_list_bg", "expanded_buff_list_panel", "expanded_buff_list_root",
        "buff_expanded_root", "buff_info_root_bg", "gold_require_root"
    };

	/// <summary>
	/// Must run before any page method: it registers the widgets, the tab groups and the grid
	/// callbacks that every later render relies on.
	/// </summary>
	public override void view_init(Hashtable hash_param)
	{
		base.view_init(hash_param);
		// Passes the widget names listed in needAddWidgetObj to m_ui_container.Prepare before any
		// of them is looked up below.
		m_ui_container.Prepare(needAddWidgetObj);

        // The NGUI UIPlayTween on the root is aimed at the root object. With resetOnPlay set,
        // every open replays the tween from its starting values.
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;
        m_play_tween.resetOnPlay = true;

        ///// 锻造详情界面 tabGroup /////
        m_forge_forging_details_window_tab_group.AddTab(m_ui_container["forging_details_page"].transform);
        // Tabs are later chosen by name through SetTab, so the names of these transforms must
        // match the strings passed there.
        m_forge_forging_details_window_tab_group.AddTab(m_ui_container["soul_forging_details_page"].transform);
        ///// 锻造详情(普通武装和军魂) tabGroup /////
        m_forge_detail_tab_group.AddTab(m_ui_container["forging_details_page"]["forge_detail_tab_group"]["matter_tab_status"].transform);
        m_forge_detail_tab_group.AddTab(m_ui_container["forging_details_page"]["forge_detail_tab_group"]["expand_buff_status"].transform);
        m_soul_forge_detail_tab_group.AddTab(m_ui_container["soul_forging_details_page"]["forge_detail_tab_group"]["matter_tab_status"].transform);
        m_soul_forge_detail_tab_group.AddTab(m_ui_container["soul_forging_details_page"]["forge_detail_tab_group"]["expand_buff_status"].transform);
        // The 4 passed here is the same figure SetMatterListStatus rounds the cell count up to.
        // The grid is vertical and starts with no prefab argument.
        m_matter_list_panel_inst.Init(m_ui_container["forging_details_page"]["matter_list_panel"].transform, m_ui_container["forging_details_page"]["matter_list_root"].transform, null, 186f, 188f, 4, InstantianObjList.ScrollDirection.Vertical, false);
		// SetMaterialItem receives each cell as a (Transform, int) pair and draws the material at
		// that index.
		m_matter_list_panel_inst.SetDynamic(SetMaterialItem);
        m_soul_matter_list_panel_inst.Init(m_ui_container["soul_forging_details_page"]["matter_list_panel"].transform, m_ui_container["soul_forging_details_page"]["matter_list_root"].transform, null, 186f, 188f, 4, InstantianObjList.ScrollDirection.Vertical, false);
        m_soul_matter_list_panel_inst.SetDynamic(SetSoulMaterialItem);

        // The normal and soul buff lists are set up the same way. The only difference is the page
        // their panel and root are taken from.
        m_expanded_buff_inst.Init(m_ui_container["forging_details_page"]["expanded_buff_list_panel"].transform, m_ui_container["forging_details_page"]["expanded_buff_list_root"].transform, null, 50, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_expanded_buff_inst.SetDynamic(SetBuffListItem);
        m_soul_expanded_buff_inst.Init(m_ui_container["soul_forging_details_page"]["expanded_buff_list_panel"].transform, m_ui_container["soul_forging_details_page"]["expanded_buff_list_root"].transform, null, 50, 0, 1, InstantianObjList.ScrollDirection.Vertical, false);
        m_soul_expanded_buff_inst.SetDynamic(SetBuffListItem);

    }

	// 申请资源
	public override IEnumerator view_open(Hashtable hash_param)
	{
		// Makes the root clickable and visible before the tween starts, so the opening animation
		// plays on an active object.
		UiUtil.SetClickable(m_trans, true);
		m_ui_container[m_trans].active = true;
        /// 界面打开动画
        m_play_tween.Play(true);

		// The caller must supply scrolls_equip_brief. A missing key yields null from the Hashtable
		// indexer, and reading m_ge on it throws.
		ScrollsEquipBrief scrolls_equip_brief = (ScrollsEquipBrief)hash_param["scrolls_equip_brief"];

        // Every open starts with the buff list collapsed, whatever state it was left in last time.
        m_is_show_buff_list = false;

		// Only the EQUIP and SWORD categories broadcast. Any other category leaves the window
		// showing whatever was last rendered.
		switch (scrolls_equip_brief.m_ge.m_category)
		{
			case (int)EquipType.EQUIP:
                MsgManager.Broadcast(MsgHelper.Action("ForgeForgingDetails", "action_forging_details_page"), hash_param);
				break;
			case (int)EquipType.SWORD:
                // re_pos is read by SetMatterListStatus and SetSoulMatterListStatus, which also
                // treat a missing key as true. Hashtable.Add requires that the key is not already
                // in the table.
                hash_param.Add("re_pos", true);
                MsgManager.Broadcast(MsgHelper.Action("ForgeForgingDetails", "action_soul_forging_details_page"), hash_param);
				break;
		}
		// The coroutine finishes in its first step, without waiting on the tween.
		yield break;
	}

    // 释放资源
    public override IEnumerator view_close(Hashtable hash_param)
	{
		// SetClickable may return null. When it returns a collider, that collider is switched back
		// on after clickability is turned off.
		BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
		if (max_box_collider != null)  max_box_collider.enabled = true;

		m_ui_container[m_trans].active = false;
		// Stops every Invoke call still pending on this component, so no delayed call runs against
		// the hidden view.
		CancelInvoke();  // 取消所有invoke操作
		yield break;
	}
	#endregion

	#region --- 消息回调 ---
	// 事件：ViewEvent_win_10300_c_1001
	public void view_forging_details_page(Hashtable hash_param)
	{
		SetForgingDetailsPage(hash_param);
	}

	/// <summary>
	/// Order matters. The tab switch shows the page first. SetEquipQualityRoot assigns
	/// m_expand_buff_list before SetMatterListStatus reads its Count. SetMatterListStatus stores
	/// the lists that the grid callbacks read while the grid is laid out.
	/// </summary>
	private void SetForgingDetailsPage(Hashtable hash_param)
	{
        /// 界面tabGroup
        m_forge_forging_details_window_tab_group.SetTab("forging_details_page");
        SetBaseInfoRoot(hash_param);
		SetSelectMaterialRoot(hash_param);
		SetEquipQualityRoot(hash_param);
		SetMaterialListViewport();
		SetMatterListStatus(hash_param);
		SetFooterForgeStatus(hash_param);
	}

	// 设置materialListViewport
	private void SetMaterialListViewport()
	{
		Transform equip_quality_root = m_ui_container["forging_details_page"]["equip_quality_root"].transform;
		Transform buff_list_root = m_ui_container["forging_details_page"]["buff_list_root"]["buff_item_list"].transform;
		Transform material_btn_group = m_ui_container["forging_details_page"]["materials_btn_group"].transform;

		if (m_is_show_buff_list)
		{
		}
	}

	// 事件：ViewEvent_win_10300_c_1001_c_10100
	public void view_forging_details_page_back_btn(Hashtable hash_param)
	{
	}
	#endregion

	#region [--- 武副装锻造详情 ---]
	// 设置基础信息栏
	private void SetBaseInfoRoot(Hashtable hash_param)
	{
        // Requires game_equip. It supplies the title, the icon and the gold cost drawn in the
        // header.
        GameEquipment equip = (GameEquipment)hash_param["game_equip"];

        m_ui_container["forging_details_page"]["window_top_root"]["title_desc"].text = equip.m_basic.m_name;
        m_ui_container["forging_details_page"]["base_info_root"]["forge_equip_icon"].icon = equip.m_basic.m_icon_name;
        m_ui_container["forging_details_page"]["base_info_root"]["forge_normal_title_bg_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, (int)ICON_BG_ID.FORGE_NORMAL_DETAIL_TITLE);
        m_ui_container["forging_details_page"]["gold_require_root"]["gold_sp"].icon = DataUtil.GetIconName(ICON_TYPE.RESOURCE_MIN_ICON, (int)ResourceType.GOLD);
        m_ui_container["forging_details_page"]["gold_require_root"]["gold_num_desc"].text = Util.LongValueToCommaString(equip.m_cost_gold);

        long total_gold_num = ResourceModel.GetTotalResourceById((int)ResourceType.GOLD);
        // The cost turns red only when stock is strictly below it. For example, 900 owned against
        // a cost of 1000 is red, while exactly 1000 stays white.
        if (total_gold_num < equip.m_cost_gold)
        {
            m_ui_container["forging_details_page"]["gold_require_root"]["gold_num_desc"].labelStyle = LabelStyle.Red24N;
        }
        else
        {
            m_ui_container["forging_details_page"]["gold_require_root"]["gold_num_desc"].labelStyle = LabelStyle.White24N;
        }

        // Runs last, so the effect attaches to the icon that was just assigned.
        SetForgingAnimation(hash_param);

	}

    // 设置武装锻造动画
    private void SetForgingAnimation(Hashtable hash_param)
    {
        // A missing is_forging key counts as not forging, so plain page renders stop any running
        // effect.
        bool is_forging = false;
        if (hash_param.Contains("is_forging"))
        {
            is_forging = (bool)hash_param["is_forging"];
        }

        Transform forging_effect_root = m_ui_container["forging_details_page"]["base_info_root"]["forge_equip_icon"].transform;
        // Forging: plays the start sound, loads the effect under the equipment icon, then restarts
        // its TweenPosition from the beginning so each forge animates from the same spot.
        if (is_forging)
        {
            MusicManager.Play(Enum_Music.Start_to_Forge.ToString());

            ResourceManager.LoadAnimation(forging_effect_root, m_forging_ani_name_path);

            TweenPosition tween_pos = forging_effect_root.GetComponent<TweenPosition>();
            if (tween_pos != null)
            {
                tween_pos.enabled = true;
                tween_pos.ResetToBeginning();
            }
        }
        else
        {
            // Splitting "animation/forge/forging_effect01" on '/' and taking the last item gives
            // "forging_effect01". The child with that name is then destroyed at once rather than
            // at the end of the frame.
            string[] items = m_forging_ani_name_path.Split(new char[] { '/' });
            string ani_name = items[items.Length - 1];
            Transform ani_tran = Util.GetTrans(forging_effect_root, ani_name);
            if (ani_tran != null)
            {
                GameObject.DestroyImmediate(ani_tran.gameObject);
            }

            TweenPosition tween_pos = forging_effect_root.GetComponent<TweenPosition>();
            if (tween_pos != null)
            {
                // The tween is only disabled, not reset, so the icon stays wherever the tween last
                // moved it.
                tween_pos.enabled = false;
            }
        }
    }

    // 按钮I004：武副装锻造详情界面-武副装锻造按钮
    public void view_forge_equip_btn(Hashtable hash_param)
	{

	}

	// 事件：ViewEvent_win_10300_c_1001_c_2008; 按钮I012：锻造详情-属性说明按钮和隐藏按钮  invoke:ab
	public void view_show_buff_desc_btn(Hashtable hash_param)
	{
        // The flag must change before the broadcast, because the render that follows reads it to
        // pick the expanded layout. The empty hashtable carries no data of its own.
        m_is_show_buff_list = true;
        MsgManager.Broadcast(MsgHelper.Action("ForgeForgingDetails", "action_refresh"), new Hashtable());
    }

	// 事件：ViewEvent_win_10301_c_1017_c_1019
	public void view_hide_buff_desc_btn(Hashtable hash_param)
	{
        // Clears the flag so the refresh that follows draws the compact buff row and the material
        // grid again.
        m_is_show_buff_list = false;
        MsgManager.Broadcast(MsgHelper.Action("ForgeForgingDetails", "action_refresh"), new Hashtable());
    }

    // 设置选中的材料栏
    private void SetSelectMaterialRoot(Hashtable hash_param)
    {
        // Exactly four slots are drawn, so select_mats_list needs at least four entries.
        // select_mats_idx is expected to be in the range 0 to 3.
        List<Matter> select_mats_list = (List<Matter>)hash_param["select_mats_list"];
        int select_mats_idx = (int)hash_param["select_mats_idx"];

        Transform material_info_root = m_ui_container["forging_details_page"]["material_info_root"].transform;
        for (int i = 0; i < 4; i++)
        {
            // Each slot's widget name is built from Util.AddParam(i) plus a fixed suffix. The same
            // scheme is used for other indexed names in this view.
            string index = Util.AddParam(i) + "forge_material_btn";
            m_ui_container[material_info_root][index]["icon"].icon = select_mats_list[i].m_icon_name;
            m_ui_container[material_info_root][index]["icon"].limit_tex_size = 70;
            m_ui_container[material_info_root][index]["quality_icon"].icon = select_mats_list[i].m_quality_icon;

            // At most one slot shows the selected background. An index outside 0 to 3 leaves all
            // four unselected.
            bool status = select_mats_idx == i;
            m_ui_container[material_info_root][index]["tab_selected_bg"].active = status;
            m_ui_container[material_info_root][index]["tab_unselect_bg"].active = !status;
        }

        // step：触发当前选中材料按钮
        ButtonGroupGameobject material_btn_group = m_ui_container["forging_details_page"]["materials_btn_group"].transform.GetComponent<ButtonGroupGameobject>();
        // Clicks the group button for the active slot by name. For example, index 2 gives
        // "[2]material_tab_btn", so the button group's own selection matches the highlighted slot.
        material_btn_group.ClickOnObject("[" + select_mats_idx + "]material_tab_btn");
    }

    // 设置品质
    private void SetEquipQualityRoot(Hashtable hash_param, bool set_size = true)
    {
        // forge_chance_list and the sizes from GetQualityBgSize are indexed by the
        // ForgeQualityType values from WU to SHEN, so both need an entry for every value in that
        // range.
        List<float> forge_chance_list = (List<float>)hash_param["forge_chance_list"];
        int select_quality_idx = (int)hash_param["select_quality_idx"];

        // Bar widths come from the chance list and the figure 665, one width per quality, and are
        // read back by the same index i.
        List<int> bg_size_list = EquipmentModel.GetQualityBgSize(forge_chance_list, 665);

        Transform equip_quality_root = m_ui_container["forging_details_page"]["equip_quality_root"].transform;
        // Remembers the highlight of the selected quality so it can be turned on after the loop
        // has cleared every button.
        UITransform click_func_tran = null;
        for (int i = (int)ForgeQualityType.WU; i <= (int)ForgeQualityType.SHEN; i++)
        {
            Transform equip_quality_btn = m_ui_container[equip_quality_root][Util.AddParam(i) + "equip_quality_btn"].transform;
            m_ui_container[equip_quality_btn]["desc"].text = DocmData.GetEscLabel(EscFormat.FORGE_EQUIP_QUALITY, forge_chance_list[i].ToString());

            bool status = select_quality_idx == i;
            if (status)
            {
                click_func_tran = m_ui_container[equip_quality_btn]["tab_selected_bg"];
            }
            // Both backgrounds are turned off on every button. Only the remembered selected one is
            // turned back on after the loop.
            m_ui_container[equip_quality_btn]["tab_selected_bg"].active = false;
            m_ui_container[equip_quality_btn]["tab_unselect_bg"].active = false;

            // view__d_equip_quality_btn passes false, so changing the selection keeps widths and
            // positions and only moves the highlight.
            if (set_size)
            {
                // With a width of 200, the selected background becomes 212x50, the button 200x38,
                // and its collider 200x50 so the click area matches the highlight height.
                m_ui_container[equip_quality_btn]["tab_selected_bg"].tex_size = new Vector2((bg_size_list[i] + 12), 50);
                m_ui_container[equip_quality_btn].tex_size = new Vector2(bg_size_list[i], 38);
                m_ui_container[equip_quality_btn].boxcollider.size = new Vector3(bg_size_list[i], 50, 0);

                if (i == (int)ForgeQualityType.WU)
                {
                    // This is integer arithmetic on the width. A width of 200 gives x = 69 + 55 =
                    // 124, and a width of 91 gives 69 + 0 = 69.
                    m_ui_container[equip_quality_btn].transform.localPosition = new Vector3(69 + (bg_size_list[i] - 90) / 2, 0, 0);
                }
                else
                {
                    // Each later button is placed from the previous one with the value 3. This
                    // only works because the loop handles qualities in ascending order.
                    UiUtil.SetWidgetLeftRight(m_ui_container[equip_quality_root][Util.AddParam(i - 1) + "equip_quality_btn"].transform, m_ui_container[equip_quality_btn].transform, 3, true);
                }
            }
        }

        if (click_func_tran != null)
        {
            click_func_tran.active = true;
        }

        List<EquipBuffBrief> equip_buff_list = (List<EquipBuffBrief>)hash_param["equip_buff_list"];

        // Expanded mode hides the compact row, its background and the material buttons, shows the
        // expanded root, and returns without touching the compact list.
        if (m_is_show_buff_list)
        {
            m_ui_container["forging_details_page"]["buff_list_root"]["buff_item_list"].active = false;
            m_ui_container["forging_details_page"]["buff_info_root_bg"].active = false;
            m_ui_container["forging_details_page"]["buff_expanded_root"].active = true;
            m_ui_container["forging_details_page"]["materials_btn_group"].active = false;

            // The threshold of 10 must stay equal to the one in SetMatterListStatus. Below it,
            // rows are built here as a static list; at 10 or more, SetMatterListStatus shows the
            // scrolling panel instead.
            if (equip_buff_list.Count < 10)
            {
                m_expand_buff_list = equip_buff_list;
                m_ui_container["forging_details_page"]["buff_expanded_root"]["expanded_buff_static_list"].active = true;
                List<ObjInstantian.Item> item_list = new List<ObjInstantian.Item>();
                item_list.Add(new ObjInstantian.Item { m_name = "buff_item", m_height = 28, m_line_num = 1 });
                ObjInstantian gop_ins = new ObjInstantian();
                gop_ins.Init(m_ui_container["forging_details_page"]["expanded_buff_static_list"].transform, item_list);
                List<Transform> buff_root_list = new List<Transform>();
                // The loop below indexes buff_root_list up to Count, so GopInstantiate is expected
                // to fill it with that many rows of height 28.
                gop_ins.GopInstantiate(equip_buff_list.Count, ref buff_root_list);

                for (int i = 0; i < equip_buff_list.Count; i++)
                {
                    buff_root_list[i].localScale = Vector3.one;
                    Transform trans = buff_root_list[i];
                    EquipBuffBrief eb = equip_buff_list[i];
                    m_ui_container[trans]["name_desc"].text = eb.m_name;
                    // Only the minimum value is shown here, whereas SetBuffItem shows a min~max
                    // range when the two differ.
                    m_ui_container[trans]["num_desc"].text = DataUtil.GetBuffNumDesc(eb.m_id, eb.m_type, eb.m_min_num);
                }

                // The background height is the measured list height plus 70. Three rows measuring
                // 84 give a height of 154.
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["forging_details_page"]["buff_expanded_root"]["expanded_buff_static_list"].transform);
                Vector2 bg_size = m_ui_container["forging_details_page"]["buff_expanded_root"]["expanded_buff_list_bg"].tex_size;
                m_ui_container["forging_details_page"]["buff_expanded_root"]["expanded_buff_list_bg"].tex_size = new Vector2(
                    bg_size.x, bounds.size.y + 50 + 20);

                // Keeps the button's x and z and moves it under the rows. With 3 buffs, y = -3 *
                // 28 - 10 = -94.
                Vector3 tran_pos = m_ui_container["buff_expanded_root"]["hide_buff_desc_btn"].transform.localPosition;
                m_ui_container["forging_details_page"]["buff_expanded_root"]["hide_buff_desc_btn"].transform.localPosition = new Vector3(
                    tran_pos.x, -equip_buff_list.Count * 28 - 10, tran_pos.z);
            }
            else
            {
                // The list is stored for SetBuffListItem, and the static list is hidden so that
                // only the scrolling panel shows the rows.
                m_expand_buff_list = equip_buff_list;
                m_ui_container["forging_details_page"]["buff_expanded_root"]["expanded_buff_static_list"].active = false;
            }

            return;
        }

        m_ui_container["forging_details_page"]["buff_list_root"]["buff_item_list"].active = true;
        m_ui_container["forging_details_page"]["buff_info_root_bg"].active = true;
        m_ui_container["forging_details_page"]["buff_expanded_root"].active = false;
        m_ui_container["forging_details_page"]["materials_btn_group"].active = true;

        // Every compact slot is hidden first, so any slot not refilled below stays hidden when
        // there are fewer buffs than slots.
        for (int i = 0; i < m_ui_container["forging_details_page"]["buff_list_root"]["buff_item_list"].transform.childCount; i++)
        {
            Util.SetActive(m_ui_container["forging_details_page"]["buff_list_root"]["buff_item_list"].transform.GetChild(i), false);
        }

        // Checks whether the layout has a second slot. With three slots, up to three buffs are
        // shown and the expand button appears above 3. With one slot, it appears above 1. For
        // example, 5 buffs in three slots show 3 rows plus the button.
        bool has_buff_index = m_ui_container["forging_details_page"]["buff_list_root"]["buff_item_list"]["[1]buff_item"] != null;

        m_ui_container["forging_details_page"]["buff_list_root"]["show_buff_desc_btn"].active = false;
        // An empty list leaves every slot hidden and the expand button off.
        if (equip_buff_list.Count > 0)
        {
            SetBuffItem(m_ui_container["forging_details_page"]["buff_list_root"]["buff_item_list"]["[0]buff_item"].transform, equip_buff_list[0]);
        }

        if (has_buff_index)
        {
            if (equip_buff_list.Count > 1)
            {
                SetBuffItem(m_ui_container["forging_details_page"]["buff_list_root"]["buff_item_list"]["[1]buff_item"].transform, equip_buff_list[1]);
            }

            if (equip_buff_list.Count > 2)
            {
                SetBuffItem(m_ui_container["forging_details_page"]["buff_list_root"]["buff_item_list"]["[2]buff_item"].transform, equip_buff_list[2]);
            }

            if (equip_buff_list.Count > 3)
            {
                m_ui_container["forging_details_page"]["buff_list_root"]["show_buff_desc_btn"].active = true;
            }
        }
        else
        {
            if (equip_buff_list.Count > 1)
            {
                m_ui_container["forging_details_page"]["buff_list_root"]["show_buff_desc_btn"].active = true;
            }
        }
    }

    /// <summary>
    /// Draws one compact row. A buff whose minimum differs from its maximum shows both values
    /// joined by "~"; otherwise one value is shown.
    /// </summary>
    private void SetBuffItem(Transform tran, EquipBuffBrief ebb)
    {
        m_ui_container[tran].active = true;
        m_ui_container[tran]["name_desc"].text = ebb.m_name;
        if (ebb.m_min_num != ebb.m_max_num)
        {
            m_ui_container[tran]["num_desc"].text = DataUtil.GetBuffNumDesc(ebb.m_id, ebb.m_type, ebb.m_min_num) + "~" + DataUtil.GetBuffNumDesc(ebb.m_id, ebb.m_type, ebb.m_max_num);
        }
        else
        {
            m_ui_container[tran]["num_desc"].text = DataUtil.GetBuffNumDesc(ebb.m_id, ebb.m_type, ebb.m_min_num);
        }
    }

    // 设置材料btn组
    private void SetMaterialBtnGroup(Hashtable hash_param)
    {

    }

	// 按钮I008：武副装锻造详情界面-锻炼材料按钮
	public void view__d_forge_material_btn(Hashtable hash_param)
	{
        // While expanded, this button only collapses the list and broadcasts a refresh. Otherwise
        // it redraws the grid and the slots from the given hashtable.
        if (m_is_show_buff_list)
        {
            m_is_show_buff_list = false;
            MsgManager.Broadcast(MsgHelper.Action("ForgeForgingDetails", "action_refresh"), new Hashtable());
        }
        else
        {
            SetMatterListStatus(hash_param);
            SetSelectMaterialRoot(hash_param);
        }
	}

    // 事件：材料按钮组上
    public void view__d_material_tab_btn(Hashtable hash_param)
    {
        // The grid is redrawn first so the stored selection fields are current, then the slots and
        // the button-group click are redone.
        SetMatterListStatus(hash_param);
        SetSelectMaterialRoot(hash_param);
    }

    // 事件：锻造按钮组上
    public void view__d_equip_quality_btn(Hashtable hash_param)
    {
        // Keeps the existing bar layout and only moves the highlight, then redraws the material
        // slots.
        SetEquipQualityRoot(hash_param, false);
        SetSelectMaterialRoot(hash_param);
    }

    // 设置footer锻造status
    private void SetFooterForgeStatus(Hashtable hash_param)
    {
        // Requires equip_cost. It supplies the gem cost, the duration and whether the gold
        // requirement is met.
        EquipCost equip_cost = (EquipCost)hash_param["equip_cost"];

        Transform forge_footer_status = m_ui_container["forging_details_page"]["forge_footer_status"].transform;

        long total_gem_num = ResourceModel.GetTotalResourceById((int)ResourceType.GOLD);
        m_ui_container[forge_footer_status]["gem_info"]["gem_num_desc"].text = Util.LongValueToCommaString(equip_cost.m_cost_gem);
        // The cost duration is in seconds and is formatted by Util.SecToDHMS.
        m_ui_container[forge_footer_status]["time_info"]["time_desc"].text = Util.SecToDHMS(equip_cost.m_cost_time);

        // Exactly one of the two instant-forge states is shown, chosen by m_is_gold_meeted.
        if (equip_cost.m_is_gold_meeted)
        {
            m_ui_container[forge_footer_status]["cannot_instant_status"].active = false;
            m_ui_container[forge_footer_status]["can_instant_status"].active = true;
        }
        else
        {
            m_ui_container[forge_footer_status]["cannot_instant_status"].active = true;
            m_ui_container[forge_footer_status]["can_instant_status"].active = false;
        }

        /// 唯一特殊的界面(其他窗口都关了再打开自动成为最上层界面)
        bool is_forging = hash_param.ContainsKey("status") && (int)hash_param["status"] == 1;
        m_ui_container["forging_details_page"]["forging_footer_status"].active = is_forging;
        if (is_forging)
            SetFooterForgingStatus((ActionDetail)hash_param["action_detail"]);
    }

    // 事件：addResource点击回调
    public void view_add_resource_callback(Hashtable hash_param)
    {
        // Redraws the footer first, then recolours the gold cost with the same rule as
        // SetBaseInfoRoot: red only when stock is strictly below cost.
        SetFooterForgeStatus(hash_param);

        EquipCost equip_cost = (EquipCost)hash_param["equip_cost"];
        m_ui_container["gold_require_root"]["gold_num_desc"].text = Util.LongValueToCommaString(equip_cost.m_cost_gold);

        long total_gold_num = ResourceModel.GetTotalResourceById((int)ResourceType.GOLD);
        if (total_gold_num < equip_cost.m_cost_gold)
        {
            m_ui_container["gold_require_root"]["gold_num_desc"].labelStyle = LabelStyle.Red24N;
        }
        else
        {
            m_ui_container["gold_require_root"]["gold_num_desc"].labelStyle = LabelStyle.White24N;
        }
    }

    // 设置材料状态
    private void SetMatterListStatus(Hashtable hash_param)
    {
        // In expanded mode, this reads m_expand_buff_list as left by the buff method that ran just
        // before it. Under 10 buffs it passes an empty name to SetTab instead of either tab name.
        if (m_is_show_buff_list)
        {
            if (m_expand_buff_list.Count < 10)
            {
                m_forge_detail_tab_group.SetTab("");
            }
            else
            {
                m_forge_detail_tab_group.SetTab("expand_buff_status");

                // Sizes the scrolling list to the buff count. Each row is then drawn by
                // SetBuffListItem from m_expand_buff_list.
                m_expanded_buff_inst.SetLayerMaxIdx(m_expand_buff_list.Count);
                m_expanded_buff_inst.ConstrainToBounds();

                // 设置bg尺寸
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["forging_details_page"]["expanded_buff_list_root"].transform);
                Vector3 panel_top_left_pos = m_ui_container["forging_details_page"]["expanded_buff_list_panel"]["top_left"].transform.localPosition;
                // The panel height is the vertical gap between its corner markers. With top 200
                // and bottom -300 it is 500, so the background becomes 570 tall and the hide
                // button sits at y = -520.
                float panel_height = panel_top_left_pos.y - m_ui_container["forging_details_page"]["expanded_buff_list_panel"]["bottom_right"].transform.localPosition.y;

                Vector2 bg_size = m_ui_container["forging_details_page"]["buff_expanded_root"]["expanded_buff_list_bg"].tex_size;
                m_ui_container["forging_details_page"]["buff_expanded_root"]["expanded_buff_list_bg"].tex_size = new Vector2(
                    bg_size.x, panel_height + 50 + 20);

                Vector3 tran_pos = m_ui_container["forging_details_page"]["buff_expanded_root"]["hide_buff_desc_btn"].transform.localPosition;
                m_ui_container["forging_details_page"]["buff_expanded_root"]["hide_buff_desc_btn"].transform.localPosition = new Vector3(
                    tran_pos.x, -panel_height - 20, tran_pos.z);
            }

            return;
        }

        m_forge_detail_tab_group.SetTab("matter_tab_status");

        // These fields are read by SetMaterialItem while the grid lays out, so they must be
        // assigned before SetLayerMaxIdx.
        m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];
        m_select_mats_idx = (int)hash_param["select_mats_idx"];
        m_select_mats_list = (List<Matter>)hash_param["select_mats_list"];

        // Without a re_pos key the grid repositions. Only an explicit false keeps its current
        // position.
        bool re_pos = !hash_param.ContainsKey("re_pos") || (bool)hash_param["re_pos"];

        // The grid always has at least 16 cells and otherwise is rounded up to a whole multiple of
        // 4. For example, 5 owned gives 16, 17 gives (20/4)*4 = 20, and 20 stays 20. Cells beyond
        // the owned count show as empty.
        int item_num = (m_own_mat_list.Count <= 16) ? 16 : ((m_own_mat_list.Count + 3) / 4) * 4;
        m_matter_list_panel_inst.SetLayerMaxIdx(item_num, re_pos);
        m_matter_list_panel_inst.ConstrainToBounds();
    }

    /// <summary>
    /// index is a row of m_expand_buff_list. A range is passed as "min&amp;max" to
    /// EscFormat.ENUM_ShowNumDesc, and a single value is shown as is.
    /// </summary>
    private void SetBuffListItem(Transform trans, int index)
    {
        m_ui_container[trans].active = true;
        m_ui_container[trans]["name_desc"].text = m_expand_buff_list[index].m_name;
        EquipBuffBrief buff = m_expand_buff_list[index];
        if (buff.m_min_num != m_expand_buff_list[index].m_max_num)
        {
            m_ui_container[trans]["num_desc"].text = DocmData.GetEscLabel(
                EscFormat.ENUM_ShowNumDesc, DataUtil.GetBuffNumDesc(m_expand_buff_list[index].m_id, m_expand_buff_list[index].m_type, m_expand_buff_list[index].m_min_num)
                    + "&" + DataUtil.GetBuffNumDesc(m_expand_buff_list[index].m_id, m_expand_buff_list[index].m_type, m_expand_buff_list[index].m_max_num));
        }
        else
        {
            m_ui_container[trans]["num_desc"].text = DataUtil.GetBuffNumDesc(m_expand_buff_list[index].m_id, m_expand_buff_list[index].m_type, m_expand_buff_list[index].m_min_num);
        }
    }

	// 设置材料列表项
	private void SetMaterialItem(Transform trans, int index)
    {
        // Cells at or beyond the owned count are padding from the rounding in SetMatterListStatus
        // and show the empty tab.
        if (index < m_own_mat_list.Count)
        {
            m_ui_container[trans]["mat_root"].SetTab();

            Matter matter = m_own_mat_list[index];
            // The cell is renamed from the matter id plus "material_item", so its name follows the
            // material it currently shows.
            m_ui_container[trans].transform.name = Util.AddParam(matter.m_id) + "material_item";

            m_ui_container[trans]["icon"].icon = matter.m_icon_name;
            m_ui_container[trans]["icon"].limit_tex_size = 98f;
            // The quality frame is derived from m_level, whereas the selection slots use the
            // matter's own m_quality_icon.
            m_ui_container[trans]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level);
            m_ui_container[trans]["level_desc"].text = DocmData.GetEscLabel(EscFormat.MATTER_LEVEL, matter.m_level.ToString());

            m_ui_container[trans]["name_desc"].text = matter.m_name;
            // Highlights the cell whose id matches the material in the active slot.
            // m_select_mats_idx must index m_select_mats_list.
            Matter select_matter = m_select_mats_list[m_select_mats_idx];
            bool is_selected = select_matter.m_id == matter.m_id; 
            m_ui_container[trans]["tab_selected_bg"].active = is_selected;
            m_ui_container[trans]["tab_unselect_bg"].active = !is_selected;

            // Counts how many slots hold this material and subtracts that from stock. For example,
            // 5 owned with the same id in two slots shows 3.
            int select_mat_num = 0;
            for (int i = 0; i < m_select_mats_list.Count; i++)
            {
                if (matter.m_id == m_select_mats_list[i].m_id)
                {
                    select_mat_num++;
                    continue;
                }
            }

            m_ui_container[trans]["num_desc"].text = (matter.m_num - select_mat_num).ToString();
        }
        else
        {
            m_ui_container[trans]["empty_mat_root"].SetTab();
        }
    }

    // 设置底部锻造状态
    private void SetFooterForgingStatus(ActionDetail action)
	{
		// Remaining time is the end time minus game time, clamped at 0 so a finished action never
		// shows a negative value.
		long end_time = action.m_time_end - TimerManager.GameTime();
		if (end_time < 0)
		{
			end_time = 0;
		}

		// Exactly one footer state is shown. If the remaining time fits within the free-instant
		// time (for example 120 left against 300 free), the free state is shown. Otherwise, a
		// player in an alliance whose action has m_total_can_help and m_source_alliance_id both 0
		// gets the help state. Everything else gets speed-up.
		int instant_need_time = DataUtil.GetFreeInstantTime();  // 获得免费时间
		if (instant_need_time >= end_time)
		{
			m_ui_container["forging_footer_status"]["speed_up_status"].active = false;
			m_ui_container["forging_footer_status"]["free_status"].active = true;
			m_ui_container["forging_footer_status"]["help_status"].active = false;
		}
		else if (AllianceModel.HasJoin() && action.m_total_can_help == 0 && action.m_source_alliance_id == 0)
		{
			m_ui_container["forging_footer_status"]["speed_up_status"].active = false;
			m_ui_container["forging_footer_status"]["free_status"].active = false;
			m_ui_container["forging_footer_status"]["help_status"].active = true;
		}
		else
		{
			m_ui_container["forging_footer_status"]["speed_up_status"].active = true;
			m_ui_container["forging_footer_status"]["free_status"].active = false;
			m_ui_container["forging_footer_status"]["help_status"].active = false;
		}
	}

	// 事件：ViewEvent_win_10300_c_1001_c_200_c_1004
	public void view_compose_material_btn(Hashtable hash_param)
	{
	}

	// 按钮I005：武副装锻造详情界面-求助加速按钮
	public void view_forging_details_help_btn(Hashtable hash_param)
	{

	}

	// 按钮I007：武副装锻造详情界面-武副装锻造按钮；按钮I019：军魂锻造详情界面-军魂锻造按钮
	public void view_forging_btn(Hashtable hash_param)
	{
        // Requires equip_category. EQUIP runs the normal animation, and every other category runs
        // the soul one. Both read is_forging from the same hashtable.
        int equip_category = (int)hash_param["equip_category"];
        if (equip_category == (int)EquipType.EQUIP)
        {
            SetForgingAnimation(hash_param);
        }
        else
        {
            SetSoulForgingAnimation(hash_param);
        }

    }

	// 按钮I006：武副装锻造详情界面-锻炼加速按钮
	public void view_instant_forging_btn_callback(Hashtable hash_param)
	{
        // Uses the same category dispatch as view_forging_btn. An is_forging of false or missing
        // stops the effect instead of starting it.
        int equip_category = (int)hash_param["equip_category"];
        if (equip_category == (int)EquipType.EQUIP)
        {
            SetForgingAnimation(hash_param);
        }
        else
        {
            SetSoulForgingAnimation(hash_param);
        }
    }

    // 按钮I006：武副装锻造详情界面-锻炼加速按钮
    public void view_instant_forging_btn(Hashtable hash_param)
	{

	}

	// 按钮I011：武副装锻造详情界面-取消按钮
	public void view_cancel_btn(Hashtable hash_param)
	{

	}

	// 事件：ViewEvent_win_10300_c_1001_c_2003
	public void view_forge_help_btn(Hashtable hash_param)
	{

	}

	// 事件：ViewEvent_win_10300_c_1001_c_200_c_1005
	public void view_forge_free_btn(Hashtable hash_param)
	{

	}

	// 事件：ViewEvent_win_10300_c_1001_c_200_c_1002
	public void view_speed_up_btn(Hashtable hash_param)
	{
	}
    #endregion

    #region [--- 军魂锻造详情 ---]
    // 设置军魂锻造详情界面
    public void view_soul_forging_details_page(Hashtable hash_param)
    {
        SetSoulForgingDetailsPage(hash_param);
    }

    // 设置军魂锻造详情界面
    private void SetSoulForgingDetailsPage(Hashtable hash_param)
    {
        // SetSoulEquipBuffInfo must run before SetSoulMatterListStatus, which reads
        // m_expand_buff_list. SetFragBtnGroupTab runs last and only acts while fragment_btn_group
        // is active, which SetSoulEquipBuffInfo turns off in expanded mode.
        m_forge_forging_details_window_tab_group.SetTab("soul_forging_details_page");
        SetSoulBaseInfoRoot(hash_param);
		SetSelectFragmentRoot(hash_param);
        SetSoulEquipBuffInfo(hash_param);
		SetSoulMatterListStatus(hash_param);
		SetSoulFooterForgeStatus(hash_param);
        SetFragBtnGroupTab(hash_param);

    }

    // 设置基础信息
    private void SetSoulBaseInfoRoot(Hashtable hash_param)
    {
        // Same header logic as SetBaseInfoRoot, applied to the soul page. It ends by calling
        // SetSoulForgingAnimation.
        GameEquipment equip = (GameEquipment)hash_param["game_equip"];

        m_ui_container["soul_forging_details_page"]["window_top_root"]["title_desc"].text = equip.m_basic.m_name;
        m_ui_container["soul_forging_details_page"]["base_info_root"]["forge_equip_icon"].icon = equip.m_basic.m_icon_name;
        m_ui_container["soul_forging_details_page"]["base_info_root"]["forge_normal_title_bg_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, (int)ICON_BG_ID.FORGE_NORMAL_DETAIL_TITLE);
        m_ui_container["soul_forging_details_page"]["gold_require_root"]["gold_sp"].icon = DataUtil.GetIconName(ICON_TYPE.RESOURCE_MIN_ICON, (int)ResourceType.GOLD);
        m_ui_container["soul_forging_details_page"]["gold_require_root"]["gold_num_desc"].text = Util.LongValueToCommaString(equip.m_cost_gold);

        long total_gold_num = ResourceModel.GetTotalResourceById((int)ResourceType.GOLD);
        if (total_gold_num < equip.m_cost_gold)
        {
            m_ui_container["soul_forging_details_page"]["gold_require_root"]["gold_num_desc"].labelStyle = LabelStyle.Red24N;
        }
        else
        {
            m_ui_container["soul_forging_details_page"]["gold_require_root"]["gold_num_desc"].labelStyle = LabelStyle.White24N;
        }

        SetSoulForgingAnimation(hash_param);
    }

    // 设置选择碎片栏
    private void SetSelectFragmentRoot(Hashtable hash_param)
    {
        // Six fragment slots are drawn. The first slot_num are unlocked and the rest locked, so
        // slot_num 3 unlocks slots 0 to 2 and locks 3 to 5. Any value above 6 simply unlocks all
        // six.
        int slot_num = (int)hash_param["slot_num"];
        int select_fragment_idx = (int)hash_param["select_fragment_idx"];

        // Keys are slot indexes. An unlocked slot without a key hides its icon and quality frame.
        m_select_fragment_dic = (Dictionary<int, Matter>)hash_param["select_fragment_dic"];

        Transform fragment_info_root = m_ui_container["fragment_info_root"].transform;
        for (int i = 0; i < 6; i++)
        {
            string index = Util.AddParam(i) + "forge_fragment_btn";

            if (i < slot_num)
            {
                m_ui_container[fragment_info_root][index]["unlock_status"].SetTab();

                if (m_select_fragment_dic.ContainsKey(i))
                {
                    m_ui_container[fragment_info_root][index]["icon"].active = true;
                    m_ui_container[fragment_info_root][index]["icon"].icon = m_select_fragment_dic[i].m_icon_name;
                    m_ui_container[fragment_info_root][index]["icon"].limit_tex_size = 60;
                    m_ui_container[fragment_info_root][index]["quality_icon"].active = true;
                    m_ui_container[fragment_info_root][index]["quality_icon"].icon = m_select_fragment_dic[i].m_quality_icon;
                }
                else
                {
                    m_ui_container[fragment_info_root][index]["icon"].active = false;
                    m_ui_container[fragment_info_root][index]["quality_icon"].active = false;
                }

                // Only unlocked slots can show the selected background. Locked slots switch to
                // their lock tab and skip this step.
                bool status = select_fragment_idx == i;
                m_ui_container[fragment_info_root][index]["tab_selected_bg"].active = status;
                m_ui_container[fragment_info_root][index]["tab_unselect_bg"].active = !status;
            }
            else
            {
                m_ui_container[fragment_info_root][index]["lock_status"].SetTab();
            }

        }
    }

    // 设置军魂材料状态
    private void SetSoulMatterListStatus(Hashtable hash_param)
    {
        // Mirrors SetMatterListStatus for the soul page, using the same threshold of 10 and the
        // same sizing arithmetic. It stores select_fragment_id instead of the material selection.
        if (m_is_show_buff_list)
        {
            if (m_expand_buff_list.Count < 10)
            {
                m_soul_forge_detail_tab_group.SetTab("");
            }
            else
            {
                m_soul_forge_detail_tab_group.SetTab("expand_buff_status");

                m_soul_expanded_buff_inst.SetLayerMaxIdx(m_expand_buff_list.Count);
                m_soul_expanded_buff_inst.ConstrainToBounds();

                // 设置bg尺寸
                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["soul_forging_details_page"]["expanded_buff_list_root"].transform);
                Vector3 panel_top_left_pos = m_ui_container["soul_forging_details_page"]["expanded_buff_list_panel"]["top_left"].transform.localPosition;
                float panel_height = panel_top_left_pos.y - m_ui_container["soul_forging_details_page"]["expanded_buff_list_panel"]["bottom_right"].transform.localPosition.y;

                Vector2 bg_size = m_ui_container["soul_forging_details_page"]["buff_expanded_root"]["expanded_buff_list_bg"].tex_size;
                m_ui_container["soul_forging_details_page"]["buff_expanded_root"]["expanded_buff_list_bg"].tex_size = new Vector2(
                    bg_size.x, panel_height + 50 + 20);

                Vector3 tran_pos = m_ui_container["soul_forging_details_page"]["buff_expanded_root"]["hide_soul_buff_desc_btn"].transform.localPosition;
                m_ui_container["soul_forging_details_page"]["buff_expanded_root"]["hide_soul_buff_desc_btn"].transform.localPosition = new Vector3(
                    tran_pos.x, -panel_height - 20, tran_pos.z);
            }

            return;
        }

        m_soul_forge_detail_tab_group.SetTab("matter_tab_status");

        m_own_mat_list = (List<Matter>)hash_param["own_mat_list"];
        m_select_fragment_id = (int)hash_param["select_fragment_id"];

        bool re_pos = !hash_param.ContainsKey("re_pos") || (bool)hash_param["re_pos"];

        // Uses the same rule as the normal grid: at least 16 cells, otherwise rounded up to a
        // multiple of 4.
        int item_num = (m_own_mat_list.Count <= 16) ? 16 : ((m_own_mat_list.Count + 3) / 4) * 4;
        m_soul_matter_list_panel_inst.SetLayerMaxIdx(item_num, re_pos);
        m_soul_matter_list_panel_inst.ConstrainToBounds();
    }

    // 设置footer forge 状态
    private void SetSoulFooterForgeStatus(Hashtable hash_param)
    {
        EquipCost equip_cost = (EquipCost)hash_param["equip_cost"];

        Transform forge_footer_status = m_ui_container["soul_forging_details_page"]["forge_footer_status"].transform;

        long total_gem_num = ResourceModel.GetTotalResourceById((int)ResourceType.GOLD);
        m_ui_container[forge_footer_status]["gem_info"]["gem_num_desc"].text = Util.LongValueToCommaString(equip_cost.m_cost_gem);
        m_ui_container[forge_footer_status]["time_info"]["time_desc"].text = Util.SecToDHMS(equip_cost.m_cost_time);

        // Refreshes the fragment dictionary. With no fragment placed, both the forge and instant
        // buttons show their disabled tabs.
        m_select_fragment_dic = (Dictionary<int, Matter>)hash_param["select_fragment_dic"];

        if (m_select_fragment_dic.Count == 0)
        {
            m_ui_container[forge_footer_status]["forge_btn_tab_group"]["cannot_forge_status"].SetTab();
            m_ui_container[forge_footer_status]["instant_btn_tab_group"]["cannot_instant_status"].SetTab();
        }
        else
        {
            m_ui_container[forge_footer_status]["forge_btn_tab_group"]["can_forge_status"].SetTab();
            // With fragments placed, forging is enabled, and the instant option additionally
            // depends on m_is_gold_meeted.
            if (equip_cost.m_is_gold_meeted)
            {
                m_ui_container[forge_footer_status]["instant_btn_tab_group"]["can_instant_status"].SetTab();
            }
            else
            {
                m_ui_container[forge_footer_status]["instant_btn_tab_group"]["cannot_instant_status"].SetTab();
            }
        }

        /// 唯一特殊的界面(其他窗口都关了再打开自动成为最上层界面)
        m_ui_container["soul_forging_details_page"]["forging_footer_status"].active = false;
    }

    // 设置材料列表项
    private void SetSoulMaterialItem(Transform trans, int index)
    {
        // Padding cells beyond the owned count show the empty tab, just as in SetMaterialItem.
        if (index < m_own_mat_list.Count)
        {
            m_ui_container[trans]["mat_root"].SetTab();

            Matter matter = m_own_mat_list[index];
            m_ui_container[trans].transform.name = Util.AddParam(matter.m_id) + "fragment_item";

            m_ui_container[trans]["icon"].icon = matter.m_icon_name;
            m_ui_container[trans]["icon"].limit_tex_size = 98f;
            m_ui_container[trans]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level);
            m_ui_container[trans]["level_desc"].text = DocmData.GetEscLabel(EscFormat.MATTER_LEVEL, matter.m_level.ToString());

            m_ui_container[trans]["name_desc"].text = matter.m_name;
            bool is_selected = m_select_fragment_id == matter.m_id;
            m_ui_container[trans]["tab_selected_bg"].active = is_selected;
            m_ui_container[trans]["tab_unselect_bg"].active = !is_selected;

            // The soul grid shows raw stock, with no deduction for fragments already placed in
            // slots.
            m_ui_container[trans]["num_desc"].text = matter.m_num.ToString();
        }
        else
        {
            m_ui_container[trans]["empty_mat_root"].SetTab();
        }
    }

    // 设置装备buff
    private void SetSoulEquipBuffInfo(Hashtable hash_param)
    {
        // Requires equip_buff_list. This is the same expanded/compact split as in
        // SetEquipQualityRoot, but it hides fragment_btn_group, and its static rows show the
        // min~max range.
        List<EquipBuffBrief> equip_buff_list = (List<EquipBuffBrief>)hash_param["equip_buff_list"];

        if (m_is_show_buff_list)
        {
            m_ui_container["soul_forging_details_page"]["buff_list_root"]["buff_item_list"].active = false;
            m_ui_container["soul_forging_details_page"]["buff_info_root_bg"].active = false;
            m_ui_container["soul_forging_details_page"]["buff_expanded_root"].active = true;
            m_ui_container["soul_forging_details_page"]["fragment_btn_group"].active = false;

            // Uses the same threshold of 10 as SetSoulMatterListStatus. Below it, rows are built
            // statically; at 10 or more, the scrolling panel takes over.
            if (equip_buff_list.Count < 10)
            {
                m_expand_buff_list = equip_buff_list;
                m_ui_container["soul_forging_details_page"]["buff_expanded_root"]["expanded_buff_static_list"].active = true;
                List<ObjInstantian.Item> item_list = new List<ObjInstantian.Item>();
                item_list.Add(new ObjInstantian.Item { m_name = "buff_item", m_height = 28, m_line_num = 1 });
                ObjInstantian gop_ins = new ObjInstantian();
                gop_ins.Init(m_ui_container["soul_forging_details_page"]["expanded_buff_static_list"].transform, item_list);
                List<Transform> buff_root_list = new List<Transform>();
                gop_ins.GopInstantiate(equip_buff_list.Count, ref buff_root_list);

                for (int i = 0; i < equip_buff_list.Count; i++)
                {
                    buff_root_list[i].localScale = Vector3.one;
                    Transform trans = buff_root_list[i];
                    EquipBuffBrief eb = equip_buff_list[i];
                    m_ui_container[trans]["name_desc"].text = eb.m_name;
                    if (eb.m_min_num != eb.m_max_num)
                    {
                        m_ui_container[trans]["num_desc"].text = DataUtil.GetBuffNumDesc(eb.m_id, eb.m_type, eb.m_min_num) + "~" + DataUtil.GetBuffNumDesc(eb.m_id, eb.m_type, eb.m_max_num);
                    }
                    else
                    {
                        m_ui_container[trans]["num_desc"].text = DataUtil.GetBuffNumDesc(eb.m_id, eb.m_type, eb.m_min_num);
                    }
                }

                Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["soul_forging_details_page"]["buff_expanded_root"]["expanded_buff_static_list"].transform);
                Vector2 bg_size = m_ui_container["soul_forging_details_page"]["buff_expanded_root"]["expanded_buff_list_bg"].tex_size;
                m_ui_container["soul_forging_details_page"]["buff_expanded_root"]["expanded_buff_list_bg"].tex_size = new Vector2(
                    bg_size.x, bounds.size.y + 50 + 20);

                // Places the hide button under the rows. With 4 buffs, y = -4 * 28 - 10 = -122.
                Vector3 tran_pos = m_ui_container["soul_forging_details_page"]["buff_expanded_root"]["hide_soul_buff_desc_btn"].transform.localPosition;
                m_ui_container["soul_forging_details_page"]["buff_expanded_root"]["hide_soul_buff_desc_btn"].transform.localPosition = new Vector3(
                    tran_pos.x, -equip_buff_list.Count * 28 - 10, tran_pos.z);
            }
            else
            {
                m_expand_buff_list = equip_buff_list;
                m_ui_container["soul_forging_details_page"]["buff_expanded_root"]["expanded_buff_static_list"].active = false;
            }

            return;
        }

        m_ui_container["soul_forging_details_page"]["buff_list_root"]["buff_item_list"].active = true;
        m_ui_container["soul_forging_details_page"]["buff_info_root_bg"].active = true;
        m_ui_container["soul_forging_details_page"]["buff_expanded_root"].active = false;
        m_ui_container["soul_forging_details_page"]["fragment_btn_group"].active = true;

        for (int i = 0; i < m_ui_container["soul_forging_details_page"]["buff_list_root"]["buff_item_list"].transform.childCount; i++)
        {
            Util.SetActive(m_ui_container["soul_forging_details_page"]["buff_list_root"]["buff_item_list"].transform.GetChild(i), false);
        }

        // Uses the same slot rule as the normal page: three slots show up to three buffs and
        // expand above 3, while a single slot expands above 1.
        bool has_buff_index = m_ui_container["soul_forging_details_page"]["buff_list_root"]["buff_item_list"]["[1]buff_item"] != null;

        m_ui_container["soul_forging_details_page"]["buff_list_root"]["show_soul_buff_desc_btn"].active = false;
        if (equip_buff_list.Count > 0)
        {
            SetBuffItem(m_ui_container["soul_forging_details_page"]["buff_list_root"]["buff_item_list"]["[0]buff_item"].transform, equip_buff_list[0]);
        }

        if (has_buff_index)
        {
            if (equip_buff_list.Count > 1)
            {
                SetBuffItem(m_ui_container["soul_forging_details_page"]["buff_list_root"]["buff_item_list"]["[1]buff_item"].transform, equip_buff_list[1]);
            }

            if (equip_buff_list.Count > 2)
            {
                SetBuffItem(m_ui_container["soul_forging_details_page"]["buff_list_root"]["buff_item_list"]["[2]buff_item"].transform, equip_buff_list[2]);
            }

            if (equip_buff_list.Count > 3)
            {
                m_ui_container["soul_forging_details_page"]["buff_list_root"]["show_soul_buff_desc_btn"].active = true;
            }
        }
        else
        {
            if (equip_buff_list.Count > 1)
            {
                m_ui_container["soul_forging_details_page"]["buff_list_root"]["show_soul_buff_desc_btn"].active = true;
            }
        }
    }

    // 按钮I008：军魂锻造详情界面-展开属性说明按钮
    public void view_show_soul_buff_desc_btn(Hashtable hash_param)
    {
        // Unlike the normal page, this broadcasts the soul page action instead of action_refresh.
        // The flag is set first so that render draws the expanded list.
        m_is_show_buff_list = true;
        MsgManager.Broadcast(MsgHelper.Action("ForgeForgingDetails", "action_soul_forging_details_page"), new Hashtable());
    }

    // 按钮I011：军魂锻造详情界面-收起属性说明按钮
    public void view_hide_soul_buff_desc_btn(Hashtable hash_param)
    {
        // Clears the flag before broadcasting, so the soul page is redrawn with the compact row
        // and the fragment grid.
        m_is_show_buff_list = false;
        MsgManager.Broadcast(MsgHelper.Action("ForgeForgingDetails", "action_soul_forging_details_page"), new Hashtable());
    }

    // 设置碎片tab按钮组
    private void SetFragBtnGroupTab(Hashtable hash_param)
    {
        // btn_group_status is only read while the group is active, so the key is needed only then.
        // A value matching no case selects no button.
        if (!m_ui_container["fragment_btn_group"].active)
        {
            return;
        }

        int btn_group_status = (int)hash_param["btn_group_status"];
        switch (btn_group_status)
        {
            case (int)EquipSlotBtnTabStatus.ALL:
                m_ui_container["fragment_btn_group"]["all_tab_btn"].SetButton();
                break;
            case (int)EquipSlotBtnTabStatus.GROUND:
                m_ui_container["fragment_btn_group"]["ground_tab_btn"].SetButton();
                break;
            case (int)EquipSlotBtnTabStatus.MOUND:
                m_ui_container["fragment_btn_group"]["mounted_tab_btn"].SetButton();
                break;
            case (int)EquipSlotBtnTabStatus.RANGE:
                m_ui_container["fragment_btn_group"]["range_tab_btn"].SetButton();
                break;
            case (int)EquipSlotBtnTabStatus.RECOMMEND:
                m_ui_container["fragment_btn_group"]["recommend_tab_btn"].SetButton();
                break;
        }
    }

    // 设置军魂锻造动画
    private void SetSoulForgingAnimation(Hashtable hash_param)
    {
        // Effects are placed per slot key in m_select_fragment_dic. When forging with an empty
        // dictionary, only the sound plays.
        bool is_forging = false;
        if (hash_param.Contains("is_forging"))
        {
            is_forging = (bool)hash_param["is_forging"];
        }

        if (is_forging)
        {
            MusicManager.Play(Enum_Music.Start_to_Forge.ToString());

            foreach (int i in m_select_fragment_dic.Keys)
            {
                string index = Util.AddParam(i) + "forge_fragment_btn";
                Transform forging_effect_root = m_ui_container["soul_forging_details_page"]["base_info_root"]["fragment_info_root"][index]["effect_root"].transform;

                ResourceManager.LoadAnimation(forging_effect_root, m_soul_forging_ani_name_path);

                TweenPosition tween_pos = forging_effect_root.GetComponent<TweenPosition>();
                if (tween_pos != null)
                {
                    tween_pos.enabled = true;
                    tween_pos.ResetToBeginning();
                }
            }
        }
        else
        {
            // Taking the last part of "animation/forge/soul_forging_effect01" gives
            // "soul_forging_effect01", the child name searched for under each slot's effect_root.
            string[] items = m_soul_forging_ani_name_path.Split(new char[] { '/' });
            string ani_name = items[items.Length - 1];

            foreach (int i in m_select_fragment_dic.Keys)
            {
                string index = Util.AddParam(i) + "forge_fragment_btn";
                Transform forging_effect_root = m_ui_container["soul_forging_details_page"]["base_info_root"]["fragment_info_root"][index]["effect_root"].transform;

                Transform ani_tran = Util.GetTrans(forging_effect_root, ani_name);
                if (ani_tran != null)
                {
                    GameObject.DestroyImmediate(ani_tran.gameObject);
                }

                TweenPosition tween_pos = forging_effect_root.GetComponent<TweenPosition>();
                if (tween_pos != null)
                {
                    tween_pos.enabled = false;
                }
            }


        }
    }
    #endregion
}
