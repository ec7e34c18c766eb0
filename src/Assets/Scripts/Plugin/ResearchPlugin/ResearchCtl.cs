/*
 * Drives the research window through a "page_status" parameter and a set of action messages.
 * Opening defaults to the category list, a list item picks a category and shows its tree, and a
 * tree item opens a research's detail. The chosen category and its research list stay in fields
 * between actions, so the tree and detail actions need a category to have been picked first.
 * Closing renders, then broadcasts the stored callback once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// The research building's window: the list of categories with the running research, a
// category's tree, and a research's detail.
public class ResearchCtl : BuildingBaseCtl
{
    // the message sent when the window closes (its opener's refresh)
    string m_callback;

    // the category whose tree is shown, and its researches
    ResearchCategoryBrief m_type_brief;
    List<ResearchBrief> m_tech_list = new List<ResearchBrief>();

    // category -> the research last opened there
    Dictionary<int, int> m_last_operate_tech_dic = new Dictionary<int, int>();

    public override IEnumerator action_open(Hashtable hash_param)
    {
        if (!hash_param.ContainsKey("building_pos"))
        {
            // When the caller names no building, the position of building type 2 is added here, so
            // base.action_open receives it.
            hash_param.Add("building_pos", BuildingModel.GetPosByType(2));   // the academy
        }
        yield return StartCoroutine(base.action_open(hash_param));
        if (hash_param.ContainsKey("callback"))
        {
            m_callback = (string)hash_param["callback"];
        }
        if (!hash_param.ContainsKey("page_status"))
        {
            // A page_status from the caller is kept, so an opener can land on another page
            // directly.
            AddParam(hash_param, "page_status", (int)UI_RESEARCH_PAGE_STATUS.RESEACRH_LIST_PAGE);
        }
        RenderView(hash_param);
    }

    IEnumerator action_research_list_page(Hashtable hash_param)
    {
        ActionDetail cur_research_action = ResearchModel.GetResearchingAction();
        AddParam(hash_param, "gems", UserData.GetGems());
        AddParam(hash_param, "tech_type_list", ResearchModel.GetResearchCategoryBriefList());
        AddParam(hash_param, "is_researching", cur_research_action.m_action_id != ActionDetail.INVALID_ACTION_ID);
        AddParam(hash_param, "cur_research_action", cur_research_action);
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action__d_research_list_item(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        int category = int.Parse(Util.GetParamList(tran.name)[0]);
        foreach (ResearchCategoryBrief brief in ResearchModel.GetResearchCategoryBriefList())
        {
            // There is no break. If several briefs share the category, the last one wins. If none
            // matches, m_type_brief keeps its previous value.
            if (brief.m_category == category)
            {
                m_type_brief = brief;
            }
        }
        // re_pos is true when a category is first opened, and false when action_refresh_tree_page
        // shows the same tree again.
        SetTreeParam(hash_param, true);
        RenderView(hash_param);
        yield break;
    }

    // the tree of the category shown, again (its running research has ended)
    IEnumerator action_refresh_tree_page(Hashtable hash_param)
    {
        SetTreeParam(hash_param, false);
        RenderView(hash_param);
        yield break;
    }

    void SetTreeParam(Hashtable hash_param, bool re_pos)
    {
        // The research list is fetched again on each call and kept in m_tech_list, because
        // action__d_tech_item looks items up in it by the index in the button name.
        m_tech_list = ResearchModel.GetResearchBriefList(m_type_brief.m_category);
        AddParam(hash_param, "type_brief", m_type_brief);
        AddParam(hash_param, "tech_list", m_tech_list);
        AddParam(hash_param, "re_pos", re_pos);
        // The same dictionary instance is passed each time, so the view sees the last opened
        // research of each category.
        AddParam(hash_param, "last_operate_tech_dic", m_last_operate_tech_dic);
    }

    IEnumerator action__d_tech_item(Hashtable hash_param)
    {
        Transform tran = (Transform)hash_param["button"];
        int idx = int.Parse(Util.GetParamList(tran.name)[0]);
        // Records this research as the last one opened in its category, then opens the detail by a
        // broadcast rather than a direct call.
        m_last_operate_tech_dic[m_type_brief.m_category] = m_tech_list[idx].m_id;
        Hashtable table = new Hashtable();
        table.Add("tech_id", m_tech_list[idx].m_id);
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_open_research_detail"), table);
        yield break;
    }

    IEnumerator action_open_research_detail(Hashtable hash_param)
    {
        int tech_id = (int)hash_param["tech_id"];
        AddParam(hash_param, "tech_detail", ResearchModel.GetResearchDetail(tech_id));
        if (!hash_param.ContainsKey("re_pos"))
        {
            AddParam(hash_param, "re_pos", true);
        }
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_back_btn(Hashtable hash_param)
    {
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_close"), null);
        yield break;
    }

    IEnumerator action_tree_back_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    IEnumerator action_fake_btn(Hashtable hash_param)
    {
        RenderView(hash_param);
        yield break;
    }

    public override IEnumerator action_close(Hashtable hash_param)
    {
        yield return StartCoroutine(base.action_close(hash_param));
        RenderView(hash_param);
        // The callback is cleared before the broadcast, so it fires only once even if the window
        // closes again.
        if (!string.IsNullOrEmpty(m_callback))
        {
            string callback = m_callback;
            m_callback = null;
            MsgManager.Broadcast(callback, new Hashtable());
        }
    }
}
