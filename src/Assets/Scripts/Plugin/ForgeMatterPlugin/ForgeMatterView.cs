/*
 * Renders the forge matter window, which has a crystal/material page and a soul/parts page.
 * view_init registers the two pages and the crystal/material sub-tabs, and sets up four vertical
 * lists whose rows are filled by callbacks. The crystal and material rows read
 * m_crystal_material_mat_list, and the soul and parts rows read m_soul_parts_mat_list, so each
 * pair shares one list and only the tab loaded last has matching rows. view_open resets the
 * selections, shows a page from "page_state" and broadcasts a matching action to "ForgeMatter".
 * The view_ handlers take lists, types and filter flags from their tables. The selection handlers
 * store the chosen id and refresh rows with re_pos false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ForgeMatterView : WindowBaseView
{
    private UIPlayTween m_play_tween;

    //灵魂碎片页
    TabGroup m_forge_matter_tab_group = new TabGroup();
    TabGroup m_crystal_material_tab_group = new TabGroup();

    //晶体材料页
    InstantianObjList m_crystal_mat_list_panel_inst = new InstantianObjList();
    InstantianObjList m_material_mat_list_panel_inst = new InstantianObjList();

    /// <summary>
    /// This picks which soul position button SetSoulTabGroupBtn highlights. It is set only in
    /// view_soul_tab.
    /// </summary>
    int m_soul_pos_type;
    int m_parts_buff_type;

    InstantianObjList m_soul_mat_list_panel_inst = new InstantianObjList();
    InstantianObjList m_parts_mat_list_panel_inst = new InstantianObjList();

    /// <summary>
    /// Shared by the soul and parts lists. Both list callbacks are SetSoulPartMatItem, which
    /// indexes this list.
    /// </summary>
    List<Matter> m_soul_parts_mat_list = new List<Matter>();
    //晶体材料页
    int m_crystal_material_mat_type = MatterType.Crystal;
    /// <summary>
    /// Shared by the crystal and material tabs, and replaced each time either tab loads.
    /// </summary>
    List<Matter> m_crystal_material_mat_list = new List<Matter>();
    /// <summary>
    /// A value of -1 means no selection; a row is highlighted when its matter id equals this value.
    /// </summary>
    int m_cur_select_cry_id = -1; //当前选择的晶体ID
    /// <summary>
    /// The material rows and the soul/parts rows both compare against this id, so a selection in
    /// one also applies to the other if ids match.
    /// </summary>
    int m_cur_select_mat_id = -1;

    /// <summary>
    /// Names prepared for container lookups, spelled as the lookups below use them, for example
    /// "caystal_material_tab_group".
    /// </summary>
    static string[] needAddWidgetObj = new string[] { "soul_parts_page", "crystal_material_page", "soul_parts_tab_group" , "caystal_material_tab_group" 
        , "soul_parts_btn_group", "soul_tab_status", "parts_tab_status", 
        "caystal_material_btn_group", "crystal_tab_status", "special_crystal_tab_status", "material_tab_status"
        ,"soul_type_tab_group", "parts_type_tab_group" , "scroll_filter_root"
    };

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);

        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;

        //分页
        m_forge_matter_tab_group.AddTab(m_ui_container["crystal_material_page"].transform);
        m_forge_matter_tab_group.AddTab(m_ui_container["soul_parts_page"].transform);

        //分属性页
        m_crystal_material_tab_group.AddTab(m_ui_container["caystal_material_tab_group"]["crystal_tab_status"].transform);
        m_crystal_material_tab_group.AddTab(m_ui_container["caystal_material_tab_group"]["material_tab_status"].transform);

        // All four lists share the same layout arguments and are sized later through SetListItem.
        m_crystal_mat_list_panel_inst.Init(m_ui_container["crystal_mat_list_panel"].transform, m_ui_container["crystal_mat_list_root"].transform,
	         null, 184f, 188f, 4, InstantianObjList.ScrollDirection.Vertical, true);
        m_crystal_mat_list_panel_inst.SetDynamic(SetCrystalMatItem);


         m_material_mat_list_panel_inst.Init(m_ui_container["material_mat_list_panel"].transform, m_ui_container["material_mat_list_root"].transform,
                 null, 184f, 188f, 4, InstantianObjList.ScrollDirection.Vertical , true);
         m_material_mat_list_panel_inst.SetDynamic(SetMaterialMatItem);

        // The soul and parts lists register the same callback, because both are drawn from
        // m_soul_parts_mat_list.
        m_soul_mat_list_panel_inst.Init(m_ui_container["soul_list_panel"].transform, m_ui_container["soul_list_root"].transform,
             null, 184f, 188f, 4, InstantianObjList.ScrollDirection.Vertical , true);
        m_soul_mat_list_panel_inst.SetDynamic(SetSoulPartMatItem);

        m_parts_mat_list_panel_inst.Init(m_ui_container["parts_list_panel"].transform, m_ui_container["parts_list_root"].transform,
         null, 184f, 188f, 4, InstantianObjList.ScrollDirection.Vertical , true);
        m_parts_mat_list_panel_inst.SetDynamic(SetSoulPartMatItem);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);

        // Clearing the ids on every open keeps a highlight from a previous opening off the new
        // rows.
        m_cur_select_cry_id = -1;
        m_cur_select_mat_id = -1;
        //page state 主页面类型 灵魂碎片或者晶体材料
        int page_state = (int)hash_param["page_state"];
        // Both soul states show soul_parts_page and both crystal states show
        // crystal_material_page; only the broadcast action differs. The full table is forwarded.
        // Any other page_state shows no page and sends nothing.
        switch (page_state)
        {
            case PageState.FORGE_SOUL_PAGE:
                m_forge_matter_tab_group.SetTab("soul_parts_page");
                MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_soul_page"), hash_param);
                break;
            case PageState.FORGE_PARTS_PAGE:
                m_forge_matter_tab_group.SetTab("soul_parts_page");
                MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_parts_tab"), hash_param);
                break;
            case PageState.FORGE_CRYSTAL_MATERIAL_PAGE:
                m_forge_matter_tab_group.SetTab("crystal_material_page");
                MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_crystal_material_page"), hash_param);
                break;
            case PageState.FORGE_CRYSTAL_PAGE:
                m_forge_matter_tab_group.SetTab("crystal_material_page");
                MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_crystal_tab_btn"), hash_param);
                break;
        }

        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if (max_box_collider != null)
        {
            max_box_collider.enabled = true;
        }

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

    void view_soul_tab(Hashtable hash_param)
    {
        m_ui_container["soul_type_btn_group"].active = true;
        // The soul tab shows the position buttons and hides the filter bar, while view_parts_tab
        // does the reverse.
        m_ui_container["soul_parts_page"]["scroll_filter_root"].active = false;
        m_ui_container["soul_parts_group"]["soul_status"].SetTab();
        m_ui_container["soul_parts_page"]["window_top_root"]["title"].text = DocmData.GetLabel(49411);

        // The list and "soul_pos_type" are read without checks, so both keys must be present.
        m_soul_parts_mat_list = (List<Matter>)hash_param["soul_parts_mat_list"];
        m_soul_pos_type = (int)hash_param["soul_pos_type"];
        SetSoulTabGroupBtn();

        // An empty list gives zero rows, and no_soul_status is shown in their place.
        SetListItem(m_soul_mat_list_panel_inst, m_soul_parts_mat_list.Count);

        if (m_soul_parts_mat_list.Count > 0)
        {
            m_ui_container["soul_status"]["no_soul_status"].active = false;
        }
        else
        {
            m_ui_container["soul_status"]["no_soul_status"].active = true;
        }
    }

    void view_parts_tab(Hashtable hash_param)
    {
        m_ui_container["soul_type_btn_group"].active = false;
        m_ui_container["soul_parts_page"]["scroll_filter_root"].active = true;
        m_ui_container["soul_parts_group"]["parts_status"].SetTab();
        m_ui_container["soul_parts_page"]["window_top_root"]["title"].text = DocmData.GetLabel(49412);

        // The filter label shows one label in green when the filter is on and another in white
        // when it is off.
        bool is_filter_on = (bool)hash_param["is_filter_on"];
        if (is_filter_on)
        {
            m_ui_container["soul_parts_page"]["scroll_filter_root"]["filter_status_desc"].text = DocmData.GetLabel(49377);
            m_ui_container["soul_parts_page"]["scroll_filter_root"]["filter_status_desc"].labelStyle = LabelStyle.Green24N;
        }
        else {
            m_ui_container["soul_parts_page"]["scroll_filter_root"]["filter_status_desc"].text = DocmData.GetLabel(49378);
            m_ui_container["soul_parts_page"]["scroll_filter_root"]["filter_status_desc"].labelStyle = LabelStyle.White24N;
        }
        // This replaces the shared list, so the soul list's rows now read parts data too.
        m_soul_parts_mat_list = (List<Matter>)hash_param["soul_parts_mat_list"];

        SetListItem(m_parts_mat_list_panel_inst, m_soul_parts_mat_list.Count);

        if (m_soul_parts_mat_list.Count > 0)
        {
            m_ui_container["parts_status"]["no_parts_status"].active = false;
        }
        else
        {
            m_ui_container["parts_status"]["no_parts_status"].active = true;
        }

    }

    void SetSoulTabGroupBtn()
    {
        // Values not listed leave every position button unchanged. WEAPON_POS maps to the button
        // named "widget_soul_tab_btn".
        switch (m_soul_pos_type)
        {
            case SoulPos.NULL_POS:
                m_ui_container["soul_type_btn_group"]["all_soul_tab_btn"].SetButton();
                break;

            case SoulPos.HEAD_POS:
                m_ui_container["soul_type_btn_group"]["head_soul_tab_btn"].SetButton();
                break;

            case SoulPos.CHEST_POS:
                m_ui_container["soul_type_btn_group"]["chest_soul_tab_btn"].SetButton();
                break;

            case SoulPos.LEG_POS:
                m_ui_container["soul_type_btn_group"]["leg_soul_tab_btn"].SetButton();
                break;

            case SoulPos.TAIL_POS:
                m_ui_container["soul_type_btn_group"]["tail_soul_tab_btn"].SetButton();
                break;

            case SoulPos.WEAPON_POS:
                m_ui_container["soul_type_btn_group"]["widget_soul_tab_btn"].SetButton();
                break;
        }
    }

    void view__d_soul_part_mat_item(Hashtable hash_param)
    {
        // The id goes into m_cur_select_mat_id, the field the material rows also read.
        m_cur_select_mat_id = (int)hash_param["select_id"];
        int matter_type = (int)hash_param["matter_type"];
        // Only Soul and Parts refresh a list. For any other type the id is stored but no rows are
        // redrawn.
        if (matter_type == MatterType.Soul)
        {
            SetListItem(m_soul_mat_list_panel_inst, m_soul_parts_mat_list.Count, false);
        }
        else if (matter_type == MatterType.Parts)
        {
            SetListItem(m_parts_mat_list_panel_inst, m_soul_parts_mat_list.Count, false);
        }
    }

    //晶体材料页
    public void view_crystal_material_page(Hashtable hash_param)
    {
        SetCrystalMaterialPage(hash_param);
    }

    //设置晶体材料页
    void SetCrystalMaterialPage(Hashtable hash_param)
    {
        // Cancelled before InvokeRepeating at the end, so opening the page twice does not stack
        // two repeats.
        CancelInvoke("UpdateCrystalMaterialPage");

        m_forge_matter_tab_group.SetTab("crystal_material_page");
        // The filter bar and crystal tab group start hidden. SetCrystalTabBtn turns them on for
        // crystals, and the material path leaves them off.
        m_ui_container["scroll_filter_root"].active = false;
        m_ui_container["crystal_tab_group"].active = false;

        // SetCrystalTabBtn later replaces this title with label 49297, while SetMaterialTabBtn
        // sets 49296 again.
        m_ui_container["crystal_material_page"]["window_top_root"]["title"].text = DocmData.GetLabel(49296);

        m_crystal_material_mat_type = (int)hash_param["crystal_material_mat_type"];
        SetCrystalMaterialBtnGroup(hash_param);

        InvokeRepeating("UpdateCrystalMaterialPage", 1f, 1f);
    }

    //更新晶体材料页
    void UpdateCrystalMaterialPage()
    {
        // The repeat stops itself once the crystal/material page is inactive; it does nothing
        // else.
        if (m_ui_container["crystal_material_page"].active == false)
        {
            CancelInvoke("UpdateCrystalMaterialPage");
            return;
        }

    }

    //设置晶体材料页面切换按钮
    void SetCrystalMaterialBtnGroup(Hashtable hash_param)
    {
        // Only Crystal and Matter are handled; any other type changes neither the sub-tab nor the
        // list.
        switch (m_crystal_material_mat_type)
        {
            case MatterType.Crystal:
                SetCrystalTabBtn(hash_param);
            break;

            case MatterType.Matter:
                SetMaterialTabBtn(hash_param);
            break;
        }
    }

    //控制器消息
    public void view_crystal_tab_btn(Hashtable hash_param)
    {
        SetCrystalTabBtn(hash_param);
    }

    //切换至晶体材料页面
    void SetCrystalTabBtn(Hashtable hash_param)
    {
        // The type is read again here, so the message entry view_crystal_tab_btn also updates the
        // field and not only SetCrystalMaterialPage.
        m_crystal_material_mat_type = (int)hash_param["crystal_material_mat_type"];

        m_ui_container["crystal_material_page"]["window_top_root"]["title"].text = DocmData.GetLabel(49297);
        m_ui_container["scroll_filter_root"].active = true;
        m_ui_container["crystal_tab_group"].active = true;
        SetCrystalTabStatus(hash_param);
    }
    //控制器消息
    public void view_material_tab_btn(Hashtable hash_param)
    {
        SetMaterialTabBtn(hash_param);

    }
    //切换至材料页
    void SetMaterialTabBtn(Hashtable hash_param)
    {
        m_crystal_material_mat_type = (int)hash_param["crystal_material_mat_type"];
        m_ui_container["crystal_material_page"]["window_top_root"]["title"].text = DocmData.GetLabel(49296);

        SetMaterialTabStatus(hash_param);

    }
    //设置晶体tab状态
    void SetCrystalTabStatus(Hashtable hash_param)
    {
        m_crystal_material_tab_group.SetTab("crystal_tab_status");

        // The keys "is_filter_on", "crystal_type" and "crystal_material_mat_list" must all be
        // present, or their casts fail.
        bool is_filter_on = (bool)hash_param["is_filter_on"];
        if (is_filter_on)
        {
            m_ui_container["crystal_material_page"]["scroll_filter_root"]["filter_status_desc"].text = DocmData.GetLabel(49377);
            m_ui_container["crystal_material_page"]["scroll_filter_root"]["filter_status_desc"].labelStyle = LabelStyle.Green24N;
        }
        else
        {
            m_ui_container["crystal_material_page"]["scroll_filter_root"]["filter_status_desc"].text = DocmData.GetLabel(49378);
            m_ui_container["crystal_material_page"]["scroll_filter_root"]["filter_status_desc"].labelStyle = LabelStyle.White24N;
        }

        int crystal_type = (int)hash_param["crystal_type"];
        // COMMON highlights the common crystal button, and any other crystal type highlights the
        // special one.
        if (crystal_type == CrystalType.COMMON)
        {
            m_ui_container["crystal_group_btn"].SetButton();
        }
        else
        {
            m_ui_container["special_crystal_group_btn"].SetButton();
        }

        // This replaces the list shared with the material tab, so SetMaterialMatItem would now
        // read crystals.
        m_crystal_material_mat_list = (List<Matter>)hash_param["crystal_material_mat_list"];

        SetListItem(m_crystal_mat_list_panel_inst, m_crystal_material_mat_list.Count);

        if (m_crystal_material_mat_list.Count > 0)
        {
            m_ui_container["crystal_tab_status"]["no_material_status"].active = false;
        }
        else {

            m_ui_container["crystal_tab_status"]["no_material_status"].active = true;
            // When the list is empty, the no-material message uses a different label for common
            // and special crystals.
            if (crystal_type == CrystalType.COMMON)
            {
                m_ui_container["crystal_tab_status"]["no_material_status"]["level_desc"].text = DocmData.GetLabel(49270);
            }
            else
            {
                m_ui_container["crystal_tab_status"]["no_material_status"]["level_desc"].text = DocmData.GetLabel(49271);
            }
        }
    }

    public void view__d_crystal_mat_item(Hashtable hash_param)
    {
        // Only the crystal list is refreshed, with re_pos false, so the highlight moves to the row
        // whose id matches.
        m_cur_select_cry_id = (int)hash_param["select_id"];
        SetListItem(m_crystal_mat_list_panel_inst, m_crystal_material_mat_list.Count, false);
    }

    /// <summary>
    /// Sizes a list. A count of 0 gives 0 rows. A count from 1 to 28 gives 28 rows. Above 28 the
    /// count rounds up to a multiple of 4: 29 gives ((29+3)/4)*4 = 32, and 32 stays 32. Slots past
    /// the real count show the empty style through the row callbacks.
    /// </summary>
    void SetListItem(InstantianObjList instan, int count, bool re_pos = true)
    {
        var max = 0;
        if(count > 0)
        {
            max = (count > 28) ? (((count + 3) / 4) * 4) : 28;
        }

        instan.SetLayerMaxIdx(max, re_pos);
    }

    void SetCrystalMatItem(Transform trans, int index)
    {
        // Indexes at or past the list count are padding slots from SetListItem and show the empty
        // root.
        if (index < m_crystal_material_mat_list.Count)
        {
            m_ui_container[trans]["mat_root"].SetTab();
            Matter matter = m_crystal_material_mat_list[index];
            // The row object is renamed from the matter id, so a reused row takes the name of the
            // matter it now shows.
            m_ui_container[trans].transform.name = Util.AddParam(matter.m_id) + "crystal_mat_item";
            m_ui_container[trans]["icon"].icon = matter.m_icon_name;
            m_ui_container[trans]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level);
            m_ui_container[trans]["level_desc"].text = DocmData.GetEscLabel(EscFormat.MATTER_LEVEL, matter.m_level.ToString());

            m_ui_container[trans]["name_desc"].text = matter.m_name;
            m_ui_container[trans]["num_desc"].text = Util.LongValueToCommaString(matter.m_num);
            // Only the row whose id equals m_cur_select_cry_id shows the selected background, and
            // the unselected background is always turned off.
            m_ui_container[trans]["tab_selected_bg"].active = matter.m_id == m_cur_select_cry_id;
            m_ui_container[trans]["tab_unselect_bg"].active = false;

        }
        else
        {
            m_ui_container[trans]["empty_mat_root"].SetTab();
        }
    }

    void SetMaterialTabStatus(Hashtable hash_param)
    {
        // Unlike the crystal tab, this shows no filter label and no crystal-type buttons, and its
        // empty message has a single text.
        m_crystal_material_tab_group.SetTab("material_tab_status");

        m_crystal_material_mat_list = (List<Matter>)hash_param["crystal_material_mat_list"];

        SetListItem(m_material_mat_list_panel_inst, m_crystal_material_mat_list.Count);

        if (m_crystal_material_mat_list.Count > 0)
        {
            m_ui_container["material_tab_status"]["no_material_status"].active = false;
        }
        else
        {
            m_ui_container["material_tab_status"]["no_material_status"].active = true;
        }
    }

    public void view__d_material_mat_item(Hashtable hash_param)
    {
        // This writes the same field that soul/parts selections use, then redraws only the
        // material list.
        m_cur_select_mat_id = (int)hash_param["select_id"];
        SetListItem(m_material_mat_list_panel_inst, m_crystal_material_mat_list.Count, false);
    }

    void SetMaterialMatItem(Transform trans, int index)
    {
        // This follows the same padding rule as SetCrystalMatItem, but highlights against
        // m_cur_select_mat_id.
        if (index < m_crystal_material_mat_list.Count)
        {
            m_ui_container[trans]["mat_root"].SetTab();
            Matter matter = m_crystal_material_mat_list[index];
            m_ui_container[trans].transform.name = Util.AddParam(matter.m_id) + "material_mat_item";
            m_ui_container[trans]["icon"].icon = matter.m_icon_name;
            m_ui_container[trans]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level);
            m_ui_container[trans]["level_desc"].text = DocmData.GetEscLabel(EscFormat.MATTER_LEVEL, matter.m_level.ToString());

            m_ui_container[trans]["name_desc"].text = matter.m_name;
            m_ui_container[trans]["num_desc"].text = Util.LongValueToCommaString(matter.m_num);
            m_ui_container[trans]["tab_selected_bg"].active = matter.m_id == m_cur_select_mat_id;
            m_ui_container[trans]["tab_unselect_bg"].active = false;
        }
        else
        {
            m_ui_container[trans]["empty_mat_root"].SetTab();
        }
    }

    //灵魂和部件页
    void SetSoulPartMatItem(Transform trans, int index)
    {
        // Called for both the soul list and the parts list, so the two panels draw from whichever
        // list was loaded last.
        if (index < m_soul_parts_mat_list.Count)
        {
            m_ui_container[trans]["mat_root"].SetTab();
            Matter matter = m_soul_parts_mat_list[index];
            m_ui_container[trans].transform.name = Util.AddParam(matter.m_id) + "soul_part_mat_item";
            m_ui_container[trans]["icon"].icon = matter.m_icon_name;
            m_ui_container[trans]["quality_icon"].icon = DataUtil.GetIconName(ICON_TYPE.EQUIPMENT_QUALITY, matter.m_level);
            m_ui_container[trans]["level_desc"].text = DocmData.GetEscLabel(EscFormat.MATTER_LEVEL, matter.m_level.ToString());
            m_ui_container[trans]["name_desc"].text = matter.m_name;
            m_ui_container[trans]["num_desc"].text = Util.LongValueToCommaString(matter.m_num);
            m_ui_container[trans]["tab_selected_bg"].active = matter.m_id == m_cur_select_mat_id;
            m_ui_container[trans]["tab_unselect_bg"].active = false;
        }
        else
        {
            m_ui_container[trans]["empty_mat_root"].SetTab();
        }
    }
}
