/*
 * Gathers the forge main page's parameters and renders them: whether an EQUIP_FORGE action is
 * running, that action or an empty one, and the owned scroll count. action_open and
 * action_forge_main_page both rebuild these parameters. The forging details window receives
 * action_forge_main_page as its callback. Each info area opens another forge window by broadcast,
 * and four of them open ForgeMatter, each on a different page state. The forging area finds the
 * scroll whose equipment matches the running forge and opens that scroll's details with status 1.
 */
using System.Collections;
using System.Collections.Generic;

// The forge building's main page: the equipment being forged (the player's EQUIP_FORGE action)
// and the number of scrolls the player owns.
public class ForgeCtl : BuildingBaseCtl
{
    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        AddForgeMainPageParam(hash_param);
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    // also sent by the forge's other windows when what the page shows has changed
    public IEnumerator action_forge_main_page(Hashtable hash_param)
    {
        AddForgeMainPageParam(hash_param);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_back_btn(Hashtable hash_param)
    {
        // The close goes through the bus with an empty table, and the page then renders with the
        // button's own parameters.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action_forge_info_root(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("ForgeScrollsForge", "action_open"), new Hashtable());
        yield break;
    }

    // the forge's store: the scrolls for sale
    public IEnumerator action_store_info_root(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        // The store's title label is passed in, and the window opened is the scroll design list.
        param.Add("title_desc", DocmData.GetLabel(49351));
        MsgManager.Broadcast(MsgHelper.Action("ForgeScrollsDesign", "action_open"), param);
        yield break;
    }

    public IEnumerator action_compose_matter_info_root(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("ForgeCompose", "action_open"), new Hashtable());
        yield break;
    }

    public IEnumerator action_equipment_info_root(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action("ForgePack", "action_open"), new Hashtable());
        yield break;
    }

    public IEnumerator action_soul_info_root(Hashtable hash_param)
    {
        // The four matter areas differ only in the page state that ForgeMatter opens on.
        OpenForgeMatter(PageState.FORGE_SOUL_PAGE);
        yield break;
    }

    public IEnumerator action_fragment_info_root(Hashtable hash_param)
    {
        OpenForgeMatter(PageState.FORGE_PARTS_PAGE);
        yield break;
    }

    public IEnumerator action_material_info_root(Hashtable hash_param)
    {
        OpenForgeMatter(PageState.FORGE_CRYSTAL_MATERIAL_PAGE);
        yield break;
    }

    public IEnumerator action_crystals_info_root(Hashtable hash_param)
    {
        OpenForgeMatter(PageState.FORGE_CRYSTAL_PAGE);
        yield break;
    }

    // the forging in progress: its scroll's details with the forging footer (status 1)
    public IEnumerator action_forging_equip_info_root(Hashtable hash_param)
    {
        // Only the first running EQUIP_FORGE action is used. When none is running, nothing opens.
        List<ActionDetail> forging_list = ActionModel.GetActionDetailList((int)Const.ACTION_ENUM.EQUIP_FORGE, 0);
        if (forging_list.Count == 0)
            yield break;
        int equip_id = ((ActionParamEquip)forging_list[0].m_param).m_game_id;
        // This finds every scroll in game_scroll whose equip field matches the forging equipment.
        // Only the first is used, and when there is none nothing opens.
        List<int> scroll_ids = GameData.GetIdList(GameData.GetDict<EquipData.Scroll>("game_scroll"), scroll => scroll.equip == equip_id);
        if (scroll_ids.Count == 0)
            yield break;
        ScrollsEquipBrief scrolls_equip_brief = EquipmentModel.GetScrollsEquipBriefById(scroll_ids[0], true);
        Hashtable param = new Hashtable();
        param.Add("scrolls_equip_brief", scrolls_equip_brief);
        param.Add("action_detail", forging_list[0]);
        // Passes status 1 and this page's refresh action as the callback for the details window.
        param.Add("status", 1);
        param.Add("callback", MsgHelper.Action(m_cur_plugin, "action_forge_main_page"));
        // Soul equipment also gets a soul id, derived from its soul type and the scroll's
        // highest-chance quality index.
        if (scrolls_equip_brief.m_ge.m_category == EquipmentModel.EQUIP_CATEGORY.SOUL)
            param.Add("soul_id", EquipmentModel.LevelTypeToId(scrolls_equip_brief.m_ge.m_soul_type, scrolls_equip_brief.m_max_chance_index));
        MsgManager.Broadcast(MsgHelper.Action("ForgeForgingDetails", "action_open"), param);
    }

    /// <summary>
    /// page_state is one of the PageState constants and is passed to ForgeMatter as its status.
    /// </summary>
    private void OpenForgeMatter(int page_state)
    {
        Hashtable param = new Hashtable();
        param.Add("status", page_state);
        MsgManager.Broadcast(MsgHelper.Action("ForgeMatter", "action_open"), param);
    }

    private void AddForgeMainPageParam(Hashtable hash_param)
    {
        List<ActionDetail> forging_list = ActionModel.GetActionDetailList((int)Const.ACTION_ENUM.EQUIP_FORGE, 0);
        AddParam(hash_param, "is_forging", forging_list.Count > 0);
        // When nothing is forging, a new empty ActionDetail is passed, so forging_action is never
        // null.
        AddParam(hash_param, "forging_action", forging_list.Count > 0 ? forging_list[0] : new ActionDetail());
        AddParam(hash_param, "scrolls_num", EquipmentModel.GetForgeScrollsNum());
    }
}
