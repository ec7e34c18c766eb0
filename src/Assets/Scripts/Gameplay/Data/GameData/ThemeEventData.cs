/*
 * Plain data holders for themed events: brief records, status snapshots, past player results, and
 * a detail record that wraps a ThemeEventBrief with score rules, rank lists and reward tiers. The
 * types hold no logic beyond setting defaults. The structs need Init called, because a default
 * struct leaves the id at 0 rather than INVALID_ID and leaves every list null.
 */
using UnityEngine;
using System.Collections.Generic;
public struct ThemeBasicEventBrief
{
	public long m_id;
	public string m_name;
	public long m_icon_name;
	public ThemeEventStatus m_status;
	public long m_begin_time;
	public long m_end_time;
	public bool m_has_multi_kindom;
	public long m_button_end;
	public bool m_show_rank_score; 
	/// <summary>
	/// Static but not readonly, so any code can reassign it. It is a long here, while
	/// ThemeEventBrief.INVALID_ID is an int; both start at -1.
	/// </summary>
	public static long INVALID_ID = -1;
	public List<KindomResult> m_sid_list;

	/// <summary>
	/// Resets only some fields. m_button_end, m_show_rank_score and m_sid_list keep whatever they
	/// held, so a reused struct carries those over.
	/// </summary>
	public void Init()
	{
		m_id = INVALID_ID;
		m_name = string.Empty;
		m_icon_name = 0;
		m_begin_time = 0;
		m_end_time = 0;
		m_has_multi_kindom = false;
		m_status = ThemeEventStatus.INVAILD;
	}
}
public struct ThemeEventStatusDetail
{
	public ThemeEventStatus m_status;
	public long m_nearest_time;
	public bool m_should_display;
	public long m_event_id;
	/// <summary>
	/// Sets only the status, so m_nearest_time, m_should_display and m_event_id keep their previous
	/// or default values.
	/// </summary>
	public void Init()
	{
		m_status = ThemeEventStatus.INVAILD;
	}
}

public struct HistoryThemeEventPlayerDetail
{
	public long last_update_time;
	public long m_event_id;
	public List<HistoryThemeEventPlayerInfo> m_player_list;
	public List<ThemeEventReward> m_event_rewards_list;

	/// <summary>
	/// Allocates an empty player list, but m_event_rewards_list is not allocated here and stays
	/// null until assigned.
	/// </summary>
	public void Init()
	{
		last_update_time = 0;
		m_event_id = -1;
		m_player_list = new List<HistoryThemeEventPlayerInfo>();
	}
}
public class ThemeEventBrief
{
	public long m_forecast_time;
	public long m_begin_time;
	public long m_end_time;
	//the button show on main ui expire time.diff from activity end time.多数活动会持续一段时间，而城内按钮只持续一个固定的时间
	public long m_main_button_end;
	//the lable to indicate user to click on the main button in city.affect the sort priority of main button in city
	public long m_label_end;
	public int m_user_goal_get;
	public int m_al_goal_get;
	public long m_id;
	public long m_last_update_time;
	public int m_is_kingdom;
	public int m_ui_name;
	public int m_theme_status;
	public string m_title;
	public string m_content;
	public string m_theme_info;
	public string m_victory_reward_title;
	public string m_victory_reward_info;
	public int m_auto_refresh_interval;
	public int m_share_mode;
	public bool m_show_rank_score;
	public bool m_show_contribution_score;
    public static int INVALID_ID = -1;

    public List<KindomResult> m_sid_list;

    public int m_alliance_event_level;
    public bool m_is_reach_requirement;
	public string m_requirement_content;
	public long m_alliance_task_refresh_time;
    /// <summary>
    /// Marks the brief as unidentified with m_id = -1. m_sid_list and the strings stay null until
    /// filled.
    /// </summary>
    public ThemeEventBrief()
	{
        m_id = INVALID_ID;
		m_show_rank_score = false;
		m_show_contribution_score = false;
    }
}

public class KindomResult
{
	public int m_sid;
	public string m_name;
	public int m_rank;
	public long m_score;
	public string m_icon_name;
}

public class ThemeEventReward
{
	public int m_from;
	public int m_to;
	public List<Reward> m_reward_list;
	public bool m_has_get;
}
public class ThemeEventDetail
{
	public ThemeEventBrief m_basic;
	public UserResult m_self_result;
	public AllianceResult m_alliance_result;
	public List<ThemeEventScoreRule> m_score_rule;
	public List<AllianceThemeEventScoreRule> m_alliance_score_rule;
	public List<UserResult> m_rank_result;
	//only valid in alliance rank
	public List<AllianceResult> m_alliance_rank_result;
	//only valid in kindom rank
	public List<KindomResult> m_kindom_rank_result;
	public List<Reward> m_top_reward;
	public List<ThemeEventReward> m_user_goal_reward;
	public List<ThemeEventReward> m_rank_reward;
	public List<ThemeEventReward> m_alliance_goal_reward;
	public List<ThemeAlMember> m_alliance_contribution;
	public List<UserResult> m_kindom_contribution;
	public KindomReward m_kindom_reward;
	public List<ThemeEventReward> m_contribution_rank_reward;
	/// <summary>
	/// Allocates only m_basic, whose m_id starts at -1. Every other result and list field stays
	/// null until populated.
	/// </summary>
	public ThemeEventDetail()
	{
		m_basic = new ThemeEventBrief();
	}
}
