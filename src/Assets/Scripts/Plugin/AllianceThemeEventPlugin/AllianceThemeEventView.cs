/*
 * Drives a tabbed detail window for a theme event, in either an alliance variant or a
 * kingdom-versus-kingdom (kvk) variant. view_open reads the event detail, a page index and the kvk
 * flag from its hashtable, picks the tab group and title, and broadcasts the tab action that
 * matches the page index. Each view_*_tab_btn method clears countdown timers, records
 * m_page_state, switches tabs, fills the shared event header through SetEventInfoRoot, builds its
 * own list and refreshes its scroll view. Repeating invokes keep the countdowns ticking and
 * broadcast a refresh when a deadline passes, and view_refresh_window re-runs the tab method for
 * m_page_state. Update animates the goal progress bar across reward tiers using fields that
 * SetPointProgress and SetGoalProgressBar set.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;


public class AllianceThemeEventView : WindowBaseView
{

	/// <summary>
	/// Widget names handed to m_ui_container.Prepare in view_init; the preparation runs before any
	/// of the named lookups below are used.
	/// </summary>
	private static string[] needAddWidgetObj = new string[] { "theme_detail_page", "theme_event_tab_group", "point_progress_bar", "bottom_bar_status_group" };
	/// <summary>
	/// Tween on the window root. view_open plays it forward and view_close plays it in reverse; if
	/// it is null at close, the root is hidden directly instead.
	/// </summary>
	private UIPlayTween m_play_tween;
	/// <summary>
	/// One CameraView per scrollable page. view_init sets each one to vertical, and the matching
	/// tab method calls UpdateView at its end, even when the event id is invalid.
	/// </summary>
	private CameraView m_event_scroll_view = new CameraView();
	private CameraView m_goals_scroll_view = new CameraView();
	private CameraView m_rank_scroll_view = new CameraView();
	private CameraView m_contribution_scroll_view = new CameraView();
	private CameraView m_kvk_event_scroll_view = new CameraView();
	private CameraView m_kvk_rank_scroll_view = new CameraView();
	private CameraView m_kvk_contribution_scroll_view = new CameraView();

	/// <summary>
	/// Latest event detail, replaced from hash_param["theme_detail"] by view_open and by every tab
	/// method; the timer callbacks and Update read whatever it holds at that moment.
	/// </summary>
	private ThemeEventDetail m_theme_detail = new ThemeEventDetail();

	/// <summary>
	/// Set by SetPictureGray and cleared by SetPictureNormalColor, so UpdateThemeDetailPage tints
	/// an ended event gray once instead of on every tick.
	/// </summary>
	private bool m_theme_btn_gray;
	/// <summary>
	/// Set only in view_open. SetEventInfoRoot uses it to choose the player's own score or the
	/// alliance score, and the kvk or alliance banner and corner icons.
	/// </summary>
	private bool m_is_kvk_event;

	/// <summary>
	/// base.view_init runs first, then Prepare, because the indexer lookups that follow expect the
	/// container to be prepared.
	/// </summary>
	public override void view_init(Hashtable hash_param)
	{
		base.view_init(hash_param);
		m_ui_container.Prepare(needAddWidgetObj);
		m_play_tween = m_trans.GetComponent<UIPlayTween>();
		m_play_tween.tweenTarget = m_trans.gameObject;

		m_event_scroll_view.Init(m_ui_container["event_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
		m_goals_scroll_view.Init(m_ui_container["goals_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
		m_rank_scroll_view.Init(m_ui_container["rank_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
		m_contribution_scroll_view.Init(m_ui_container["contribution_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
		m_kvk_event_scroll_view.Init(m_ui_container["kvk_event_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
		m_kvk_rank_scroll_view.Init(m_ui_container["kvk_rank_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
		m_kvk_contribution_scroll_view.Init(m_ui_container["kvk_contribution_scroll_view"].transform, CameraView.ScrollDirection.Vertical);
	}

	/// <summary>
	/// hash_param must hold "theme_detail", a boxed int "theme_detail_page" and a boxed bool
	/// "is_kvk_event"; unboxing a missing key (null) throws before anything is broadcast.
	/// </summary>
	public override IEnumerator view_open(Hashtable hash_param)
	{
		// Makes the window clickable and visible before the forward tween starts, which is the
		// reverse of the order used in view_close.
		UiUtil.SetClickable(m_trans, true);
		m_ui_container[m_trans].active = true;
		m_play_tween.Play(true);
		m_theme_detail = (ThemeEventDetail)hash_param["theme_detail"];

		m_page_state = (int)hash_param["theme_detail_page"];
		m_is_kvk_event  = (bool)hash_param["is_kvk_event"];
		// The kvk flag selects both the tab group and the window title label, so a kvk event never
		// shows the alliance tab buttons.
		if(m_is_kvk_event)
		{
			m_ui_container["button_tab_group_status"]["kvk_theme_event_tab_group"].SetTab();
			m_ui_container["window_top_root"]["window_title_lb"].text = DocmData.GetLabel(65139);
		}
		else
		{
			m_ui_container["button_tab_group_status"]["theme_event_tab_group"].SetTab();
			m_ui_container["window_top_root"]["window_title_lb"].text = DocmData.GetLabel(65098);
		}

		// Only the detail object is forwarded; the page choice is carried by which action name is
		// broadcast.
		Hashtable param = new Hashtable();
		param.Add("theme_detail", m_theme_detail);
		// Indexes 0–3 map to the alliance tabs and 4–6 to the kvk tabs. Any other value broadcasts
		// nothing, so the window opens with no page populated.
		switch (m_page_state)
		{
		    case 0:
				MsgManager.Broadcast(MsgHelper.Action("AllianceThemeEvent", "action_event_tab_btn"), param);
				break;
			case 1:
				MsgManager.Broadcast(MsgHelper.Action("AllianceThemeEvent", "action_goal_tab_btn"), param);
				break;
			case 2:
				MsgManager.Broadcast(MsgHelper.Action("AllianceThemeEvent", "action_rank_tab_btn"), param);
				break;
			case 3:
				MsgManager.Broadcast(MsgHelper.Action("AllianceThemeEvent", "action_contribution_tab_btn"), param);
				break;
			case 4:
				MsgManager.Broadcast(MsgHelper.Action("AllianceThemeEvent", "action_kvk_event_tab_btn"), param);
				break;
			case 5:
				MsgManager.Broadcast(MsgHelper.Action("AllianceThemeEvent", "action_kvk_kingdom_tab_btn"), param);
				break;
			case 6:
				MsgManager.Broadcast(MsgHelper.Action("AllianceThemeEvent", "action_kvk_contribution_tab_btn"), param);
				break;
		}
		// The coroutine finishes on its first step; the tween itself runs on without being
		// awaited.
		yield break;
	}

	/// <summary>
	/// Disables clicking on the window, then re-enables only the collider that SetClickable
	/// returns, if it returns one.
	/// </summary>
	public override IEnumerator view_close(Hashtable hash_param)
	{
		var max_box_collider = UiUtil.SetClickable(transform, false);
		if (max_box_collider != null)
		{
			max_box_collider.enabled = true;
		}
		if(m_play_tween != null)
		{
			m_play_tween.Play(false);
		}
		else
		{
		    m_ui_container[m_trans].active = false;
		}
		// With no argument, CancelInvoke stops every Invoke and InvokeRepeating on this
		// MonoBehaviour, so none of the three countdown or refresh timers keeps firing after
		// close.
		CancelInvoke();
		yield break;
	}

	/// <summary>
	/// Fills the event header shared by all tabs. It cancels the detail and rank timers first
	/// because calling InvokeRepeating again for a name that is already repeating adds a second
	/// schedule, and the detail countdown is restarted at the end.
	/// </summary>
	private void SetEventInfoRoot(Hashtable hash_param)
	{
		CancelInvoke("UpdateThemeDetailPage");
		CancelInvoke("UpdateThemeRankPage");
		m_theme_detail = (ThemeEventDetail)hash_param["theme_detail"];
		ThemeEventBrief basic_info = m_theme_detail.m_basic;

		// Reads m_page_state to highlight the tab button, so each caller must assign the page
		// index before it calls this method.
		switch (m_page_state)
		{
			case 0:
				m_ui_container["theme_event_tab_group"]["event_tab_btn"].SetButton();
				break;
			case 1:
				m_ui_container["theme_event_tab_group"]["goal_tab_btn"].SetButton();
				break;
			case 2:
				m_ui_container["theme_event_tab_group"]["rank_tab_btn"].SetButton();
				break;
			case 3:
				m_ui_container["theme_event_tab_group"]["contribution_tab_btn"].SetButton();
				break;
			case 4:
				m_ui_container["kvk_theme_event_tab_group"]["kvk_event_tab_btn"].SetButton();
				break;
			case 5:
				m_ui_container["kvk_theme_event_tab_group"]["kvk_kingdom_tab_btn"].SetButton();
				break;
			case 6:
				m_ui_container["kvk_theme_event_tab_group"]["kvk_contribution_tab_btn"].SetButton();
				break;
		}

		m_ui_container["event_info_root"]["name_desc"].text = basic_info.m_title;
		m_ui_container["event_info_root"]["theme_event_item_bg_icon"].icon = DataUtil.GetIconName(ICON_TYPE.REPORT_ILLUST, basic_info.m_ui_name);

		// A kvk event shows the player's own score (m_self_result), and an alliance event shows
		// the alliance score; concatenating string.Empty turns the number into text.
		if (m_is_kvk_event)
		{
			m_ui_container["event_info_root"]["point_root"]["point_desc"].text = m_theme_detail.m_self_result.m_score + string.Empty;
			m_ui_container["event_info_root"]["point_root"]["point_lb"].text = DocmData.GetLabel(14009);
		}
		else
		{
			m_ui_container["event_info_root"]["point_root"]["point_desc"].text = m_theme_detail.m_alliance_result.m_score + string.Empty;
			m_ui_container["event_info_root"]["point_root"]["point_lb"].text = DocmData.GetLabel(65145);
		}

		// The background widths are refit to the new text lengths, so these calls must follow the
		// text assignments above them.
		UiUtil.SetBackgroundWidth(m_ui_container["event_info_root"]["point_root"]["point_desc"].transform, m_ui_container["event_info_root"]["point_root"]["desc_bg"].transform, 20, 0);
		UiUtil.SetBackgroundWidth(m_ui_container["event_info_root"]["point_root"]["point_lb"].transform, m_ui_container["event_info_root"]["point_root"]["label_bg"].transform, 40, 0);

		if (m_is_kvk_event)
		{
			IconCtrl.LoadIcon(m_ui_container["event_info_root"]["name_bg"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.KVK_EVENT_BANNER));
			IconCtrl.LoadIcon(m_ui_container["event_info_root"]["cornermark_status_root"]["show_status"]["cornermark_sp"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.BG_CORNER_PURPLE));
			m_ui_container["event_info_root"]["cornermark_status_root"]["show_status"]["cornermark_lb"].text = DocmData.GetLabel(65119);
		}
		else
		{
			IconCtrl.LoadIcon(m_ui_container["event_info_root"]["name_bg"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.THEMEEVENT_BANNER));
			IconCtrl.LoadIcon(m_ui_container["event_info_root"]["cornermark_status_root"]["show_status"]["cornermark_sp"].transform, DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.BG_CORNER_BLUE));
			m_ui_container["event_info_root"]["cornermark_status_root"]["show_status"]["cornermark_lb"].text = DocmData.GetLabel(65060);
		}

		// Resets the tint before the status branch, which may gray the header again; this keeps a
		// gray tint from carrying over to an event that has not ended.
		SetPictureNormalColor(m_ui_container["event_info_root"].transform);

		// Zero hides the kingdom marker; any nonzero value shows it with its label.
		if (basic_info.m_is_kingdom == 0)
		{
			m_ui_container["event_info_root"]["cornermark_status_root"]["kingdows_status"].active = false;
		}
		else
		{
			m_ui_container["event_info_root"]["cornermark_status_root"]["kingdows_status"].active = true;
			m_ui_container["event_info_root"]["cornermark_status_root"]["kingdows_status"]["lb"].text = DocmData.GetLabel("65057");
		}

		// Seconds remaining until the relevant deadline, for example m_end_time 1000 and GameTime
		// 400 give 600, which is formatted by SecToDHMS after a narrowing cast to int.
		long interval = 0;
		// Three display states: PREVIEW counts down to the begin time, GOING counts down to the
		// end time, and any other status shows the ended tab.
		if (basic_info.m_theme_status == (int)ThemeEventStatus.PREVIEW)
		{
			m_ui_container["event_info_root"]["time_root"]["preview_status"].SetTab();

			interval = basic_info.m_begin_time - TimerManager.GameTime();

			m_ui_container["event_info_root"]["time_root"]["preview_status"]["time_desc"].text = Util.SecToDHMS((int)interval);

			UiUtil.SetBackgroundWidth(m_ui_container["event_info_root"]["time_root"]["preview_status"]["time_desc"].transform,
							   m_ui_container["event_info_root"]["time_root"]["preview_status"]["time_bg"].transform, 40, 0);
			UiUtil.SetBackgroundWidth(m_ui_container["event_info_root"]["time_root"]["preview_status"]["preview_lb"].transform,
							   m_ui_container["event_info_root"]["time_root"]["preview_status"]["label_bg"].transform, 40, 0);

		}
		else if (basic_info.m_theme_status == (int)ThemeEventStatus.GOING)
		{
			m_ui_container["event_info_root"]["time_root"]["ongoing_status"].SetTab();

			interval = basic_info.m_end_time - TimerManager.GameTime();

			m_ui_container["event_info_root"]["time_root"]["ongoing_status"]["time_desc"].text = Util.SecToDHMS((int)interval);

			UiUtil.SetBackgroundWidth(m_ui_container["event_info_root"]["time_root"]["ongoing_status"]["time_desc"].transform,
							   m_ui_container["event_info_root"]["time_root"]["ongoing_status"]["time_bg"].transform, 40, 0);
			UiUtil.SetBackgroundWidth(m_ui_container["event_info_root"]["time_root"]["ongoing_status"]["ongoing_lb"].transform,
							   m_ui_container["event_info_root"]["time_root"]["ongoing_status"]["label_bg"].transform, 40, 0);
		}
		else
		{
			m_ui_container["event_info_root"]["time_root"]["ended_status"].SetTab();

			UiUtil.SetBackgroundWidth(m_ui_container["event_info_root"]["time_root"]["ended_status"]["ended_lb"].transform,
							   m_ui_container["event_info_root"]["time_root"]["ended_status"]["label_bg"].transform, 40, 0);

			// In the ended state no countdown is shown; a negative interval only means m_label_end
			// has passed, which turns the header gray.
			interval = basic_info.m_label_end - TimerManager.GameTime();
			if (interval < 0)
			{
				SetPictureGray(m_ui_container["event_info_root"].transform);
			}

		}

		// The first tick comes one second from now and then once per second; UpdateThemeDetailPage
		// keeps the countdown text current and stops itself when the header is hidden.
		InvokeRepeating("UpdateThemeDetailPage", 1, 1);
	}

    /// <summary>
    /// Event tab (page 0). All three timers are cleared, including the task-refresh countdown that
    /// SetAllianceGuideInfo may start again. With an invalid id, only the tab switch and the scroll
    /// refresh happen.
    /// </summary>
    public void view_event_tab_btn(Hashtable hash_param)
    {
		CancelInvoke("UpdateThemeDetailPage");
		CancelInvoke("UpdateThemeRankPage");
		CancelInvoke("UpdateThemeEventPage");
		m_page_state = 0;
		m_ui_container["bottom_bar_status_group"]["no_bottom_bar_status"].SetTab();
		m_ui_container["theme_tab_root"]["event_root"].SetTab();
		m_theme_detail = (ThemeEventDetail)hash_param["theme_detail"];
		ThemeEventBrief basic_info = m_theme_detail.m_basic;

		if (basic_info.m_id != ThemeEventBrief.INVALID_ID)
		{
			SetEventInfoRoot(hash_param);

			m_ui_container["event_root"]["event_desc_root"]["event_info_desc"].text = basic_info.m_content;
			UiUtil.SetBackgroundHeight(m_ui_container["event_root"]["event_desc_root"]["event_info_desc"].transform,
							   m_ui_container["event_root"]["event_desc_root"]["cue_sp"].transform, 24, 4);

			// The top rewards are laid out before the guide info, because SetAllianceGuideInfo
			// positions guide_root below top_rewards_root.
			SetEventTopRewards();

			SetAllianceGuideInfo(m_ui_container["event_root"].transform);

		}
		m_event_scroll_view.UpdateView(true, false, true);

    }
	/// <summary>
	/// Goals tab (page 1). It lays out the header, then SetPointProgress decides whether the
	/// progress bar animates, and SetGoalList builds one row per goal tier.
	/// </summary>
	public void view_goal_tab_btn(Hashtable hash_param)
	{
		CancelInvoke("UpdateThemeDetailPage");
		CancelInvoke("UpdateThemeRankPage");
		CancelInvoke("UpdateThemeEventPage");
		m_page_state = 1;
		m_ui_container["bottom_bar_status_group"]["no_bottom_bar_status"].SetTab();
		m_ui_container["theme_tab_root"]["goals_root"].SetTab();
		m_theme_detail = (ThemeEventDetail)hash_param["theme_detail"];

		if (m_theme_detail.m_basic.m_id != ThemeEventBrief.INVALID_ID)
		{
			SetEventInfoRoot(hash_param);

			UiUtil.SetBackgroundHeight(m_ui_container["goals_root"]["goals_rewards_info_lb"].transform,
							   m_ui_container["goals_root"]["title_bg"].transform, 24, 4);
			// Places the progress block below the title with a gap of 3 before the progress values
			// are filled in.
			UiUtil.SetWidgetUpDown(m_ui_container["goals_root"]["point_progress_root"].transform, m_ui_container["goals_root"]["title_root"].transform, 3, true);

			SetPointProgress();
			SetGoalList();
		}
        m_goals_scroll_view.UpdateView(true, false, true);
	}

	/// <summary>
	/// Rank tab (page 2). It shows the rank bottom bar and, depending on status, either reward
	/// tiers or the live ranking.
	/// </summary>
	public void view_rank_tab_btn(Hashtable hash_param)
	{
		CancelInvoke("UpdateThemeDetailPage");
		CancelInvoke("UpdateThemeRankPage");
		CancelInvoke("UpdateThemeEventPage");
		m_page_state = 2;
		m_ui_container["theme_tab_root"]["rank_root"].SetTab();
		m_ui_container["bottom_bar_status_group"]["rank_bottom_bar_status"].SetTab();
		m_theme_detail = (ThemeEventDetail)hash_param["theme_detail"];

		if (m_theme_detail.m_basic.m_id != ThemeEventBrief.INVALID_ID)
		{
			SetEventInfoRoot(hash_param);

			ThemeEventBrief basic_info = m_theme_detail.m_basic;
			// PREVIEW lists rank reward tiers. GOING shows rankings and refreshes them every
			// m_auto_refresh_interval seconds (for example 30 gives the first refresh at 30 s).
			// END shows the final rankings with no timer.
			if (basic_info.m_theme_status == (int)ThemeEventStatus.PREVIEW)
			{
				SetRankTabRewardInfo();
			}
			else if (basic_info.m_theme_status == (int)ThemeEventStatus.GOING)
			{
				SetRankTabRankInfo();
				float interval_time = basic_info.m_auto_refresh_interval * 1.0f;
				InvokeRepeating("UpdateThemeRankPage", interval_time, interval_time);
			}
			else if (basic_info.m_theme_status == (int)ThemeEventStatus.END)
			{
				SetRankTabRankInfo();
			}
		}
		// The scroll position resets unless the caller passes re_pos; UpdateThemeRankPage
		// broadcasts its refresh with re_pos false so that a periodic refresh keeps the list where
		// the user left it.
		bool re_pos = true;
		if (hash_param.Contains("re_pos"))
		{
			re_pos = (bool)hash_param["re_pos"];
		}
		m_rank_scroll_view.UpdateView(re_pos, false, true);
	}

	/// <summary>
	/// Contribution tab (page 3). The bottom bar appears only when contribution rank rewards exist,
	/// and the same count decides the scroll anchor in SetContributionList.
	/// </summary>
	public void view_contribution_tab_btn(Hashtable hash_param)
	{
		CancelInvoke("UpdateThemeDetailPage");
		CancelInvoke("UpdateThemeRankPage");
		CancelInvoke("UpdateThemeEventPage");
		m_page_state = 3;
		m_theme_detail = (ThemeEventDetail)hash_param["theme_detail"];
		m_ui_container["theme_tab_root"]["contribution_root"].SetTab();

		if (m_theme_detail.m_contribution_rank_reward.Count == 0)
		{
			m_ui_container["bottom_bar_status_group"]["no_bottom_bar_status"].SetTab();
		}
		else
		{
			m_ui_container["bottom_bar_status_group"]["contribution_bottom_bar_status"].SetTab();
		}

		if (m_theme_detail.m_basic.m_id != ThemeEventBrief.INVALID_ID)
		{
			SetEventInfoRoot(hash_param);

			// With contributors present, the member list is built and laid out; otherwise the
			// empty-state tab is shown and the tab button is highlighted again.
			if (m_theme_detail.m_alliance_contribution.Count > 0)
			{
				m_ui_container["contribution_root"]["have_contribution_root"].SetTab();

				UiUtil.SetBackgroundHeight(m_ui_container["contribution_root"]["member_info_lb"].transform,
							   m_ui_container["contribution_root"]["title_bg"].transform, 24, 4);

				SetContributionList();

				UiUtil.SetWidgetUpDown(m_ui_container["contribution_root"]["have_contribution_root"]["title_root"].transform,
			   m_ui_container["contribution_root"]["have_contribution_root"]["member_list_root"].transform, 3, true);
			}
			else
			{
				m_ui_container["theme_event_tab_group"]["contribution_tab_btn"].SetButton();
				m_ui_container["contribution_root"]["no_contribution_root"].SetTab();
				InvokeRepeating("UpdateThemeDetailPage", 1, 1);
			}
		}
		m_contribution_scroll_view.UpdateView(true, false, true);
	}

	/// <summary>
	/// Kvk event tab (page 4). It follows the same flow as the alliance event tab but uses the
	/// victory reward block and the kvk score rules.
	/// </summary>
	public void view_kvk_event_tab_btn(Hashtable hash_param)
	{

		CancelInvoke("UpdateThemeDetailPage");
		CancelInvoke("UpdateThemeRankPage");
		m_page_state = 4;
		m_ui_container["bottom_bar_status_group"]["no_bottom_bar_status"].SetTab();
		m_ui_container["theme_tab_root"]["kvk_event_root"].SetTab();
		m_theme_detail = (ThemeEventDetail)hash_param["theme_detail"];
		ThemeEventBrief basic_info = m_theme_detail.m_basic;

		if (basic_info.m_id != ThemeEventBrief.INVALID_ID)
		{
			SetEventInfoRoot(hash_param);
			m_ui_container["kvk_event_root"]["event_desc_root"]["event_info_desc"].text = basic_info.m_content;
			UiUtil.SetBackgroundHeight(m_ui_container["kvk_event_root"]["event_desc_root"]["event_info_desc"].transform,
					m_ui_container["kvk_event_root"]["event_desc_root"]["cue_sp"].transform, 24, 4);
			SetKVKEventVictoryReward();
			SetKvkGuideInfo(m_ui_container["kvk_event_root"].transform);
		}
		m_kvk_event_scroll_view.UpdateView(true, false, true);
	}
	/// <summary>
	/// Kvk kingdom tab (page 5). It always shows the preview bottom bar and lays out the rank list,
	/// with or without the two-kingdom contest block.
	/// </summary>
	public void view_kvk_kingdom_tab_btn(Hashtable hash_param)
	{
		CancelInvoke("UpdateThemeDetailPage");
		CancelInvoke("UpdateThemeRankPage");
		m_page_state = 5;
		m_ui_container["bottom_bar_status_group"]["rank_bottom_bar_status"].SetTab();
		m_ui_container["rank_bottom_bar_status"]["preview_bottom_bar_root"].SetTab();
		m_ui_container["theme_tab_root"]["kvk_rank_root"].SetTab();
		m_theme_detail = (ThemeEventDetail)hash_param["theme_detail"];


		if (m_theme_detail.m_basic.m_id != ThemeEventBrief.INVALID_ID)
		{
			SetEventInfoRoot(hash_param);
			SetKVKRankInfo();
			// The contest block is shown only when exactly two kingdoms are listed, and it is
			// inserted between the description and the rank list; for any other count, the rank
			// list sits directly below the description.
			if (m_theme_detail.m_basic.m_sid_list.Count == 2)
			{
				m_ui_container["kvk_rank_root"]["kingdom_contest_root"].active = true;
				SetKVKKingdomContestInfo();
				UiUtil.SetWidgetUpDown(m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_desc_root"].transform,
					   m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"].transform, 1, true);

				UiUtil.SetWidgetUpDown(m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"].transform,
					   m_ui_container["theme_tab_root"]["kvk_rank_root"]["rank_info_root"].transform, 1, true);
			}
			else
			{
				m_ui_container["kvk_rank_root"]["kingdom_contest_root"].active = false;

				UiUtil.SetWidgetUpDown(m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_desc_root"].transform,
					   m_ui_container["theme_tab_root"]["kvk_rank_root"]["rank_info_root"].transform, 1, true);
			}
		}

		bool re_pos = true;
		if (hash_param.Contains("re_pos"))
		{
			re_pos = (bool)hash_param["re_pos"];
		}

		m_kvk_rank_scroll_view.UpdateView(re_pos, false, true);
	}

	/// <summary>
	/// Kvk contribution tab (page 6). It mirrors the alliance contribution tab but lists individual
	/// players from m_kindom_contribution.
	/// </summary>
	public void view_kvk_contribution_tab_btn(Hashtable hash_param)
	{
		CancelInvoke("UpdateThemeDetailPage");
		CancelInvoke("UpdateThemeRankPage");
		m_page_state = 6;
		m_ui_container["theme_tab_root"]["kvk_contribution_root"].SetTab();
		m_theme_detail = (ThemeEventDetail)hash_param["theme_detail"];

		if (m_theme_detail.m_contribution_rank_reward.Count == 0)
		{
			m_ui_container["bottom_bar_status_group"]["no_bottom_bar_status"].SetTab();
		}
		else
		{
			m_ui_container["bottom_bar_status_group"]["contribution_bottom_bar_status"].SetTab();
		}

		if (m_theme_detail.m_basic.m_id != ThemeEventBrief.INVALID_ID)
		{
			SetEventInfoRoot(hash_param);
			if (m_theme_detail.m_kindom_contribution.Count > 0)
			{
				m_ui_container["kvk_contribution_root"]["have_contribution_root"].SetTab();

				UiUtil.SetBackgroundHeight(m_ui_container["kvk_contribution_root"]["desc_root"]["contribution_lb"].transform,
								   m_ui_container["kvk_contribution_root"]["desc_root"]["desc_bg"].transform, 24, 4);

				// The title shows the number of contributors, and the refresh line shows the last
				// update time formatted by SecToYMDHMS.
				m_ui_container["kvk_contribution_root"]["have_contribution_root"]["title_root"]["title_lb"].text
						= DocmData.GetEscLabel(65126, m_theme_detail.m_kindom_contribution.Count + string.Empty);

				m_ui_container["kvk_contribution_root"]["have_contribution_root"]["title_root"]["refresh_time_desc"].text =
					DocmData.GetEscLabel(30003, Util.SecToYMDHMS(m_theme_detail.m_basic.m_last_update_time));

				SetKVKContributionList();

				// The two layout calls chain description, title and member list from top to
				// bottom, so they must run after the texts that set their sizes.
				UiUtil.SetWidgetUpDown(m_ui_container["kvk_contribution_root"]["have_contribution_root"]["desc_root"].transform,
			               m_ui_container["kvk_contribution_root"]["have_contribution_root"]["title_root"].transform, 3, true);
				UiUtil.SetWidgetUpDown(m_ui_container["kvk_contribution_root"]["have_contribution_root"]["title_root"].transform,
				 			m_ui_container["kvk_contribution_root"]["have_contribution_root"]["member_list_root"].transform, 3, true);
			}
			else
			{
				m_ui_container["kvk_contribution_root"]["no_contribution_root"].SetTab();
				InvokeRepeating("UpdateThemeDetailPage", 1, 1);
			}
		}
		m_kvk_contribution_scroll_view.UpdateView(true, false, true);
	}

	/// <summary>
	/// Rebuilds the current page from a new hash_param by dispatching on m_page_state; any value
	/// outside 0–6 does nothing.
	/// </summary>
	public void view_refresh_window(Hashtable hash_param)
	{
		switch (m_page_state)
		{
			case 0:
				view_event_tab_btn(hash_param);
				break;
			case 1:
				view_goal_tab_btn(hash_param);
				break;
			case 2:
				view_rank_tab_btn(hash_param);
				break;
			case 3:
				view_contribution_tab_btn(hash_param);
				break;
			case 4:
				view_kvk_event_tab_btn(hash_param);
				break;
			case 5:
				view_kvk_kingdom_tab_btn(hash_param);
				break;
			case 6:
				view_kvk_contribution_tab_btn(hash_param);
				break;
		}
	}

	/// <summary>
	/// Five fixed slots named "[1]top_reward_icon" through "[5]top_reward_icon". With three
	/// rewards, slots 1–3 are filled and slots 4–5 are hidden; rewards past the fifth are not
	/// shown.
	/// </summary>
	private void SetEventTopRewards()
	{
		UiUtil.SetWidgetUpDown(m_ui_container["event_root"]["event_desc_root"].transform,
	               m_ui_container["event_root"]["top_rewards_root"].transform, 0, true);

		List<Reward> reward_list = m_theme_detail.m_top_reward;

		for (int i = 0; i < 5; i++)
		{
			string str_icon = string.Format("[{0}]top_reward_icon", i + 1);
			if (i < reward_list.Count)
			{
				Reward reward = reward_list[i];
				m_ui_container["event_root"]["top_rewards_root"]["item_root"][str_icon].gameObject.SetActive(true);
				m_ui_container["event_root"]["top_rewards_root"]["item_root"][str_icon].icon = DataUtil.GetIconName(reward.m_type, reward.m_icon_name);
				// Equipment rewards pass true as the fourth argument to RewardUtil.SetReward, and
				// all other reward types pass false.
				if (reward.m_type == (int)TYPE_REWARD.EQUIP)
				{
					RewardUtil.SetReward(m_ui_container["event_root"]["top_rewards_root"]["item_root"][str_icon].transform, reward, true, true, true);
				}
				else
				{
					RewardUtil.SetReward(m_ui_container["event_root"]["top_rewards_root"]["item_root"][str_icon].transform, reward, true, false, true);
				}
			}
			else
			{
				m_ui_container["event_root"]["top_rewards_root"]["item_root"][str_icon].gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// When the alliance meets the requirement, this fills the score-rule list and an optional
	/// task-refresh countdown; otherwise it shows the requirement text. It ends by repositioning
	/// guide_root below top_rewards_root.
	/// </summary>
	private void SetAllianceGuideInfo(Transform parent)
	{
		if (m_theme_detail.m_basic.m_is_reach_requirement)
		{
			m_ui_container[parent]["guide_info_root"]["require_tab_group"]["require_meet_status"].SetTab();
			// The countdown is shown only while the event is GOING and the refresh time is not -1;
			// in every other case the label is hidden, and that inactive label is also what stops
			// UpdateThemeEventPage.
			if (m_theme_detail.m_basic.m_theme_status == (int)ThemeEventStatus.GOING && m_theme_detail.m_basic.m_alliance_task_refresh_time != -1)
			{

				m_ui_container[parent]["guide_info_root"]["title_root"]["title_time_lb"].active = true;
				long interval = m_theme_detail.m_basic.m_alliance_task_refresh_time - TimerManager.GameTime();
				m_ui_container[parent]["guide_info_root"]["title_root"]["title_time_lb"].text =
					DocmData.GetEscLabel(65147, Util.SecToHMS((int)interval));
				// Ticks once per second and updates the label until the refresh time passes, then
				// broadcasts a window refresh.
				InvokeRepeating("UpdateThemeEventPage", 1, 1);
			}
			else
			{
				m_ui_container[parent]["guide_info_root"]["title_root"]["title_time_lb"].active = false;
			}
			List<AllianceThemeEventScoreRule> score_rule = m_theme_detail.m_alliance_score_rule;
			// Row height handed to ObjInstantian.Init for the score-rule list.
			float height = 102.0f;
			ObjInstantian play_photo_instantian = new ObjInstantian();
			List<Transform> desc_list = new List<Transform>();

			Transform content_root = m_ui_container[parent]["guide_info_root"]["list_root"].transform;
			play_photo_instantian.Init(content_root, height, 1, 1, false);
			// Produces score_rule.Count rows in desc_list; the loop below indexes desc_list by the
			// same count.
			play_photo_instantian.Instantiate(score_rule.Count, ref desc_list, true);

			for (int i = 0; i < score_rule.Count; i++)
			{
				AllianceThemeEventScoreRule rule = score_rule[i];
				desc_list[i].localScale = Vector3.one;

				Transform cur_tran = desc_list[i];
				m_ui_container[cur_tran]["name_desc"].text = rule.m_doc;
				// Values above 1 use label 14152 and values of 1 or less use label 14072; "n0"
				// adds group separators, for example 12345 becomes "12,345" in cultures that use
				// commas.
				if (rule.m_reward_points > 1)
				{
					m_ui_container[cur_tran]["point_desc"].text = DocmData.GetEscLabel(14152, rule.m_reward_points.ToString("n0"));
				}
				else
				{
					m_ui_container[cur_tran]["point_desc"].text = DocmData.GetEscLabel(14072, rule.m_reward_points.ToString("n0"));
				}

				// Float division gives a fraction of the target, for example 3 done out of 10
				// gives 0.3.
				m_ui_container[cur_tran]["progress_bar"].sliderValue = (float)rule.m_cur_complete_num / rule.m_target_num;
				// The two numbers are joined with "&", the separator this file uses wherever
				// GetEscLabel takes several values.
				m_ui_container[cur_tran]["progress_bar"]["desc"].text = DocmData.GetEscLabel(55018, rule.m_cur_complete_num.ToString() + "&" + rule.m_target_num.ToString());

				// Each row after the first is anchored below the one before it with a gap of 2.
				if(i > 0)
				{
					Transform last_tran = desc_list[i - 1];
					UiUtil.SetWidgetUpDown(last_tran, cur_tran, 2, true);
				}
			}
		}
		else
		{
			// When the requirement is not met, the countdown is hidden and the requirement text is
			// shown, with the line sprite resized to fit it.
			m_ui_container[parent]["guide_info_root"]["require_tab_group"]["require_not_meet_status"].SetTab();
			m_ui_container[parent]["guide_info_root"]["title_root"]["title_time_lb"].active = false;
			m_ui_container[parent]["guide_info_root"]["require_not_meet_status"]["require_not_meet_status"]["name_desc"].text = m_theme_detail.m_basic.m_requirement_content;
			UiUtil.SetBackgroundHeight(m_ui_container[parent]["guide_info_root"]["require_not_meet_status"]["require_not_meet_status"]["name_desc"].transform,
							   m_ui_container[parent]["guide_info_root"]["require_not_meet_status"]["require_not_meet_status"]["line_sp"].transform, 40, 5);
		}

		UiUtil.SetWidgetUpDown(m_ui_container[parent]["guide_info_root"]["title_root"].transform,
			    m_ui_container[parent]["guide_info_root"]["require_tab_group"].transform, 0, true);

		UiUtil.SetWidgetUpDown(m_ui_container[parent]["top_rewards_root"].transform,
			   m_ui_container[parent]["guide_root"].transform, 0, true);
	}
	/// <summary>
	/// Kvk version of the guide list: it uses m_score_rule with rows 74 high, has no progress bar
	/// and no countdown, and leaves row stacking to ObjInstantian.
	/// </summary>
	private void SetKvkGuideInfo(Transform parent)
	{
		List<ThemeEventScoreRule> score_rule = m_theme_detail.m_score_rule;
		float height = 74.0f;
		ObjInstantian play_photo_instantian = new ObjInstantian();
		List<Transform> desc_list = new List<Transform>();

		Transform content_root = m_ui_container[parent]["guide_info_root"]["list_root"].transform;
		play_photo_instantian.Init(content_root, height, 1, 1, false);
		play_photo_instantian.Instantiate(score_rule.Count, ref desc_list, true);

		for (int i = 0; i < score_rule.Count; i++)
		{
			ThemeEventScoreRule rule = score_rule[i];
			desc_list[i].localScale = Vector3.one;

			Transform cur_tran = desc_list[i];
			m_ui_container[cur_tran]["name_desc"].text = rule.m_doc;
			if (rule.m_points > 1)
			{
				m_ui_container[cur_tran]["point_desc"].text = DocmData.GetEscLabel(14152, rule.m_points.ToString("n0"));
			}
			else
			{
				m_ui_container[cur_tran]["point_desc"].text = DocmData.GetEscLabel(14072, rule.m_points.ToString("n0"));
			}
		}

		UiUtil.SetWidgetUpDown(m_ui_container[parent]["guide_info_root"]["title_root"].transform,
			    m_ui_container[parent]["guide_info_root"]["list_root"].transform, 0, true);

		UiUtil.SetWidgetUpDown(m_ui_container[parent]["top_rewards_root"].transform,
			   m_ui_container[parent]["guide_root"].transform, 0, true);
	}

	/// <summary>
	/// One-second tick started by SetEventInfoRoot. It stops itself once the header under
	/// alliance_theme_detail_page is inactive, so it does not outlive its page.
	/// </summary>
	private void UpdateThemeDetailPage()
	{
		if (!m_ui_container["alliance_theme_detail_page"]["event_info_root"].active)
		{
			CancelInvoke("UpdateThemeDetailPage");
			return;
		}
		ThemeEventBrief basic_info = m_theme_detail.m_basic;
		long interval = 0;

		if (basic_info.m_theme_status == (int)ThemeEventStatus.GOING)
		{
			// When the end time passes, the timer cancels itself and broadcasts
			// action_refresh_window with a null parameter, so the window can be rebuilt in its new
			// state.
			interval = basic_info.m_end_time - TimerManager.GameTime();
			if (interval >= 0)
			{
				m_ui_container["event_info_root"]["time_root"]["ongoing_status"]["time_desc"].text = Util.SecToDHMS((int)interval);

				UiUtil.SetBackgroundWidth(m_ui_container["event_info_root"]["time_root"]["ongoing_status"]["time_desc"].transform,
								   m_ui_container["event_info_root"]["time_root"]["ongoing_status"]["time_bg"].transform, 40, 0);
			}
			else
			{
				CancelInvoke("UpdateThemeDetailPage");
				MsgManager.Broadcast(MsgHelper.Action("AllianceThemeEvent", "action_refresh_window"), null);
			}
		}
		else if (basic_info.m_theme_status == (int)ThemeEventStatus.PREVIEW)
		{
			// Same pattern for the preview: crossing the begin time cancels the timer and requests
			// a refresh.
			interval = basic_info.m_begin_time - TimerManager.GameTime();
			if (interval >= 0)
			{
				m_ui_container["event_info_root"]["time_root"]["preview_status"]["time_desc"].text = Util.SecToDHMS((int)interval);

				UiUtil.SetBackgroundWidth(m_ui_container["event_info_root"]["time_root"]["preview_status"]["time_desc"].transform,
								   m_ui_container["event_info_root"]["time_root"]["preview_status"]["time_bg"].transform, 40, 0);
			}
			else
			{
				CancelInvoke("UpdateThemeDetailPage");
				MsgManager.Broadcast(MsgHelper.Action("AllianceThemeEvent", "action_refresh_window"), null);
			}
		}
		else if (basic_info.m_theme_status == (int)ThemeEventStatus.END)
		{
			interval = basic_info.m_label_end - TimerManager.GameTime();
			// m_theme_btn_gray keeps the gray tint from being applied again on each later tick.
			if (interval < 0 && !m_theme_btn_gray)
			{
				SetPictureGray(m_ui_container["event_info_root"].transform);
			}
		}
	}

	/// <summary>
	/// Periodic rank refresh started by the rank tab while the event is GOING. It cancels itself
	/// once the rank page is hidden or the status changes.
	/// </summary>
	private void UpdateThemeRankPage()
	{
		if (!m_ui_container["theme_tab_root"]["rank_root"].active ||
			 m_theme_detail.m_basic.m_theme_status != (int)ThemeEventStatus.GOING)
		{
			CancelInvoke("UpdateThemeRankPage");
			return;
		}
		Hashtable param = new Hashtable();
		// re_pos false tells the rank tab to keep the current scroll position when it rebuilds.
		param.Add("re_pos", false);

		MsgManager.Broadcast(MsgHelper.Action("AllianceThemeEvent", "action_refresh_window"), param);
	}

	/// <summary>
	/// Countdown to the alliance task refresh, started by SetAllianceGuideInfo. It reads the label
	/// under the event page's guide title and stops when that label is inactive.
	/// </summary>
	private void UpdateThemeEventPage()
	{
		Transform guide_root_tran = m_ui_container["alliance_theme_detail_page"]["theme_tab_root"]["event_root"]["guide_root"]["title_root"]["title_time_lb"].transform;
		if(!m_ui_container[guide_root_tran].active)
		{
			CancelInvoke("UpdateThemeEventPage");
			return;

		}
		// Outside GOING the tick leaves the label as it is without cancelling; the next refresh or
		// tab change cancels it.
		if (m_theme_detail.m_basic.m_theme_status == (int)ThemeEventStatus.GOING)
		{
			long interval = m_theme_detail.m_basic.m_alliance_task_refresh_time - TimerManager.GameTime();
			if (interval >= 0)
			{
				m_ui_container[guide_root_tran].text =
					DocmData.GetEscLabel(65147, Util.SecToHMS((int)interval));
			}
			else
			{
				CancelInvoke("UpdateThemeEventPage");
				MsgManager.Broadcast(MsgHelper.Action("AllianceThemeEvent", "action_refresh_window"), null);
			}
		}
	}

	/// <summary>
	/// Sets the level text and icon, then chooses whether to animate the bar from the score
	/// recorded on ThemeEventModel at the previous visit or to draw it at the final score at once.
	/// </summary>
	private void SetPointProgress()
	{
		m_ui_container["theme_tab_root"]["goals_root"]["event_level_info_root"]["cur_level_desc"].text =
			ThemeEventModel.GetEventLvString(m_theme_detail.m_basic.m_alliance_event_level);

		m_ui_container["theme_tab_root"]["goals_root"]["event_level_info_root"]["level_icon"].icon =
			ThemeEventModel.GetEventLvIcon(m_theme_detail.m_basic.m_alliance_event_level);

		/// play anim
		if (ThemeEventModel.m_alliance_theme_event_last_goal_point == -1
            || ThemeEventModel.m_alliance_theme_event_last_goal_point > m_theme_detail.m_alliance_result.m_score
			|| GetGoalRewardIndex(ThemeEventModel.m_alliance_theme_event_last_goal_point) == GetGoalRewardIndex(m_theme_detail.m_alliance_result.m_score))
		{
            // No animation when nothing has been recorded (-1), when the score went down, or when
            // both scores fall in the same tier; the current score is recorded and drawn directly.
            m_need_play_anim = false;
			ThemeEventModel.m_alliance_theme_event_last_goal_point = m_theme_detail.m_alliance_result.m_score;
			m_cur_goal_index = GetGoalRewardIndex(m_theme_detail.m_alliance_result.m_score);
			SetGoalProgressBar(m_theme_detail.m_alliance_result.m_score);
		}
		else
		{
			// Animation case, for example goal targets 100 and 300 with 80 recorded and 250 now:
			// the tier indexes are 0 and 1, so the bar starts at 80 in tier 0 and Update counts it
			// up.
			m_cur_goal_points = ThemeEventModel.m_alliance_theme_event_last_goal_point;
			m_cur_goal_index = GetGoalRewardIndex(ThemeEventModel.m_alliance_theme_event_last_goal_point);
			// Points added per frame: half the tier target scaled by the frame time and rounded
			// up, for example 1000/2 × 0.016 = 8, which covers one tier in about two seconds at a
			// steady frame rate.
			m_point_step = Mathf.CeilToInt(m_theme_detail.m_alliance_goal_reward[m_cur_goal_index].m_to/2 * Time.deltaTime);
			m_need_play_anim = true;
		}
	}

	/// <summary>
	/// Builds one row per goal tier with its number, its target points and its reward items, and
	/// stacks each row directly below the previous one.
	/// </summary>
	private void SetGoalList()
	{
		List<ThemeEventReward> goals_list = m_theme_detail.m_alliance_goal_reward;

		ObjInstantian play_photo_instantian = new ObjInstantian();
		List<Transform> desc_list = new List<Transform>();

		Transform content_root = m_ui_container["goals_root"]["goal_list_root"].transform;

		play_photo_instantian.Init(content_root, 0, 0, 1, false);
		play_photo_instantian.Instantiate(goals_list.Count, ref desc_list, true);

		for (int i = 0; i < goals_list.Count; i++)
		{
			ThemeEventReward goal = goals_list[i];
			desc_list[i].localScale = Vector3.one;

			Transform cur_tran = desc_list[i];
			// Tier number and target, joined with "&"; for example the first tier with target 1000
			// gives "1&1,000".
			m_ui_container[cur_tran]["goal_desc"].text = DocmData.GetEscLabel(65101, (i + 1) + "&" + goal.m_to.ToString("n0"));
			if (goal.m_to > 1)
			{
				m_ui_container[cur_tran]["goal_points_desc"].text = DocmData.GetEscLabel(14152, goal.m_to.ToString("n0"));
			}
			else
			{
				m_ui_container[cur_tran]["goal_points_desc"].text = DocmData.GetEscLabel(14072, goal.m_to.ToString("n0"));
			}

			SetGoalRewardItem(cur_tran, goal, i);

			UiUtil.SetWidgetUpDown(m_ui_container[cur_tran]["reward_desc_root"].transform,
				   m_ui_container[cur_tran]["reward_list_root"].transform, 0, true);

			if (i > 0)
			{
				Transform pre_tran = desc_list[i - 1];
				UiUtil.SetWidgetUpDown(pre_tran, cur_tran, 0, true);
			}
		}
		UiUtil.SetWidgetUpDown(m_ui_container["goals_root"]["title_root"].transform,
			   m_ui_container["goal_list_root"].transform, 1, true);
	}

	/// <summary>
	/// Lays out one goal's rewards in columns 106 wide. The goal's m_has_get flag marks every
	/// reward of that goal as claimed or unclaimed together.
	/// </summary>
	private void SetGoalRewardItem(Transform cur_tran, ThemeEventReward goal_reward, int index)
	{
		List<Reward> reward_list = goal_reward.m_reward_list;

		float column_width = 106.0f;
		ObjInstantian play_photo_instantian = new ObjInstantian();
		List<Transform> desc_list = new List<Transform>();

		Transform content_root = m_ui_container[cur_tran]["reward_list_root"].transform;
		play_photo_instantian.Init(content_root, column_width, 1, 1, false);
		play_photo_instantian.Instantiate(reward_list.Count, ref desc_list, true);

		for (int i = 0; i < reward_list.Count; i++)
		{
			Reward reward = reward_list[i];
			desc_list[i].localScale = Vector3.one;

			Transform trans = desc_list[i];

			m_ui_container[trans]["num_desc"].text = "*" + reward.m_num.ToString("n0");
			if (reward.m_type == (int)TYPE_REWARD.EQUIP)
			{
				RewardUtil.SetReward(m_ui_container[trans]["reward_icon"].transform, reward, true, true, true);
			}
			else
			{
				RewardUtil.SetReward(m_ui_container[trans]["reward_icon"].transform, reward, true, false, true);
			}
			// Outside release builds the name is prefixed with type and id, for example type 3, id
			// 42 and name "Gem" give "(3)(42)Gem".
			if (Const.IS_RELEASE)
			{
				m_ui_container[trans]["name_desc"].text = reward.m_name;
			}
			else
			{
				m_ui_container[trans]["name_desc"].text = "(" + reward.m_type + ")(" + reward.m_id + ")" + reward.m_name;
			}

			// Places the name 10 to the right of the icon once the name text is set.
			UiUtil.SetWidgetLeftRight(m_ui_container[trans]["reward_icon"].transform,
				   m_ui_container[trans]["name_desc"].transform, 10, true);

			if (goal_reward.m_has_get)
			{
				m_ui_container[trans]["result_icon_root"]["has_get"].active = true;
				m_ui_container[trans]["result_icon_root"]["not_get"].active = false;
			}
			else
			{
				m_ui_container[trans]["result_icon_root"]["has_get"].active = false;
				m_ui_container[trans]["result_icon_root"]["not_get"].active = true;
			}
		}
	}

	/// <summary>
	/// Preview state of the rank tab: lists rank tiers with their rewards. A tier whose start and
	/// end ranks are equal uses the single-rank label, and otherwise the range label, for example 4
	/// to 10 passes "4&amp;10".
	/// </summary>
	private void SetRankTabRewardInfo()
	{
		m_ui_container["rank_root"]["rank_list_root"]["preview_status"].SetTab();
		m_ui_container["rank_bottom_bar_status"]["preview_bottom_bar_root"].SetTab();
		m_ui_container["rank_root"]["preview_reward_list_root"]["title_root"]["cur_level_desc"].text =
			ThemeEventModel.GetEventLvString(m_theme_detail.m_basic.m_alliance_event_level);
		m_ui_container["rank_root"]["preview_reward_list_root"]["title_root"]["level_icon"].icon = ThemeEventModel.GetEventLvIcon(m_theme_detail.m_basic.m_alliance_event_level);
		List<ThemeEventReward> reward_list = m_theme_detail.m_rank_reward;

		ObjInstantian play_photo_instantian = new ObjInstantian();
		List<Transform> desc_list = new List<Transform>();

		Transform content_root = m_ui_container["rank_root"]["preview_reward_list_root"]["reward_list_panel"].transform;
		play_photo_instantian.Init(content_root, 0, 0, 1, false);
		play_photo_instantian.Instantiate(reward_list.Count, ref desc_list, true);

		for (int i = 0; i < reward_list.Count; i++)
		{
			ThemeEventReward event_reward = reward_list[i];
			desc_list[i].localScale = Vector3.one;

			Transform cur_tran = desc_list[i];
			if (event_reward.m_from == event_reward.m_to)
			{
				m_ui_container[cur_tran]["reward_desc"].text =
					DocmData.GetEscLabel(65103, event_reward.m_from.ToString());
			}
			else
			{
				m_ui_container[cur_tran]["reward_desc"].text =
					DocmData.GetEscLabel(65106, event_reward.m_from.ToString() + "&" + event_reward.m_to.ToString());
			}

			List<Reward> rewards = event_reward.m_reward_list;

			// Each tier gets its own nested ObjInstantian for its reward columns, 104 wide.
			float column_width = 104.0f;
			ObjInstantian list_instantian = new ObjInstantian();

			List<Transform> item_list = new List<Transform>();

			Transform root = m_ui_container[cur_tran]["reward_list_root"].transform;
			list_instantian.Init(root, column_width, 1, 1, false);
			list_instantian.Instantiate(rewards.Count, ref item_list, true);

			for (int j = 0; j < rewards.Count; j++)
			{
				Reward reward = rewards[j];
				item_list[j].localScale = Vector3.one;

				Transform trans = item_list[j];

				SetRewardItem(trans, reward);
			}

			UiUtil.SetWidgetUpDown(m_ui_container[cur_tran]["reward_desc_root"].transform,
			   m_ui_container[cur_tran]["reward_list_root"].transform, 0, true);

			if (i > 0)
			{
				Transform pre_tran = desc_list[i - 1];
				UiUtil.SetWidgetUpDown(pre_tran, cur_tran, 2, true);
			}
		}
		UiUtil.SetWidgetUpDown(m_ui_container["rank_root"]["preview_status"]["title_root"].transform,
			   m_ui_container["rank_root"]["preview_status"]["reward_list_panel"].transform, 0, true);
	}

	/// <summary>
	/// Live ranking state of the rank tab. It fills the alliance's own row and then the full list,
	/// and hides the list when the ranking is empty.
	/// </summary>
	private void SetRankTabRankInfo()
	{
		m_ui_container["rank_bottom_bar_status"]["ongoing_bottom_bar_root"].SetTab();

		m_ui_container["rank_root"]["rank_list_root"]["ongoing_status"].SetTab();

		m_ui_container["rank_root"]["ongoing_rank_list_root"]["title_root"]["cur_level_desc"].text =
			ThemeEventModel.GetEventLvString(m_theme_detail.m_basic.m_alliance_event_level);

		m_ui_container["rank_root"]["ongoing_rank_list_root"]["title_root"]["level_icon"].icon =
			ThemeEventModel.GetEventLvIcon(m_theme_detail.m_basic.m_alliance_event_level);

		UiUtil.SetWidgetUpDown(m_ui_container["rank_root"]["ongoing_status"]["title_root"].transform,
			   m_ui_container["rank_root"]["ongoing_status"]["rank_desc_root"].transform, 1, true);

		UiUtil.SetWidgetUpDown(m_ui_container["rank_root"]["ongoing_status"]["rank_desc_root"].transform,
			   m_ui_container["rank_root"]["ongoing_status"]["self_rank_root"].transform, 1, true);

		ThemeEventBrief basic_info = m_theme_detail.m_basic;
		List<AllianceResult> alliance_rank_result = m_theme_detail.m_alliance_rank_result;
		AllianceResult alliance_result = m_theme_detail.m_alliance_result;

		m_ui_container["ongoing_rank_list_root"]["rank_desc_root"]["refresh_time_desc"].text =
			DocmData.GetEscLabel(30003, Util.SecToYMDHMS(basic_info.m_last_update_time));

		// Own-row cases: rank 0 means not ranked and the change icon is hidden; m_is_accurate 1
		// shows the exact row; otherwise an approximate message embeds the rank. An empty ranking
		// shows a separate message.
		if (alliance_rank_result.Count > 0)
		{
			if (alliance_result.m_rank == 0)
			{
				m_ui_container["ongoing_rank_list_root"]["no_rank_status"].SetTab();
				m_ui_container["ongoing_rank_list_root"]["no_rank_status"]["tips_desc"].text = DocmData.GetLabel(65112);
				SetLvUpOrDownIcon(m_ui_container["ongoing_rank_list_root"]["no_rank_status"]["level_status_icon"].transform, 0);
			}
			else if (alliance_result.m_is_accurate == 1)
			{
				m_ui_container["ongoing_rank_list_root"]["have_rank_status"].SetTab();
				m_ui_container["ongoing_rank_list_root"]["have_rank_status"]["rank_desc"].text = alliance_result.m_rank.ToString();
				// The server id is shown with a "K" prefix, for example sid 12 gives "K12".
				m_ui_container["ongoing_rank_list_root"]["have_rank_status"]["server_desc"].text = "K" + alliance_result.m_sid;
				if (m_theme_detail.m_basic.m_show_rank_score)
				{
					m_ui_container["ongoing_rank_list_root"]["have_rank_status"]["points_desc"].active = true;
					m_ui_container["ongoing_rank_list_root"]["have_rank_status"]["points_desc"].text = Util.LongValueToCommaString(alliance_result.m_score);
				}
				else
				{
					m_ui_container["ongoing_rank_list_root"]["have_rank_status"]["points_desc"].active = false;
				}
				// An alliance with a short name has it formatted by label 92 and placed before the
				// full name; without one, only the full name is shown.
				if (string.IsNullOrEmpty(alliance_result.m_al_short_name))
				{
					m_ui_container["ongoing_rank_list_root"]["have_rank_status"]["name_desc"].text = alliance_result.m_al_name;
				}
				else
				{
					m_ui_container["ongoing_rank_list_root"]["have_rank_status"]["name_desc"].text = DocmData.GetEscLabel(92, alliance_result.m_al_short_name) + alliance_result.m_al_name;
				}
				SetLvUpOrDownIcon(m_ui_container["ongoing_rank_list_root"]["have_rank_status"]["level_status_icon"].transform, alliance_result.m_level_change);
			}
			else
			{
				m_ui_container["ongoing_rank_list_root"]["no_rank_status"].SetTab();
				m_ui_container["ongoing_rank_list_root"]["no_rank_status"]["tips_desc"].text = DocmData.GetEscLabel(65113, alliance_result.m_rank.ToString());
				SetLvUpOrDownIcon(m_ui_container["ongoing_rank_list_root"]["no_rank_status"]["level_status_icon"].transform, alliance_result.m_level_change);
			}
			m_ui_container["ongoing_rank_list_root"]["rank_list_root"].active = true;
			SetRankItem();
		}
		else
		{
			m_ui_container["ongoing_rank_list_root"]["no_rank_status"].SetTab();
			m_ui_container["ongoing_rank_list_root"]["no_rank_status"]["tips_desc"].text = DocmData.GetLabel(65116);
			m_ui_container["ongoing_rank_list_root"]["rank_list_root"].active = false;
		}
	}

	/// <summary>
	/// Fills one reward cell in the rank reward tiers. Unlike SetGoalRewardItem, it passes false as
	/// the fourth argument for every type and writes the count without separators, for example
	/// "*12345".
	/// </summary>
	private void SetRewardItem(Transform trans, Reward reward)
	{
		if (Const.IS_RELEASE)
		{
			m_ui_container[trans]["name_desc"].text = reward.m_name;
		}
		else
		{
			m_ui_container[trans]["name_desc"].text = "(" + reward.m_type + ")(" + reward.m_id + ")" + reward.m_name;
		}

		RewardUtil.SetReward(m_ui_container[trans]["reward_icon"].transform, reward, true, false, true);
		m_ui_container[trans]["num_desc"].text = "*" + reward.m_num.ToString();
	}

	/// <summary>
	/// Builds the ranking rows. Ranks 1–3 use the RANK_ICON at index rank−1 in place of the number,
	/// and each row is renamed with the alliance id in brackets.
	/// </summary>
	private void SetRankItem()
	{
		List<AllianceResult> ranks = m_theme_detail.m_alliance_rank_result;

		ObjInstantian play_photo_instantian = new ObjInstantian();
		List<Transform> desc_list = new List<Transform>();

		Transform content_root = m_ui_container["ongoing_rank_list_root"]["rank_list_root"]["rank_list_panel"].transform;
		play_photo_instantian.Init(content_root, 0, 0, 1, false);
		play_photo_instantian.Instantiate(ranks.Count, ref desc_list, true);

		for (int i = 0; i < ranks.Count; i++)
		{
			AllianceResult rank = ranks[i];
			desc_list[i].localScale = Vector3.one;

			Transform cur_tran = desc_list[i];

			if (rank.m_rank >= 1 && rank.m_rank <= 3)
			{
				m_ui_container[cur_tran]["rank_icon"].icon = DataUtil.GetIconName(ICON_TYPE.RANK_ICON, rank.m_rank - 1);
				m_ui_container[cur_tran]["rank_desc"].active = false;
			}
			else
			{
				m_ui_container[cur_tran]["rank_desc"].text = rank.m_rank.ToString();
				m_ui_container[cur_tran]["rank_icon"].active = false;
			}

			m_ui_container[cur_tran]["server_desc"].text = "K" + rank.m_sid;

			if (string.IsNullOrEmpty(rank.m_al_short_name))
			{
				m_ui_container[cur_tran]["name_desc"].text = rank.m_al_name;
			}
			else
			{
				m_ui_container[cur_tran]["name_desc"].text = DocmData.GetEscLabel(92, rank.m_al_short_name) + rank.m_al_name;
			}
			if (m_theme_detail.m_basic.m_show_rank_score)
			{
				m_ui_container[cur_tran]["points_desc"].active = true;
				m_ui_container[cur_tran]["points_desc"].text = Util.LongValueToCommaString(rank.m_score);
			}
			else
			{
				m_ui_container[cur_tran]["points_desc"].active = false;
			}

			SetLvUpOrDownIcon(m_ui_container[cur_tran]["level_status_icon"].transform, rank.m_level_change);

			desc_list[i].name = "[" + rank.m_aid + "]rank_list_item";

			if (i > 0)
			{
				Transform pre_tran = desc_list[i - 1];
				UiUtil.SetWidgetUpDown(pre_tran, cur_tran, 2, true);
			}
		}

		// The list is placed below the own-rank block once every row exists.
		UiUtil.SetWidgetUpDown(m_ui_container["rank_root"]["ongoing_status"]["self_rank_root"].transform,
			   m_ui_container["rank_root"]["ongoing_status"]["rank_list_root"].transform, 2, true);

	}
	/// <summary>
	/// Sets the kvk victory reward block. The icon takes m_kindom_reward.m_icon_name as it is,
	/// without going through DataUtil.GetIconName.
	/// </summary>
	private void SetKVKEventVictoryReward()
	{
		UiUtil.SetWidgetUpDown(m_ui_container["kvk_event_root"]["event_desc_root"].transform,
				   m_ui_container["kvk_event_root"]["top_rewards_root"].transform, 0, true);

		m_ui_container["kvk_event_root"]["top_rewards_root"]["item_root"]["reward_icon"].icon = m_theme_detail.m_kindom_reward.m_icon_name;


		m_ui_container["kvk_event_root"]["top_rewards_root"]["item_root"]["reward_title_desc"].text = m_theme_detail.m_basic.m_victory_reward_title;

		m_ui_container["kvk_event_root"]["top_rewards_root"]["item_root"]["reward_info_desc"].text = m_theme_detail.m_basic.m_victory_reward_info;
	}

	/// <summary>
	/// The kvk rank header text depends on status; the last-update line is shown only outside
	/// PREVIEW. It then builds the rows and places the list below its title.
	/// </summary>
	private void SetKVKRankInfo()
	{
		ThemeEventBrief basic_info = m_theme_detail.m_basic;

		if (basic_info.m_theme_status == (int)ThemeEventStatus.PREVIEW)
		{
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_desc_root"]["kingdom_info_lb"].text = DocmData.GetLabel(65146);
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["rank_info_root"]["title_lb"].text = DocmData.GetLabel(65136);
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["rank_info_root"]["refresh_time_desc"].active = false;
		}
		else
		{
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_desc_root"]["kingdom_info_lb"].text = DocmData.GetLabel(65141);
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["rank_info_root"]["title_lb"].text = DocmData.GetLabel(65137);

			m_ui_container["theme_tab_root"]["kvk_rank_root"]["rank_info_root"]["refresh_time_desc"].active = true;
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["rank_info_root"]["refresh_time_desc"].text =
				DocmData.GetEscLabel(65134, Util.SecToYMDHMS(basic_info.m_last_update_time));
		}

		UiUtil.SetBackgroundHeight(m_ui_container["kvk_rank_root"]["kingdom_desc_root"]["kingdom_info_lb"].transform,
						   m_ui_container["kvk_rank_root"]["kingdom_desc_root"]["cue_sp"].transform, 24, 4);

		SetKVKRankItem();

		UiUtil.SetWidgetUpDown(m_ui_container["theme_tab_root"]["kvk_rank_root"]["rank_info_root"]["title_root"].transform,
			   m_ui_container["theme_tab_root"]["kvk_rank_root"]["rank_info_root"]["list_root"].transform, 1, true);
	}

	/// <summary>
	/// The rank shown is the position in m_alliance_contribution plus one, not a field of the
	/// member, so the list order is the displayed order. The scroll's bottom-right anchor then
	/// moves to one of two markers depending on whether contribution rank rewards exist.
	/// </summary>
	private void SetContributionList()
	{
		List<ThemeAlMember> contribution_list = m_theme_detail.m_alliance_contribution;

		ObjInstantian play_photo_instantian = new ObjInstantian();
		List<Transform> desc_list = new List<Transform>();

		Transform content_root = m_ui_container["contribution_root"]["member_list_root"].transform;
		play_photo_instantian.Init(content_root, 0, 0, 1, false);
		play_photo_instantian.Instantiate(contribution_list.Count, ref desc_list, true);

		for (int i = 0; i < contribution_list.Count; i++)
		{
			ThemeAlMember member = contribution_list[i];
			desc_list[i].localScale = Vector3.one;

			Transform cur_tran = desc_list[i];

			cur_tran.name = Util.AddParam(member.m_id) + "member_item";

			int rank = i + 1;
			if (rank >= 1 && rank <= 3)
			{
				m_ui_container[cur_tran]["rank_icon"].icon = DataUtil.GetIconName(ICON_TYPE.RANK_ICON, rank - 1);
				m_ui_container[cur_tran]["rank_desc"].active = false;
			}
			else
			{
				m_ui_container[cur_tran]["rank_desc"].text = rank.ToString();
				m_ui_container[cur_tran]["rank_icon"].active = false;
			}

			m_ui_container[cur_tran]["name_desc"].text = member.m_name;
			if (m_theme_detail.m_basic.m_show_contribution_score)
			{
				m_ui_container[cur_tran]["points_desc"].active = true;
				m_ui_container[cur_tran]["points_desc"].text = Util.LongValueToCommaString(member.m_score);
			}
			else
			{
				m_ui_container[cur_tran]["points_desc"].active = false;
			}

		}

		Transform br_tran;
		if (m_theme_detail.m_contribution_rank_reward.Count == 0)
		{
			br_tran = m_ui_container["br_no_bottom_pos"].transform;
		}
		else
		{
			br_tran = m_ui_container["br_has_bottom_pos"].transform;
		}

		// Moves the scroll view's bottom_right anchor to the chosen marker's world position, so
		// the list ends above the bottom bar when one is shown.
		m_ui_container["contribution_root"]["contribution_scroll_view"]["bottom_right"].transform.position = br_tran.position;
	}

	/// <summary>
	/// Kvk contribution rows for individual players, with the same position-based rank and anchor
	/// rule as SetContributionList.
	/// </summary>
	private void SetKVKContributionList()
	{
		List<UserResult> contribution_list = m_theme_detail.m_kindom_contribution;

		ObjInstantian play_photo_instantian = new ObjInstantian();
		List<Transform> desc_list = new List<Transform>();

		Transform content_root = m_ui_container["kvk_contribution_root"]["member_list_root"].transform;
		play_photo_instantian.Init(content_root, 0, 0, 1, false);
		play_photo_instantian.Instantiate(contribution_list.Count, ref desc_list, true);

		for (int i = 0; i < contribution_list.Count; i++)
		{
			UserResult member = contribution_list[i];
			desc_list[i].localScale = Vector3.one;

			Transform cur_tran = desc_list[i];
			cur_tran.name = Util.AddParam(member.m_uid) + "member_item";

			int rank = i + 1;
			if (rank >= 1 && rank <= 3)
			{
				m_ui_container[cur_tran]["rank_icon"].icon = DataUtil.GetIconName(ICON_TYPE.RANK_ICON, rank - 1);
				m_ui_container[cur_tran]["rank_desc"].active = false;
			}
			else
			{
				m_ui_container[cur_tran]["rank_desc"].text = rank.ToString();
				m_ui_container[cur_tran]["rank_icon"].active = false;
			}

			// A player with an alliance short name is shown through label 76 as "short&name";
			// otherwise only the player name is shown.
			if (!string.IsNullOrEmpty(member.m_al_short_name))
			{
				m_ui_container[cur_tran]["name_desc"].text = DocmData.GetEscLabel(76, member.m_al_short_name + "&" + member.m_uname);
			}
			else
			{
				m_ui_container[cur_tran]["name_desc"].text = member.m_uname;
			}
			if (m_theme_detail.m_basic.m_show_contribution_score)
			{
				m_ui_container[cur_tran]["points_desc"].active = true;
				m_ui_container[cur_tran]["points_desc"].text = Util.LongValueToCommaString(member.m_score);
			}
			else
			{
				m_ui_container[cur_tran]["points_desc"].active = false;
			}

		}

		Transform br_tran;
		if (m_theme_detail.m_contribution_rank_reward.Count == 0)
		{
			br_tran = m_ui_container["br_no_bottom_pos"].transform;
		}
		else
		{
			br_tran = m_ui_container["br_has_bottom_pos"].transform;
		}

		m_ui_container["kvk_contribution_root"]["kvk_contribution_scroll_view"]["bottom_right"].transform.position = br_tran.position;
	}
	/// <summary>
	/// Shows the two-kingdom contest. Each entry whose m_sid equals the player's kingdom id becomes
	/// self_side and every other entry becomes enemy_side; if none matches, self_side keeps a newly
	/// constructed KindomResult.
	/// </summary>
	private void SetKVKKingdomContestInfo()
	{
		ThemeEventBrief basic_info = m_theme_detail.m_basic;
		KindomResult self_side = new KindomResult();
		KindomResult enemy_side = new KindomResult();

		int self_kindom_id = PlayerModel.GetSelfPlayerDetail().m_kindom_id;
		int i;

		// Result entries are used only when exactly two exist; otherwise the sides come from the
		// event's m_sid_list.
		if (m_theme_detail.m_kindom_rank_result.Count != 2)
		{
			for (i = 0; i < m_theme_detail.m_basic.m_sid_list.Count; ++i)
			{
				if (m_theme_detail.m_basic.m_sid_list[i].m_sid == self_kindom_id)
				{
					self_side = m_theme_detail.m_basic.m_sid_list[i];
				}
				else
				{
					enemy_side = m_theme_detail.m_basic.m_sid_list[i];
				}
			}
		}
		else
		{
			for (i = 0; i < m_theme_detail.m_kindom_rank_result.Count; ++i)
			{
				if (m_theme_detail.m_kindom_rank_result[i].m_sid == self_kindom_id)
				{
					self_side = m_theme_detail.m_kindom_rank_result[i];
				}
				else
				{
					enemy_side = m_theme_detail.m_kindom_rank_result[i];
				}
			}
		}

		m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["win_icon_group_status"]["enemy_win_icon"].icon
				= DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.KVK_WINNER_ICON);
		m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["win_icon_group_status"]["win_icon"].icon
				= DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.KVK_WINNER_ICON);

		m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["vs_icon"].icon
				= DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.KVK_VS_ICON);

		m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["self_side_info_root"]["flag_icon"].icon = self_side.m_icon_name;
		m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["self_side_info_root"]["kindom_desc"].text = "K" + self_side.m_sid + " " + self_side.m_name;

		m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["enemy_side_info_root"]["flag_icon"].icon = enemy_side.m_icon_name;
		m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["enemy_side_info_root"]["kindom_desc"].text = "K" + enemy_side.m_sid + " " + enemy_side.m_name;

		m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["progress_bar"]["foreground_bg"].icon
				= DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.KVK_PROGRESS_BAR_BLUE);
		m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["progress_bar"]["background_bg"].icon
				= DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.KVK_PROGRESS_BAR_RED);
		m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["progress_bar"]["frame_bg"].icon
				= DataUtil.GetIconName(ICON_TYPE.ICON_SMALL_TEXTURE, (int)ICON_SMALL_TEXTURE_ID.KVK_PROGRESS_BAR_BG);

		Transform thumb_tran = m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["progress_bar"]["thumb_bg"].transform;

		// The vs effect is instantiated only when the thumb has no children, so refreshing the
		// page does not stack more copies.
		if (thumb_tran.childCount == 0)
		{
			GameObject o = ResourceManager.LoadInstantiate("animation/kvk_vs_effect");
			if (o != null)
			{
				o.transform.parent = thumb_tran;
				o.transform.localPosition = Vector3.zero;

				// The effect takes the thumb's layer, so camera culling by layer treats it the
				// same as the bar it sits on.
				m_ui_container[o].layer = thumb_tran.gameObject.layer;

				o.transform.localScale = Vector3.one;
			}
		}

		// In PREVIEW the bar is split evenly and the percentages and win icons are hidden.
		if (basic_info.m_theme_status == (int)ThemeEventStatus.PREVIEW)
		{
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["win_icon_group_status"].active = false;
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["self_point_desc"].active = false;
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["enemy_point_desc"].active = false;

			m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["progress_bar"].sliderValue = 0.5f;
		}
		else
		{
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["win_icon_group_status"].active = false;
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["self_point_desc"].active = true;
			m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["enemy_point_desc"].active = true;

			// With both scores 0, the share would be 0/0, so the bar is set to half and each side
			// shows "50".
			if (self_side.m_score == 0 && enemy_side.m_score == 0)
			{
				m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["progress_bar"].sliderValue = 0.5f;

				m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["self_point_desc"].text = DocmData.GetEscLabel(69, "50");
				m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["enemy_point_desc"].text = DocmData.GetEscLabel(69, "50");
			}
			else
			{
				// Self share of the total, for example 300 against 100 gives 0.75, shown as
				// "75.00" and "25.00".
				float self_progress = (float)self_side.m_score / (self_side.m_score + enemy_side.m_score);
				float enemy_progress = 1.0f - self_progress;

				m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["progress_bar"].sliderValue = self_progress;

				m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["self_point_desc"].text =
			DocmData.GetEscLabel(69, (self_progress * 100.0f).ToString("f2"));

				m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["enemy_point_desc"].text =
					DocmData.GetEscLabel(69, (enemy_progress * 100.0f).ToString("f2"));
			}

			// Only an ended event shows a winner: self_side with rank 1 shows the own win icon,
			// and any other rank shows the enemy's.
			if (basic_info.m_theme_status == (int)ThemeEventStatus.END)
			{
				m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["win_icon_group_status"].active = true;
				if (self_side.m_rank == 1)
				{
					m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["win_icon_group_status"]["win_icon"].SetTab();
				}
				else
				{
					m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["win_icon_group_status"]["enemy_win_icon"].SetTab();
				}

			}
		}

		UiUtil.SetWidgetUpDown(m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["title_root"].transform,
			   m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"]["item_root"].transform, 1, true);

		UiUtil.SetWidgetUpDown(m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_desc_root"].transform,
			   m_ui_container["theme_tab_root"]["kvk_rank_root"]["kingdom_contest_root"].transform, 1, true);
	}

	/// <summary>
	/// Builds kvk ranking rows. PREVIEW rows show only the flag and name; other states add a rank
	/// icon for 1–3 (KVK_RANK_ICON at index rank−1) or the rank number, plus an optional score.
	/// </summary>
	private void SetKVKRankItem()
	{
		List<KindomResult> kingdoms = m_theme_detail.m_kindom_rank_result;

		ObjInstantian play_photo_instantian = new ObjInstantian();
		List<Transform> desc_list = new List<Transform>();

		Transform content_root = m_ui_container["kvk_rank_root"]["rank_info_root"]["list_root"].transform;
		play_photo_instantian.Init(content_root, 0, 0, 1, false);
		play_photo_instantian.Instantiate(kingdoms.Count, ref desc_list, true);

		for (int i = 0; i < kingdoms.Count; i++)
		{
			KindomResult kindom = kingdoms[i];

			desc_list[i].localScale = Vector3.one;

			Transform cur_tran = desc_list[i];

			if (m_theme_detail.m_basic.m_theme_status == (int)ThemeEventStatus.PREVIEW)
			{
				m_ui_container[cur_tran]["preview_status_root"].SetTab();

				m_ui_container[cur_tran]["preview_status_root"]["kindom_sp"].icon = kindom.m_icon_name;
				m_ui_container[cur_tran]["preview_status_root"]["name_desc"].text = "K" + kindom.m_sid + " " + kindom.m_name;
			}
			else
			{
				m_ui_container[cur_tran]["ongoing_status_root"].SetTab();

				m_ui_container[cur_tran]["ongoing_status_root"]["frame_sp"].active = false;

				m_ui_container[cur_tran]["ongoing_status_root"]["kindom_sp"].icon = kindom.m_icon_name;

				int rank = kindom.m_rank;
				if (rank >= 1 && rank <= 3)
				{
					m_ui_container[cur_tran]["ongoing_status_root"]["rank_sp"].icon = DataUtil.GetIconName(ICON_TYPE.KVK_RANK_ICON, rank - 1);
					m_ui_container[cur_tran]["ongoing_status_root"]["rank_desc"].active = false;
				}
				else
				{
					m_ui_container[cur_tran]["ongoing_status_root"]["rank_desc"].text = rank.ToString();
					m_ui_container[cur_tran]["ongoing_status_root"]["rank_sp"].active = false;
				}

				m_ui_container[cur_tran]["ongoing_status_root"]["name_desc"].text = "K" + kindom.m_sid + " " + kindom.m_name;
				if (m_theme_detail.m_basic.m_show_rank_score)
				{
					m_ui_container[cur_tran]["ongoing_status_root"]["point_desc"].active = true;
					m_ui_container[cur_tran]["ongoing_status_root"]["point_desc"].text = Util.LongValueToCommaString(kindom.m_score);
				}
				else
				{
					m_ui_container[cur_tran]["ongoing_status_root"]["point_desc"].active = false;
				}
			}

			// Each row after the first is anchored below the previous one with a gap of 2.
			if (i > 0)
			{
				Transform pre_tran = desc_list[i - 1];
				UiUtil.SetWidgetUpDown(pre_tran, cur_tran, 2, true);
			}
		}
	}

	/// <summary>
	/// Tints four header elements to 140/255 (about 0.55) of full brightness and records that in
	/// m_theme_btn_gray. Each element is found by name under trans.
	/// </summary>
	private void SetPictureGray(Transform trans)
	{
		//header_bg
		UITexture header_bg = m_ui_container[trans]["theme_event_item_bg_icon"].gameObject.GetComponent<UITexture>();
		header_bg.color = new Color(140.0f / 255.0f, 140.0f / 255.0f, 140.0f / 255.0f);

		//cornermark_bg
		UITexture cornermark_bg = m_ui_container[trans]["cornermark_sp"].gameObject.GetComponent<UITexture>();
		cornermark_bg.color = new Color(140.0f / 255.0f, 140.0f / 255.0f, 140.0f / 255.0f);

		//name_bg
		UITexture name_bg = m_ui_container[trans]["name_bg"].gameObject.GetComponent<UITexture>();
		name_bg.color = new Color(140.0f / 255.0f, 140.0f / 255.0f, 140.0f / 255.0f);

		UISprite kingdom_bg = m_ui_container[trans]["kingdom_bg"].gameObject.GetComponent<UISprite>();
		kingdom_bg.color = new Color(140.0f / 255.0f, 140.0f / 255.0f, 140.0f / 255.0f);

		m_theme_btn_gray = true;

	}

	/// <summary>
	/// Sets the same four elements to the color written below and clears m_theme_btn_gray, so a
	/// later ended countdown can gray them again.
	/// </summary>
	private void SetPictureNormalColor(Transform trans)
	{
		//header_bg
		UITexture header_bg = m_ui_container[trans]["theme_event_item_bg_icon"].gameObject.GetComponent<UITexture>();
		header_bg.color = new Color(255.0f, 255.0f, 255.0f);

		//cornermark_bg
		UITexture cornermark_bg = m_ui_container[trans]["cornermark_sp"].gameObject.GetComponent<UITexture>();
		cornermark_bg.color = new Color(255.0f, 255.0f, 255.0f);

		//name_bg
		UITexture name_bg = m_ui_container[trans]["name_bg"].gameObject.GetComponent<UITexture>();
		name_bg.color = new Color(255.0f, 255.0f, 255.0f);

		UISprite kingdom_bg = m_ui_container[trans]["kingdom_bg"].gameObject.GetComponent<UISprite>();
		kingdom_bg.color = new Color(255.0f, 255.0f, 255.0f);

		m_theme_btn_gray = false;
	}

	/// <summary>
	/// 1 shows the up icon and −1 shows the down icon; every other value, including the 0 passed
	/// for unranked alliances, hides the icon.
	/// </summary>
	private void SetLvUpOrDownIcon(Transform tran, int sign)
	{
		switch (sign)
		{
			case 1:
				m_ui_container[tran].active = true;
				m_ui_container[tran].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, (int)ICON_MISSING_ID.ALLIANCE_EVNET_LV_CHANGE_UP);
				break;

			case -1:
				m_ui_container[tran].active = true;
				m_ui_container[tran].icon = DataUtil.GetIconName(ICON_TYPE.ICON_MISSING, (int)ICON_MISSING_ID.ALLIANCE_EVNET_LV_CHANGE_DOWN);
				break;
			default:
				m_ui_container[tran].active = false;
				break;
		}

	}

	/// <summary>
	/// Read by Update each frame; true while the goal bar is counting up toward the current score.
	/// </summary>
	private bool m_need_play_anim;

	/// <summary>
	/// Points added to m_cur_goal_points per frame, recomputed whenever an animation starts or
	/// moves to a new tier.
	/// </summary>
	int m_point_step = 1;
	/// <summary>
	/// Draws tier m_cur_goal_index with the given score capped at the real score. When the shown
	/// score reaches the tier target and another tier exists, it moves to the next tier and
	/// restarts the count at 0, for example targets 100 and 300 reaching 100 switch to tier 1
	/// counting from 0.
	/// </summary>
	private void SetGoalProgressBar(long score)
	{
		List<ThemeEventReward> goals_list = m_theme_detail.m_alliance_goal_reward;
		int goal_list_count = goals_list.Count;
		ThemeEventReward cur_goal = goals_list[m_cur_goal_index];
		long temp_score = (long)Mathf.Min(score, m_theme_detail.m_alliance_result.m_score);
		Transform progress_tran = m_ui_container["theme_tab_root"]["goals_root"]["progress_info_root"].transform;
		m_ui_container[progress_tran]["goal_point_desc"].text = DocmData.GetEscLabel(8, Util.LongValueToCommaString(temp_score) + "&" + Util.LongValueToCommaString(cur_goal.m_to));
		m_ui_container[progress_tran]["goal_level_desc"].text = (m_cur_goal_index + 1).ToString();
		m_ui_container[progress_tran]["point_progress_bar"].sliderValue = (float)temp_score / cur_goal.m_to;
		// The completed count is the tier index, plus one when the current tier's reward has been
		// claimed; for example tier index 2 claimed out of 5 gives "3&5".
		m_ui_container[progress_tran]["goal_complete_desc"].text = DocmData.GetEscLabel(65161, (cur_goal.m_has_get == false ? m_cur_goal_index : m_cur_goal_index + 1) + "&" + goal_list_count);
		if (temp_score >= cur_goal.m_to && m_cur_goal_index + 1 < goal_list_count)
		{
			m_cur_goal_index += 1;
			cur_goal = goals_list[m_cur_goal_index];
			m_point_step = Mathf.CeilToInt(cur_goal.m_to/2 * Time.deltaTime);
			m_cur_goal_points = 0;
		}
	}

	/// <summary>
	/// Per-frame goal animation: it adds m_point_step and redraws, and stops once the running value
	/// reaches the full score, recording that score for the next visit.
	/// </summary>
	private void Update()
	{
        if (m_need_play_anim)
        {
			
            m_cur_goal_points = m_point_step + m_cur_goal_points;

            SetGoalProgressBar(m_cur_goal_points);

            if (m_cur_goal_points >= m_theme_detail.m_alliance_result.m_score)
            {
				ThemeEventModel.m_alliance_theme_event_last_goal_point = m_theme_detail.m_alliance_result.m_score;
                m_need_play_anim = false;
            }
        }

	}

    /// <summary>
    /// Returns the first tier whose target exceeds point, or the last tier if point reaches every
    /// target, or 0 for an empty list; with targets 100, 300 and 600, the points 0, 100, 299 and
    /// 700 give 0, 1, 1 and 2.
    /// </summary>
    private int GetGoalRewardIndex(long point)
	{
		List<ThemeEventReward> goals_list = m_theme_detail.m_alliance_goal_reward;
		int goal_list_count = goals_list.Count;
		int result_index = Mathf.Max(goal_list_count - 1, 0);
		for (int i = 0; i < goal_list_count; i++)
		{
			ThemeEventReward cur_goal = goals_list[i];
			if (point < cur_goal.m_to)
			{
				result_index = i;
				break;
			}
		}

		return result_index;
	}

	/// <summary>
	/// Index into m_alliance_goal_reward of the tier the bar is drawing; SetPointProgress sets it
	/// and SetGoalProgressBar advances it.
	/// </summary>
	private int m_cur_goal_index;
	/// <summary>
	/// Running score during the animation, reset to 0 each time the bar moves to a new tier.
	/// </summary>
	private long m_cur_goal_points;
	/// <summary>
	/// Current page index, 0–3 for the alliance tabs and 4–6 for the kvk tabs. It is set by
	/// view_open and each tab method, and read by SetEventInfoRoot and view_refresh_window.
	/// </summary>
	private int m_page_state;
}
