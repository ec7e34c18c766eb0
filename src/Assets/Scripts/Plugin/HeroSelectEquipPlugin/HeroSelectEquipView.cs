/*
 * Drives the window where the player picks equipment for one equipment position. view_init wires
 * up the tab groups, the four-per-row equipment grid and the buff comparison list, and view_open
 * broadcasts the page action. view_hero_select_equip_page then receives a table holding the
 * position, the dressed flag, the server equipment list, the current selection and the comparison
 * dictionary, stores them in fields and draws the page. Grid cells and buff rows are filled lazily
 * through the SetEquipItem and SetEquipBuffItem callbacks, which read those fields. A one-second
 * repeating invoke counts down the soul items that SetEquipItem collects, and broadcasts the page
 * action again when one runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroSelectEquipView : WindowBaseView
{
    private TabGroup m_hero_select_equip_tab_group = new TabGroup();

    private TabGroup m_select_equip_tab_group = new TabGroup();

    private TabGroup m_select_equip_status_root = new TabGroup();


    private InstantianObjList m_equip_list_panel_inst = new InstantianObjList();

    private DynamicScrollObjList m_equip_buff_dyn_list = new DynamicScrollObjList();

    private UIPlayTween m_play_tween;
    //由服务器给出的装备列表
    private List<HeroSvrEquipment> m_svr_equip_list = new List<HeroSvrEquipment>();

    //已经穿上的soul的装备列表
    private Dictionary<Transform, HeroSvrEquipment> m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();

    //选中的装备的状态
    private HeroSvrEquipment m_cur_select_equip;

    //装备加成比较字典 key:旧的装备id value：与新装备的加成对比
    private Dictionary<int, List<EquipBuffBrief>> m_equip_compare_dic = new Dictionary<int, List<EquipBuffBrief>>();

    //整合比较列表
    private List<EquipBuffBrief> m_buff_cmp_brief_list = new List<EquipBuffBrief>();

    //装备位置
    private int m_equip_pos;

    //是否已经装备
    private bool m_has_dressed;

    /// <summary>
    /// Widget names passed to Prepare in view_init before any of them are looked up by name.
    /// </summary>
    static private string[] needAddWidgetObj = new string[]
    {
        "hero_select_equip_page",
        "select_equip_tab_group",
        "have_equip_tab_status",
        "no_equip_tab_status",
        "lock_item_bg",
        "filter_root",
        "footer_bg"
    };

	public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);

        // Must run before the container lookups below.
        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        // Targets the whole window so Play(true) and Play(false) animate the window in and out.
        m_play_tween.tweenTarget = m_trans.gameObject;
        m_hero_select_equip_tab_group.AddTab(m_ui_container["hero_select_equip_page"].transform);

        m_select_equip_tab_group.AddTab(m_ui_container["select_equip_tab_group"]["have_equip_tab_status"].transform);
        m_select_equip_tab_group.AddTab(m_ui_container["select_equip_tab_group"]["no_equip_tab_status"].transform);
        // The 4 here matches SetListItem, which rounds the cell count to multiples of 4.
        m_equip_list_panel_inst.Init(m_ui_container["equip_list_panel"].transform, m_ui_container["equip_list_root"].transform,
            null, 240f, 184f, 4, InstantianObjList.ScrollDirection.Vertical);

        // Each visible grid cell is filled by SetEquipItem with its own index.
        m_equip_list_panel_inst.SetDynamic(SetEquipItem);

        m_select_equip_status_root.AddTab(m_ui_container["hero_select_equip_page"]["equip_put_off_tab_status"].transform);//卸载按钮
        m_select_equip_status_root.AddTab(m_ui_container["hero_select_equip_page"]["equip_can_wear_tab_status"].transform);//可以穿戴
        m_select_equip_status_root.AddTab(m_ui_container["hero_select_equip_page"]["equip_not_wear_tab_status"].transform);//不能穿戴
        m_select_equip_status_root.AddTab(m_ui_container["hero_select_equip_page"]["equip_not_select_tab_status"].transform);//没有选择
        m_select_equip_status_root.AddTab(m_ui_container["hero_select_equip_page"]["equip_can_replace_tab_status"].transform);//可以替换
        m_select_equip_status_root.AddTab(m_ui_container["hero_select_equip_page"]["equip_not_replace_tab_status"].transform);//不能替换

        // SetEquipBuffItem fills each buff row, telling title rows from buff rows by the row's
        // name.
        m_equip_buff_dyn_list.Init(m_ui_container["buff_list_panel"].transform, m_ui_container["buff_list_root"].transform,
            SetEquipBuffItem, DynamicScrollObjList.ScrollDirection.Vertical);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);

        // page_state is always 0, so the switch always takes the default branch.
        int page_state = 0;
        switch (page_state)
        {
            default:
                {
                    // Passes the open parameters along unchanged with the page action.
                    MsgManager.Broadcast(MsgHelper.Action("HeroSelectEquip", "action_hero_select_equip_page"), hash_param);
                }
                break;
        }

        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        var max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }
        // With a tween, hiding is left to the reverse animation; without one the window is
        // switched off at once.
        if (m_play_tween != null)
        {
            m_play_tween.Play(false);
        }
        else
        {
            m_ui_container[m_trans].active = false;
        }
        yield break;
    }

    public void view_hero_select_equip_page(Hashtable hash_param)
    {
        SetHeroSelectEquipPage(hash_param);
    }

    //根据装备数量设置状态
    private void SetHeroSelectEquipPage(Hashtable hash_param)
    {
        // Stops any timer from an earlier call first, because each InvokeRepeating call adds
        // another repeating timer under the same name.
        CancelInvoke("UpdateHeroSelectEquipPage");

        IconCtrl.LoadIcon(m_ui_container["footer_bg"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.BG_TOPBAR_NORMAL_UP), false);
        IconCtrl.LoadIcon(m_ui_container["filter_root"]["filter_btn"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.FILTER), false);

        m_hero_select_equip_tab_group.SetTab("hero_select_equip_page");

        // Unboxing a missing key throws, so the table must carry equip_pos and has_dressed; the
        // list, selection and dictionary must not be null either, as they are used without checks.
        m_equip_pos = (int)hash_param["equip_pos"];

        m_has_dressed = (bool)hash_param["has_dressed"];

        m_svr_equip_list = (List<HeroSvrEquipment>)hash_param["svr_equip_list"];

        m_cur_select_equip = (HeroSvrEquipment)hash_param["cur_select_equip"];

        m_equip_compare_dic = (Dictionary<int, List<EquipBuffBrief>>)hash_param["compare_dic"];

        DocmBaseData.EquipmentParts equip_part = new DocmBaseData.EquipmentParts();
        // Titles the window with the position's name, or with the raw position number when the
        // parts table has no entry.
        if (DocmData.TryEquipmentPartsById(m_equip_pos, ref equip_part))
        {
            m_ui_container["window_top_root"]["title_desc"].text = equip_part.name;
        }
        else
        {
            m_ui_container["window_top_root"]["title_desc"].text = "parts name : " + m_equip_pos + " not exist";
        }
        // An empty list shows the no-equipment tab and leaves the grid and the buff list
        // untouched.
        if (m_svr_equip_list.Count > 0)
        {
            SetHaveEquipTabStatus(hash_param);
        }
        else
        {
            SetNoEquipTabStatus(hash_param);
        }

        // First tick after one second, then once every second.
        InvokeRepeating("UpdateHeroSelectEquipPage", 1, 1);
    }

    private void UpdateHeroSelectEquipPage()
    {
        // Stops the timer once the page is hidden, so it does not keep running in the background.
        if (!m_ui_container["hero_select_equip_page"].active)
        {
            CancelInvoke("UpdateHeroSelectEquipPage");
            return;
        }

        // The close broadcast does not end this tick; the countdown below still runs once.
        if (!DragonModel.CanOperateDragon())
        {
            MsgManager.Broadcast(MsgHelper.Action("HeroSelectEquip", "action_close"), null);
        }

        foreach (var key in m_weared_soul_equips.Keys)
        {
            var equip = m_weared_soul_equips[key];
            // Seconds left for this soul item; with end time 5000 and game time 4700 the cell
            // shows SecToHMS(300).
            var time = equip.m_end_time - TimerManager.GameTime();
            if (time <= 0)
            {
                // An expired item stops the timer and asks for the page for this position again;
                // returning at once ends the loop on the first expired item.
                CancelInvoke("UpdateHeroSelectEquipPage");
                var hash_param = new Hashtable();
                hash_param.Add("equip_pos", m_equip_pos);
                MsgManager.Broadcast(MsgHelper.Action("HeroSelectEquip", "action_hero_select_equip_page"), hash_param);
                return;
            }
            else
            {
                m_ui_container[key]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)time);

            }
        }
    }

    public void view_hero_select_equip_back_btn(Hashtable hash_param)
    {
    }

    //有装备,有当前选中的装备
    private void SetHaveEquipTabStatus(Hashtable hash_param)
    {
        m_select_equip_tab_group.SetTab("have_equip_tab_status");

        // Replaced before the grid is refilled, so only cells filled from now on are counted down.
        m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();
        SetListItem(m_equip_list_panel_inst, m_svr_equip_list.Count, true, true);

        // A server id of -1 means no item is selected, so the info block is hidden and the status
        // shows the no-selection tab.
        if (m_cur_select_equip.m_svr_equip_id != -1)
        {
            SetSelectEquipInfoRoot(hash_param);
            SetSelectEquipStatusRoot();
        }
        else
        {
            m_ui_container["select_equip_info_root"].active = false;
            m_select_equip_status_root.SetTab(m_ui_container["hero_select_equip_page"]["equip_not_select_tab_status"].transform);
        }

    }

    //设置某件装备的状态
    private void SetSelectEquipStatusRoot()
    {
        // Picks one of the six status tabs. An item already placed shows put-off when it is in
        // this position and not-wear when it is in another. Otherwise the dragon level is compared
        // with the required level and m_has_dressed picks replace or wear: with level 10 against a
        // requirement of 12 and something already worn, the tab is not-replace.
        int self_dragon_lv = DragonModel.GetSelfDragonLevel();

        m_ui_container["select_equip_info_root"]["equip_name_desc"].text = m_cur_select_equip.m_basic.m_name;

        m_ui_container["select_equip_info_root"]["equip_lv_desc"].text = DocmData.GetEscLabel(73, m_cur_select_equip.m_ge.m_require_level.ToString());

        // The same level check colours the level label and later chooses between the can and
        // cannot tabs.
        if (self_dragon_lv >= m_cur_select_equip.m_ge.m_require_level)
        {
            m_ui_container["select_equip_info_root"]["equip_lv_desc"].color = UiUtil.IntToColor("#005A05");
        }
        else
        {
            m_ui_container["select_equip_info_root"]["equip_lv_desc"].color = UiUtil.IntToColor("#8A0808");
        }

        UiUtil.MergeTwoLabels(m_ui_container["select_equip_info_root"]["equip_name_desc"].transform,
                                  m_ui_container["select_equip_info_root"]["equip_lv_desc"].transform);


        //卸载状态
        if (m_cur_select_equip.m_plan_pos != -1)
        {
            if (m_cur_select_equip.m_plan_pos == m_equip_pos)
            {
                m_select_equip_status_root.SetTab(m_ui_container["hero_select_equip_page"]["equip_put_off_tab_status"].transform);
            }
            else
            {
                m_select_equip_status_root.SetTab(m_ui_container["hero_select_equip_page"]["equip_not_wear_tab_status"].transform);
            }
        }

        //可穿戴和不可穿戴
        else
        {
            if (self_dragon_lv >= m_cur_select_equip.m_ge.m_require_level)
            {
                if (m_has_dressed)
                {
                    m_select_equip_status_root.SetTab(m_ui_container["hero_select_equip_page"]["equip_can_replace_tab_status"].transform);
                }
                else
                {
                    m_select_equip_status_root.SetTab(m_ui_container["hero_select_equip_page"]["equip_can_wear_tab_status"].transform);
                }
            }
            else
            {
                if (m_has_dressed)
                {
                    m_select_equip_status_root.SetTab(m_ui_container["hero_select_equip_page"]["equip_not_replace_tab_status"].transform);
                }
                else
                {
                    m_select_equip_status_root.SetTab(m_ui_container["hero_select_equip_page"]["equip_not_wear_tab_status"].transform);
                }
            }
        }
    }

    /// <summary>
    /// Runs when the selection changes: it rebuilds the comparison list and refreshes every grid
    /// cell, because each cell's selected marker depends on the new selection.
    /// </summary>
    public void view__d_equip_item(Hashtable hash_param)
    {
        m_cur_select_equip = (HeroSvrEquipment)hash_param["cur_select_equip"];
        m_equip_compare_dic = (Dictionary<int, List<EquipBuffBrief>>)hash_param["compare_dic"];

        // Cleared before the refill, as in SetHaveEquipTabStatus, so the countdown tracks only
        // cells drawn again.
        m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();
        SetSelectEquipInfoRoot(hash_param);


        //选中装备状态变了 不只那个item 需要所有装备的item都刷一次
        SetListItem(m_equip_list_panel_inst, m_svr_equip_list.Count, false, true);

        SetSelectEquipStatusRoot();
    }

    /// <summary>
    /// Fills one grid cell. Indexes past the list are padding cells added by SetListItem and get
    /// the empty layout.
    /// </summary>
    private void SetEquipItem(Transform trans, int index)
    {
        if (index < m_svr_equip_list.Count)
        {
            m_ui_container[trans]["mat_root"].SetTab();
            HeroSvrEquipment equip = m_svr_equip_list[index];
            // The cell is named after the server equipment id.
            trans.name = Util.AddParam(equip.m_svr_equip_id) + "equip_item";
            m_ui_container[trans]["icon"].icon = equip.m_basic.m_icon_name;
            m_ui_container[trans]["quality_icon"].icon = equip.m_basic.m_quality_icon;

            // At most four crystal slots are drawn; a crystal id of -1 hides its slot.
            for (int i = 0; i < equip.m_crystal_list.Count && i < 4; i++)
            {
                Matter crystal = equip.m_crystal_list[i];
                if (crystal.m_id == -1)
                {
                    m_ui_container[trans][Util.AddParam(i) + "slot_crystal_info"].active = false;
                }
                else
                {
                    m_ui_container[trans][Util.AddParam(i) + "slot_crystal_info"].active = true;
                    m_ui_container[trans][Util.AddParam(i) + "slot_crystal_info"]["icon"].icon = crystal.m_icon_name;
                }

                //特殊装备槽
                if (i == 3)
                {
                    if (ResearchModel.GetLevel(EquipmentModel.GetSpecialSlotResearchIdByPos(equip.m_ge.m_pos, equip.m_ge.m_category)) > 0)
                    {
                        m_ui_container[trans]["lock_icon"].active = false;
                    }
                    else
                    {
                        m_ui_container[trans]["lock_icon"].active = true;
                    }
                }
            }

            // Compares server ids, so only the cell of the selected item shows the selected
            // status.
            bool selected = equip.m_svr_equip_id == m_cur_select_equip.m_svr_equip_id ? true : false;
            m_ui_container[trans]["tab_selected_status"].active = selected;
            m_ui_container[trans]["tab_unselect_status"].active = !selected;

            bool is_equip_weared_soul = equip.m_status == (int)GAMEEQUIPMENT_STATUS.DRAGON_WEAR;
            bool is_soul = equip.m_ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL;


            bool equiped_here = equip.m_plan_pos == m_equip_pos;
            bool is_planed = equip.m_plan_pos != -1;

            //状态一 常态
            m_ui_container[trans]["normal_status"].active = true;

            //状态二 已装备
            m_ui_container[trans]["wear_status"].active = is_planed && equiped_here ? true : false;

            //状态三 此处未装备 x号进龙位装备中
            m_ui_container[trans]["other_wear_status"].active = (is_planed && !equiped_here) ? true : false;

            //状态四 此装备未被装备
            m_ui_container[trans]["unwear_status"].active = !is_planed;

            m_ui_container[trans]["equip_name_desc"].text = equip.m_basic.m_name;

            // Items placed in another position are not clickable; items in this position or placed
            // nowhere are.
            m_ui_container[trans].clickable = is_planed ? equiped_here ? true : false : true;

            if (is_soul)
            {
                m_ui_container[trans]["soul_status"].SetTab();
                // Worn souls, or souls with an end time, show seconds left until that end time;
                // other souls show m_up_effect_time as it is.
                long time = (is_equip_weared_soul || equip.m_end_time > 0) ? equip.m_end_time - TimerManager.GameTime() : equip.m_up_effect_time;

                m_ui_container[trans]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)time);
            }
            else
            {
                m_ui_container[trans]["normal_status"].SetTab();
            }

            // Same condition as the countdown branch above, so exactly the cells that show a
            // running countdown are tracked.
            if ((is_equip_weared_soul && is_soul) || (is_soul && equip.m_end_time > 0))
            {
                // Remove then Add, because Add throws on a key that is already present and cells
                // are drawn again on each refresh.
                if (m_weared_soul_equips.ContainsKey(trans))
                {
                    m_weared_soul_equips.Remove(trans);
                }
                m_weared_soul_equips.Add(trans, equip);
            }


            int self_dragon_lv = DragonModel.GetSelfDragonLevel();
            m_ui_container[trans]["require_level_desc"].text = DocmData.GetEscLabel(14, equip.m_ge.m_require_level.ToString());
            // Green when the dragon level meets the requirement; otherwise red with an extra
            // colour set on top of the style.
            if (self_dragon_lv >= equip.m_ge.m_require_level)
            {
                m_ui_container[trans]["require_level_desc"].labelStyle = LabelStyle.Green20N;
            }
            else
            {
                m_ui_container[trans]["require_level_desc"].labelStyle = LabelStyle.Red20N;
                m_ui_container[trans]["require_level_desc"].color = UiUtil.IntToColor("#FF2A00");
            }
        }
        else
        {
            m_ui_container[trans]["empty_mat_root"].SetTab();
        }
    }

    /// <summary>
    /// Sizes the grid. Zero items gives 0 cells, 1 to 28 items give 28 cells (seven rows of four),
    /// and larger counts round up to a multiple of 4: 30 gives (33/4)*4 = 32.
    /// </summary>
    private void SetListItem(InstantianObjList instan, int count, bool re_pos = true, bool is_muti_camera = false)
    {
        int dy_idx = 0;
        if (count > 0)
        {
            dy_idx = count <= 28 ? 28 : ((count + 3) / 4) * 4;
        }
        instan.SetLayerMaxIdx(dy_idx, re_pos, is_muti_camera);
    }

    //无装备
    private void SetNoEquipTabStatus(Hashtable hash_param)
    {
        m_select_equip_tab_group.SetTab("no_equip_tab_status");

        // Hides the info block and shows the no-selection status, the same as when nothing is
        // selected.
        m_ui_container["select_equip_info_root"].active = false;
        m_select_equip_status_root.SetTab(m_ui_container["hero_select_equip_page"]["equip_not_select_tab_status"].transform);
    }

    //设置已选择的装备信息
    private void SetSelectEquipInfoRoot(Hashtable hash_param)
    {
        /*装备加成对比*/
        SetEquipBuffListScrollView(hash_param);
    }

    /*装备加成对比*/
    private void SetEquipBuffListScrollView(Hashtable hash_param)
    {
        m_buff_cmp_brief_list.Clear();

        //传进来的buff数据结构是字典  改为整合的list
        List<Transform> trans_list = new List<Transform>();

        //字典融合成list的融合的list数量
        int list_item_sum = 0;
        foreach (int equip_id in m_equip_compare_dic.Keys)
        {
            // Merges every list in the dictionary, whatever its key.
            m_buff_cmp_brief_list.AddRange(m_equip_compare_dic[equip_id]);
        }

        // Orders by display category first, then by attribute order within a category.
        m_buff_cmp_brief_list.Sort((EquipBuffBrief x, EquipBuffBrief y) =>
        {

            return x.m_display_category == y.m_display_category ? x.m_buff_equip_attr_order.CompareTo(y.m_buff_equip_attr_order)
                : x.m_display_category.CompareTo(y.m_display_category);

        });




        List<EquipBuffBrief> sort_list = new List<EquipBuffBrief>();
        List<string> prefab_name_list = new List<string>();
        // A category change adds a title row before the first row of each category. Starting from
        // -1, a category whose value is itself -1 gets no title row.
        int last_display_category = -1;
        for (int i = 0; i < m_buff_cmp_brief_list.Count; i++)
        {
            if (last_display_category != m_buff_cmp_brief_list[i].m_display_category)
            {
                // prefab_name_list and sort_list grow together, so index i of each describes the
                // same row; categories [1,1,2] give title, item, item, title, item.
                prefab_name_list.Add("buff_title_item");

                EquipBuffBrief kb = new EquipBuffBrief();
                kb.m_display_category = m_buff_cmp_brief_list[i].m_display_category;
                // The title row is a blank EquipBuffBrief that carries only the category.
                sort_list.Add(kb);
                last_display_category = m_buff_cmp_brief_list[i].m_display_category;
            }


            prefab_name_list.Add("buff_item");
            sort_list.Add(m_buff_cmp_brief_list[i]);
            list_item_sum++;
        }
        // Replaces the merged list with the list that holds the title rows, which is the list
        // SetEquipBuffItem indexes.
        m_buff_cmp_brief_list = sort_list;

        // Creates one row per prefab name in order; the row names are what SetEquipBuffItem
        // checks.
        m_equip_buff_dyn_list.SetItemListByMaxIdx(prefab_name_list, true, is_ignore_invalid: false, new_broadcast_param: null, need_reposition: true);
    }

    private void SetEquipBuffItem(Transform trans, int item_idx)
    {
        // Title rows show only the category heading; buff rows show the name, value and a colour
        // for the comparison status.
        if (trans.name == "buff_title_item")
        {
            EquipBuffBrief e_buff = m_buff_cmp_brief_list[item_idx];
            m_ui_container[trans]["boost_type_name"].text = BuffInfoModel.GetBuffTitleNameByDisplayCategory(e_buff.m_display_category);
        }
        else if (trans.name == "buff_item")
        {
            EquipBuffBrief e_buff = m_buff_cmp_brief_list[item_idx];
            m_ui_container[trans]["name_desc"].text = e_buff.m_name;
            m_ui_container[trans]["sel_desc"].text = DataUtil.GetBuffNumDesc(e_buff.m_id, e_buff.m_type, e_buff.m_max_num);
            // Status 0, 1 and 2 each get their own colour; any other value leaves the colour the
            // reused row already had.
            if (e_buff.m_cmp_status == 0)
            {
                m_ui_container[trans]["name_desc"].color = UiUtil.IntToColor("#4B340EFF");
                m_ui_container[trans]["sel_desc"].color = UiUtil.IntToColor("#4B340EFF");
            }
            else if (e_buff.m_cmp_status == 1)
            {
                m_ui_container[trans]["name_desc"].color = UiUtil.IntToColor("#127807");
                m_ui_container[trans]["sel_desc"].color = UiUtil.IntToColor("#127807");
            }
            else if (e_buff.m_cmp_status == 2)
            {
                m_ui_container[trans]["name_desc"].color = UiUtil.IntToColor("#B50D00");
                m_ui_container[trans]["sel_desc"].color = UiUtil.IntToColor("#B50D00");
            }
        }
    }

    private void SetBuffItem(Transform trans, int idx, int buff_compare_status, EquipBuffBrief buff)
    {
        m_ui_container[trans]["name_desc"].text = buff.m_name;
        m_ui_container[trans]["sel_desc"].text = DataUtil.GetBuffNumDesc(buff.m_id, buff.m_type, buff.m_max_num);

        if (buff_compare_status == 0)
        {
            m_ui_container[trans]["name_desc"].labelStyle = LabelStyle.Brown24N;
            m_ui_container[trans]["sel_desc"].labelStyle = LabelStyle.Brown24N;
        }
        else if (buff_compare_status == 1)
        {
            m_ui_container[trans]["name_desc"].labelStyle = LabelStyle.Green24N;
            m_ui_container[trans]["sel_desc"].labelStyle = LabelStyle.Green24N;
        }
        else if (buff_compare_status == 2)
        {
            m_ui_container[trans]["name_desc"].labelStyle = LabelStyle.Red24N;
            m_ui_container[trans]["sel_desc"].labelStyle = LabelStyle.Red24N;
        }
    }


    public void view_check_detail_btn(Hashtable hash_param)
    {

    }

    public void view_unload_btn(Hashtable hash_param)
    {

    }

    public void view_wear_btn(Hashtable hash_param)
    {

    }
}
