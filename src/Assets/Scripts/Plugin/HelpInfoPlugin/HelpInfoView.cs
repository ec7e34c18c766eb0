/*
 * Fills the help list. On open, it makes one row under "help_list_root" for each entry the
 * controller put in "help_item_list", and sets each row's title and content labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The help window: one item (title and text) for each entry of the help.
public class HelpInfoView : WindowBaseView
{
    private ObjInstantian m_help_list = new ObjInstantian();

    public override void view_init(Hashtable hash_param)
    {
        m_help_list.Init(m_ui_container["help_list_root"].transform, 120f, 0f);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        m_trans.gameObject.SetActive(true);
        List<HelpItem> item_list = (List<HelpItem>)hash_param["help_item_list"];
        List<Transform> trans_list = new List<Transform>();
        // Instantiate fills trans_list with the new rows, and the loop reads it in step with
        // item_list, so row i shows item i.
        m_help_list.Instantiate(item_list.Count, ref trans_list);
        for (int i = 0; i < item_list.Count; i++)
        {
            m_ui_container[trans_list[i]]["title_lb"].text = item_list[i].m_title;
            m_ui_container[trans_list[i]]["content_lb"].text = item_list[i].m_content;
        }
        yield break;
    }
}
