/*
 * Keeps the owned scrolls, filtered by the selected wear position, in m_scrolls_equip_list.
 * Alongside it are two maps keyed by scroll id: each scroll's selected quality, and whether its
 * display button was pressed. action_open only resets the position to 0 and renders. The list
 * itself is built by action_scrolls_design_page, which each position tab and each successful
 * purchase broadcast again. Buttons find their scroll by walking up to the list item and reading
 * the id from its name. Choices survive a purchase because they are passed back in, but a tab
 * change rebuilds them from defaults.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The scrolls the player owns, by the position their equipment is worn at (0: all): their
// qualities and buffs, their details, and buying another of a scroll for gems.
public class ForgeScrollsDesignCtl : WindowBaseCtl
{
    /// <summary>
    /// 0 means all positions. The position tabs set this, and each open resets it.
    /// </summary>
    private int m_cur_select_pos = 0;
    /// <summary>
    /// Maps a scroll id to its selected quality index, which defaults to the scroll's max-chance
    /// index.
    /// </summary>
    private Dictionary<int, int> m_select_quality_dic = new Dictionary<int, int>();
    /// <summary>
    /// Maps a scroll id to whether its display button was pressed. It defaults to false, and only
    /// action_display_btn changes it, always to true.
    /// </summary>
    private Dictionary<int, bool> m_require_display_dic = new Dictionary<int, bool>();
    private List<ScrollsEquipBrief> m_scrolls_equip_list = new List<ScrollsEquipBrief>();

    public override IEnumerator action_open(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_open(hash_param));
        m_cur_select_pos = 0;
        RenderView(hash_param);
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
    }

    public IEnumerator action_scrolls_design_page(Hashtable hash_param)
    {
        // These are all the owned scrolls, sorted, before they are filtered by position.
        List<ScrollsEquipBrief> own_list = EquipmentModel.GetOwnScrollsEquipBriefList((int)EquipmentModel.ScrollsType.NONE);
        own_list.Sort(EquipmentModel.SortForgeScrollsEquipList);
        m_scrolls_equip_list = new List<ScrollsEquipBrief>();
        Dictionary<int, int> select_quality_dic = new Dictionary<int, int>();
        Dictionary<int, bool> require_display_dic = new Dictionary<int, bool>();
        for (int i = 0; i < own_list.Count; i++)
        {
            // At position 0 every scroll passes. Otherwise only scrolls whose equipment's m_pos
            // matches are kept, so position 3 keeps only scrolls for gear worn at 3.
            if (m_cur_select_pos != 0 && own_list[i].m_ge.m_pos != m_cur_select_pos)
                continue;
            m_scrolls_equip_list.Add(own_list[i]);
            // Dictionary.Add throws if two owned briefs share a scroll id.
            select_quality_dic.Add(own_list[i].m_sb.m_id, own_list[i].m_max_chance_index);
            require_display_dic.Add(own_list[i].m_sb.m_id, false);
        }
        // Dictionaries passed in take priority, so choices made before a purchase carry over;
        // otherwise the fresh defaults built above are used. Dictionaries passed in are not
        // trimmed to the filtered list.
        m_select_quality_dic = hash_param.ContainsKey("select_quality_dic") ? (Dictionary<int, int>)hash_param["select_quality_dic"] : select_quality_dic;
        m_require_display_dic = hash_param.ContainsKey("require_display_dic") ? (Dictionary<int, bool>)hash_param["require_display_dic"] : require_display_dic;
        AddParam(hash_param, "scrolls_equip_list", m_scrolls_equip_list);
        AddParam(hash_param, "select_quality_dic", m_select_quality_dic);
        AddParam(hash_param, "require_display_dic", m_require_display_dic);
        // re_pos defaults to true. The refreshes after a choice or a purchase pass false.
        AddParam(hash_param, "re_pos", hash_param.ContainsKey("re_pos") ? (bool)hash_param["re_pos"] : true);
        AddParam(hash_param, "cur_select_pos", m_cur_select_pos);
        RenderView(hash_param);
        yield break;
    }

    public IEnumerator action__d_pos_tab_btn(Hashtable hash_param)
    {
        int pos;
        // A button without a parsable id does nothing, and so does pressing the tab that is
        // already selected.
        if (!TryGetParam((Transform)hash_param["button"], out pos) || pos == m_cur_select_pos)
            yield break;
        m_cur_select_pos = pos;
        // An empty table is passed, so the page rebuilds its defaults for the new position.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_scrolls_design_page"), new Hashtable());
    }

    public IEnumerator action__d_equip_item_quality_btn(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        int select_quality_idx;
        if (!TryGetParam(tran, out select_quality_idx))
            yield break;
        // The quality button's own name carries the quality index, and the list item above it
        // carries the scroll id.
        Transform item = GetScrollsItem(tran);
        int id = GetScrollsId(item);
        if (id <= 0)
            yield break;
        // The new index replaces the scroll's selection, whatever it was.
        m_select_quality_dic[id] = select_quality_idx;
        AddParam(hash_param, "select_quality_dic", m_select_quality_dic);
        AddParam(hash_param, "re_pos", false);
        AddParam(hash_param, "scrolls_equip_brief", GetScrollsEquipBrief(id));
        // The updated brief and its list item are passed along with the changed selections, with
        // re_pos false.
        AddParam(hash_param, "trans", item);
        RenderView(hash_param);
    }

    public IEnumerator action_display_btn(Hashtable hash_param)
    {
        int id = GetScrollsId(GetScrollsItem((Transform)hash_param["button"]));
        if (id <= 0)
            yield break;
        m_require_display_dic[id] = true;
        AddParam(hash_param, "require_display_dic", m_require_display_dic);
        AddParam(hash_param, "re_pos", false);
        RenderView(hash_param);
    }

    public IEnumerator action_scrolls_detail_btn(Hashtable hash_param)
    {
        int id = GetScrollsId(GetScrollsItem((Transform)hash_param["button"]));
        if (id <= 0)
            yield break;
        Hashtable param = new Hashtable();
        param.Add("srolls_brief", GetScrollsEquipBrief(id));
        MsgManager.Broadcast(MsgHelper.Action("ForgeScrollsDetail", "action_open"), param);
        RenderView(hash_param);
    }

    // buys one more of the scroll for its gems, the list greyed while the request runs
    public IEnumerator action_get_scrolls_btn(Hashtable hash_param)
    {
        int id = GetScrollsId(GetScrollsItem((Transform)hash_param["button"]));
        if (id <= 0)
            yield break;
        ScrollsEquipBrief scrolls_equip_brief = GetScrollsEquipBrief(id);
        // request_step 0 is rendered before the request, and 1 after it whatever the result.
        AddParam(hash_param, "request_step", 0);
        RenderView(hash_param);
        // The gem cost sent is the cached brief's m_cost_gem.
        MdNetParam mdnp = EquipmentModel.RequestBuyScrolls(id, scrolls_equip_brief.m_sb.m_cost_gem);
        yield return StartCoroutine(NetProtocol.SyncRequest(mdnp));
        int err_code = NetProtocol.GetErrCode(mdnp);
        AddParam(hash_param, "request_step", 1);
        RenderView(hash_param);
        // On an error the list is not rebuilt.
        if (err_code != 0)
            yield break;
        Hashtable param = new Hashtable();
        param.Add("re_pos", false);
        // Selections and display flags are passed back in, so the rebuilt page keeps them.
        param.Add("select_quality_dic", m_select_quality_dic);
        param.Add("require_display_dic", m_require_display_dic);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_scrolls_design_page"), param);
    }

    public IEnumerator action_scrolls_design_page_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), new Hashtable());
        RenderView(hash_param);
        yield break;
    }

    // the list item ([scroll id]scrolls_equip_item) a button is in
    private Transform GetScrollsItem(Transform tran)
    {
        for (Transform cur = tran; cur != null; cur = cur.parent)
        {
            if (Util.GetNameWithoutParam(cur.name) == "scrolls_equip_item")
                return cur;
        }
        // With no such ancestor the button itself is returned, and its own name parameter is then
        // read as the id.
        return tran;
    }

    private int GetScrollsId(Transform item)
    {
        int id;
        // The result is 0 when the name has no number, and callers treat an id of 0 or below as no
        // scroll.
        TryGetParam(item, out id);
        return id;
    }

    // the first parameter of the object's name ("[n]..."); an error is logged when it has none
    private static bool TryGetParam(Transform tran, out int value)
    {
        // For example, the name "[42]scrolls_equip_item" gives 42.
        List<string> param_list = Util.GetParamList(tran.name);
        value = 0;
        // value is set to 0 first, and TryParse also leaves it at 0 when parsing fails.
        if (param_list.Count > 0 && int.TryParse(param_list[0], out value))
            return true;
        Debug.LogError("param error");
        return false;
    }

    private ScrollsEquipBrief GetScrollsEquipBrief(int id)
    {
        for (int i = 0; i < m_scrolls_equip_list.Count; i++)
        {
            if (m_scrolls_equip_list[i].m_sb.m_id == id)
                return m_scrolls_equip_list[i];
        }
        // A new empty brief is returned when the id is not in the current filtered list.
        return new ScrollsEquipBrief();
    }
}
