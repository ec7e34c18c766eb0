/*
 * Builds three pages on one tab group and fills each from the parameters passed to its view_open_*
 * method. view_init must run first: it registers the tabs, hides the two row templates and sets up
 * the two row lists with their spacing. Opening plays the window tween forward and asks this
 * plugin's controller for the building info through action_set_building_info. Closing plays the
 * tween backwards. The consulate page lists the stationed reinforcements, the reinforce page shows
 * only their count, and the details page lists one march's troops by id and number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The consulate: its space and the troops stationed in it (consulate page), the city's
// reinforcements (reinforce page), and one troop's details.
public class ConsulateView : BuildingBaseView
{
    /// <summary>
    /// This is the UIPlayTween on the window root. view_open and view_close use it without a null
    /// check, so the root must carry one.
    /// </summary>
    private UIPlayTween m_play_tween;
    private TabGroup m_page_tab_group = new TabGroup();
    /// <summary>
    /// These are the rows for the stationed troops, 100 units apart. The detail rows below are 60
    /// units apart.
    /// </summary>
    private ObjInstantian m_troop_list = new ObjInstantian();
    private ObjInstantian m_troop_detail_list = new ObjInstantian();

    public override void view_init(Hashtable hash_param)
    {
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_page_tab_group.AddTab(m_ui_container["consulate_page"].transform);
        m_page_tab_group.AddTab(m_ui_container["reinforce_page"].transform);
        m_page_tab_group.AddTab(m_ui_container["encamped_troops_details_page"].transform);
        // the lists' templates: their roots' first children
        m_ui_container["consulate_page"]["troop_list_root"]["troop_item"].active = false;
        m_ui_container["encamped_troops_details_page"]["troop_size_root"]["troop_size_item"].active = false;
        // The troop rows and the detail rows get different spacing, 100 and 60, over their own
        // roots.
        m_troop_list.Init(m_ui_container["consulate_page"]["troop_list_root"].transform, 100f, 0f);
        m_troop_detail_list.Init(m_ui_container["encamped_troops_details_page"]["troop_size_root"].transform, 60f, 0f);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        m_play_tween.Play(true);
        // Asks this plugin's controller for the building info, sending an empty parameter table
        // rather than null.
        MsgManager.Broadcast(MsgHelper.Action(m_cur_plugin, "action_set_building_info"), new Hashtable());
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        m_play_tween.Play(false);
        yield break;
    }

    /// <summary>
    /// Both the consulate page and the reinforce page call this, and each has its own space_lb.
    /// Used and total are each formatted by LongValueToCommaString and joined with a slash.
    /// </summary>
    private void SetSpace(UITransform page, ConsulateSpace space)
    {
        page["space_lb"].text = Util.LongValueToCommaString(space.m_used) + "/" + Util.LongValueToCommaString(space.m_total);
    }

    public void view_open_consulate_page(Hashtable hash_param)
    {
        // The tab group is switched first, so this page is the one shown before its widgets are
        // filled.
        m_page_tab_group.SetTab(m_ui_container["consulate_page"].transform);
        UITransform page = m_ui_container["consulate_page"];
        SetSpace(page, (ConsulateSpace)hash_param["consulate_space"]);

        // The list is a required key. If it is missing, the cast gives null and the Count below
        // throws.
        List<ActionDetail> reinforce_list = (List<ActionDetail>)hash_param["consulate_reinforce_list"];
        List<Transform> trans_list = new List<Transform>();
        // Instantiate fills trans_list with one transform per reinforcement, and the loop reads it
        // by the same index i.
        m_troop_list.Instantiate(reinforce_list.Count, ref trans_list);
        for (int i = 0; i < reinforce_list.Count; i++)
        {
            Transform item = trans_list[i];
            // The row's index i goes into its name as a parameter, in front of its existing name.
            item.name = Util.AddParam(i) + item.name;
            // Each stationed reinforcement must carry an ActionParamMarch. Any other type of
            // m_param throws on this cast.
            ActionParamMarch march = (ActionParamMarch)reinforce_list[i].m_param;
            m_ui_container[item]["name_lb"].text = reinforce_list[i].m_source_user_name;
            m_ui_container[item]["num_lb"].text = Util.LongValueToCommaString(march.m_total_num);
            m_ui_container[item]["troop_list_item_mail_btn"].active = true;
            m_ui_container[item]["location_root"]["item_sent_location"].active = true;
        }
        // The empty label shows only when no troops are stationed.
        page["empty_lb"].active = reinforce_list.Count == 0;
    }

    public void view_open_reinforce_page(Hashtable hash_param)
    {
        m_page_tab_group.SetTab(m_ui_container["reinforce_page"].transform);
        UITransform page = m_ui_container["reinforce_page"];
        SetSpace(page, (ConsulateSpace)hash_param["consulate_space"]);
        // Coord is unboxed, so city_coord must be present. For m_x 12 and m_y 34 the label reads
        // "X:12 Y:34".
        Coord coord = (Coord)hash_param["city_coord"];
        page["city_name_lb"].text = (string)hash_param["city_name"];
        page["city_coord_lb"].text = "X:" + coord.m_x + " Y:" + coord.m_y;
        // This page shows only the count of the same reinforcement list that the consulate page
        // shows row by row.
        page["reinforce_num_lb"].text = ((List<ActionDetail>)hash_param["consulate_reinforce_list"]).Count.ToString();
    }

    public void view_open_encamped_troops_details_page(Hashtable hash_param)
    {
        m_page_tab_group.SetTab(m_ui_container["encamped_troops_details_page"].transform);
        UITransform page = m_ui_container["encamped_troops_details_page"];
        ActionDetail troop_detail = (ActionDetail)hash_param["troop_detail"];
        ActionParamMarch march = (ActionParamMarch)troop_detail.m_param;
        page["owner_name_lb"].text = troop_detail.m_source_user_name;
        page["total_num_lb"].text = Util.LongValueToCommaString(march.m_total_num);

        List<Transform> trans_list = new List<Transform>();
        // The page gets one row per entry of the march's troop list, each with its troop id and
        // its number.
        m_troop_detail_list.Instantiate(march.m_troop_list.Count, ref trans_list);
        for (int i = 0; i < march.m_troop_list.Count; i++)
        {
            m_ui_container[trans_list[i]]["troop_id_lb"].text = march.m_troop_list[i].m_id.ToString();
            m_ui_container[trans_list[i]]["troop_num_lb"].text = Util.LongValueToCommaString(march.m_troop_list[i].m_num);
        }
    }
}
