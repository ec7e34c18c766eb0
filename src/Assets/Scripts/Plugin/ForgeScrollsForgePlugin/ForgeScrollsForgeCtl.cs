/*
 * Controls the scroll forging list window. It takes action messages sent through
 * MsgManager.Broadcast and hands data to the view with AddParam and RenderView.
 * action_scrolls_design_page builds the sorted list of owned scroll briefs for the current filter,
 * plus two maps keyed by scroll id for the selected quality and the requirement display; it keeps
 * the incoming maps when they are passed. Button handlers read the scroll id from ancestor
 * transform names, update state and re-render. The forge button checks an active forge (offering a
 * gem speed-up), the soul forge level and free grids before opening ForgeForgingDetails, and the
 * speed-up and unlock callbacks resume from m_scrolls_equip_brief.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ForgeScrollsForgeCtl : WindowBaseCtl
{
    /// <summary>
    /// The brief of the scroll whose forge button was pressed last. The research, speed-up and
    /// unlock callbacks read it, so they depend on action_normal_can_forge_btn having run first.
    /// </summary>
    private ScrollsEquipBrief m_scrolls_equip_brief = new ScrollsEquipBrief();
    /// <summary>
    /// Gem cost computed when the speed-up window opens. action_speed_up_callback compares it with
    /// the consume-remind threshold.
    /// </summary>
    private int m_gem_cost = 0;

    //cache call back ///////////////////////////////////////////////////////////
    private string m_callback = string.Empty;
    //************************************End*****************************************///

    //model cache 
    int m_cur_scroll_type = (int)EquipmentModel.ScrollsType.NONE; // -1为全部分组  0 为 普通  1 为 灵魂
    /// <summary>
    /// Maps each scroll id to its 1-based selected quality, which defaults to that scroll's
    /// m_max_chance_index. The forge paths look up the soul level here by id.
    /// </summary>
    Dictionary<int, int> m_select_quality_dic = new Dictionary<int, int>(); // one to one seector player select quality
    /// <summary>
    /// Maps each scroll id to whether its requirement section is shown. The default is false, and
    /// action_display_btn sets true.
    /// </summary>
    Dictionary<int, bool> m_require_display_dic = new Dictionary<int, bool>(); // one to one 是否显示下面的需要内容

    /// <summary>
    /// The sorted briefs from the last page request. The detail and quality-tab handlers search it
    /// by m_sb.m_id.
    /// </summary>
    List<ScrollsEquipBrief> m_scrolls_equip_list = new List<ScrollsEquipBrief>(); //来自Model层每一个Equip的公共内容

    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    /// <summary>
    /// Stores an optional callback message name, which action_close broadcasts, and resets the
    /// filter to all groups.
    /// </summary>
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        m_callback = hash_param.ContainsKey("callback") ? (string)hash_param["callback"] : string.Empty;
        m_cur_scroll_type = (int)EquipmentModel.ScrollsType.NONE;
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        // The stored callback gets an empty Hashtable and is then cleared, so it fires once for
        // each open that supplied it.
        if (string.IsNullOrEmpty(m_callback) == false)
            MsgManager.Broadcast(m_callback, new Hashtable());
        m_callback = string.Empty;
        RenderView(hash_param);
    }

    //具体更新界面的数据有窗口 Ctrl直接处理
    public IEnumerator action_scrolls_design_page(Hashtable hash_param)
    {
        // Fetched again from the model on each request, so the list follows the current filter and
        // the latest owned scrolls.
        m_scrolls_equip_list = EquipmentModel.GetOwnScrollsEquipBriefList(m_cur_scroll_type);
        m_scrolls_equip_list.Sort(EquipmentModel.SortForgeScrollsEquipList);
        AddParam(hash_param, "scrolls_equip_list", m_scrolls_equip_list);

        // Default maps built from the fresh list. Ids must be unique, since Dictionary.Add throws
        // on a duplicate key.
        Dictionary<int, int> select_quality_dic = new Dictionary<int, int>();
        Dictionary<int, bool> require_display_dic = new Dictionary<int, bool>();
        for (int tmp = 0; tmp < m_scrolls_equip_list.Count; ++tmp)
        {
            select_quality_dic.Add(m_scrolls_equip_list[tmp].m_sb.m_id, m_scrolls_equip_list[tmp].m_max_chance_index);
            require_display_dic.Add(m_scrolls_equip_list[tmp].m_sb.m_id, false);
        }

        // Maps supplied by the caller take priority, so action_refresh keeps the player's chosen
        // tabs and open sections. The defaults apply only when a map is absent.
        m_select_quality_dic = hash_param.ContainsKey("select_quality_dic") ? (Dictionary<int, int>)hash_param["select_quality_dic"] : select_quality_dic;
        m_require_display_dic = hash_param.ContainsKey("require_display_dic") ? (Dictionary<int, bool>)hash_param["require_display_dic"] : require_display_dic;
        AddParam(hash_param, "select_quality_dic", m_select_quality_dic);
        AddParam(hash_param, "require_display_dic", m_require_display_dic);
        AddParam(hash_param, "scroll_type", m_cur_scroll_type);
        int scrolls_num = EquipmentModel.GetForgeScrollsNum();
        AddParam(hash_param, "scrolls_num", scrolls_num);

        // re_pos defaults to true. action_refresh and the quality-tab and display handlers pass
        // false instead.
        bool re_pos = hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true;
        AddParam(hash_param, "re_pos", re_pos);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_scrolls_design_page_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// The scroll id is the first AddParam value in the button's grandparent name. If several
    /// entries match, the last one is used; if none match, an empty brief is sent to
    /// ForgeScrollsDetail under the key that window reads.
    /// </summary>
    public IEnumerator action_detail_btn(Hashtable hash_param) //reserver
    {
        Transform tran = (Transform)hash_param["button"];
        List<string> param_list = Util.GetParamList(tran.parent.parent.name);
        int id = 0;
        if (int.TryParse(param_list[0], out id) == false)
        {
            Debug.LogError("param error");
            yield break;
        }
        ScrollsEquipBrief scrolls_equip_brief = new ScrollsEquipBrief();
        for (int tmp = 0; tmp < m_scrolls_equip_list.Count; ++tmp)
        {
            if (m_scrolls_equip_list[tmp].m_sb.m_id == id)
                scrolls_equip_brief = m_scrolls_equip_list[tmp];
        }
        Hashtable param = new Hashtable();
        param.Add("srolls_brief", scrolls_equip_brief);
        MsgManager.Broadcast(MsgHelper.Action("ForgeScrollsDetail", "action_open"), param);
    }

    //刷新墙上装备的信息
    public IEnumerator action_refresh(Hashtable hash_param)
    {
        // After a forge the window closes. Otherwise the page is requested again with the current
        // maps and re_pos false.
        bool is_forge = hash_param.ContainsKey("is_forge") ? (bool)hash_param["is_forge"] : false;
        if (is_forge)
        {
            //当前窗口关闭掉
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
            yield break;
        }
        Hashtable param = new Hashtable();
		param.Add("re_pos",false);
		param.Add("select_quality_dic", m_select_quality_dic);
		param.Add("require_display_dic", m_require_display_dic);
		MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_scrolls_design_page"), param);
        RenderView(hash_param);
    }

    public IEnumerator action_normal_can_forge_btn(Hashtable hash_param)
    {
        //获取当前要锻造的站位
        Transform tran = (Transform)hash_param["button"];
        // The forge button sits one level deeper than the detail button, so the id is read from
        // its great-grandparent's name.
        List<string> param_list = Util.GetParamList(tran.parent.parent.parent.name);
        int id = 0;
        if (int.TryParse(param_list[0], out id) == false)
        {
            Debug.LogError("param error");
            yield break;
        }
        Hashtable param = new Hashtable();
        // The brief is fetched again from the model by id rather than taken from
        // m_scrolls_equip_list.
        m_scrolls_equip_brief = EquipmentModel.GetScrollsEquipBriefById(id, true);
        // First check: while smelting and an EQUIP_FORGE action exists, the finish window is
        // offered with the gem cost, and forging stops here.
        if (EquipmentModel.HasSmeltingEquip())
        {
            List<ActionDetail> ad_list = ActionModel.GetActionDetailList(Const.ACTION_ENUM.EQUIP_FORGE, 0);
            if (ad_list.Count > 0)
            {
                // The remaining time is the action end minus the game time, cast to int and
                // converted to gems. An end of 1000 at time 940 passes 60.
                long time_left = ad_list[0].m_time_end - TimerManager.GameTime();
                m_gem_cost = DataUtil.TimeToGem((int)time_left);
                Hashtable hash = new Hashtable();
                hash.Add("gem_cost", m_gem_cost);
                hash.Add("action_callback", MsgHelper.Action(m_cur_plugin, "action_speed_up_callback"));
                MsgManager.Broadcast(MsgHelper.Action("ForgeForgingFinish", "action_open"), hash);
                yield break;
            }
        }

        // Second check, for soul equipment only. The level is the quality selected for this
        // scroll, and the id must be in m_select_quality_dic or the lookup throws.
        if (m_scrolls_equip_brief.m_ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL)
        {
            int lv = m_select_quality_dic[m_scrolls_equip_brief.m_sb.m_id];

            // If that level cannot be forged yet, a two-button prompt opens, and its right button
            // leads to action_go_research_forge_lv.
            if (EquipmentModel.CanSoulEquipForgeByLv(lv) == false)
            {
                Hashtable info_param = new Hashtable();
                info_param.Add("button_num", 2);
                info_param.Add("title", DocmData.GetLabel(49430));
                info_param.Add("content", DocmData.GetLabel(49431));
                info_param.Add("left_btn_lb", DocmData.GetLabel(49223));
                info_param.Add("right_btn_lb", DocmData.GetLabel(49432));
                info_param.Add("right_callback", MsgHelper.Action(m_cur_plugin, "action_go_research_forge_lv"));
                MsgManager.Broadcast(MsgHelper.Action("PromptInfo", "action_open"), info_param);
                yield break;
            }


            param.Add("soul_id", EquipmentModel.LevelTypeToId(m_scrolls_equip_brief.m_ge.m_soul_type, lv));
        }

        // Third check: when the used grids reach the limit (for example a limit of 50 and 50
        // used), the unlock window opens with action_unlock_gride_callback as its callback.
        if (EquipmentModel.GetPlayerGridLimit() <= EquipmentModel.GetPlayerCostGrid())
        {
            Hashtable map = new Hashtable();
            map.Add("call_back", MsgHelper.Action(m_cur_plugin, "action_unlock_gride_callback"));
            MsgManager.Broadcast(MsgHelper.Action("ForgeUnlockEquipGride", "action_open"), map);
            yield break;
        }


        // All checks passed. The details window gets the brief and calls action_refresh when it is
        // done, and soul_id is present only for soul equipment.
        param.Add("scrolls_equip_brief", m_scrolls_equip_brief);
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
        MsgManager.Broadcast(MsgHelper.Action("ForgeForgingDetails", "action_open"), param);
        RenderView(hash_param);
    }

    /// <summary>
    /// Opens the research page at the tech id for the soul level currently selected on the last
    /// forged scroll.
    /// </summary>
    IEnumerator action_go_research_forge_lv(Hashtable hash_param)
    {
        int lv = m_select_quality_dic[m_scrolls_equip_brief.m_sb.m_id];
        int tech_id = EquipmentModel.GetSoulEquipForgeLvResearchId(lv);
        int page_status = 2;
        Hashtable param = new Hashtable();
        param.Add("page_status", page_status);
        param.Add("tech_id", tech_id);
        MsgManager.Broadcast(MsgHelper.Action("Research", "action_open"), param);
        yield break;
    }

    IEnumerator action_speed_up_callback(Hashtable hash_param)
    {
        // Costs below the GetConsumeRemind threshold go straight to the real speed-up. Higher
        // costs first show a consume prompt whose callback is that same action.
        if (m_gem_cost < DataUtil.GetConsumeRemind())
        {
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_speed_up_real_callback"), new Hashtable());
            yield break;
        }
        string call_back = MsgHelper.Action(m_cur_plugin, "action_speed_up_real_callback");
        string content = DocmData.GetLabel(16030);
        MdUtil.ConsumeRemind(call_back, content, new Hashtable(), string.Empty, string.Empty, string.Empty);
    }

    /// <summary>
    /// Requests the gem speed-up for the first EQUIP_FORGE action, with the cost computed again
    /// from the time left now. A nonzero error code ends the chain. If no action exists, the
    /// request is skipped and the later checks still run.
    /// </summary>
    public IEnumerator action_speed_up_real_callback(Hashtable hash_param)
    {
        List<ActionDetail> ad_list = ActionModel.GetActionDetailList(Const.ACTION_ENUM.EQUIP_FORGE, 0);
        if (ad_list.Count > 0)
        {
            ActionDetail ad = ad_list[0];
            long time_left = ad.m_time_end - TimerManager.GameTime();
            MdNetParam mdnp = ActionModel.RequestGemSpeedUp(ad_list[0].m_action_id, DataUtil.TimeToGem((int)time_left));
            yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
            int err_code = NetProtocol.GetErrCode(mdnp);
            if (err_code != 0)
            {
                yield break;
            }
        }

        // After one second the grids are checked again. Details open only when nothing is
        // smelting, and soul_id is added for every category.
        yield return new WaitForSeconds(1.0f);
        if (EquipmentModel.GetPlayerGridLimit() <= EquipmentModel.GetPlayerCostGrid())
        {
            Hashtable map = new Hashtable();
            map.Add("call_back", MsgHelper.Action(m_cur_plugin, "action_unlock_gride_callback"));
            MsgManager.Broadcast(MsgHelper.Action("ForgeUnlockEquipGride", "action_open"), map);
            yield break;
        }

        if (EquipmentModel.HasSmeltingEquip() == false)
        {
            Hashtable param = new Hashtable();
            param.Add("status", 0);//0 need add 1 not need add
            param.Add("scrolls_equip_brief", m_scrolls_equip_brief);
            param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
            // The Forge main page gets its own empty Hashtable, and param goes only to
            // ForgeForgingDetails.
            MsgManager.Broadcast(MsgHelper.Action("Forge", "action_forge_main_page"), new Hashtable());
            int lv = m_select_quality_dic[m_scrolls_equip_brief.m_sb.m_id];
            param.Add("soul_id", EquipmentModel.LevelTypeToId(m_scrolls_equip_brief.m_ge.m_soul_type, lv));
            MsgManager.Broadcast(MsgHelper.Action("ForgeForgingDetails", "action_open"), param);
        }
    }

    /// <summary>
    /// Does nothing while the grids are still full. Otherwise it opens forging details from the
    /// stored brief and the selected level, without checking smelting again.
    /// </summary>
    public IEnumerator action_unlock_gride_callback(Hashtable hash_param)
    {
        if (EquipmentModel.GetPlayerGridLimit() <= EquipmentModel.GetPlayerCostGrid())
        {
            yield break;
        }

        Hashtable param = new Hashtable();
        param.Add("status", 0);//0 need add 1 not need add
        param.Add("scrolls_equip_brief", m_scrolls_equip_brief);
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
        int lv = m_select_quality_dic[m_scrolls_equip_brief.m_sb.m_id];
        param.Add("soul_id", EquipmentModel.LevelTypeToId(m_scrolls_equip_brief.m_ge.m_soul_type, lv));
        MsgManager.Broadcast(MsgHelper.Action("ForgeForgingDetails", "action_open"), param);
    }

    //Buff BG 的Btn
    public IEnumerator action__d_equip_item_quality_btn(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        // The tab index comes from the button's own name, and the scroll id from its
        // great-grandparent's name.
        List<string> param_list = Util.GetParamList(tran.name);
        int select_quality_idx = 0;
        if (int.TryParse(param_list[0], out select_quality_idx) == false)
        {
            Debug.LogError("param error");
            yield break;
        }

        param_list = Util.GetParamList(tran.parent.parent.parent.name);
        int id = 0;
        if (int.TryParse(param_list[0], out id) == false)
        {
            Debug.LogError("param error");
            yield break;
        }

        // Removing first and then adding overwrites the quality for this id whether it existed or
        // not.
        if (m_select_quality_dic.ContainsKey(id) == true)
            m_select_quality_dic.Remove(id);
        m_select_quality_dic.Add(id, select_quality_idx);
        AddParam(hash_param, "select_quality_dic", m_select_quality_dic);
        AddParam(hash_param, "re_pos", false);

        ScrollsEquipBrief scrolls_equip_brief = new ScrollsEquipBrief();
        for (int tmp = 0; tmp < m_scrolls_equip_list.Count; ++tmp)
        {
            if (m_scrolls_equip_list[tmp].m_sb.m_id == id)
                scrolls_equip_brief = m_scrolls_equip_list[tmp];
        }

        // The view receives the matching brief, or an empty brief if none matches, along with the
        // row transform, so only that row is redrawn.
        AddParam(hash_param, "scrolls_equip_brief", scrolls_equip_brief);
        AddParam(hash_param, "trans", tran.parent.parent.parent);
        RenderView(hash_param);
    }

    public IEnumerator action_display_btn(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        // The id comes from the grandparent name, and the section is marked shown.
        List<string> param_list = Util.GetParamList(tran.parent.parent.name);
        int id = 0;
        if (int.TryParse(param_list[0], out id) == false)
        {
            Debug.LogError("param error");
            yield break;
        }

        if (m_require_display_dic.ContainsKey(id) == true)
            m_require_display_dic.Remove(id);
        m_require_display_dic.Add(id, true);
        AddParam(hash_param, "require_display_dic", m_require_display_dic);
        AddParam(hash_param, "re_pos", false);

        RenderView(hash_param);
    }

    /// <summary>
    /// Re-renders with the incoming parameters only.
    /// </summary>
    public IEnumerator action_guide_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_scrolls_design_help_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_filter_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_scrolls_bag_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Opens the Get window for mall and world-map chests, with action_refresh as its callback.
    /// </summary>
    public IEnumerator action_get_material_btn(Hashtable hash_param) // reserve
    {
        Hashtable param = new Hashtable();
        param.Add("chest_type_status", 1);
        List<int> chest_type_list = new List<int>();
        chest_type_list.Add((int)ChestDetail.ChestType.CHEST_TYPE_MALL);
        chest_type_list.Add((int)ChestDetail.ChestType.CHEST_TYPE_WORLD_MAP);
        param.Add("chest_type_list", chest_type_list);
        param.Add("window_title", DocmData.GetLabel(61003));
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_refresh"));
        MsgManager.Broadcast(MsgHelper.Action("Get", "action_open"), param);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Opens HelpInfo with the FORGE_NORMAL source type.
    /// </summary>
    public IEnumerator action_help_info_btn(Hashtable hash_param) // reserve
    {
        Hashtable param = new Hashtable();
        param.Add("src_type", (int)HELP_INFO_SRC_TYPE.FORGE_NORMAL);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), param);
        RenderView(hash_param);
        yield break;
    }

    /// <summary>
    /// Sets the filter and requests the page with the button's own parameters. If they carry no
    /// maps, the selections are rebuilt from the defaults.
    /// </summary>
    public IEnumerator action_all_group_btn(Hashtable hash_param) // reserve  // 下一个View的  转化的按钮  然 后发送 更新全部的
    {
        m_cur_scroll_type = (int)EquipmentModel.ScrollsType.NONE;
        MsgManager.Broadcast(MsgHelper.Action("ForgeScrollsForge", "action_scrolls_design_page"), hash_param);
        yield break;
    }

    public IEnumerator action_normal_group_btn(Hashtable hash_param)
    {
        m_cur_scroll_type = (int)EquipmentModel.ScrollsType.NORMAL;
        MsgManager.Broadcast(MsgHelper.Action("ForgeScrollsForge", "action_scrolls_design_page"), hash_param);
        yield break;
    }

    public IEnumerator action_soul_group_btn(Hashtable hash_param)
    {
        m_cur_scroll_type = (int)EquipmentModel.ScrollsType.SOUL;
        MsgManager.Broadcast(MsgHelper.Action("ForgeScrollsForge", "action_scrolls_design_page"), hash_param);
        yield break;
    }
}
