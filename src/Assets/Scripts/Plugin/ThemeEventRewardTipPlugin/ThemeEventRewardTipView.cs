/*
 * Renders one reward tip detail: a title and illustration from the event type, a reach line chosen
 * by reward type, and a progress bar animated from near zero to the score's position. Event type
 * 1000 uses the alliance bar, which takes its fraction from the next unmet goal. Other types let
 * MyOffsetProgress set the bar from the goal list and then animate toward the slider value it
 * leaves. The bar animations are coroutines started on this view, and view_close cancels any
 * pending Invoke calls.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class ThemeEventRewardTipView : WindowBaseView
{
    UIPlayTween m_play_tween;
    TabGroup m_event_reward_tip_tab_group = new TabGroup();
    InstantianObjList m_event_reward_list_panel_inst = new InstantianObjList();
    static string[] needAddWidgetObj = new string[]
    {
        "event_reward_page",
        "pop_window_frame",
        "event_reward_list_panel",
        "event_reward_list_root",
        "reward_type_root",
        "reward_tip_root",
        "event_type_root",
        "pop_window_center"
    };

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_ui_container.Prepare(needAddWidgetObj);
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;
        m_event_reward_tip_tab_group.AddTab(m_ui_container["event_reward_page"].transform);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        SetEventRewardPage(hash_param);
        yield break;
    }

    public override IEnumerator view_close(Hashtable hash_param)
    {
        // Turns off clickability for the closing window, and when the helper returns a collider,
        // that collider is switched back on.
        UnityEngine.BoxCollider max_box_collider = UiUtil.SetClickable(transform, false);
        if(max_box_collider != null)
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
        CancelInvoke();
        yield break;
    }

    /// <summary>
    /// Rebuilds the page from the given parameters, which must carry a tip_detail.
    /// </summary>
    public void view_ok_btn(Hashtable hash_param)
    {
        SetEventRewardPage(hash_param);
    }

    private void SetEventRewardPage(Hashtable hash_param)
    {
        m_event_reward_tip_tab_group.SetTab("event_reward_page");
        m_ui_container["pop_window_center"]["decorate_icon"].icon = DataUtil.GetIconName(ICON_TYPE.ICON_BG, (int)ICON_BG_ID.BG_RIBBON_AXIS);
        EventRewardTipDetail td = (EventRewardTipDetail)hash_param["tip_detail"];
        m_ui_container["pop_window_center"]["window_title_lb"].text = ThemeEventModel.GetEventTypeTitle(td.m_event_type);
        m_ui_container["pop_window_center"]["event_ui_icon"].icon = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, (int)td.m_event_ui);
        // Reward type 0 shows the reached goal and type 1 shows the rank. Any other value leaves
        // the previous reach text.
        if(td.m_reward_type == 0)
        {
            m_ui_container["reward_type_root"]["reach_desc"].text = DocmData.GetEscLabel(14153, td.m_reached_goal.ToString());
        }
        else if(td.m_reward_type == 1)
        {
            m_ui_container["reward_type_root"]["reach_desc"].text = DocmData.GetEscLabel(65079, td.m_rank.ToString());
        }
        if(td.m_event_type == 1000)
        {
            SetAllianceProgressBar(td);
        }
        else
        {
            SetNormalProgressBar(td);
        }
        m_ui_container["bottom_btn_status_root"]["go_to_claim_btn"].SetTab();
        m_ui_container["close_btn"].active = true;
    }

    /// <summary>
    /// Eases the slider from begin to end over one second of real time along a quarter sine, so
    /// Time.timeScale does not slow it. val starts at 0.01 only so the loop is entered. At 0.5 s
    /// the slider sits at begin plus sin(pi/4), about 0.71, of the distance. The loop ends after
    /// the frame where a full second has passed and val reaches 1.
    /// </summary>
    IEnumerator SetGoalProgressBarAnim(Transform progress_tran, float begin, float end)
    {
        float val = 0.0f;
        float total_value = end - begin;
        val = Mathf.Max(0.01f, val);
        float begin_time = Time.realtimeSinceStartup;
        m_ui_container[progress_tran].sliderValue = begin;
        while (val < 1.0f)
        {
            float temp = Mathf.Min(1.0f, Time.realtimeSinceStartup - begin_time);
            val = Mathf.Sin(Mathf.PI * 0.5f * temp);
            m_ui_container[progress_tran].sliderValue = begin + (val * total_value);
            yield return new WaitForEndOfFrame();
        }
    }

    private void SetNormalProgressBar(EventRewardTipDetail td)
    {
        Transform score_tran = m_ui_container["reward_type_root"]["normal_progress_bar_status"].transform;
        m_ui_container[score_tran].SetTab();
        m_ui_container[score_tran]["score_desc"].text = Util.LongValueToCommaString(td.m_score);
        MyOffsetProgress my_progress = m_ui_container[score_tran]["point_progress_bar"].transform.GetComponent<MyOffsetProgress>();
        my_progress.InitProgress(td.m_goal_list, td.m_score);
        // InitProgress has already set the slider, so its value is read back as the animation
        // target and the bar then restarts from 0.001.
        float end = m_ui_container[score_tran]["point_progress_bar"].sliderValue;
        float begin = 0.001f;
        StartCoroutine(SetGoalProgressBarAnim(m_ui_container[score_tran]["point_progress_bar"].transform, begin, end));
    }

    private void SetAllianceProgressBar(EventRewardTipDetail td)
    {
        Transform score_tran = m_ui_container["reward_type_root"]["al_event_goal_progress_bar_status"].transform;
        m_ui_container[score_tran].SetTab();
        // Expects a non-empty goal list. With goals 100, 300 and 600 and a score of 350, the index
        // is 2, the level 3 and the goal 600, so the bar ends at about 0.58. A score of 700 keeps
        // level 3 and gives an end value above 1.
        int goal_index = GetGoalRewardIndex((int)td.m_score, td.m_goal_list);
        int goal_level = Mathf.Min(goal_index + 1, td.m_goal_list.Count);
        int goal = td.m_goal_list[goal_level - 1];
        m_ui_container[score_tran]["goal_point_desc"].text = DocmData.GetEscLabel(8, Util.LongValueToCommaString(td.m_score) + "&" + Util.LongValueToCommaString(goal));
        m_ui_container[score_tran]["goal_level_desc"].text = goal_level.ToString();
        float end = (float)td.m_score / goal;
        float begin = 0.001f;
        StartCoroutine(SetGoalProgressBarAnim(m_ui_container[score_tran]["point_progress_bar"].transform, begin, end));
    }

    /// <summary>
    /// Returns the index of the first goal the score has not reached, the last index when every
    /// goal is reached, and 0 for an empty list.
    /// </summary>
    private int GetGoalRewardIndex(int score, List<int> goal_list)
    {
        int goal_list_count = goal_list.Count;
        int index = Mathf.Max(goal_list_count - 1, 0);
        for(int i = 0;  i < goal_list_count; i ++)
        {
            if(score < goal_list[i])
            {
                index = i;
                break;
            }
        }
        return index;
    }
}
