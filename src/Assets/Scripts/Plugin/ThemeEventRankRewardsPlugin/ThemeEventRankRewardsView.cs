/*
 * Shows a scrollable window of rank rewards. view_open stores the reward type from the parameters,
 * then builds one row per rank bracket and fills each row with its own reward cells. The stored
 * reward type picks the localized labels for the title, the info text and every rank heading, so
 * it must be set before SetRewardsListPage runs. Rows and cells are created at open time and laid
 * out against each other in order. The scroll view is refreshed last so it measures the finished
 * content.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThemeEventRankRewardsView : WindowBaseView
{
    private UIPlayTween m_play_tween;
    private TabGroup m_theme_event_rank_rewards_window_tab_group = new TabGroup();
    private CameraView m_event_scroll_view = new CameraView ();
    /// <summary>
    /// Set on every open from the theme_reward_type parameter. The three label setters switch on
    /// it, and a value outside their cases leaves the label text unchanged.
    /// </summary>
    private THEME_RANK_REWARD_TYPE m_theme_reward_type; 

    /// <summary>
    /// Widget names prepared in the UI container during view_init, before any lookup by name.
    /// </summary>
    static string[] needAddWidgetObj = new string []{
            "Rewards_list_page"};
    
    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;
        
        m_event_scroll_view.Init(m_ui_container["rank_event_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
        m_theme_event_rank_rewards_window_tab_group.AddTab(m_ui_container["Rewards_list_page"].transform);
	}
    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        // The parameter is unboxed as int and then cast, so the hashtable must hold an int.
        m_theme_reward_type = (THEME_RANK_REWARD_TYPE)(int)hash_param["theme_reward_type"];
        SetRewardsListPage(hash_param);
        yield break;
    }
    public override IEnumerator view_close(Hashtable hash_param)
    {   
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

    /// <summary>
    /// Fills the list page from the reward_list parameter, a List of ThemeEventReward with one
    /// entry per rank bracket. Row i is tied to row i-1 only after both are built, so row order
    /// follows list order. An empty list builds no rows, and only the header layout and the scroll
    /// refresh run.
    /// </summary>
    private void SetRewardsListPage(Hashtable hash_param)
    {
        m_theme_event_rank_rewards_window_tab_group.SetTab("Rewards_list_page");
        SetRewardTitleLabel();
        List<ThemeEventReward> reward_list = (List<ThemeEventReward>)hash_param["reward_list"];

        SetRewardInfoLabel(m_ui_container["rank_event_scroll_view"]["rank_rewards_info_lb"].transform);
        ObjInstantian rank_list_instantian = new ObjInstantian();
        List<Transform> rank_list = new List<Transform>();
        Transform rank_list_parent = m_ui_container["rank_list_root"].transform;
        rank_list_instantian.Init(rank_list_parent, 0, 0, 1, false);
        rank_list_instantian.Instantiate(reward_list.Count, ref rank_list);
        for(int i = 0;i < reward_list.Count; ++i)
        {
            ThemeEventReward event_reward = reward_list[i];
            rank_list[i].localScale = Vector3.one;
            Transform item_rank = rank_list[i];
            SetRankItemTitleLabel(m_ui_container[item_rank]["rank_desc"].transform, 
                event_reward.m_from, event_reward.m_to);
            List<Reward> reward_item_list = event_reward.m_reward_list;
            float widget_left_right_val = 104f;
            ObjInstantian reward_list_instantian = new ObjInstantian();
            List<Transform> reward_trans_list = new List<Transform>();
            Transform reward_list_parent = m_ui_container[item_rank]["reward_list_root"].transform;
            // Reward cells inside a row are created with a spacing value of 104 per item.
            reward_list_instantian.Init(reward_list_parent, widget_left_right_val, 1, 1, false);
            reward_list_instantian.Instantiate(reward_item_list.Count, ref reward_trans_list);
            for(int j = 0;j < reward_item_list.Count; ++j)
            {
                Reward reward = reward_item_list[j];
                reward_trans_list[j].localScale = Vector3.one;
                Transform item_reward = reward_trans_list[j];
                SetRewardItem(item_reward, reward);
            }
            // Inside a row, the rank heading root and the reward cell root are tied together with
            // offset 0, after the cells exist.
            UiUtil.SetWidgetUpDown(m_ui_container[item_rank]["rank_desc_root"].transform, m_ui_container[item_rank]["reward_list_root"].transform, 0);
            // The first row has no predecessor. Each later row is linked to the one before it with
            // offset 2, which chains the rows in list order.
            if(i > 0)
            {
                Transform back_item_rank = rank_list[i-1];
                UiUtil.SetWidgetUpDown(back_item_rank, item_rank, 2);
            }
        }
        // After the rows are built, the title background is sized from the info label with the
        // values 24 and 4, and then the title root is tied to the row root. The header layout
        // therefore depends on the info text set earlier.
        UiUtil.SetBackgroundHeight(m_ui_container["rank_rewards_info_lb"].transform, 
                                    m_ui_container["title_root"]["title_bg"].transform, 
                                    24,
                                    4); 
        UiUtil.SetWidgetUpDown(m_ui_container["title_root"].transform, 
                                m_ui_container["rank_list_root"].transform, 0);
        // Refreshed last so the scroll view sees every instantiated row.
        m_event_scroll_view.UpdateView(true, false);
    }
    /// <summary>
    /// Outside release builds the name is prefixed with the reward type and id, so type 3, id 1001
    /// and name Gold give (3)(1001)Gold. The count is shown after an asterisk, such as *50.
    /// </summary>
    private void SetRewardItem(Transform trans, Reward reward)
    {
        if(Const.IS_RELEASE)
        {
            m_ui_container[trans]["name_desc"].text = reward.m_name;    
        }
        else
        {
            m_ui_container[trans]["name_desc"].text = "(" + reward.m_type + ")"
            + "(" + reward.m_id + ")"
            + reward.m_name;
        }
        RewardUtil.SetReward(m_ui_container[trans]["reward_icon"].transform, reward);
        m_ui_container[trans]["num_desc"].text = "*" + reward.m_num.ToString();
    }

    private void SetRewardTitleLabel ()
    {
        Transform title_lb_tran = m_ui_container["Rewards_list_page"]["window_top_root"]["title_lb"].transform;
        // The first two reward types share one title label, and the contribution type uses its
        // own.
        switch (m_theme_reward_type)
        {
            case THEME_RANK_REWARD_TYPE.THEME_RANK_REWARD:
                m_ui_container[title_lb_tran].text = DocmData.GetLabel("65072");
                break;
            case THEME_RANK_REWARD_TYPE.AL_THEME_RANK_REWARD:
                m_ui_container[title_lb_tran].text = DocmData.GetLabel("65072");
                break;
            case THEME_RANK_REWARD_TYPE.AL_THEME_CONTRIBUTION_RANK_REWARD:
                m_ui_container[title_lb_tran].text = DocmData.GetLabel("65158");
                break;
        }
    }

    private void SetRewardInfoLabel (Transform tran)
    {
        switch (m_theme_reward_type)
        {
            case THEME_RANK_REWARD_TYPE.THEME_RANK_REWARD:
                m_ui_container[tran].text = DocmData.GetLabel("65081");
                break;
            case THEME_RANK_REWARD_TYPE.AL_THEME_RANK_REWARD:
                m_ui_container[tran].text = DocmData.GetLabel("65108");
                break;
            case THEME_RANK_REWARD_TYPE.AL_THEME_CONTRIBUTION_RANK_REWARD:
                m_ui_container[tran].text = DocmData.GetLabel("65164");
                break;
        }
    }
    
    /// <summary>
    /// When a bracket's first and last rank differ, it uses a range label with both ranks joined by
    /// &amp; into one argument, so ranks 4 and 10 give 4&amp;10. A single rank, such as 1 to 1,
    /// uses the one-value label. Each reward type has its own pair of labels.
    /// </summary>
    private void SetRankItemTitleLabel (Transform tran, int rank_from, int rank_to)
    {
        switch (m_theme_reward_type)
        {
            case THEME_RANK_REWARD_TYPE.THEME_RANK_REWARD:
                m_ui_container[tran].text = (rank_from != rank_to)
                    ? DocmData.GetEscLabel(65082, rank_from.ToString() + "&" + rank_to.ToString())
                        : DocmData.GetEscLabel(65064, rank_from.ToString());
                break;
            case THEME_RANK_REWARD_TYPE.AL_THEME_RANK_REWARD:
                m_ui_container[tran].text = (rank_from != rank_to)
                    ? DocmData.GetEscLabel(65106, rank_from.ToString() + "&" + rank_to.ToString())
                        : DocmData.GetEscLabel(65103, rank_from.ToString());
                break;
            case THEME_RANK_REWARD_TYPE.AL_THEME_CONTRIBUTION_RANK_REWARD:
                m_ui_container[tran].text = (rank_from != rank_to)
                    ? DocmData.GetEscLabel(65166, rank_from.ToString() + "&" + rank_to.ToString())
                        : DocmData.GetEscLabel(65165, rank_from.ToString());
                break;
        }
    }
}
