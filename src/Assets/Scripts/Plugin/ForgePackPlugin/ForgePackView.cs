/*
 * Drives a window with two tabbed pages: a grid of the player's equipment, filtered by type tabs,
 * and a details page for one piece of equipment. view_open broadcasts a ForgePack action chosen by
 * page_status, and the public view_* methods take Hashtables with the data and redraw the matching
 * page. The grid page keeps shared state that the per-cell callback SetEquipPackItem reads: the
 * current list, the selected type, the grid limits and a map of cells with running soul timers.
 * Each page starts a once-per-second timer that stops itself when its page is hidden. When a timer
 * runs out, it broadcasts a refresh or back action. view_init must run first, because every other
 * method looks up widgets it prepared and uses the lists it configured.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgePackView : WindowBaseView {

    /// <summary>
    /// Tween on the window root. view_open plays it forward. view_close plays it backward when it
    /// exists and otherwise hides the root directly.
    /// </summary>
    UIPlayTween m_play_tween;

    /// <summary>
    /// Holds the two pages in the order they are added in view_init. SetTab switches between them
    /// by page name.
    /// </summary>
    TabGroup m_forge_pack_tab_group = new TabGroup();

    // Page 1
    ButtonGroup m_equip_type_btn_group = new ButtonGroup();
    /// <summary>
    /// Grid of equipment cells. Cells are filled on demand by SetEquipPackItem, which is registered
    /// through SetDynamic.
    /// </summary>
    InstantianObjList m_equip_pack_list_panel_inst = new InstantianObjList();
    /// <summary>
    /// Equipment for the current filter, replaced whole by every handler that receives
    /// svr_equip_list. Grid cell index i shows element i.
    /// </summary>
    List<HeroSvrEquipment> m_svr_equip_list = new List<HeroSvrEquipment>();
    /// <summary>
    /// Maps grid cells to the soul equipment they show when that equipment has a countdown. Each
    /// tab setter replaces it with an empty dictionary, SetEquipPackItem fills it, and
    /// UpdateForgePackPage reads it every second.
    /// </summary>
    Dictionary<Transform, HeroSvrEquipment> m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();

    /// <summary>
    /// Resting local position of the buff list's top_left anchor, captured once in view_init. The
    /// details page restores it or shifts it down from it, so the shifts never add up across
    /// openings.
    /// </summary>
    Vector3 m_equip_buff_list_top_left_pos;

    /// <summary>
    /// Starts at -1 and changes only when a Hashtable supplies cur_select_svr_equip_id. Cells whose
    /// m_svr_equip_id equals it show select_item_bg.
    /// </summary>
    long m_cur_select_svr_equip_id = -1;
    /// <summary>
    /// Rows of the details page's buff list. In SetEquipBuffList the third GopInstantiate argument
    /// is 0 for title rows and 1 for buff rows, matching the order of the two items registered in
    /// view_init.
    /// </summary>
    InstantianObjList m_equip_buff_list_panel_inst = new InstantianObjList();

    int m_page_status;
    /// <summary>
    /// EquipType value of the active filter tab. It picks the setter in SetEquipTypeBtnGroup and is
    /// sent back in the refresh broadcast when a soul timer ends.
    /// </summary>
    int m_cur_equip_pos;

    /// <summary>
    /// Cell count used on the All tab, read from equip_gride_limit. Indices at or past it are drawn
    /// as unlock cells by SetEquipPackItem.
    /// </summary>
    int m_equip_grid_limit;
    /// <summary>
    /// Cell count for the other tabs, computed in SetEquipPackList from the list size.
    /// </summary>
    int m_equip_empty_limit;
    int m_equip_grid_cost;


    /// <summary>
    /// Last cell drawn within the limit. On the All tab, unlock cells are placed relative to it
    /// with SetWidgetUpDown.
    /// </summary>
    Transform m_last_item_trans;

    /// <summary>
    /// Equipment shown on the details page. SetForgeEquipDetailsPage sets it before
    /// SetEquipInfoRoot, SetCrystalInfoRoot, SetEquipBuffList and the details timer read it.
    /// </summary>
    HeroSvrEquipment m_svr_equip;
    /// <summary>
    /// Source rows for SetEquipBuffItem, indexed by row index.
    /// </summary>
    List<EquipBuffBrief> m_svr_equip_buff_list = new List<EquipBuffBrief>();

    /// <summary>
    /// Widget names passed to m_ui_container.Prepare in view_init before any of them is looked up
    /// by name.
    /// </summary>
    static string[] needAddWidgetObj = new string[]{
        "forge_pack_page", "forge_equip_details_page", "equip_type_tab_group",
        "no_equip_pack_list_status", "scroll_filter_root",
        "dragon_captured_root"};

    /// <summary>
    /// One-time setup: base init, prepare widgets, bind the tween, register the pages and lists,
    /// record the anchor, then build the button group.
    /// </summary>
    public override void view_init(Hashtable hash_param) {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);
        // The tween found on the root is pointed at the root's own game object, so playing it
        // animates the whole window.
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;

        // Registration order puts the pack page before the details page. Later code switches by
        // name through SetTab.
        m_forge_pack_tab_group.AddTab(m_ui_container["forge_pack_page"].transform);
        m_forge_pack_tab_group.AddTab(m_ui_container["forge_equip_details_page"].transform);

        // The grid has no prototype list and scrolls vertically. Its cells get their content from
        // the dynamic callback registered next.
        m_equip_pack_list_panel_inst.Init(m_ui_container["equip_pack_list_panel"].transform,
            m_ui_container["equip_pack_list_root"].transform, null, 236, 184, 4, InstantianObjList.ScrollDirection.Vertical, false);
        // Registers SetEquipPackItem to be called with a cell transform and its index whenever a
        // grid cell needs content.
        m_equip_pack_list_panel_inst.SetDynamic(SetEquipPackItem);

        // Two prototypes for the buff list, a title row and a buff row, each one line tall.
        List<InstantianObjList.Item> init_item_list = new List<InstantianObjList.Item>();
		init_item_list.Add(new InstantianObjList.Item { m_name="equip_buff_title_item", m_line_num=1 } );
		init_item_list.Add(new InstantianObjList.Item { m_name="equip_buff_list_item", m_line_num=1 } );

		m_equip_buff_list_panel_inst.Init(m_ui_container["equip_buff_list_panel"].transform, 
            m_ui_container["equip_buff_list_root"].transform, init_item_list, InstantianObjList.ScrollDirection.Vertical, false, 1);

        // Read before any details page layout has shifted the anchor, so it is the unshifted
        // position.
        m_equip_buff_list_top_left_pos = m_ui_container["equip_buff_list_panel"]["top_left"].transform.localPosition;

        // Buttons are added in the same order as the EquipType cases in SetEquipTypeBtnGroup.
        m_equip_type_btn_group.InitGroup();
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["all_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["head_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["chest_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["leg_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["weapon_tab_btn"].transform);
        m_equip_type_btn_group.AddButtonInGroup(m_ui_container["forge_pack_page"]["widget_tab_btn"].transform);
    }

	/// <summary>
	/// Makes the window clickable, shows it and plays the tween forward. It then broadcasts the
	/// action for the requested page. hash_param must hold page_status as a boxed int, or the
	/// unboxing cast throws. An unknown status only shows the window.
	/// </summary>
	public override IEnumerator view_open (Hashtable hash_param)
	{
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);

        int page_status = (int)hash_param["page_status"];
        switch(page_status)
        {
            case (int)ViewFlags.ForgePack.PageStatus.ForgePackPage:
                // Passes the whole hash_param along. Page content is drawn only when the matching
                // view_ handler in this class is called.
                MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_forge_pack_page"), hash_param);
                break;
            case (int)ViewFlags.ForgePack.PageStatus.ForgeEquipDetailsPage:
                MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_forge_equip_details_page"), hash_param);
                break;
            default:
                break;
        }
		yield break;
    }

	public override IEnumerator view_close (Hashtable hash_param)
	{
        // The collider returned by SetClickable, if there is one, is enabled again right after the
        // window is made unclickable.
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
            max_box_collider.enabled = true;

        // With a tween, hiding is left to the reversed animation. Without one, the root is hidden
        // at once.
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

    public void view_forge_pack_page(Hashtable hash_param)
    {
        SetForgePackPage(hash_param);
    }

    /// <summary>
    /// Required keys are svr_equip_list, cur_equip_pos, equip_gride_limit and equip_gride_cost, and
    /// each cast throws if its key is missing. Optional keys are cur_select_svr_equip_id (keeps the
    /// previous selection), re_pos (defaults to true) and is_filter_on (defaults to false).
    /// </summary>
    private void SetForgePackPage(Hashtable hash_param)
    {
        // Stops any running countdown first. Unity's InvokeRepeating stacks, so calling this twice
        // without cancelling would run the update twice per second.
        CancelInvoke("UpdateForgePackPage");

        // When absent, the previous selection stays highlighted.
        if (hash_param.ContainsKey("cur_select_svr_equip_id"))
        {
            m_cur_select_svr_equip_id = (long)hash_param["cur_select_svr_equip_id"];
        }

        m_forge_pack_tab_group.SetTab("forge_pack_page");
        m_svr_equip_list = (List<HeroSvrEquipment>)hash_param["svr_equip_list"];
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];

        // The limits must be stored before SetEquipTypeBtnGroup, because SetEquipPackList and the
        // cell callback read them.
        m_equip_grid_limit = (int)hash_param["equip_gride_limit"];
        m_equip_grid_cost = (int)hash_param["equip_gride_cost"];

        bool re_pos = true;
        // Hashtable.Contains and ContainsKey behave the same here. Without the key, the grid is
        // drawn with re_pos true.
        if (hash_param.Contains("re_pos"))
        {
            re_pos = (bool)hash_param["re_pos"];
        }

        m_ui_container["forge_pack_page"]["window_top_root"]["title"].text = DocmData.GetLabel(49208);

        // Draws the tab chosen by cur_equip_pos, which also rebuilds the grid and the soul timer
        // map.
        SetEquipTypeBtnGroup(m_cur_equip_pos, re_pos);

        bool is_filter_on = false;
        if (hash_param.ContainsKey("is_filter_on"))
        {
            is_filter_on = (bool)hash_param["is_filter_on"];
        }

        // The filter label has two states with different texts and styles: green when a filter is
        // on, white otherwise.
        if (is_filter_on)
        {
            m_ui_container["scroll_filter_root"]["filter_status_desc"].text = DocmData.GetLabel(49377);
            m_ui_container["scroll_filter_root"]["filter_status_desc"].labelStyle = LabelStyle.Green24N;
        }
        else
        {
            m_ui_container["scroll_filter_root"]["filter_status_desc"].text = DocmData.GetLabel(49378);
            m_ui_container["scroll_filter_root"]["filter_status_desc"].labelStyle = LabelStyle.White24N;
        }

        // Restarts the countdown after a one-second delay, repeating every second, once the grid
        // and soul map are rebuilt.
        InvokeRepeating("UpdateForgePackPage", 1f, 1f);
    }

    /// <summary>
    /// Per-second countdown for soul equipment in the grid. It cancels itself once the pack page is
    /// inactive, so a timer never outlives its page.
    /// </summary>
    private void UpdateForgePackPage()
    {
        if(m_ui_container["forge_pack_page"].active == false)
        {
            CancelInvoke("UpdateForgePackPage");
            return;
        }

        // Remaining time is end time minus game time. For example, end 1000 and now 940 give 60,
        // formatted by SecToHMS.
        foreach(Transform equip_pack_item_trans in m_weared_soul_equips.Keys)
        {
            HeroSvrEquipment svr_equipment = m_weared_soul_equips[equip_pack_item_trans];

            long left_time = svr_equipment.m_end_time - TimerManager.GameTime();
            // The first expired item stops the timer and asks for a refresh carrying only
            // cur_equip_pos. The break keeps it to one broadcast per tick.
            if(left_time <= 0)
            {
                CancelInvoke("UpdateForgePackPage");

                Hashtable ht = new Hashtable();
                ht.Add("cur_equip_pos", m_cur_equip_pos);
                MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_forge_pack_page"), ht);

                break;
            }

            m_ui_container[equip_pack_item_trans]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)left_time);
        }
    }

    /// <summary>
    /// Maps an EquipType value to its tab setter and passes re_pos through to SetLayerMaxIdx. A
    /// value matching no case changes nothing.
    /// </summary>
    private void SetEquipTypeBtnGroup(int btn_status, bool re_pos = true)
    {
        switch (btn_status)
        {
            case (int)ViewFlags.ForgePack.EquipType.AllTypeBtn:
                SetAllTabBtn(re_pos);
                break;
            case (int)ViewFlags.ForgePack.EquipType.HeadTypeBtn:
                SetHeadTabBtn(re_pos);
                break;
            case (int)ViewFlags.ForgePack.EquipType.ChestTypeBtn:
                SetChestTabBtn(re_pos);
                break;
            case (int)ViewFlags.ForgePack.EquipType.LegTypeBtn:
                SetLegTabBtn(re_pos);
                break;
            case (int)ViewFlags.ForgePack.EquipType.WeaponTypeBtn:
                SetWeaponTabBtn(re_pos);
                break;
            case (int)ViewFlags.ForgePack.EquipType.WidgetTypeBtn:
                SetWidgetTabBtn(re_pos);
                break;
        }
    }

    /// <summary>
    /// The five view_*_tab_btn handlers are identical. Each draws the tab given by cur_equip_pos in
    /// the data, not the tab named by the handler, and always uses re_pos true.
    /// </summary>
    public void view_all_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<HeroSvrEquipment>)hash_param["svr_equip_list"];

        SetEquipTypeBtnGroup(m_cur_equip_pos, true);
    }

    /// <summary>
    /// Highlights the All button, sets the empty-list text and clears the soul map so the cells
    /// redrawn by SetEquipPackList can fill it again.
    /// </summary>
    private void SetAllTabBtn(bool re_pos = true)
    {
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["all_tab_btn"].transform);

        // The All tab uses a different empty-state label from the other four tabs. When the user
        // owns equipment but the filtered list is empty, SetEquipPackList writes its own label
        // under no_equip_pack_list_status.
        m_ui_container["content"]["equip_pack_tab_status"]["no_equip_pack_list_status"]["no_equip_desc"].text = DocmData.GetLabel(49345);

        // A fresh dictionary drops cells registered under the previous filter, so the timer only
        // tracks cells of the tab being drawn.
        m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();
        SetEquipPackList(re_pos);
    }

    public void view_head_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<HeroSvrEquipment>)hash_param["svr_equip_list"];

        SetEquipTypeBtnGroup(m_cur_equip_pos, true);
    }

    private void SetHeadTabBtn(bool re_pos = true)
    {
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["head_tab_btn"].transform);

        m_ui_container["content"]["equip_pack_tab_status"]["no_equip_pack_list_status"]["no_equip_desc"].text = DocmData.GetLabel(49277);
        
        m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();
        SetEquipPackList(re_pos);
    }

    public void view_chest_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<HeroSvrEquipment>)hash_param["svr_equip_list"];

        SetEquipTypeBtnGroup(m_cur_equip_pos, true);
    }

    private void SetChestTabBtn(bool re_pos = true)
    {
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["chest_tab_btn"].transform);

        m_ui_container["content"]["equip_pack_tab_status"]["no_equip_pack_list_status"]["no_equip_desc"].text = DocmData.GetLabel(49277);

        m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();
        SetEquipPackList(re_pos);
    }

    /// <summary>
    /// Has three outcomes. If the user owns no equipment, the empty panel is shown. If the user
    /// owns some but the filtered list is empty, the empty panel is shown with its own label.
    /// Otherwise the grid is shown and sized by the active tab.
    /// </summary>
    private void SetEquipPackList(bool re_pos = true)
    {
        if (EquipmentModel.GetUserEquipCount() > 0)
        {
            if (m_svr_equip_list.Count > 0)
            {
                m_ui_container["equip_pack_list_panel"].active = true;
                m_ui_container["no_equip_pack_list_status"].active = false;

                if (m_equip_type_btn_group.LastClickObj() == m_ui_container["forge_pack_page"]["all_tab_btn"].transform)
                {
                    // On the All tab the grid size is the server-given limit, whatever the list
                    // length.
                    m_equip_pack_list_panel_inst.SetLayerMaxIdx(m_equip_grid_limit, re_pos);
                }
                else
                {
                    m_equip_empty_limit = 0;

                    if(m_svr_equip_list.Count > 0)
                    {
                        // Other tabs use at least 28 cells, rounded up to a multiple of 4 by
                        // integer division. For example, 10 items give 28, 29 give (32/4)*4 = 32
                        // and 30 give (33/4)*4 = 32.
                        m_equip_empty_limit = m_svr_equip_list.Count <= 28 ? 28 : ((m_svr_equip_list.Count + 3) / 4) * 4;
                    }
                    m_equip_pack_list_panel_inst.SetLayerMaxIdx(m_equip_empty_limit, re_pos);
                }
            }
            else
            {
                m_ui_container["equip_pack_list_panel"].active = false;
                m_ui_container["no_equip_pack_list_status"].active = true;
                m_ui_container["no_equip_pack_list_status"]["no_equip_desc"].text = DocmData.GetLabel(49282);
            }
        }
        else
        {
            m_ui_container["equip_pack_list_panel"].active = false;
            m_ui_container["no_equip_pack_list_status"].active = true;
        }
    }

    public void view_leg_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<HeroSvrEquipment>)hash_param["svr_equip_list"];

        SetEquipTypeBtnGroup(m_cur_equip_pos, true);
    }

    private void SetLegTabBtn(bool re_pos = true)
    {
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["leg_tab_btn"].transform);

        m_ui_container["content"]["equip_pack_tab_status"]["no_equip_pack_list_status"]["no_equip_desc"].text = DocmData.GetLabel(49277);
        
        m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();
        SetEquipPackList(re_pos);
    }

    public void view_weapon_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<HeroSvrEquipment>)hash_param["svr_equip_list"];

        SetEquipTypeBtnGroup(m_cur_equip_pos, true);
    }

    public void view_refresh_page(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<HeroSvrEquipment>)hash_param["svr_equip_list"];

        SetEquipTypeBtnGroup(m_cur_equip_pos, true);

        bool is_filter_on = (bool)hash_param["is_filter_on"];

        if (is_filter_on)
        {
            m_ui_container["scroll_filter_root"]["filter_status_desc"].text = DocmData.GetLabel(49377);
            m_ui_container["scroll_filter_root"]["filter_status_desc"].labelStyle = LabelStyle.Green24N;
        }
        else
        {
            m_ui_container["scroll_filter_root"]["filter_status_desc"].text = DocmData.GetLabel(49378);
            m_ui_container["scroll_filter_root"]["filter_status_desc"].labelStyle = LabelStyle.White24N;
        }
    }

    private void SetWeaponTabBtn(bool re_pos = true)
    {
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["weapon_tab_btn"].transform);

        m_ui_container["content"]["equip_pack_tab_status"]["no_equip_pack_list_status"]["no_equip_desc"].text = DocmData.GetLabel(49277);
        
        m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();
        SetEquipPackList(re_pos);
    }

    public void view_widget_tab_btn(Hashtable hash_param)
    {
        m_cur_equip_pos = (int)hash_param["cur_equip_pos"];
        m_svr_equip_list = (List<HeroSvrEquipment>)hash_param["svr_equip_list"];

        SetEquipTypeBtnGroup(m_cur_equip_pos, true);
    }

    private void SetWidgetTabBtn(bool re_pos = true)
    {
        m_equip_type_btn_group.ClickOnObject(m_ui_container["forge_pack_page"]["widget_tab_btn"].transform);

        m_ui_container["content"]["equip_pack_tab_status"]["no_equip_pack_list_status"]["no_equip_desc"].text = DocmData.GetLabel(49277);
        
        m_weared_soul_equips = new Dictionary<Transform, HeroSvrEquipment>();
        SetEquipPackList(re_pos);
    }

    /// <summary>
    /// Changes the selection and redraws with re_pos false. The soul map is not reset here, which
    /// is why SetEquipPackItem replaces an existing entry for a cell.
    /// </summary>
    public void view__d_equip_pack_item(Hashtable hash_param)
    {
        m_cur_select_svr_equip_id = (long)hash_param["cur_select_svr_equip_id"];
        SetEquipPackList(false);
    }

    /// <summary>
    /// Per-cell callback. Indices within the tab's limit show either an equipment item (index below
    /// the list count) or an empty slot. On the All tab, indices past the limit become unlock
    /// cells. On other tabs those cells are hidden.
    /// </summary>
    private void SetEquipPackItem(Transform trans, int index)
    {
        bool is_enough_grid = true;

        if (m_equip_type_btn_group.LastClickObj() == m_ui_container["forge_pack_page"]["all_tab_btn"].transform)
        {
            if (index >= m_equip_grid_limit)
            {
                is_enough_grid = false;
            }
        }
        else
        {
            if (index >= m_equip_empty_limit)
            {
                is_enough_grid = false;
            }
        }

        if (is_enough_grid == true)
        {
            if (index < m_svr_equip_list.Count)
            {
                HeroSvrEquipment svr_equipment = m_svr_equip_list[index];
                // The cell's object name is prefixed via Util.AddParam with the server equipment
                // id. Empty cells use -1 in its place.
                m_ui_container[trans].transform.name = Util.AddParam(svr_equipment.m_svr_equip_id) + "equip_pack_item";
                m_ui_container[trans]["no_equip_status"].active = false;
                m_ui_container[trans]["has_equip_status"].active = true;

                Transform has_equip_status_trans = m_ui_container[trans]["has_equip_status"].transform;

                m_ui_container[has_equip_status_trans]["icon"].icon = svr_equipment.m_basic.m_icon_name;
                m_ui_container[has_equip_status_trans]["quality_icon"].icon = svr_equipment.m_basic.m_quality_icon;

                m_ui_container[has_equip_status_trans]["name_desc"].text = svr_equipment.m_basic.m_name;

                // Shows at most four crystal slots and hides those whose matter id is -1. The lock
                // icon is set only when the fourth slot exists, from the research level for this
                // equipment's position and category.
                for (int i = 0; i < svr_equipment.m_crystal_list.Count && i < 4; i++)
                {
                    Matter matter = svr_equipment.m_crystal_list[i];

                    if (matter.m_id == -1)
                    {
                        m_ui_container[has_equip_status_trans][Util.AddParam(i) + "slot_crystal_info"].active = false;
                    }
                    else
                    {
                        m_ui_container[has_equip_status_trans][Util.AddParam(i) + "slot_crystal_info"].active = true;
                        m_ui_container[has_equip_status_trans][Util.AddParam(i) + "slot_crystal_info"]["icon"].icon = matter.m_icon_name;

                    }

                    if (i == 3)
                    {
                        if (ResearchModel.GetLevel(EquipmentModel.GetSpecialSlotResearchIdByPos(
                                    svr_equipment.m_ge.m_pos, svr_equipment.m_ge.m_category)) > 0)
                        {
                            m_ui_container[has_equip_status_trans]["lock_icon"].active = false;
                        }
                        else
                        {
                            m_ui_container[has_equip_status_trans]["lock_icon"].active = true;
                        }
                    }
                }

                // Two flags choose between normal and soul widgets and between worn and unworn
                // widgets, independently of each other.
                bool is_wearing = svr_equipment.m_status == (int)GAMEEQUIPMENT_STATUS.DRAGON_WEAR;
                bool is_soul = svr_equipment.m_ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL;

                m_ui_container[has_equip_status_trans]["normal_status"].active = (!is_soul);
                m_ui_container[has_equip_status_trans]["soul_status"].active = is_soul;
                m_ui_container[has_equip_status_trans]["wear_status"].active = is_wearing;
                m_ui_container[has_equip_status_trans]["unwear_status"].active = !is_wearing;

                if (is_soul)
                {
                    // Unworn soul equipment with no end time shows m_up_effect_time unchanged. In
                    // every other case it shows end minus now: worn with end 5000 at time 4700
                    // shows 300. The long is truncated to int for SecToHMS.
                    long left_time = (!is_wearing && svr_equipment.m_end_time <= 0) ? svr_equipment.m_up_effect_time : svr_equipment.m_end_time - TimerManager.GameTime();
                    m_ui_container[has_equip_status_trans]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)left_time);
                }

                // && binds tighter than ||, so this reads as (worn and soul) or (soul with an end
                // time above 0). Only such cells enter the map the per-second timer counts down.
                if (is_wearing && is_soul || (is_soul && svr_equipment.m_end_time > 0))
                {
                    //已装备魂器或者未装备魂器但是有时间
                    if (m_weared_soul_equips.ContainsKey(trans))
                    {
                        m_weared_soul_equips.Remove(trans);
                    }
                    m_weared_soul_equips.Add(trans, svr_equipment);
                }

                m_ui_container[trans]["lock_item_bg"].active = true;
                m_ui_container[trans]["select_item_bg"].active = svr_equipment.m_svr_equip_id == m_cur_select_svr_equip_id;
            }
            else
            {
                m_ui_container[trans].transform.name = Util.AddParam(-1) + "equip_pack_item";
                m_ui_container[trans]["has_equip_status"].active = false;
                m_ui_container[trans]["no_equip_status"].active = true;
            }
            // Records the latest cell drawn within the limit, empty slots included, as the anchor
            // for unlock cells.
            m_last_item_trans = trans;
        }
        else
        {
            if (m_equip_type_btn_group.LastClickObj() == m_ui_container["forge_pack_page"]["all_tab_btn"].transform)
            {
                // If the user owns item 217, the cell shows that count instead of the gem cost.
                // Otherwise it shows the cost from EquipmentModel.GetUnlockGridCostGem with comma
                // grouping.
                int own = ItemModel.GetItemOwn(217);

                if (own > 0)
                {
                    m_ui_container[trans]["itme_spend_tab_root"]["itme_spend_tab"].active = false;
                    m_ui_container[trans]["itme_spend_tab_root"]["itme_no_spend_tab"].active = true;
                    m_ui_container[trans]["itme_spend_tab_root"]["itme_no_spend_tab"]["own_desc"].text = own.ToString();
                }
                else
                {
                    int total_grid_cost = EquipmentModel.GetUnlockGridCostGem();
                    m_ui_container[trans]["itme_spend_tab_root"]["itme_spend_tab"]["gem_num"].text = Util.LongValueToCommaString(total_grid_cost);
                    m_ui_container[trans]["itme_spend_tab_root"]["itme_no_spend_tab"].active = false;
                    m_ui_container[trans]["itme_spend_tab_root"]["itme_spend_tab"].active = true;
                }

                // The unlock cell is positioned against the last in-limit cell with offset 0. This
                // is skipped when no in-limit cell has been drawn yet.
                if (m_last_item_trans != null)
                {
                    UiUtil.SetWidgetUpDown(m_last_item_trans, trans, 0, true);
                }
            }
            else
            {
                m_ui_container[trans].active = false;
            }
        }
    }

    public void view_forge_equip_details_page(Hashtable hash_param)
    {
        SetForgeEquipDetailsPage(hash_param);
    }

    /// <summary>
    /// Requires svr_equip in hash_param. It cancels the previous details countdown, fills the page
    /// and then restarts the countdown, so only one countdown ever runs.
    /// </summary>
    private void SetForgeEquipDetailsPage(Hashtable hash_param)
    {
        CancelInvoke("UpdateForgeEquipDetailsPage");

        m_forge_pack_tab_group.SetTab("forge_equip_details_page");

        m_svr_equip = (HeroSvrEquipment)hash_param["svr_equip"];
        m_ui_container["forge_equip_details_page"]["window_top_root"]["title"].text = m_svr_equip.m_ge.m_basic.m_name;

        m_ui_container["forge_equip_details_page"]["base_info_root"]["title_info"].active = false;


        // is_captured stays true unless the equipment is worn by the dragon and the dragon's
        // status is neither NORMAL nor TRAIN. In that case the dragon_captured_root banner is
        // shown.
        bool is_captured = true;

        if(m_svr_equip.m_status == (int)GAMEEQUIPMENT_STATUS.DRAGON_WEAR)
        {
            int dragon_status = DragonModel.GetSelfDragonStatus();
            if(dragon_status != (int)HERO_STATUS.NORMAL && dragon_status != (int)HERO_STATUS.TRAIN)
            {
                is_captured = false;
            }
        }

        if(is_captured == true)
        {
            m_ui_container["dragon_captured_root"].active = false;
            // Resets the base info and anchor positions, so a shift made for an earlier banner
            // does not carry over.
            m_ui_container["forge_equip_details_page"]["base_info_root"].transform.localPosition = Vector3.zero;
            m_ui_container["equip_buff_list_panel"]["top_left"].transform.localPosition = m_equip_buff_list_top_left_pos;
        }
        else
        {
            m_ui_container["dragon_captured_root"].active = true;
            // Places the banner against base_info_root with a gap of 3. It then measures the
            // banner's height with NGUIMath and lowers the buff list anchor by that height plus
            // 13. For example, anchor y -100 and height 40 give -153.
            UiUtil.SetWidgetUpDown(m_ui_container["dragon_captured_root"].transform,
                    m_ui_container["forge_equip_details_page"]["base_info_root"].transform, 3f, true);
            
            float dragon_captive_status_height = NGUIMath.CalculateRelativeWidgetBounds(m_ui_container["dragon_captured_root"].transform).size.y;

            m_ui_container["equip_buff_list_panel"]["top_left"].transform.localPosition = new Vector3(m_equip_buff_list_top_left_pos.x,
                m_equip_buff_list_top_left_pos.y - dragon_captive_status_height - 13f, 0);

        }
        

        // Fills the info block, then the crystal slots, then the buff list. All three read
        // m_svr_equip.
        SetEquipInfoRoot(m_ui_container["forge_equip_details_page"]["equip_info_root"].transform);
        SetCrystalInfoRoot(m_ui_container["forge_equip_details_page"]["crystal_info_root"].transform);
        SetEquipBuffList();

        m_ui_container["forge_equip_details_page"]["can_resolve_status"].active = m_svr_equip.m_can_resolve;
        m_ui_container["forge_equip_details_page"]["cannot_resolve_status"].active = !m_svr_equip.m_can_resolve;

        InvokeRepeating("UpdateForgeEquipDetailsPage", 1f, 1f);
    }

    /// <summary>
    /// Builds the buff list as a chain of rows, each placed under the previous one through
    /// pre_trans. Equipment with mystery buffs gets two green and black sections with alternating
    /// shading. Other equipment gets a quality section, a base section and one section per filled
    /// crystal slot.
    /// </summary>
    private void SetEquipBuffList()
    {
        List<Transform> trans_lst = new List<Transform> ();
		Transform pre_trans = null;

        if(m_svr_equip.m_mystery_buff_list.Count > 0)
        {
            trans_lst = new List<Transform>();
            m_equip_buff_list_panel_inst.GopInstantiate(1, ref trans_lst, 0, true);
            // pre_trans is still null here, so the first title row keeps its own position and
            // every later row chains under it.
            if (pre_trans != null) 
            {
                UiUtil.SetWidgetUpDown(pre_trans, trans_lst [0]);
            }

            pre_trans = trans_lst[0];
            
            m_ui_container[trans_lst[0]]["name_desc"].text = DocmData.GetLabel(49265);

            m_ui_container[trans_lst[0]]["name_desc"].color = UiUtil.StaticColor.Color_GT_Green1;

            trans_lst = new List<Transform>();
            m_equip_buff_list_panel_inst.GopInstantiate(m_svr_equip.m_mystery_buff_list.Count, ref trans_lst, 1);

            for(int i = 0; i < m_svr_equip.m_mystery_buff_list.Count; i ++)
            {
                EquipBuffBrief mystery_buff = m_svr_equip.m_mystery_buff_list[i];

                m_ui_container[trans_lst[i]]["name_desc"].text = mystery_buff.m_name;
                m_ui_container[trans_lst[i]]["num_desc"].text = DataUtil.GetBuffNumDesc(mystery_buff.m_id, mystery_buff.m_type, mystery_buff.m_min_num);

                // Uses 1-based parity, so i = 1 (the second row) is shaded and the first is not.
                bool is_even = (i + 1)%2 == 0;
                // Only touches even_bg on prototypes that contain one.
                if(m_ui_container[trans_lst[i]]["even_bg"].transform != null)
                {
                    m_ui_container[trans_lst[i]]["even_bg"].active = is_even;
                }

                m_ui_container[trans_lst[i]]["name_desc"].color = UiUtil.StaticColor.Color_GT_Green1;
                m_ui_container[trans_lst[i]]["num_desc"].color = UiUtil.StaticColor.Color_GT_Green1;

                if(pre_trans != null)
                {
                    UiUtil.SetWidgetUpDown(pre_trans, trans_lst[i]);
                }

                pre_trans = trans_lst[i];
            }

            trans_lst = new List<Transform>();
            m_equip_buff_list_panel_inst.GopInstantiate(1, ref trans_lst, 0);
            if (pre_trans != null) 
            {
                UiUtil.SetWidgetUpDown(pre_trans, trans_lst [0]);
            }

            pre_trans = trans_lst[0];
            
            m_ui_container[trans_lst[0]]["name_desc"].text = DocmData.GetLabel(49279);
            m_ui_container[trans_lst[0]]["name_desc"].color = UiUtil.StaticColor.Color_GT_Black1;

            trans_lst = new List<Transform>();
            m_equip_buff_list_panel_inst.GopInstantiate(m_svr_equip.m_buff_list.Count, ref trans_lst, 1);

            for(int i = 0; i < m_svr_equip.m_buff_list.Count; i ++)
            {
                EquipBuffBrief buff = m_svr_equip.m_buff_list[i];

                m_ui_container[trans_lst[i]]["name_desc"].text = buff.m_name;
                m_ui_container[trans_lst[i]]["num_desc"].text = DataUtil.GetBuffNumDesc(buff.m_id, buff.m_type, buff.m_min_num);

                bool is_even = (i + 1)%2 == 0;
                if(m_ui_container[trans_lst[i]]["even_bg"].transform != null)
                {
                    m_ui_container[trans_lst[i]]["even_bg"].active = is_even;
                }

                m_ui_container[trans_lst[i]]["name_desc"].color = UiUtil.StaticColor.Color_GT_Black1;
                m_ui_container[trans_lst[i]]["num_desc"].color = UiUtil.StaticColor.Color_GT_Black1;

                if(pre_trans != null)
                {
                    UiUtil.SetWidgetUpDown(pre_trans, trans_lst[i]);
                }

                pre_trans = trans_lst[i];
            }
        }
        // 无魔法刻印属性标题
        else
        {
            // This layout fills its title rows through quality_title_lb and quality_name_lb,
            // unlike the mystery layout's name_desc.
            trans_lst = new List<Transform> ();
            m_equip_buff_list_panel_inst.GopInstantiate(1, ref trans_lst, 0, true);
            if (pre_trans != null) 
            {
                UiUtil.SetWidgetUpDown(pre_trans, trans_lst [0]);
            }

            pre_trans = trans_lst[0];
            
            m_ui_container[trans_lst[0]]["quality_title_lb"].text = DocmData.GetLabel(49353);
            m_ui_container[trans_lst[0]]["quality_name_lb"].text = EquipmentModel.GetEquipmentQualityName(m_svr_equip.m_level);

            trans_lst = new List<Transform>();
            m_equip_buff_list_panel_inst.GopInstantiate(m_svr_equip.m_buff_list.Count, ref trans_lst, 1);

            for(int i = 0; i < m_svr_equip.m_buff_list.Count; i ++)
            {
                EquipBuffBrief buff = m_svr_equip.m_buff_list[i];

                m_ui_container[trans_lst[i]]["name_desc"].text = buff.m_name;
                m_ui_container[trans_lst[i]]["num_desc"].text = DataUtil.GetBuffNumDesc(buff.m_id, buff.m_type, buff.m_min_num);

                if(pre_trans != null)
                {
                    UiUtil.SetWidgetUpDown(pre_trans, trans_lst[i]);
                }

                pre_trans = trans_lst[i];
            }

            // 基础属性标题
            trans_lst = new List<Transform> ();
            m_equip_buff_list_panel_inst.GopInstantiate(1, ref trans_lst, 0);
            if (pre_trans != null) 
            {
                UiUtil.SetWidgetUpDown(pre_trans, trans_lst [0]);
            }

            pre_trans = trans_lst[0];
            
            m_ui_container[trans_lst[0]]["quality_title_lb"].text = DocmData.GetLabel(49386);
            m_ui_container[trans_lst[0]]["quality_name_lb"].text = EquipmentModel.GetEquipmentQualityName(m_svr_equip.m_level);

            trans_lst = new List<Transform>();
            m_equip_buff_list_panel_inst.GopInstantiate(m_svr_equip.m_base_buff_list.Count, ref trans_lst, 1);

            for(int i = 0; i < m_svr_equip.m_base_buff_list.Count; i ++)
            {
                EquipBuffBrief base_buff = m_svr_equip.m_base_buff_list[i];

                m_ui_container[trans_lst[i]]["name_desc"].text = base_buff.m_name;
                m_ui_container[trans_lst[i]]["num_desc"].text = DataUtil.GetBuffNumDesc(base_buff.m_id, base_buff.m_type, base_buff.m_min_num);

                if(pre_trans != null)
                {
                    UiUtil.SetWidgetUpDown(pre_trans, trans_lst[i]);
                }

                pre_trans = trans_lst[i];
            }

            // 有魂晶的话列出魂晶的属性
            
            List<EquipBuffBrief> buff_lst = m_svr_equip.m_ge.m_buff_list[m_svr_equip.m_level - 1];

            // This branch indexes m_crystal_list[0] through [3] directly, so it expects at least
            // four entries. A slot with matter id -1 adds no rows.
            Matter crystal_01 = m_svr_equip.m_crystal_list[0];
            if(crystal_01.m_id != -1)
            {
                // 魂晶等级标题行
                trans_lst = new List<Transform> ();
                m_equip_buff_list_panel_inst.GopInstantiate(1, ref trans_lst, 0);
                if (pre_trans != null) 
                {
                    UiUtil.SetWidgetUpDown(pre_trans, trans_lst [0]);
                }

                pre_trans = trans_lst[0];
                
                // Slots 0 to 2 use one label filled with "1", "2" or "3". The fourth slot uses a
                // separate label with no argument.
                m_ui_container[trans_lst[0]]["quality_title_lb"].text = DocmData.GetEscLabel(49387, "1");
                m_ui_container[trans_lst[0]]["quality_name_lb"].text = EquipmentModel.GetEquipmentQualityName(m_svr_equip.m_crystal_list[0].m_level);
                
                // 对应属性
                trans_lst = new List<Transform>();
                Matter matter_01 = m_svr_equip.m_crystal_list[0];
                buff_lst = matter_01.m_ebb_list;

                m_equip_buff_list_panel_inst.GopInstantiate(buff_lst.Count, ref trans_lst, 1);

                for(int i = 0; i < buff_lst.Count; i ++)
                {
                    EquipBuffBrief buff = buff_lst[i];

                    m_ui_container[trans_lst[i]]["name_desc"].text = buff.m_name;
                    m_ui_container[trans_lst[i]]["num_desc"].text = DataUtil.GetBuffNumDesc(buff.m_id, buff.m_type, buff.m_min_num);

                    if(pre_trans != null)
                    {
                        UiUtil.SetWidgetUpDown(pre_trans, trans_lst[i]);
                    }

                    pre_trans = trans_lst[i];
                }
            }
            
            Matter crystal_02 = m_svr_equip.m_crystal_list[1];
            if(crystal_02.m_id != -1)
            {
                // 魂晶等级标题行
                trans_lst = new List<Transform> ();
                m_equip_buff_list_panel_inst.GopInstantiate(1, ref trans_lst, 0);
                if (pre_trans != null) 
                {
                    UiUtil.SetWidgetUpDown(pre_trans, trans_lst [0]);
                }

                pre_trans = trans_lst[0];
                
                m_ui_container[trans_lst[0]]["quality_title_lb"].text = DocmData.GetEscLabel(49387, "2");
                m_ui_container[trans_lst[0]]["quality_name_lb"].text = EquipmentModel.GetEquipmentQualityName(m_svr_equip.m_crystal_list[1].m_level);
                
                // 对应属性
                trans_lst = new List<Transform>();
                Matter matter_02 = m_svr_equip.m_crystal_list[1];
                buff_lst = matter_02.m_ebb_list;

                m_equip_buff_list_panel_inst.GopInstantiate(buff_lst.Count, ref trans_lst, 1);

                for(int i = 0; i < buff_lst.Count; i ++)
                {
                    EquipBuffBrief buff = buff_lst[i];

                    m_ui_container[trans_lst[i]]["name_desc"].text = buff.m_name;
                    m_ui_container[trans_lst[i]]["num_desc"].text = DataUtil.GetBuffNumDesc(buff.m_id, buff.m_type, buff.m_min_num);

                    if(pre_trans != null)
                    {
                        UiUtil.SetWidgetUpDown(pre_trans, trans_lst[i]);
                    }

                    pre_trans = trans_lst[i];
                }
            }

            Matter crystal_03 = m_svr_equip.m_crystal_list[2];
            if(crystal_03.m_id != -1)
            {
                // 魂晶等级标题行
                trans_lst = new List<Transform> ();
                m_equip_buff_list_panel_inst.GopInstantiate(1, ref trans_lst, 0);
                if (pre_trans != null) 
                {
                    UiUtil.SetWidgetUpDown(pre_trans, trans_lst [0]);
                }

                pre_trans = trans_lst[0];
                
                m_ui_container[trans_lst[0]]["quality_title_lb"].text = DocmData.GetEscLabel(49387, "3");
                m_ui_container[trans_lst[0]]["quality_name_lb"].text = EquipmentModel.GetEquipmentQualityName(m_svr_equip.m_crystal_list[2].m_level);
                
                // 对应属性
                trans_lst = new List<Transform>();
                Matter matter_03 = m_svr_equip.m_crystal_list[2];
                buff_lst = matter_03.m_ebb_list;

                m_equip_buff_list_panel_inst.GopInstantiate(buff_lst.Count, ref trans_lst, 1);

                for(int i = 0; i < buff_lst.Count; i ++)
                {
                    EquipBuffBrief buff = buff_lst[i];

                    m_ui_container[trans_lst[i]]["name_desc"].text = buff.m_name;
                    m_ui_container[trans_lst[i]]["num_desc"].text = DataUtil.GetBuffNumDesc(buff.m_id, buff.m_type, buff.m_min_num);

                    if(pre_trans != null)
                    {
                        UiUtil.SetWidgetUpDown(pre_trans, trans_lst[i]);
                    }

                    pre_trans = trans_lst[i];
                }
            }

            Matter crystal_04 = m_svr_equip.m_crystal_list[3];
            if(crystal_04.m_id != -1)
            {
                // 魂晶等级标题行
                trans_lst = new List<Transform> ();
                m_equip_buff_list_panel_inst.GopInstantiate(1, ref trans_lst, 0);
                if (pre_trans != null) 
                {
                    UiUtil.SetWidgetUpDown(pre_trans, trans_lst [0]);
                }

                pre_trans = trans_lst[0];
                
                m_ui_container[trans_lst[0]]["quality_title_lb"].text = DocmData.GetLabel(49433);
                m_ui_container[trans_lst[0]]["quality_name_lb"].text = EquipmentModel.GetEquipmentQualityName(m_svr_equip.m_crystal_list[3].m_level);
                
                // 对应属性
                trans_lst = new List<Transform>();
                buff_lst = m_svr_equip.m_crystal_list[3].m_ebb_list;

                m_equip_buff_list_panel_inst.GopInstantiate(buff_lst.Count, ref trans_lst, 1);

                for(int i = 0; i < buff_lst.Count; i ++)
                {
                    EquipBuffBrief buff = buff_lst[i];

                    m_ui_container[trans_lst[i]]["name_desc"].text = buff.m_name;
                    m_ui_container[trans_lst[i]]["num_desc"].text = DataUtil.GetBuffNumDesc(buff.m_id, buff.m_type, buff.m_min_num);

                    if(pre_trans != null)
                    {
                        UiUtil.SetWidgetUpDown(pre_trans, trans_lst[i]);
                    }

                    pre_trans = trans_lst[i];
                }
            }
        }
    }

    /// <summary>
    /// Per-second countdown for the details page. It stops when the page is hidden or the equipment
    /// is not a soul item that is worn or has an end time. On expiry it broadcasts the back action
    /// with an empty table.
    /// </summary>
    private void UpdateForgeEquipDetailsPage()
    {
        if(m_ui_container["forge_equip_details_page"].active == false)
        {
            CancelInvoke("UpdateForgeEquipDetailsPage");
            return;
        }

        bool is_wearing = m_svr_equip.m_status == (int)GAMEEQUIPMENT_STATUS.DRAGON_WEAR;
        bool is_soul = m_svr_equip.m_ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL;

        if (is_soul && is_wearing == true || (is_soul && m_svr_equip.m_end_time > 0))
        {
            // Same arithmetic as the grid: end 1000 at time 995 shows 5, and at 1000 the page asks
            // to go back.
            long left_time = m_svr_equip.m_end_time - TimerManager.GameTime();
            if (left_time <= 0)
            {
                CancelInvoke("UpdateForgeEquipDetailsPage");
                    MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_forge_equip_details_back_btn"), new Hashtable());
                return;
            }

            m_ui_container["forge_equip_details_page"]["equip_info_root"]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)left_time);
        }
        else
        {
            CancelInvoke("UpdateForgeEquipDetailsPage");
            return;
        }
    }

    public void view_forge_equip_details_back_btn(Hashtable hash_param)
    {
    }

    /// <summary>
    /// Fills the icon, quality, description and required-level text. The soul countdown uses the
    /// same rule as the grid cells.
    /// </summary>
    private void SetEquipInfoRoot(Transform equip_info_root)
    {
        m_ui_container[equip_info_root]["equip_icon"].icon = m_svr_equip.m_basic.m_icon_name;
        m_ui_container[equip_info_root]["quality_icon"].icon = m_svr_equip.m_basic.m_quality_icon;
        m_ui_container[equip_info_root]["wear_level_desc"].text = DocmData.GetEscLabel(49229, m_svr_equip.m_ge.m_require_level.ToString());

        m_ui_container[equip_info_root]["info_desc"].text = m_svr_equip.m_basic.m_desc;

        bool is_wearing = m_svr_equip.m_status == (int)GAMEEQUIPMENT_STATUS.DRAGON_WEAR;
        bool is_soul = m_svr_equip.m_ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL;

        m_ui_container[equip_info_root]["normal_status"].active = (!is_soul);
        m_ui_container[equip_info_root]["soul_status"].active = is_soul;

        if (is_soul)
        {
            long left_time = (!is_wearing && m_svr_equip.m_end_time <= 0) ? m_svr_equip.m_up_effect_time : m_svr_equip.m_end_time - TimerManager.GameTime();
            m_ui_container[equip_info_root]["soul_status"]["time_left_desc"].text = Util.SecToHMS((int)left_time);
        }

        // The required level turns red when the dragon is below it. For example, dragon level 20
        // against required 25 gives Red24B, and 25 against 25 gives Brown24B.
        int dragon_level = DragonModel.GetSelfDragonLevel();
        if(dragon_level >= m_svr_equip.m_ge.m_require_level)
        {
            m_ui_container[equip_info_root]["wear_level_desc"].labelStyle = LabelStyle.Brown24B;
        }
        else
        {
            m_ui_container[equip_info_root]["wear_level_desc"].labelStyle = LabelStyle.Red24B;
        }
    }

    /// <summary>
    /// Draws up to four crystal slots, using the same is_captured rule as the details page to
    /// enable or disable the action buttons.
    /// </summary>
    private void SetCrystalInfoRoot(Transform crystal_info_root)
    {
        bool is_captured = true;

        int dragon_status;
        if (m_svr_equip.m_status == (int)GAMEEQUIPMENT_STATUS.DRAGON_WEAR)
        {
            dragon_status = DragonModel.GetSelfDragonStatus();
            if(dragon_status != (int)HERO_STATUS.NORMAL && dragon_status != (int)HERO_STATUS.TRAIN)
            {
                is_captured = false;
            }
        }

        // Count is the smaller of the list size and 4. With three entries, slot index 2 is treated
        // as the last slot.
        for (int i = 0, count = (m_svr_equip.m_crystal_list.Count >= 4 ? 4 : m_svr_equip.m_crystal_list.Count); i < count; i++)
        {
            Transform slot_crystal_info_trans = m_ui_container[crystal_info_root][Util.AddParam(i) + "slot_crystal_info"].transform;

            Matter matter = m_svr_equip.m_crystal_list[i];

            if (matter.m_id == -1)
            {
                // An empty last slot shows the lock state while its research level is 0 or below
                // and skips the rest. Once researched, it falls through to the normal empty-slot
                // state.
                if (i == count - 1)
                {
                    int special_slot_research_id = EquipmentModel.GetSpecialSlotResearchIdByPos(m_svr_equip.m_ge.m_pos, m_svr_equip.m_ge.m_category);
                    int research_level = ResearchModel.GetLevel(special_slot_research_id);

                    if (research_level <= 0)
                    {
                        m_ui_container[slot_crystal_info_trans]["lock_status"].SetTab();
                        m_ui_container[slot_crystal_info_trans]["lock_status"]["unlock_slot_btn"].active = is_captured;
                        m_ui_container[slot_crystal_info_trans]["lock_status"]["cant_remove_btn"].active = !is_captured;

                        continue;
                    }
                }

                m_ui_container[slot_crystal_info_trans]["inlay_status"].SetTab();
                m_ui_container[slot_crystal_info_trans]["inlay_status"]["inlay_crystal_btn"].active = is_captured;
                m_ui_container[slot_crystal_info_trans]["inlay_status"]["cant_remove_btn"].active = !is_captured;
                // Empty inlay slots show the quality icon for level 1.
                m_ui_container[slot_crystal_info_trans]["inlay_status"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, 1);
            }
            else
            {
                // A filled slot shows the crystal icon and its level's quality frame. The icon and
                // move button respond only when is_captured is true.
                m_ui_container[slot_crystal_info_trans]["move_status"].SetTab();
                m_ui_container[slot_crystal_info_trans]["move_status"]["icon"].clickable = is_captured;
                m_ui_container[slot_crystal_info_trans]["move_status"]["move_crystal_btn"].active = is_captured;
                m_ui_container[slot_crystal_info_trans]["move_status"]["cant_remove_btn"].active = !is_captured;
                m_ui_container[slot_crystal_info_trans]["move_status"]["icon"].icon = matter.m_icon_name;
                m_ui_container[slot_crystal_info_trans]["move_status"]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level);
            }
        }
    }

    public void view_inlay_crystal_btn(Hashtable hash_param)
    {
    }
    public void view_move_crystal_btn(Hashtable hash_param)
    {
    }

    /// <summary>
    /// Per-row callback reading m_svr_equip_buff_list by index, with the same 1-based shading as
    /// SetEquipBuffList: index 1 is shaded.
    /// </summary>
    private void SetEquipBuffItem(Transform trans, int index)
    {
        EquipBuffBrief buff = m_svr_equip_buff_list[index];

        m_ui_container[trans]["name_desc"].text = buff.m_name;
        m_ui_container[trans]["num_desc"].text = DataUtil.GetBuffNumDesc(buff.m_id, buff.m_type, buff.m_min_num);

        bool is_even = (index + 1)%2 == 0;
        if(m_ui_container[trans]["even_bg"].transform != null)
        {
            m_ui_container[trans]["even_bg"].active = is_even;
        }
    }
    
    public void view_get_crystal_btn(Hashtable hash_param){}
    public void view_resolve_equip_btn(Hashtable hash_param){}
}
