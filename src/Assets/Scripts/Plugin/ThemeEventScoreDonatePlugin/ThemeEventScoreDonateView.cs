/*
 * Lets the player pick a donation amount, up to their total score, through a slider and a text
 * field that mirror each other. Either callback clamps and rounds the amount into
 * m_event_score_donate. It also swaps the donate button between its active and gray tabs, showing
 * the active one only when the amount is above zero. The donate button sends that amount to the
 * controller's callback action.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class ThemeEventScoreDonateView : WindowBaseView
{
    int m_event_total_scores;
    int m_event_score_donate;
    int m_goal;    

    int m_target_uid = -1;
    UIPlayTween m_play_tween;
    TabGroup m_btn_group = new TabGroup();

    public override void view_init(Hashtable hash_param)
    {
        base.view_init(hash_param);
        m_play_tween = m_trans.GetComponent<UIPlayTween>();
        m_play_tween.tweenTarget = m_trans.gameObject;
        m_btn_group.AddTab(m_ui_container["donate_btn_status"]["donate_btn"].transform);
        m_btn_group.AddTab(m_ui_container["donate_btn_status"]["donate_gray_btn"].transform);
    }

    public override IEnumerator view_open(Hashtable hash_param)
    {
        UiUtil.SetClickable(m_trans, true);
        m_ui_container[m_trans].active = true;
        m_play_tween.Play(true);
        m_event_total_scores = (int)hash_param["total_score"];
        m_goal = (int)hash_param["goal"];
        m_target_uid = (int)hash_param["target_uid"];

        // Each open starts with the gray button, and only a callback with a positive amount
        // enables donating.
        m_btn_group.SetTab(m_ui_container["donate_btn_status"]["donate_gray_btn"].transform);
        SetDonatePage();
        yield break;
    }
    public override IEnumerator view_close(Hashtable hash_param)
    {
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
        yield break;
    }

    public IEnumerator view_donate_btn(Hashtable hash_param)
    {
        Hashtable param = new Hashtable();
        param.Add("donate_score", m_event_score_donate);
        MsgManager.Broadcast(MsgHelper.Action("ThemeEventScoreDonate", "action_donate_btn_callback"), param);
        yield break;
    }


    private void SetDonatePage()
    {
        // Callbacks are detached while the slider and field are reset to zero and reattached
        // afterwards, so the reset itself runs with no callback attached.
        m_ui_container["donate_page"]["info_root"]["slider_bar"].sliderCallBack = null;
        m_ui_container["donate_page"]["info_root"]["short_input"].inputCallBack = null;

        m_ui_container["donate_page"]["info_root"]["slider_bar"].sliderValue = 0;
        m_ui_container["donate_page"]["short_input"].input.value = "0";

        m_ui_container["donate_page"]["info_root"]["slider_bar"].sliderCallBack = ManageSliderCallBack;
        m_ui_container["donate_page"]["info_root"]["short_input"].inputCallBack = ManageInputCallBack;


        m_ui_container["info_root"]["extra_point_desc"].text = m_event_total_scores.ToString();
        UiUtil.SetWidgetLeftRight(m_ui_container["info_root"]["donate_desc"].transform, m_ui_container["info_root"]["extra_point_desc"].transform, 5);
    }

    /// <summary>
    /// Converts the slider fraction to a whole amount: with max 250, a fraction of 0.5 gives 125,
    /// while max 3 at 0.1 rounds to 0. Results below 1 become 0, and the field is rewritten with
    /// comma grouping.
    /// </summary>
    private void SliderCallBack(UITransform parent, int max)
    {
        float percent_value = parent["info_root"]["slider_bar"].sliderValue;
        int value = UnityEngine.Mathf.RoundToInt(max * percent_value);
        if (value < 1)
            value = 0;
        parent["info_root"]["short_input"].input.value = Util.LongValueToCommaString(value);
        m_event_score_donate = value;
        if(m_event_score_donate > 0 )
        {
            m_btn_group.SetTab(m_ui_container["donate_btn_status"]["donate_btn"].transform);
        }
        else
        {
            m_btn_group.SetTab(m_ui_container["donate_btn_status"]["donate_gray_btn"].transform);
        }
    }

    /// <summary>
    /// Parses the typed text with commas removed, clamps it to 0..max and moves the slider to
    /// match. With max 1000, typing 1,200 becomes 1000 and a full slider. A max of 0 keeps the
    /// slider at 0 instead of dividing by zero.
    /// </summary>
    private void InputCallBack(UITransform parent, int max)
    {
        string value_str = parent["info_root"]["short_input"].text;
        value_str = Util.CommaStringToLongValue(value_str).ToString();       
        int current_num = 0;
        if (String.IsNullOrEmpty(value_str))
        {
            value_str = "0";
        }
        int.TryParse(value_str, out current_num);
        current_num = UnityEngine.Mathf.Clamp(current_num, 0, max);

        float current_percent = 0;
        if (max > 0)
        {
            current_percent = (float)current_num / max;
        }
        parent["info_root"]["slider_bar"].sliderValue = current_percent;
        parent["info_root"]["short_input"].input.value = Util.LongValueToCommaString(current_num);
        m_event_score_donate = current_num;
        if(m_event_score_donate > 0)
        {
            m_btn_group.SetTab(m_ui_container["donate_btn_status"]["donate_btn"].transform);
        }
        else
        {
            m_btn_group.SetTab(m_ui_container["donate_btn_status"]["donate_gray_btn"].transform);
        }
    }

    private void ManageInputCallBack()
    {
        InputCallBack(m_ui_container["donate_page"], m_event_total_scores);
    }

    private void ManageSliderCallBack()
    {
        SliderCallBack(m_ui_container["donate_page"], m_event_total_scores);
    }
}
