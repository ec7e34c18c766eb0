/*
 * Runs the forge matter window: it reacts to UI actions, keeps the current page state, soul
 * position, crystal type and filter list, builds matter lists from MatterModel, and hands them to
 * RenderView under AddParam keys. Tab and group buttons change one field, then broadcast a tab
 * action back to this plugin, so a single handler rebuilds each list. Item clicks read a numeric
 * id from the button's name, look up the matter and open ForgeMatterDetails. The filter button
 * opens ForgeFilter with a callback action, and that action receives the edited list back under
 * "fi_list".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ForgeMatterCtl : WindowBaseCtl
{
    /// <summary>
    /// Page state taken from "status" when the window opens, or 0 if the key is absent. It decides
    /// how the filter list is reset on open and which callback action_filter_btn registers.
    /// </summary>
    int m_show_status;

    // 晶石
    int m_crystal_type;

    // 分身
    int m_soul_pos_type;
    /// <summary>
    /// Matter type of the list shown in the soul/parts area. action__d_soul_part_mat_item looks up
    /// clicked ids with it, so it has to match whichever tab last built the list.
    /// </summary>
    int m_soul_parts_mat_type = MatterType.Soul;
    List<Matter> m_soul_parts_mat_list = new List<Matter>();

    // 词条
    int m_parts_buff_type;

    // 晶石材料
    int m_crystal_material_mat_type;
    List<Matter> m_crystal_material_mat_list = new List<Matter>();

    // 过滤
    List<FilterItem> m_fc_list = new List<FilterItem>();

    public ForgeMatterCtl()
    {
    }

    IEnumerator action_init(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_init(hash_param));
    }

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));

        m_show_status = 0;
        if (hash_param.ContainsKey("status"))
        {
            // Unboxing cast, so "status" must hold a boxed int or the cast throws.
            m_show_status = (int)hash_param["status"];
        }

        if (m_show_status == PageState.FORGE_CRYSTAL_PAGE)
        {
            // On the crystal page the filter selection survives reopening, unless the model flag
            // asks for a reset or the list is still empty. Clearing the flag after reloading lets
            // later openings reuse the list.
            if (MatterModel.need_reset_crystal_pack_filter || m_fc_list.Count == 0)
            {
                m_fc_list = BuffInfoModel.GetAllFilterItemList();
                MatterModel.need_reset_crystal_pack_filter = false;
            }

            // Each opening of the crystal page starts on the COMMON crystal group.
            m_crystal_type = CrystalType.COMMON;
        }

        if (m_show_status == PageState.FORGE_PARTS_PAGE)
        {
            // Unlike the crystal page, the parts page reloads the full filter list on every
            // opening.
            m_fc_list = BuffInfoModel.GetAllFilterItemList();
        }

        AddParam(hash_param, "page_state", m_show_status);

        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));

        // When this window closes while the Forge window is active, Forge is told to show its main
        // page.
        if (WindowManager.GetActive("Forge"))
        {
            MsgManager.Broadcast(MsgHelper.Action("Forge", "action_forge_main_page"), new Hashtable());
        }

        RenderView(hash_param);
    }

    #region 灵魂

    // 灵魂主页
    public IEnumerator action_soul_page(Hashtable hash_param)
    {
        // Same effect as the all-souls button: the position is cleared, then the list is rebuilt
        // through action_soul_tab.
        m_soul_pos_type = SoulPos.NULL_POS;
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_soul_tab"), null);
        yield break;
    }

    // 灵魂材料返回按钮
    public IEnumerator action_soul_parts_back_btn(Hashtable hash_param)
    {
        // Closing goes through the same broadcast path as any other action, sent to the current
        // plugin.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        RenderView(hash_param);
        yield break;
    }

    // 灵魂标签
    public IEnumerator action_soul_tab(Hashtable hash_param)
    {
        m_soul_parts_mat_type = MatterType.Soul;
        // Lists soul matter for the position chosen by the last position button.
        m_soul_parts_mat_list = MatterModel.GetSoulMatterListByPos(m_soul_pos_type);

        AddParam(hash_param, "soul_pos_type", m_soul_pos_type);
        AddParam(hash_param, "soul_parts_mat_list", m_soul_parts_mat_list);
        RenderView(hash_param);
        yield break;
    }

    // 词条标签
    public IEnumerator action_parts_tab(Hashtable hash_param)
    {
        // A callback from ForgeFilter brings the edited selection under "fi_list". It replaces the
        // contents of m_fc_list in place rather than swapping the list object.
        if (hash_param.ContainsKey("fi_list"))
        {
            m_fc_list.Clear();
            m_fc_list.AddRange((List<FilterItem>)hash_param["fi_list"]);
        }

        bool is_filter_on = false;
        bool is_all_filter_on = true;
        // is_filter_on ends true if any item is selected, and is_all_filter_on ends true only if
        // every item is. Example: three items with two selected gives on=true and all=false. With
        // all three selected, the check below turns on back to false. An empty list leaves
        // on=false and all=true.
        for (int i = 0; i < m_fc_list.Count; ++i)
        {
            is_filter_on = is_filter_on || m_fc_list[i].m_selected;
            is_all_filter_on = is_all_filter_on && m_fc_list[i].m_selected;
        }

        // 如果过滤规则全选 则认为不过滤
        if (is_all_filter_on)
        {
            is_filter_on = false;
        }

        m_soul_parts_mat_type = MatterType.Parts;
        m_soul_parts_mat_list = MatterModel.GetMatterList(m_soul_parts_mat_type);
        // The filter list is applied to the parts list whatever is_filter_on says. That flag only
        // goes to the view, for display.
        m_soul_parts_mat_list = MatterModel.FilterMatterList(m_soul_parts_mat_list, m_fc_list);
        AddParam(hash_param, "soul_parts_mat_list", m_soul_parts_mat_list);
        AddParam(hash_param, "is_filter_on", is_filter_on);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_all_soul_tab_btn(Hashtable hash_param)
    {
        // Each position button stores its SoulPos and re-enters action_soul_tab through a
        // broadcast with a null parameter table.
        m_soul_pos_type = SoulPos.NULL_POS;
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_soul_tab"), null);
        yield break;
    }

    public IEnumerator action_head_soul_tab_btn(Hashtable hash_param)
    {
        m_soul_pos_type = SoulPos.HEAD_POS;
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_soul_tab"), null);
        yield break;
    }

    public IEnumerator action_chest_soul_tab_btn(Hashtable hash_param)
    {
        m_soul_pos_type = SoulPos.CHEST_POS;
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_soul_tab"), null);
        yield break;
    }

    public IEnumerator action_leg_soul_tab_btn(Hashtable hash_param)
    {
        m_soul_pos_type = SoulPos.LEG_POS;
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_soul_tab"), null);
        yield break;
    }

    public IEnumerator action_tail_soul_tab_btn(Hashtable hash_param)
    {
        m_soul_pos_type = SoulPos.TAIL_POS;
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_soul_tab"), null);
        yield break;
    }

    public IEnumerator action_widget_soul_tab_btn(Hashtable hash_param)
    {
        m_soul_pos_type = SoulPos.WEAPON_POS;
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_soul_tab"), null);
        yield break;
    }

    public IEnumerator action__d_soul_part_mat_item(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        // Clickable items carry their parameters in the transform name. The first parameter must
        // parse as an int id; otherwise the error is logged and nothing is rendered or opened.
        List<string> param_list = Util.GetParamList(tran.name);

        int mat_id = 0;
        if (!int.TryParse(param_list[0], out mat_id))
        {
            Debug.LogError("param error");
            yield break;
        }

        // Looking the id up by the current tab's type lets one handler serve both the soul tab and
        // the parts tab.
        Matter matter = MatterModel.GetMatterById(m_soul_parts_mat_type, mat_id);

        Hashtable param = new Hashtable();
        param.Add("matter", matter);
        // Here the details window opens before the selection is rendered. The crystal and material
        // item handlers render first and open details after a short wait.
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatterDetails", "action_open"), param);

        AddParam(hash_param, "matter_type", m_soul_parts_mat_type);
        AddParam(hash_param, "select_id", mat_id);
        RenderView(hash_param);
    }

    public IEnumerator action_crystal_material_page(Hashtable hash_param)
    {
        // Same list and keys as action_material_tab_btn.
        m_crystal_material_mat_type = MatterType.Matter;
        m_crystal_material_mat_list = MatterModel.GetMatterList(m_crystal_material_mat_type);
        AddParam(hash_param, "crystal_material_mat_type", m_crystal_material_mat_type);
        AddParam(hash_param, "crystal_material_mat_list", m_crystal_material_mat_list);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_crystal_material_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_crystal_tab_btn(Hashtable hash_param)
    {
        if (hash_param.ContainsKey("fi_list"))
        {
            m_fc_list.Clear();
            m_fc_list.AddRange((List<FilterItem>)hash_param["fi_list"]);
        }

        bool is_filter_on = false;
        bool is_all_filter_on = true;
        for (int i = 0; i < m_fc_list.Count; ++i)
        {
            is_filter_on = is_filter_on || m_fc_list[i].m_selected;
            is_all_filter_on = is_all_filter_on && m_fc_list[i].m_selected;
        }

        // 如果过滤规则全选 则认为不过滤
        if (is_all_filter_on)
        {
            is_filter_on = false;
        }

        // The crystal list comes from the current crystal group and then passes through the shared
        // filter list. It is then shown with the same is_filter_on rule as the parts tab.
        m_crystal_material_mat_type = MatterType.Crystal;
        m_crystal_material_mat_list = MatterModel.GetCrystalListByType(m_crystal_type);
        m_crystal_material_mat_list = MatterModel.FilterMatterList(m_crystal_material_mat_list, m_fc_list);

        AddParam(hash_param, "crystal_type", m_crystal_type);
        AddParam(hash_param, "crystal_material_mat_type", m_crystal_material_mat_type);
        AddParam(hash_param, "is_filter_on", is_filter_on);
        AddParam(hash_param, "crystal_material_mat_list", m_crystal_material_mat_list);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_filter_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("fi_list", m_fc_list);

        // 晶石分解页面
        if (m_show_status == PageState.FORGE_CRYSTAL_PAGE)
        {
            // The callback sends the filtered list back to the tab handler of the current page. On
            // any other page state no callback key is added.
            param.Add("call_back_action", MsgHelper.Action(m_cur_plugin, "action_crystal_tab_btn"));
        }
        // 词条合成页面
        else if (m_show_status == PageState.FORGE_PARTS_PAGE)
        {
            param.Add("call_back_action", MsgHelper.Action(m_cur_plugin, "action_parts_tab"));
        }

        MsgManager.Broadcast(MsgHelper.Action("ForgeFilter", "action_open"), param);
        yield break;
    }

    public IEnumerator action_help_info_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("src_type", (int)HELP_INFO_SRC_TYPE.FORGE_BAG);
        MsgManager.Broadcast(MsgHelper.Action("HelpInfo", "action_open"), param);
        yield break;
    }

    public IEnumerator action_special_crystal_tab_btn(Hashtable hash_param)
    {
        // Sets the type field to the literal 1 and passes the same value to GetCrystalListByType
        // as the crystal type. No filter is applied on this path.
        m_crystal_material_mat_type = 1;
        m_crystal_material_mat_list = MatterModel.GetCrystalListByType(m_crystal_material_mat_type);
        AddParam(hash_param, "crystal_material_mat_type", m_crystal_material_mat_type);
        AddParam(hash_param, "crystal_material_mat_list", m_crystal_material_mat_list);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_material_tab_btn(Hashtable hash_param)
    {
        m_crystal_material_mat_type = MatterType.Matter;
        m_crystal_material_mat_list = MatterModel.GetMatterList(m_crystal_material_mat_type);
        AddParam(hash_param, "crystal_material_mat_type", m_crystal_material_mat_type);
        AddParam(hash_param, "crystal_material_mat_list", m_crystal_material_mat_list);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action__d_crystal_mat_item(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        List<string> param_list = Util.GetParamList(tran.name);

        int mat_id = 0;
        if (!int.TryParse(param_list[0], out mat_id))
        {
            Debug.LogError("param error");
            yield break;
        }

        // The matter is looked up before rendering, but the details only open after the wait
        // below.
        Matter matter = MatterModel.GetMatterById(MatterType.Crystal, mat_id);
        AddParam(hash_param, "select_id", mat_id);
        RenderView(hash_param);

        // Pauses 0.2 s of scaled game time, so the selection is rendered before the details window
        // opens.
        yield return new WaitForSeconds(0.2f); 

        Hashtable param = new Hashtable();
        param.Add("matter", matter);
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatterDetails", "action_open"), param);
    }

    public IEnumerator action__d_special_crystal_mat_item(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        List<string> param_list = Util.GetParamList(tran.name);

        int mat_id = 0;
        if (!int.TryParse(param_list[0], out mat_id))
        {
            Debug.LogError("param error");
            yield break;
        }

        // Unlike the other item handlers, this one adds no select_id, so RenderView gets no
        // selection for the special crystal item.
        Matter matter = MatterModel.GetMatterById(MatterType.Crystal, mat_id);

        Hashtable param = new Hashtable();
        param.Add("matter", matter);
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatterDetails", "action_open"), param);

        RenderView(hash_param);
    }

    public IEnumerator action__d_material_mat_item(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        List<string> param_list = Util.GetParamList(tran.name);

        int mat_id = 0;
        if (!int.TryParse(param_list[0], out mat_id))
        {
            Debug.LogError("param error");
            yield break;
        }

        Matter matter = MatterModel.GetMatterById(MatterType.Matter, mat_id);

        AddParam(hash_param, "select_id", mat_id);
        RenderView(hash_param);

        yield return new WaitForSeconds(0.2f); 

        Hashtable param = new Hashtable();
        param.Add("matter", matter);
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatterDetails", "action_open"), param);
    }

    public IEnumerator action_crystal_group_btn(Hashtable hash_param)
    {
        // The list is rebuilt only when the group actually changes; clicking the group already
        // shown does nothing.
        if (m_crystal_type != CrystalType.COMMON)
        {
            m_crystal_type = CrystalType.COMMON;
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_crystal_tab_btn"), new Hashtable());
        }
        yield break;
    }

    public IEnumerator action_special_crystal_group_btn(Hashtable hash_param)
    {
        if (m_crystal_type != 1)
        {
            // Same rule as action_crystal_group_btn, for the crystal type value 1. The change
            // reaches the view through action_crystal_tab_btn, which reads m_crystal_type.
            m_crystal_type = 1;
            MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_crystal_tab_btn"), new Hashtable());
        }
        yield break;
    }

    #endregion
}
