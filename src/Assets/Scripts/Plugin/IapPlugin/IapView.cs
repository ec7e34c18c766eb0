/*
 * Fills a vertically recycled scroll list with three kinds of purchase rows, in this order: theme
 * promotions, normal promotions, then plain IAP items. SetIapDetail builds two index-aligned
 * lists, a template name per row and that row's data object, and hands the names plus a pool of
 * template transforms to DynamicScrollObjList. The scroll list calls SetAllIapItemValue with a row
 * and its index; that method picks a setter by the row's name and reads m_data_list at the same
 * index. The setters rename each row so its name carries ids and an end time. RefreshTimeLeft
 * parses those names every second to draw countdowns and to reopen the Iap window once a promotion
 * expires. Theme templates are chosen per device, and when one fails to load,
 * CheckPromoteItemDownload waits for its asset bundle and rebuilds the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IapView : WindowBaseView
{
    /// <summary>
    /// Resource folder prefixed to every theme template path.
    /// </summary>
    private const string c_item_root_path = "prefab/ui/ui_use_item/";
    private const string c_theme_promote_item_name = "theme_item";
    private const string c_normal_promote_item_name = "normal_item";
    private const string c_default_promote_item_name = "default";
    private const string c_iap_item_name = "iap_item";
    private DynamicScrollObjList m_iap_obj_list = new DynamicScrollObjList();
    /// <summary>
    /// Caps on bonus rows in SetReward: at most 5 for theme rows and 3 for normal rows.
    /// </summary>
    private const int c_max_theme_show_num = 5;
    private const int c_max_normal_show_num = 3;
    private UIPlayTween m_play_tween;
    /// <summary>
    /// Pool of template transforms handed to the scroll list. It collects the default templates,
    /// resolved theme items, and the normal and IAP templates.
    /// </summary>
    private List<Transform> m_theme_promote_list = new List<Transform>();
    /// <summary>
    /// Row data, index-aligned with the name list passed to SetItemListByMaxIdx. It holds
    /// IapPromoteBrief for promotions and IapBrief for plain items.
    /// </summary>
    private List<object> m_data_list;
    private Transform m_iap_item;
    private Transform m_normal_promote_item;
    private bool m_init = false;
    /// <summary>
    /// Bundle names already being watched, so each missing theme template starts only one watcher.
    /// </summary>
    private List<string> m_download_list = new List<string>();
    private List<IapBrief> m_iap_brief;
    private Dictionary<int, IapPromoteDetail> m_ipd_dict;
    /// <summary>
    /// Gem count drawn on theme rows whose product id contains "1600gems".
    /// </summary>
    private int m_theme_iap_gem_num = 0;
    public override void view_init(Hashtable map)
    {
        m_init = false;
        m_ui_container.Prepare(new string[] { "iap_list_panel", "iap_list_root", "iap_promote_reward_root", "text_root" });
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_iap_obj_list = new DynamicScrollObjList();
        // The scroll list calls back with each row transform and its data index.
        m_iap_obj_list.Init(m_ui_container["iap_list_panel"].transform, m_ui_container["iap_list_panel"]["iap_list_root"].transform,
        (Transform go, int index) => { SetAllIapItemValue(go, index); }, DynamicScrollObjList.ScrollDirection.Vertical);

        // The templates must be found before SetIapDetail adds them to the pool.
        InitRootChildItem();
    }
    private void InitRootChildItem()
    {
        // Finds the plain IAP and normal promotion templates among iap_list_root's children by
        // exact name. If a name appears twice, the last match wins.
        for (int i = 0; i < m_ui_container["iap_list_root"].transform.childCount; i++)
        {
            if (m_ui_container["iap_list_root"].transform.GetChild(i).name == c_iap_item_name)
            {
                m_iap_item = m_ui_container["iap_list_root"].transform.GetChild(i);
            }
            else if (m_ui_container["iap_list_root"].transform.GetChild(i).name == c_normal_promote_item_name)
            {
                m_normal_promote_item = m_ui_container["iap_list_root"].transform.GetChild(i);
            }
        }

    }
    public override IEnumerator view_open(Hashtable map)
    {
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        IconCtrl.LoadIcon(m_ui_container["text_root"]["bg"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.PROMOTION));
        SetIapDetail(map);

        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        m_play_tween.Play(false);

        this.StopAllCoroutines();
        yield break;
    }
    private void view_refresh_window(Hashtable map)
    {
        // "re_pos" must be a bool. True rebuilds the whole list, and false only redraws the theme
        // gem count.
        bool is_re_pos_value = (bool)map["re_pos"];
        if (is_re_pos_value)
        {
            SetIapDetail(map);
            return;
        }
        else
        {
            ResetIapGemsNum(map);
        }

    }

    private void ResetIapGemsNum(Hashtable map)
    {
        m_ipd_dict = (Dictionary<int, IapPromoteDetail>)map["ipd_dict"];
        // Expects a THEME_PROMOTE entry in the dictionary; the indexer throws if the key is
        // missing.
        IapPromoteDetail ipd = m_ipd_dict[(int)IAP_PROMOTE_TYPE.THEME_PROMOTE];
        if (ipd.m_ipb_list.Count > 0)
        {
            // Starts from the first theme brief's gems and switches to the first brief whose
            // product id contains "1600gems". For example, with briefs for 500gems and 1600gems,
            // the second one's value is used.
            m_theme_iap_gem_num = ipd.m_ipb_list[0].m_get_gems;
            for (int i = 0; i < ipd.m_ipb_list.Count; i++)
            {
                if (ipd.m_ipb_list[i].m_product_id.Contains("1600gems"))
                {
                    m_theme_iap_gem_num = ipd.m_ipb_list[i].m_get_gems;
                    break;
                }
            }
            // Theme rows carry their product id in their name, so this finds the bound 1600gems
            // rows and redraws their gem texture.
            List<Transform> trans_list = m_iap_obj_list.GetTransformList();
            for (int i = 0; i < trans_list.Count; i++)
            {
                if (trans_list[i].name.Contains(c_theme_promote_item_name) && trans_list[i].name.Contains("1600gems"))
                {
                    UiUtil.SetGemTexture(m_ui_container[trans_list[i]]["gems_icon"].transform, m_theme_iap_gem_num);
                }
            }
        }
    }
    private void SetIapDetail(Hashtable map)
    {
        m_iap_brief = (List<IapBrief>)map["ib_list"];
        m_ipd_dict = (Dictionary<int, IapPromoteDetail>)map["ipd_dict"];
        bool is_re_pos_value = (bool)map["re_pos"];
        List<string> name_list = new List<string>();
        m_data_list = new List<object>();
        int type = (int)IAP_PROMOTE_TYPE.THEME_PROMOTE;
        string device_end;
        // The device suffix selects the ipad or iphone variant of each theme template.
        if (Util.IsIpad())
        {
            device_end = "ipad";
        }
        else
        {
            device_end = "iphone";
        }
        IapPromoteDetail ipd = m_ipd_dict[type];
        if (ipd.m_is_available)
        {
            if (!m_init)
            {
                // The two fallback templates resolve to "defaultdefault<device>_theme_item" and
                // "newdefault<device>_theme_item". These are the same names built below for a
                // missing theme whose style is "default" or "new".
                Transform trans1 = ResourceManager.LoadInstantiate(c_item_root_path + c_default_promote_item_name + "default" + device_end + "_theme_item").transform;
                Transform trans2 = ResourceManager.LoadInstantiate(c_item_root_path + "new" + "default" + device_end + "_theme_item").transform;
                m_theme_promote_list.Add(trans1);
                m_theme_promote_list.Add(trans2);
            }

            for (int i = 0; i < ipd.m_ipb_list.Count; i++)
            {
                // With several matches, the last 1600gems brief sets the gem count here.
                if (ipd.m_ipb_list[i].m_product_id.Contains("1600gems"))
                {
                    m_theme_iap_gem_num = ipd.m_ipb_list[i].m_get_gems;
                }
                string trans_name = ipd.m_ipb_list[i].m_ui_style + ipd.m_ipb_list[i].m_ui_theme + device_end + "_theme_item";
                // Reuses a pooled template with this style, theme and device, or tries to load
                // one.
                Transform theme_trans = GetItemByTheme(trans_name, ipd.m_ipb_list[i]);
                if (theme_trans == null)
                {
                    // While the themed prefab is unavailable, the row uses its style's default
                    // name. For example, style "new" on iPhone gives
                    // "newdefaultiphone_theme_item".
                    name_list.Add(ipd.m_ipb_list[i].m_ui_style + c_default_promote_item_name + device_end + "_theme_item");

                }
                else
                {
                    m_theme_promote_list.Add(theme_trans);
                    name_list.Add(theme_trans.name);
                }
                // Data is added for every brief, so each name keeps its data at the same index.
                m_data_list.Add(ipd.m_ipb_list[i]);
            }
        }


        type = (int)IAP_PROMOTE_TYPE.NORMAL_PROMOTE;
        ipd = m_ipd_dict[type];
        if (ipd.m_is_available)
        {
            for (int i = 0; i < ipd.m_ipb_list.Count; i++)
            {
                // All normal promotions share one template name.
                name_list.Add(c_normal_promote_item_name);
                m_data_list.Add(ipd.m_ipb_list[i]);
            }
        }
        // The normal template joins the pool whether or not normal promotions are available.
        m_theme_promote_list.Add(m_normal_promote_item);

        // Plain IAP rows and their template are added only when IsBlackUser returns false.
        if (!IapPromoteModel.IsBlackUser())
        {
            m_theme_promote_list.Add(m_iap_item);
            for (int i = 0; i < m_iap_brief.Count; i++)
            {
                name_list.Add(c_iap_item_name);
                m_data_list.Add(m_iap_brief[i]);
            }
        }
        m_iap_obj_list.AddItemToPool(m_theme_promote_list);
        m_iap_obj_list.SetItemListByMaxIdx(name_list, is_re_pos_value, false);
        // Cancelling first keeps repeated calls to one timer. The first tick comes after 0.01 s,
        // then one per second.
        this.CancelInvoke("RefreshTimeLeft");
        this.InvokeRepeating("RefreshTimeLeft", 0.01f, 1f);
    }

    private Transform GetIapThemePromoteTrans(IapPromoteBrief ipb)
    {
        Transform ret_trans = null;
        string device_end;
        if (Util.IsIpad())
        {
            device_end = "ipad";
        }
        else
        {
            device_end = "iphone";
        }
        // The path combines folder, style, theme and device suffix, the same key that
        // GetItemByTheme matches on.
        GameObject go = ResourceManager.LoadInstantiate(c_item_root_path + ipb.m_ui_style + ipb.m_ui_theme + device_end + "_theme_item");
        if (go == null)
        {
            // On a failed load, the same path with '%' in place of '/' names the bundle to wait
            // for. The caller gets null and falls back to a default template.
            StartCoroutine(CheckPromoteItemDownload("prefab%ui%ui_use_item%" + ipb.m_ui_style + ipb.m_ui_theme + device_end + "_theme_item"));
            return null;
        }
        else
        {
            ret_trans = go.transform;
            // The new instance is parented under the list root.
            ret_trans.parent = m_ui_container["iap_list_root"].transform;
            return ret_trans;
        }
    }

    private void SetAllIapItemValue(Transform go, int index)
    {
        // Bound rows keep their template name as a suffix, so these substring checks still match
        // when a row is bound again.
        if (go.name.Contains(c_theme_promote_item_name))
        {
            IapPromoteBrief top_iap_promote = IapPromoteModel.GetTopIapPromote();
            SetIapThemePromoteItemValue(go, index);
        }
        else if (go.name.Contains(c_normal_promote_item_name))
        {
            SetIapNormalPromoteItemValue(go, index);
        }
        else if (go.name.Contains(c_iap_item_name))
        {
            SetIapItemValue(go, index);
        }
    }

    private void SetIapThemePromoteItemValue(Transform trans, int index)
    {
        IapPromoteBrief ipb = (IapPromoteBrief)m_data_list[index];
        // Prefixes instance id, project id, end time and product id to the template name.
        // RefreshTimeLeft and ResetIapGemsNum read these back.
        trans.name = Util.AddParam(ipb.m_instant_id) + Util.AddParam(ipb.m_project_id) + Util.AddParam(ipb.m_end_time) + Util.AddParam(ipb.m_product_id) + trans.name;
        m_ui_container[trans]["win_title"].text = ipb.m_name;
        // Only the NORMAL iap type shows a description, filled with present gems through label
        // 37027. Other types hide it.
        if (ipb.m_iap_type == (int)IAP_TYPE.NORMAL)
        {
            m_ui_container[trans]["description"].text = DocmData.GetEscLabel(37027, Util.LongValueToCommaString(ipb.m_present_gems));
        }
        else
        {
            m_ui_container[trans]["description"].active = false;
        }

        //hardcore 1600gems id to set gem info;
        if (ipb.m_product_id.Contains("1600gems"))
        {
            // Uses the shared m_theme_iap_gem_num rather than this brief's own m_get_gems.
            UiUtil.SetGemTexture(m_ui_container[trans]["gems_icon"].transform, m_theme_iap_gem_num, ipb.m_iap_type);
        }
        else
        {
            UiUtil.SetGemTexture(m_ui_container[trans]["gems_icon"].transform, ipb.m_get_gems, ipb.m_iap_type);
        }

        m_ui_container[trans]["promote_buy_btn"]["buy_btn_desc"].text = ipb.m_price.ToString();
        m_ui_container[trans]["promote_buy_btn"]["buy_lb"].text = DocmData.GetLabel(26005);
        // The reward layout is chosen from m_ui_style in SetPromoteReward.
        SetPromoteReward(trans, ipb, true);
    }

    private void SetIapNormalPromoteItemValue(Transform trans, int index)
    {
        IapPromoteBrief ipb = (IapPromoteBrief)m_data_list[index];
        // The name is rebuilt from scratch, putting the end time in the same position as on theme
        // rows.
        trans.name = Util.AddParam(ipb.m_instant_id) + Util.AddParam(ipb.m_project_id) + Util.AddParam(ipb.m_end_time) + c_normal_promote_item_name;
        m_ui_container[trans]["more_btn"].text = DocmData.GetLabel(10015) + "...";
        // Item value as a percent of gems, rounded up. For example, 250 over 100 gems gives 250,
        // and 250 over 300 gems gives 84 (83.33 rounded up).
        int normal_gem_value = Mathf.CeilToInt(ipb.m_present_item_value * 100f / ipb.m_get_gems);
        UiUtil.SetGemTexture(m_ui_container[trans]["gem_icon"].transform, ipb.m_get_gems, ipb.m_iap_type);
        m_ui_container[trans]["item_value_desc"].text = DocmData.GetEscLabel(37029, normal_gem_value.ToString());
        m_ui_container[trans]["promote_buy_btn"]["buy_btn_desc"].text = ipb.m_price.ToString();
        m_ui_container[trans]["promote_buy_btn"]["buy_lb"].text = DocmData.GetLabel(26005);
        DataUtil.SetBtnInnerInfo(m_ui_container[trans]["promote_buy_btn"]["normal_gem_info"].transform);
        SetReward(trans, ipb, false);
    }

    private void SetReward(Transform trans, IapPromoteBrief ipb, bool is_theme)
    {
        List<Transform> reward_list = new List<Transform>();
        int show_num = ipb.m_bonus_list.Count;
        // show_num is capped at max_show_num, and more_btn appears only when the list is longer
        // than the cap. For example, 4 normal bonuses give 3 rows plus more_btn.
        int max_show_num = is_theme == true ? c_max_theme_show_num : c_max_normal_show_num;
        if (show_num > max_show_num)
        {
            show_num = max_show_num;
        }

        ObjInstantian obj_instant = new ObjInstantian();
        obj_instant.Init(m_ui_container[trans]["iap_onsale_list_root"].transform, 96f, 0f, 1, false);
        // Instantiates show_num rows under iap_onsale_list_root, spaced 96 apart, and returns them
        // in reward_list.
        obj_instant.Instantiate(show_num, ref reward_list, true);
        for (int i = 0; i < show_num; i++)
        {
            // The last row gets b_last_line so its separator is hidden.
            SetRewardValue(reward_list[i], ipb.m_bonus_list[i], i == show_num - 1);
        }
        if (ipb.m_bonus_list.Count > max_show_num)
        {
            m_ui_container[trans]["more_btn"].active = true;
        }
        else
        {
            m_ui_container[trans]["more_btn"].active = false;
        }
    }

    private void SetPromoteReward(Transform trans, IapPromoteBrief ipb, bool is_theme)
    {
        // A style containing "default" is checked first, so only styles containing "new" but not
        // "default" get the new layout. Every other style falls back to the default layout.
        if (ipb.m_ui_style.Contains(c_default_promote_item_name))
        {
            SetDefaultPromoteReward(trans, ipb, is_theme);
        }
        else if (ipb.m_ui_style.Contains("new"))
        {
            SetNewPromoteReward(trans, ipb, is_theme);
        }
        else
        {
            SetDefaultPromoteReward(trans, ipb, is_theme);
        }
    }

    private void SetDefaultPromoteReward(Transform trans, IapPromoteBrief ipb, bool is_theme)
    {
        List<Transform> reward_list = new List<Transform>();
        int show_num = ipb.m_bonus_list.Count;
        // iPad shows at most 3 bonus rows, and other devices show 5.
        int max_show_num = Util.IsIpad() == true ? 3 : c_max_theme_show_num;
        if (show_num > max_show_num)
        {
            show_num = max_show_num;
        }

        ObjInstantian obj_instant = new ObjInstantian();
        obj_instant.Init(m_ui_container[trans]["iap_onsale_list_root"].transform, 84f, 0f, 1, true);
        obj_instant.Instantiate(show_num, ref reward_list, true);
        for (int i = 0; i < show_num; i++)
        {
            SetRewardValue(reward_list[i], ipb.m_bonus_list[i], i == show_num - 1);
        }
        if (ipb.m_bonus_list.Count > max_show_num)
        {
            m_ui_container[trans]["default_more_btn"].active = true;
            // When rows are cut off, default_more_btn is shown and SetWidgetUpDown positions it
            // against the list panel with a gap of 6.
            UiUtil.SetWidgetUpDown(m_ui_container[trans]["iap_onsale_list_panel"].transform, m_ui_container[trans]["default_more_btn"].transform, 6f, true);
        }
        else
        {
            m_ui_container[trans]["default_more_btn"].active = false;
        }
    }

    private void SetNewPromoteReward(Transform trans, IapPromoteBrief ipb, bool is_theme)
    {
        // Bonus 0 is shown on its own in gem_reward_item with a "+" amount, so this layout reads
        // m_bonus_list[0].
        m_ui_container[trans]["gem_reward_item"]["iap_onsale_icon"].reward = ipb.m_bonus_list[0];
        m_ui_container[trans]["gem_reward_item"]["iap_onsale_name_lb"].text = DocmData.GetLabel(130);
        m_ui_container[trans]["gem_reward_item"]["iap_onsale_cost_lb"].text = "+" + Util.LongValueToCommaString(ipb.m_bonus_list[0].m_num);

        List<Transform> reward_list = new List<Transform>();
        // The remaining bonuses start at index 1, capped at 2 on iPad and 4 elsewhere. For
        // example, 6 bonuses on iPhone show the gem item plus bonuses 1 to 4.
        int show_num = ipb.m_bonus_list.Count - 1;
        int max_show_num = Util.IsIpad() == true ? 2 : 4;
        if (show_num > max_show_num)
        {
            show_num = max_show_num;
        }

        ObjInstantian obj_instant = new ObjInstantian();
        obj_instant.Init(m_ui_container[trans]["iap_onsale_list_root"].transform, 84f, 0f, 1, true);
        obj_instant.Instantiate(show_num, ref reward_list, true);
        for (int i = 0; i < show_num; i++)
        {
            SetRewardValue(reward_list[i], ipb.m_bonus_list[i + 1], i == show_num - 1);
        }
        // This check compares the full bonus count, gem entry included, with the cap.
        if (ipb.m_bonus_list.Count > max_show_num)
        {
            m_ui_container[trans]["default_more_btn"].active = true;
            UiUtil.SetWidgetUpDown(m_ui_container[trans]["iap_onsale_list_panel"].transform, m_ui_container[trans]["default_more_btn"].transform, 6f, true);
        }
        else
        {
            m_ui_container[trans]["default_more_btn"].active = false;
        }
    }

    private void SetIapItemValue(Transform trans, int index)
    {
        IapBrief ib = (IapBrief)m_data_list[index];
        // The name is the key plus the template name and carries no end time, so RefreshTimeLeft
        // skips these rows.
        trans.name = Util.AddParam(ib.m_key) + c_iap_item_name;
        m_ui_container[trans].active = true;
        // Plain items pass iap type 0 to the gem texture.
        UiUtil.SetGemTexture(m_ui_container[trans]["gem_icon"].transform, ib.m_gems, 0);
        m_ui_container[trans]["buy_btn_desc"].text = ib.m_price.ToString();
        DataUtil.SetBtnInnerInfo(m_ui_container[trans]["iap_buy_btn"]["iap_gem_info"].transform);
    }

    private void SetRewardValue(Transform cur_trans, Reward reward, bool b_last_line = false)
    {
        m_ui_container[cur_trans]["iap_onsale_icon"].reward = reward;
        m_ui_container[cur_trans]["iap_onsale_name_lb"].text = reward.m_name;
        m_ui_container[cur_trans]["iap_onsale_cost_lb"].text = Util.LongValueToCommaString(reward.m_num);
        // Hides the last row's separator only when the row has a "line" widget.
        if (b_last_line && m_ui_container[cur_trans]["line"] != null)
        {
            m_ui_container[cur_trans]["line"].active = false;
        }
    }

    private void RefreshTimeLeft()
    {

        // Stops ticking once the window root is inactive.
        if (!m_ui_container[m_trans].active)
        {
            this.CancelInvoke("RefreshTimeLeft");
            return;
        }
        List<Transform> trans_list = m_iap_obj_list.GetTransformList();
        bool has_over_time = false;
        foreach (Transform trans in trans_list)
        {
            // Only promotion rows carry an end time in their name.
            if (trans.name.Contains(c_theme_promote_item_name) || trans.name.Contains(c_normal_promote_item_name))
            {
                List<string> name_param = Util.GetParamList(trans.name);
                // Rows whose names have no parameters are skipped.
                if (name_param.Count == 0)
                {
                    continue;
                }
                long total_time = 0;
                // If parsing fails, total_time stays 0, so time_left comes out negative and the
                // row counts as expired.
                long.TryParse(name_param[(int)IapFromModel.PROMOTE_AD.END_TIME], out total_time);
                long time_left = total_time - TimerManager.GameTime();
                if (trans.name.Contains(c_normal_promote_item_name))
                {
                    // Normal rows format the countdown through label 33104, while theme rows show
                    // the raw DHMS string.
                    m_ui_container[trans]["time_left_desc"].text = DocmData.GetEscLabel(33104, Util.SecToDHMS((int)time_left));
                }
                else
                {
                    m_ui_container[trans]["time_left_desc"].text = Util.SecToDHMS((int)time_left);
                }
                // All rows are still updated in this pass. If any has run out, the timer stops
                // afterwards and the Iap open action is broadcast.
                if (time_left <= 0)
                {
                    has_over_time = true;
                }
            }
        }
        if (has_over_time == true)
        {
            this.CancelInvoke("RefreshTimeLeft");
            MsgManager.Broadcast(MsgHelper.Action("Iap", "action_open"), null);
        }
    }

    private Transform GetItemByTheme(string tran_name, IapPromoteBrief ipb)
    {
        string device_end;
        if (Util.IsIpad())
        {
            device_end = "ipad";
        }
        else
        {
            device_end = "iphone";
        }
        // Matches on style + theme + device as a substring of pooled names, so loaded or renamed
        // instances are reused before a new load.
        for (int i = 0; i < m_theme_promote_list.Count; i++)
        {
            if (m_theme_promote_list[i].name.Contains(ipb.m_ui_style + ipb.m_ui_theme + device_end))
            {
                return m_theme_promote_list[i];
            }
        }

        return GetIapThemePromoteTrans(ipb);
    }

    private void ReturnAllTrans()
    {
        // Puts every theme row currently under the list root back into the template pool.
        int child_count = m_ui_container["iap_list_panel"]["iap_list_root"].transform.childCount;
        for (int i = 0; i < child_count; i++)
        {
            if (m_ui_container["iap_list_panel"]["iap_list_root"].transform.GetChild(i).name.Contains(c_theme_promote_item_name))
            {
                m_theme_promote_list.Add(m_ui_container["iap_list_panel"]["iap_list_root"].transform.GetChild(i));
            }
        }
    }

    private IEnumerator CheckPromoteItemDownload(string name)
    {
        // Later requests for a bundle that is already being watched return at once.
        if (m_download_list.Contains(name))
        {
            yield break;
        }
        m_download_list.Add(name);
        // Polls every 0.2 s until the bundle reports downloaded, then waits for the end of a frame
        // before rebuilding.
        while (!AssetUpdateManager.IsAssetDownloaded("asset_bundle", name + ".assetbundle"))
        {
            yield return new WaitForSeconds(0.2f);
        }
        yield return new WaitForEndOfFrame();
        m_download_list.Remove(name);
        List<string> str_list = new List<string>();
        // Rebuilds names and data the same way SetIapDetail does, now resolving the downloaded
        // template. This path adds every plain IAP row and passes false for the reposition flag.
        m_data_list = new List<object>();
        int type = (int)IAP_PROMOTE_TYPE.THEME_PROMOTE;
        string device_end;
        if (Util.IsIpad())
        {
            device_end = "ipad";
        }
        else
        {
            device_end = "iphone";
        }
        IapPromoteDetail ipd = m_ipd_dict[type];
        if (ipd.m_is_available)
        {
            for (int i = 0; i < ipd.m_ipb_list.Count; i++)
            {
                IapPromoteBrief ipb = ipd.m_ipb_list[i];
                string trans_name = ipb.m_ui_style + ipd.m_ipb_list[i].m_ui_theme + device_end + "_theme_item";
                Transform theme_trans = GetItemByTheme(trans_name, ipd.m_ipb_list[i]);
                if (theme_trans == null)
                {
                    str_list.Add(ipd.m_ipb_list[i].m_ui_style + c_default_promote_item_name + device_end + "_theme_item");
                }
                else
                {
                    m_theme_promote_list.Add(theme_trans);
                    str_list.Add(theme_trans.name);
                }
                m_data_list.Add(ipd.m_ipb_list[i]);

            }
        }
        type = (int)IAP_PROMOTE_TYPE.NORMAL_PROMOTE;
        ipd = m_ipd_dict[type];
        if (ipd.m_is_available)
        {
            for (int i = 0; i < ipd.m_ipb_list.Count; i++)
            {
                str_list.Add(c_normal_promote_item_name);
                m_data_list.Add(ipd.m_ipb_list[i]);
            }

        }
        m_theme_promote_list.Add(m_normal_promote_item);
        m_theme_promote_list.Add(m_iap_item);
        for (int i = 0; i < m_iap_brief.Count; i++)
        {
            str_list.Add(c_iap_item_name);
            m_data_list.Add(m_iap_brief[i]);
        }

        m_iap_obj_list.AddItemToPool(m_theme_promote_list);
        m_iap_obj_list.SetItemListByMaxIdx(str_list, false, false);
        this.CancelInvoke("RefreshTimeLeft");
        this.InvokeRepeating("RefreshTimeLeft", 0.01f, 1f);
    }
}
