/*
 * Reads the regular theme, alliance theme and KVK event tables held by DataManager. It turns their
 * JSON into the detail, brief, status, ranking and reward objects the event screens use, and it
 * also builds the network requests for event history and score donation. Each public getter looks
 * up one named table, and the private Parse helpers walk fixed JSON paths under basic, result,
 * reward, calc_score and localization. Briefs, the history brief list and the alliance member list
 * are cached in static fields keyed on the table's m_seq_num, so repeated calls return the same
 * object until that number changes. KVK status and kingdom ids are cached separately: SetKvkStatus
 * and SetKvkKindomIdList must run before HasKvkEvent, GetKvkStatus or IsEnemiesCity report
 * anything other than their reset values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ThemeEventModel
{
    /// <summary>
    /// Event type codes used by the switch-based methods, each of which selects one of the three
    /// event tables. GetBriefByEventType and IsThemeEventActive send any other code to the regular
    /// theme table. The status methods and GetEventTypeTitle leave other codes unmatched.
    /// </summary>
    private const int THEME_EVENT_TYPE = 999;
    private const int ALLIANCE_THEME_EVENT_TYPE = 1000;
    private const int KVK_THEME_EVENT_TYPE = 1001;

    public static long m_alliance_theme_event_id = 0;
    /// <summary>
    /// Starts at 0, but Init sets it to -1. Code that reads it must therefore accept both values
    /// before any goal point has been stored.
    /// </summary>
    public static long m_alliance_theme_event_last_goal_point = 0;

    public static long m_theme_event_id = 0;
    public static long m_kvk_event_id = 0; //kvk的event_id
    /// <summary>
    /// Sequence number of the history table last parsed into m_history_brief_list. It starts at -1,
    /// so the first call parses unless the table itself reports -1.
    /// </summary>
    private static long m_history_event_brief_seq = -1;

    private static List<ThemeBasicEventBrief> m_history_brief_list = new List<ThemeBasicEventBrief>();

    /// <summary>
    /// Each brief has its own sequence cache, so the regular, alliance and KVK briefs refresh
    /// independently of one another.
    /// </summary>
    private static long m_event_brief_seq = -1;
    private static ThemeBasicEventBrief m_brief = new ThemeBasicEventBrief();

    private static long m_alliance_event_brief_seq = -1;
    private static ThemeBasicEventBrief m_alliance_brief = new ThemeBasicEventBrief();

    private static long m_kvk_event_brief_seq = -1;
    private static ThemeBasicEventBrief m_kvk_brief = new ThemeBasicEventBrief();

    /// <summary>
    /// Shared result of both history ranking methods. Every call to either method replaces it with
    /// a new object.
    /// </summary>
    private static HistoryThemeEventPlayerDetail m_rank_detail = new HistoryThemeEventPlayerDetail();
    private static long m_event_player_seq = -1;

    /// <summary>
    /// This field is public, so outside code can set it back to -1 to make the next
    /// GetThemeEventAlMember call reparse the table.
    /// </summary>
    public static long m_event_member_seq = -1;
    private static List<ThemeAlMember> m_member_list = new List<ThemeAlMember>();
    //kvk
    private static List<int> m_kvk_kindomid_list = new List<int>();

    /// <summary>
    /// Stored as the int value of ThemeEventStatus, and compared against the same casts in
    /// HasKvkEvent.
    /// </summary>
    private static int m_kvk_status = (int)ThemeEventStatus.INVAILD;

    /// <summary>
    /// Resets only the event ids, the alliance goal point and the KVK status. The cached briefs,
    /// the history list, the member list and their sequence numbers are left as they are, so cached
    /// data survives an Init.
    /// </summary>
    public static void Init()
    {
        m_alliance_theme_event_id = 0;
        m_theme_event_id = 0;
        m_kvk_event_id = 0;
        m_kvk_status = (int)ThemeEventStatus.INVAILD;
        m_alliance_theme_event_last_goal_point = -1; //联盟积分
    }

    public static ThemeEventDetail GetEventDetail()
    {
        // Builds a new detail object on every call, with no caching. If the table is missing or
        // its data is invalid, the empty detail from the constructor is returned unchanged.
        ThemeEventDetail theme_event_detail = new ThemeEventDetail();
        DataTable dataTable = new DataTable();
        dataTable = DataManager.GetTable("svr_theme_event_list");
        if (dataTable != null && JSONObject.IsValid(dataTable.m_data))
        {
            JSONObject json = dataTable.m_data;
            if (JSONObject.IsValid(json))
            {
                // The brief is parsed first because the result objects below must exist before the
                // reward lists that read their m_score.
                theme_event_detail.m_basic = ParseThemeEventBrief(json);

                theme_event_detail.m_self_result = ParseUserResult(json["result"]["user_result"]);

                theme_event_detail.m_alliance_result = ParseAllianceResult(json["result"]["alliance_result"]);

                theme_event_detail.m_score_rule = ParseScoreRuleList(json["calc_score"]["score_type_list"]);

                theme_event_detail.m_rank_result = ParseRankResult(json["result"]["rank_result"]);

                theme_event_detail.m_top_reward = DataUtil.ParseRewardList(json["reward"]["top_reward"]);

                // User goal rewards are compared against the player's own score. The rank reward
                // list passes 0, so only a band whose m_to is 0 or less is flagged as received.
                theme_event_detail.m_user_goal_reward = ParseGoalRewardList(json["reward"]["user_goal_reward"], theme_event_detail.m_self_result.m_score);

                theme_event_detail.m_rank_reward = ParseGoalRewardList(json["reward"]["user_rank_reward"], 0);

                // Alliance goal bands are checked against the alliance score parsed above, which
                // is the only field ParseAllianceResult fills for a non-alliance event.
                theme_event_detail.m_alliance_goal_reward = ParseGoalRewardList(json["reward"]["al_goal_reward"], theme_event_detail.m_alliance_result.m_score);
            }
        }
        return theme_event_detail;
    }

    public static ThemeEventDetail GetAllianceEventDetail()
    {
        // Same pattern as GetEventDetail, but for the alliance table. The alliance result is
        // parsed with isAllianceEvent set to true, so its name, id, rank and server fields are
        // read as well as the score.
        ThemeEventDetail theme_event_detail = new ThemeEventDetail();
        DataTable dataTable = new DataTable();
        dataTable = DataManager.GetTable("svr_theme_al_event_list");
        if (dataTable != null && JSONObject.IsValid(dataTable.m_data))
        {
            JSONObject json = dataTable.m_data;
            if (JSONObject.IsValid(json))
            {
                theme_event_detail.m_basic = ParseThemeEventBrief(json);

                theme_event_detail.m_alliance_result = ParseAllianceResult(json["result"]["alliance_result"], true);

                // Alliance score rules carry a completed count and a target count in addition to
                // the points, unlike the plain rules used by the other two event types.
                theme_event_detail.m_alliance_score_rule = ParseAllianceScoreRuleList(json["calc_score"]["score_type_list"]);

                theme_event_detail.m_alliance_rank_result = ParseAllianceRankResult(json["result"]["rank_result"]);

                theme_event_detail.m_top_reward = DataUtil.ParseRewardList(json["reward"]["top_reward"]);

                theme_event_detail.m_rank_reward = ParseGoalRewardList(json["reward"]["al_rank_reward"], 0);

                theme_event_detail.m_alliance_goal_reward = ParseGoalRewardList(json["reward"]["al_goal_reward"], theme_event_detail.m_alliance_result.m_score);

                // Members whose contribution score is 0 or below are dropped by
                // ParseAllianceContribution.
                theme_event_detail.m_alliance_contribution = ParseAllianceContribution(json["result"]["alliance_contribution"]);

                theme_event_detail.m_contribution_rank_reward = ParseGoalRewardList(json["reward"]["al_contribution_reward"], 0);
            }
        }
        return theme_event_detail;
    }

    public static ThemeEventDetail GetKvkEventDetail()
    {
        // Builds a KVK detail on every call. It reads the kingdom ranking, the per-player
        // contribution list and the victory reward in place of the alliance sections.
        ThemeEventDetail theme_event_detail = new ThemeEventDetail();
        DataTable dataTable = new DataTable();
        dataTable = DataManager.GetTable("svr_kvk_event_list");
        if (dataTable != null && JSONObject.IsValid(dataTable.m_data))
        {
            JSONObject json = dataTable.m_data;
            if (JSONObject.IsValid(json))
            {
                theme_event_detail.m_basic = ParseThemeEventBrief(json);

                theme_event_detail.m_self_result = ParseUserResult(json["result"]["user_result"]);

                theme_event_detail.m_score_rule = ParseScoreRuleList(json["calc_score"]["score_type_list"]);

                theme_event_detail.m_kindom_rank_result = ParseKindomResultList(json["result"]["rank_result"]);

                theme_event_detail.m_kindom_contribution = ParseKindomContribution(json["result"]["kindom_contribution"]);

                theme_event_detail.m_kindom_reward = ParseKindomReward(json["victory_reward"]);

                theme_event_detail.m_contribution_rank_reward = ParseGoalRewardList(json["contribution_reward"], 0);

                // Each ranked kingdom's name is overwritten with the name from the brief's
                // sid_list, even when the rank entry carried its own name. A sid missing from
                // sid_list gets an empty string, and this loop needs m_basic to be parsed first.
                for (int i = 0; i < theme_event_detail.m_kindom_rank_result.Count; i++) {
                    theme_event_detail.m_kindom_rank_result[i].m_name = GetSvrNameBySid(theme_event_detail.m_basic.m_sid_list, theme_event_detail.m_kindom_rank_result[i].m_sid);
                }
                
            }
        }
        return theme_event_detail;
    }

    private static ThemeEventBrief ParseThemeEventBrief(JSONObject data)
    {
        // m_id starts as INVALID_ID, so invalid input returns a brief that callers can recognise
        // as empty.
        ThemeEventBrief theme_event_brief = new ThemeEventBrief();
        theme_event_brief.m_id = ThemeEventBrief.INVALID_ID;

        if (JSONObject.IsValid(data))
        {
            JSONObject basic = data["basic"];
            // The localization block is resolved once to the player's language, or to key "1" as a
            // fallback, before the text fields are read.
            JSONObject local = ParseLocalization(data["localization"]);

            theme_event_brief.m_forecast_time = basic["forecast_time"].l;
            theme_event_brief.m_begin_time = basic["begin"].l;
            theme_event_brief.m_end_time = basic["end"].l;
            theme_event_brief.m_main_button_end = basic["main_button_end"].l;
            theme_event_brief.m_label_end = basic["lable_end"].l;
            // Fields guarded by HasField are optional and keep their class defaults when absent.
            // All other basic fields are read without a check.
            if (basic.HasField("user_goal_get"))
            {
                theme_event_brief.m_user_goal_get = basic["user_goal_get"].i; //当前最高领取积分
            }
            if (basic.HasField("al_goal_get"))
            {
                theme_event_brief.m_al_goal_get = basic["al_goal_get"].i; //联盟当前积分
            }            theme_event_brief.m_id = basic["id"].l;
            theme_event_brief.m_last_update_time = basic["last_update_time"].l;
            if (basic.HasField("is_kingdom"))
            {
                theme_event_brief.m_is_kingdom = basic["is_kingdom"].i;
            }
            theme_event_brief.m_ui_name = basic["event_ui"].i;
            // The status is computed once, at parse time, from the game clock. It is not updated
            // if the brief is kept past one of the event's boundary times.
            theme_event_brief.m_theme_status = (int)GetEventStatusByTime(basic);
            theme_event_brief.m_auto_refresh_interval = basic["auto_refresh_interval"].i; //自动刷新
            
            theme_event_brief.m_title = local["title"].str;
            theme_event_brief.m_content = local["content"].str;
            theme_event_brief.m_theme_info = local["info"].str;
            if (local.HasField("victory_reward_title"))
            {
                theme_event_brief.m_victory_reward_title = local["victory_reward_title"].str;
            }
            if (local.HasField("victory_reward_info"))
            {
                theme_event_brief.m_victory_reward_info = local["victory_reward_info"].str;
            }
            if (basic.HasField("share_mode"))
            {
                theme_event_brief.m_share_mode = basic["share_mode"].i;
            }
            if (basic.HasField("sid_list"))
            {
                // sid_list goes through the kingdom result parser, so each entry also gets an icon
                // name built from its sid.
                theme_event_brief.m_sid_list = ParseKindomResultList(basic["sid_list"]);
            }
            if (basic.HasField("show_rank_score"))
            {
                // Only the value 1 becomes true; 0, any other number, or a missing field leaves it
                // false.
                theme_event_brief.m_show_rank_score = basic["show_rank_score"].i == 1 ? true : false;
            }
            if (basic.HasField("show_contribution_score"))
            {
                theme_event_brief.m_show_contribution_score = basic["show_contribution_score"].i == 1 ? true : false;
            }
            //联盟活动
            if (basic.HasField("event_lv"))
            {
                theme_event_brief.m_alliance_event_level = basic["event_lv"].i;
            }
            if (basic.HasField("is_reach_requirement"))
            {
                theme_event_brief.m_is_reach_requirement = basic["is_reach_requirement"].i == 1 ? true : false;
            }
            if (basic.HasField("request_content"))
            {
                theme_event_brief.m_requirement_content = basic["request_content"].str;
            }
            //联盟战备
            if (basic.HasField("refresh_time"))
            {
                // Read only when present. Briefs without this field keep whatever default the
                // class gives it.
                theme_event_brief.m_alliance_task_refresh_time = basic["refresh_time"].l;
            }
        }

        return theme_event_brief;
    }

    private static UserResult ParseUserResult(JSONObject resultJson)
    {
        // Every field is optional, and a missing key leaves that field at its default. As a
        // result, an invalid input returns an object with all fields at their defaults.
        UserResult user_result = new UserResult();
        if (JSONObject.IsValid(resultJson))
        {
            if (resultJson.HasField("uid"))
            {
                user_result.m_uid = resultJson["uid"].i;
            }
            if (resultJson.HasField("uname"))
            {
                user_result.m_uname = resultJson["uname"].str;
            }
            if (resultJson.HasField("rank"))
            {
                user_result.m_rank = resultJson["rank"].i;
            }
            if (resultJson.HasField("is_accurate"))
            {
                user_result.m_is_accurate = resultJson["is_accurate"].i;
            }
            if (resultJson.HasField("score"))
            {
                user_result.m_score = resultJson["score"].l;
            }
            if (resultJson.HasField("sid"))
            {
                user_result.m_sid = resultJson["sid"].i;
            }
            //kvk
            if (resultJson.HasField("al_short_name"))
            {
                // The single al_short_name value is copied into both the name and the short name
                // fields.
                user_result.m_al_name = resultJson["al_short_name"].str;
                user_result.m_al_short_name = user_result.m_al_name;
            }
        }
        return user_result;
    }

    private static AllianceResult ParseAllianceResult(JSONObject resultJson, bool isAllianceEvent = false)
    {
        // The score is read for every caller. The identity fields are read only for alliance
        // events, and for those only is_accurate and lv_change are optional.
        AllianceResult alliance_result = new AllianceResult();
        if (JSONObject.IsValid(resultJson))
        {
            alliance_result.m_score = resultJson["score"].l;
            if (isAllianceEvent)
            {
                alliance_result.m_al_short_name = resultJson["al_short_name"].str;
                alliance_result.m_aid = resultJson["aid"].i;
                alliance_result.m_al_name = resultJson["alname"].str;
                alliance_result.m_rank = resultJson["rank"].i;
                if (resultJson.keys.Contains("is_accurate"))
                {
                    alliance_result.m_is_accurate = resultJson["is_accurate"].i;
                }
                alliance_result.m_sid = resultJson["sid"].i;
                if (resultJson.keys.Contains("lv_change"))
                {
                    alliance_result.m_level_change = resultJson["lv_change"].i; //联盟等级
                }
            }
        }
        return alliance_result;
    }

    private static KindomResult ParseKindomResult(JSONObject kindomResult)
    {
        // The sid is required, and name, rank and score are optional. The icon name joins the
        // throne icon type's integer value and the server's manor resource id with a dash: for
        // example, 7 and 12 would give "7-12".
        KindomResult kindom_result = new KindomResult();

        if (JSONObject.IsValid(kindomResult))
        {
            kindom_result.m_sid = kindomResult["sid"].i;
            if (kindomResult.keys.Contains("name"))
            {
                kindom_result.m_name = kindomResult["name"].str;
            }
            if (kindomResult.keys.Contains("rank"))
            {
                kindom_result.m_rank = kindomResult["rank"].i;
            }
            if (kindomResult.keys.Contains("score"))
            {
                kindom_result.m_score = kindomResult["score"].l;
            }
            kindom_result.m_icon_name = string.Format("{0}-{1}", (int)ICON_TYPE.MAP_THRONE_ICON, ServerModel.GetSerManorResId(kindom_result.m_sid));
        }
        return kindom_result;
    }

    private static List<ThemeEventScoreRule> ParseScoreRuleList(JSONObject scoreRuleList)
    {
        List<ThemeEventScoreRule> score_rule_list = new List<ThemeEventScoreRule>();
        // Elements are converted in array order, so rule order on screen follows the server's
        // order.
        for (int i = 0; i < scoreRuleList.list_count; ++i)
        {
            score_rule_list.Add(ParseScoreRule(scoreRuleList[i]));
        }

        return score_rule_list;
    }

    private static ThemeEventScoreRule ParseScoreRule(JSONObject scoreRuleJson)
    {
        ThemeEventScoreRule score_rule = new ThemeEventScoreRule();
        score_rule.m_doc = ParseLocalization(scoreRuleJson["doc"]).str;
        // The long point value becomes a float. Values above 16777216 may lose precision; for
        // example, 16777217 becomes 16777216.
        score_rule.m_points = scoreRuleJson["points"].l * 1.0f;

        return score_rule;
    }

    private static List<AllianceThemeEventScoreRule> ParseAllianceScoreRuleList(JSONObject scoreRuleList)
    {
        List<AllianceThemeEventScoreRule> score_rule_list = new List<AllianceThemeEventScoreRule>();
        for (int i = 0; i < scoreRuleList.list_count; ++i)
        {
            score_rule_list.Add(ParseAllianceScoreRule(scoreRuleList[i]));
        }

        return score_rule_list;
    }

    private static AllianceThemeEventScoreRule ParseAllianceScoreRule(JSONObject scoreRuleJson)
    {
        // cnt_num is the progress so far and target_num is the count required, and both are read
        // without a presence check.
        AllianceThemeEventScoreRule score_rule = new AllianceThemeEventScoreRule();
        score_rule.m_doc = ParseLocalization(scoreRuleJson["doc"]).str;
        score_rule.m_cur_complete_num = scoreRuleJson["cnt_num"].i;
        score_rule.m_target_num = scoreRuleJson["target_num"].i;
        score_rule.m_reward_points = scoreRuleJson["points"].l;

        return score_rule;
    }

    private static List<UserResult> ParseRankResult(JSONObject userResultList)
    {
        // Each rank entry goes through ParseUserResult, so entries missing optional keys still
        // appear, with defaults.
        List<UserResult> userResult_list = new List<UserResult>();
        for (int i = 0; i < userResultList.list_count; ++i)
        {
            userResult_list.Add(ParseUserResult(userResultList[i]));
        }

        return userResult_list;
    }

    private static List<AllianceResult> ParseAllianceRankResult(JSONObject allianceResultList)
    {
        List<AllianceResult> allianceResult_list = new List<AllianceResult>();
        for (int i = 0; i < allianceResultList.list_count; ++i)
        {
            allianceResult_list.Add(ParseAllianceResult(allianceResultList[i], true));
        }

        return allianceResult_list;
    }

    /// <summary>
    /// Used for both the KVK rank result and every sid_list, keeping kingdom entries in one shape.
    /// </summary>
    private static List<KindomResult> ParseKindomResultList(JSONObject kindomResultList)
    {
        List<KindomResult> kindomResult_list = new List<KindomResult>();
        for (int i = 0; i < kindomResultList.list_count; ++i)
        {
            kindomResult_list.Add(ParseKindomResult(kindomResultList[i]));
        }

        return kindomResult_list;
    }

    private static List<ThemeEventReward> ParseGoalRewardList(JSONObject reward_list, long selfScore = 0)
    {
        // Each band keeps its from and to bounds and its reward items. A band counts as received
        // when m_to is at most selfScore; for example, bands 0-100, 101-500 and 501-1000 with a
        // score of 600 flag the first two and not the third.
        List<ThemeEventReward> reward_detail_list = new List<ThemeEventReward>();
        if (JSONObject.IsValid(reward_list))
        {
            for (int i = 0; i < reward_list.list_count; i++)
            {
                JSONObject reward = reward_list[i];
                ThemeEventReward reward_detail = new ThemeEventReward();
                reward_detail.m_reward_list = DataUtil.ParseRewardList(reward["reward"]);
                reward_detail.m_from = reward["from"].i;
                reward_detail.m_to = reward["to"].i;

                reward_detail_list.Add(reward_detail);

                if (reward_detail.m_to <= selfScore)
                {
                    reward_detail.m_has_get = true;
                }
            }
        }
        return reward_detail_list;
    }

    private static KindomReward ParseKindomReward(JSONObject kindom_reward) {
        // An invalid input returns the default reward with no icon name set.
        KindomReward reward = new KindomReward();
        if (JSONObject.IsValid(kindom_reward)) {
            reward.m_wild_id = kindom_reward["wild_id"].i;
            reward.m_icon_name = DataUtil.GetIconName(ICON_TYPE.WILD, reward.m_wild_id);
        }
        return reward;
    }


    /// <summary>
    /// 以往活动相关 
    /// </summary>
    //请求以往活动的信息，共展示十条

    public static MdNetParam RequestEventHistory()
    {
        // Returns the parameters for the regular history call, passing the value from
        // UserData.GetEventInfo as key0. The two methods below differ only in the command name.
        string begin_time = UserData.GetEventInfo();
        MdNetParam param = new MdNetParam(Const.s_server_url, "theme_event_history_info_get", 10, false, false, false, false, false);
        param.AddParam("key0", begin_time);
        return param;
    }

    public static MdNetParam RequestAllianceThemeEventHistory()
    {
        string begin_time = UserData.GetEventInfo();
        MdNetParam param = new MdNetParam(Const.s_server_url, "al_theme_event_history_info_get", 10, false, false, false, false, false);
        param.AddParam("key0", begin_time);
        return param;
    }

    public static MdNetParam RequestKVKEventHistory()
    {
        string begin_time = UserData.GetEventInfo();
        MdNetParam param = new MdNetParam(Const.s_server_url, "kvk_event_history_info_get", 10, false, false, false, false, false);
        param.AddParam("key0", begin_time);
        return param;
    }

    public static List<ThemeBasicEventBrief> GetHistoryEventBriefList(bool is_alliance_theme = false)
    {
        // One sequence cache and one list serve both the alliance and the regular history tables,
        // and the flag decides which table is read.
        DataTable data_table = new DataTable();

        if (is_alliance_theme)
        {
            data_table = DataManager.GetTable("svr_theme_al_event_history_list");
        }
        else
        {
            data_table = DataManager.GetTable("svr_theme_event_history_list");

        }

        if (data_table == null)
        {
            // A missing table returns a new empty list and leaves the cache and its sequence
            // number untouched.
            return new List<ThemeBasicEventBrief>();
        }

        if (data_table.m_seq_num == m_history_event_brief_seq)
        {
            // On a cache hit the same list instance is returned, so changes a caller makes to it
            // are visible to later callers.
            return m_history_brief_list;
        }

        m_history_event_brief_seq = data_table.m_seq_num;
        m_history_brief_list = new List<ThemeBasicEventBrief>();

        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject now_list = data_table.m_data;
            for (int i = 0; i < now_list.list_count; ++i)
            {
                ThemeBasicEventBrief history_event_brief = new ThemeBasicEventBrief();
                JSONObject now_month = now_list[i];
                if (JSONObject.IsValid(now_month))
                {
                    history_event_brief = ParseHistoryEventBrief(now_month);
                    m_history_brief_list.Add(history_event_brief);
                }

                // The loop stops after index 9, so at most the first ten entries are examined.
                // Invalid entries are skipped but still count toward the ten.
                if (i >= 9)
                {
                    break;
                }
            }
        }

        return m_history_brief_list;
    }

    /// <summary>
    /// 当前活动相关 
    /// </summary>

    public static ThemeBasicEventBrief GetEventBrief()
    {
        // Returns the cached regular brief when the table's sequence number matches the last
        // parse, and otherwise reparses. With no table, a fresh initialised brief replaces the
        // cache but the sequence number is kept. All callers share the returned instance.
        DataTable data_table = new DataTable();
        data_table = DataManager.GetTable("svr_theme_event_list");

        if (data_table == null)
        {
            m_brief = new ThemeBasicEventBrief();
            m_brief.Init();
            return m_brief;
        }

        if (data_table.m_seq_num == m_event_brief_seq)
        {
            return m_brief;
        }
        m_event_brief_seq = data_table.m_seq_num;

        m_brief = new ThemeBasicEventBrief();
        m_brief.Init();
        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject json = data_table.m_data;
            // ParseEventBrief initialises its own brief, so the Init above only matters when the
            // data is invalid.
            m_brief = ParseEventBrief(json);
        }
        return m_brief;
    }

    public static ThemeBasicEventBrief GetAllianceEventBrief()
    {
        // Same caching rule as GetEventBrief, applied to the alliance table and the alliance
        // sequence field.
        DataTable data_table = new DataTable();
        data_table = DataManager.GetTable("svr_theme_al_event_list");

        if (data_table == null)
        {
            m_alliance_brief = new ThemeBasicEventBrief();
            m_alliance_brief.Init();
            return m_alliance_brief;
        }

        if (data_table.m_seq_num == m_alliance_event_brief_seq)
        {
            return m_alliance_brief;
        }
        m_alliance_event_brief_seq = data_table.m_seq_num;

        m_alliance_brief = new ThemeBasicEventBrief();
        m_alliance_brief.Init();
        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject json = data_table.m_data;
            m_alliance_brief = ParseEventBrief(json);
        }
        return m_alliance_brief;
    }

    public static ThemeBasicEventBrief GetKvkEventBrief()
    {
        // Same caching rule as GetEventBrief, applied to the KVK table and the KVK sequence field.
        DataTable data_table = new DataTable();
        data_table = DataManager.GetTable("svr_kvk_event_list");

        if (data_table == null)
        {
            m_kvk_brief = new ThemeBasicEventBrief();
            m_kvk_brief.Init();
            return m_kvk_brief;
        }

        if (data_table.m_seq_num == m_kvk_event_brief_seq)
        {
            return m_kvk_brief;
        }
        m_kvk_event_brief_seq = data_table.m_seq_num;

        m_kvk_brief = new ThemeBasicEventBrief();
        m_kvk_brief.Init();
        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject json = data_table.m_data;
            m_kvk_brief = ParseEventBrief(json);
        }
        return m_kvk_brief;
    }

    public static ThemeBasicEventBrief GetBriefByEventType(int event_type)
    {
        // THEME_EVENT_TYPE and every unlisted code fall through to the regular brief.
        switch (event_type)
        {
            case ALLIANCE_THEME_EVENT_TYPE:
                return GetAllianceEventBrief();
            case KVK_THEME_EVENT_TYPE:
                return GetKvkEventBrief();
            default:
                return GetEventBrief();
        }
    }

    /// <summary>
    /// 排名活动玩家榜相关 
    /// </summary>

    public static HistoryThemeEventPlayerDetail GetHistoryEventPlayerList(long id)
    {
        // Finds the first entry in the regular history table whose basic.id equals id, and stops
        // there. If nothing matches, the initialised detail is returned with no player list set.
        // The sequence number is recorded, but the table is parsed again on every call.
        DataTable data_table = new DataTable();
        data_table = DataManager.GetTable("svr_theme_event_history_list");

        if (data_table == null)
        {
            return new HistoryThemeEventPlayerDetail();
        }

        m_event_player_seq = data_table.m_seq_num;

        m_rank_detail = new HistoryThemeEventPlayerDetail();
        m_rank_detail.Init();

        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject now_month_list = data_table.m_data;
            for (int i = 0; i < now_month_list.list_count; ++i)
            {
                // The basic block is checked before its id is compared, so entries without a valid
                // basic block are skipped.
                if (JSONObject.IsValid(now_month_list[i]["basic"]) && now_month_list[i]["basic"]["id"].l == id)
                {
                    JSONObject event_detail = now_month_list[i];

                    m_rank_detail.m_event_id = id;
                    m_rank_detail.last_update_time = event_detail["basic"]["end"].l;

                    List<HistoryThemeEventPlayerInfo> player_list = new List<HistoryThemeEventPlayerInfo>();

                    //处理玩家自身的 用户信息
                    if (JSONObject.IsValid(event_detail) && JSONObject.IsValid(event_detail["result"]["user_result"]))
                    {
                        JSONObject user_result = event_detail["result"]["user_result"];
                        HistoryThemeEventPlayerInfo player_info = ParseThemeEventPlayerInfo(user_result);
                        // Any non-zero is_accurate value becomes true.
                        player_info.m_is_accurate = Convert.ToBoolean(user_result["is_accurate"].i);
                        player_list.Add(player_info);
                    }
                    else //没上榜
                    {
                        // Placeholder row for a player who has no valid user_result. Rank 0 marks
                        // them as unranked, and the other fields keep their defaults.
                        HistoryThemeEventPlayerInfo player_info = new HistoryThemeEventPlayerInfo();
                        player_info.rank = 0;
                        player_list.Add(player_info);
                    }

                    //排名玩家信息
                    if (JSONObject.IsValid(event_detail["result"]["rank_result"]))
                    {
                        JSONObject player_rank_list = event_detail["result"]["rank_result"];
                        for (int j = 0; j < player_rank_list.list_count; ++j)
                        {
                            JSONObject rank_about_info = player_rank_list[j];
                            HistoryThemeEventPlayerInfo player_detail_info = ParseThemeEventPlayerInfo(rank_about_info);

                            player_list.Add(player_detail_info);
                        }
                    }

                    // The list holds the own row first, followed by the ranked rows in table
                    // order.
                    m_rank_detail.m_player_list = player_list;

                    //解析奖励信息
                    JSONObject rank_reward_json = event_detail["reward"]["rank_reward"];
                    // Rank rewards here carry no received flag, unlike the goal lists built by
                    // ParseGoalRewardList.
                    m_rank_detail.m_event_rewards_list = ParseRewardDetail(rank_reward_json);

                    break;
                }
            }
        }
        return m_rank_detail;
    }

    //联盟活动的

    public static HistoryThemeEventPlayerDetail GetAllianceHistoryEventAllianceList(long id)
    {
        // Alliance version of GetHistoryEventPlayerList. It reads the alliance history table,
        // takes the own row from alliance_result, and parses every row with the alliance info
        // parser.
        DataTable data_table = new DataTable();
        data_table = DataManager.GetTable("svr_theme_al_event_history_list");

        if (data_table == null)
        {
            return new HistoryThemeEventPlayerDetail();
        }

        m_event_player_seq = data_table.m_seq_num;

        m_rank_detail = new HistoryThemeEventPlayerDetail();
        m_rank_detail.Init();

        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject now_month_list = data_table.m_data;
            for (int i = 0; i < now_month_list.list_count; ++i)
            {
                if (JSONObject.IsValid(now_month_list[i]["basic"]) && now_month_list[i]["basic"]["id"].l == id)
                {
                    JSONObject event_detail = now_month_list[i];

                    m_rank_detail.m_event_id = id;
                    m_rank_detail.last_update_time = event_detail["basic"]["end"].l;

                    List<HistoryThemeEventPlayerInfo> player_list = new List<HistoryThemeEventPlayerInfo>();

                    //处理出自己联盟的信息
                    if (JSONObject.IsValid(event_detail) && JSONObject.IsValid(event_detail["result"]["alliance_result"]))
                    {
                        JSONObject user_result = event_detail["result"]["alliance_result"];
                        HistoryThemeEventPlayerInfo player_info = ParseThemeEventAllianceInfo(user_result);
                        // is_accurate is read unconditionally here. The current-event parser
                        // treats the same key as optional.
                        player_info.m_is_accurate = Convert.ToBoolean(user_result["is_accurate"].i);
                        player_list.Add(player_info);
                    }
                    else //没上榜
                    {
                        HistoryThemeEventPlayerInfo player_info = new HistoryThemeEventPlayerInfo();
                        player_info.rank = 0;
                        player_list.Add(player_info);
                    }

                    //排名信息
                    if (JSONObject.IsValid(event_detail["result"]["rank_result"]))
                    {
                        JSONObject player_rank_list = event_detail["result"]["rank_result"];
                        for (int j = 0; j < player_rank_list.list_count; ++j)
                        {
                            JSONObject rank_about_info = player_rank_list[j];
                            HistoryThemeEventPlayerInfo player_detail_info = ParseThemeEventAllianceInfo(rank_about_info);

                            player_list.Add(player_detail_info);
                        }
                    }

                    m_rank_detail.m_player_list = player_list;

                    //解析奖励信息
                    JSONObject rank_reward_json = event_detail["reward"]["rank_reward"];
                    m_rank_detail.m_event_rewards_list = ParseRewardDetail(rank_reward_json);

                    break;
                }
            }
        }
        return m_rank_detail;
    }

    //当前期活动联盟成员贡献榜
    public static List<ThemeAlMember> GetThemeEventAlMember()
    {
        // Cached member list for the current regular event, keyed on the same table as
        // GetEventDetail but using its own sequence field.
        DataTable data_table = new DataTable();
        data_table = DataManager.GetTable("svr_theme_event_list");

        if (data_table == null)
        {
            // A missing table returns a new empty list without touching the cache.
            return new List<ThemeAlMember>();
        }

        else if (data_table.m_seq_num == m_event_member_seq)
        {
            return m_member_list;
        }

        m_event_member_seq = data_table.m_seq_num;

        m_member_list = new List<ThemeAlMember>();

        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject json = data_table.m_data;
            if (JSONObject.IsValid(json["result"]["alliance_contribution"]))
            {
                // The list is filtered to members with a positive score. If the contribution
                // section is invalid, the cache holds an empty list until the sequence number
                // changes.
                m_member_list = ParseAllianceContribution(json["result"]["alliance_contribution"]);
            }
        }

        return m_member_list;
    }

    public static List<ThemeAlMember> ParseAllianceContribution(JSONObject contributionList)
    {
        List<ThemeAlMember> member_list = new List<ThemeAlMember>();
        // Only entries with a score above 0 are kept; for example, scores 10, 0 and 5 give two
        // members. Player ids are read as long values.
        for (int i = 0; i < contributionList.list_count; ++i)
        {
            JSONObject memberJson = contributionList[i];
            if (memberJson["score"].l > 0)
            {
                ThemeAlMember detail = new ThemeAlMember();
                detail.m_id = memberJson["uid"].l;
                detail.m_name = memberJson["uname"].str;
                detail.m_score = memberJson["score"].l;
                member_list.Add(detail);
            }
        }
        return member_list;
    }

    public static List<UserResult> ParseKindomContribution(JSONObject contributionList) 
    {
        List<UserResult> member_list = new List<UserResult>();
        // Every KVK contribution entry is kept, with no score filter. The alliance id comes from
        // alid and the short name from alnick.
        for (int i = 0; i < contributionList.list_count; ++i) {
            JSONObject memberJson = contributionList[i];
            UserResult detail = new UserResult();
            detail.m_uid = memberJson["uid"].i;
            detail.m_uname = memberJson["uname"].str;
            detail.m_aid = memberJson["alid"].i;
            detail.m_al_short_name = memberJson["alnick"].str;
            detail.m_score = memberJson["score"].l;
            member_list.Add(detail);
        }
        return member_list;
    }

    /// <summary>
    /// 通用方法此类活动
    /// </summary>

    public static ThemeEventStatusDetail GetThemeEventStatus(int event_type)
    {
        // For any code other than the three event types, data_table stays the freshly built
        // DataTable instead of becoming null, and so passes the null check below.
        DataTable data_table = new DataTable();
        ThemeEventStatusDetail status_detail;
        switch (event_type)
        {
            //国战
            case THEME_EVENT_TYPE:
                data_table = DataManager.GetTable("svr_theme_event_list");
                break;

            //联盟活动
            case ALLIANCE_THEME_EVENT_TYPE:
                data_table = DataManager.GetTable("svr_theme_al_event_list");
                break;

            //kvk活动
            case KVK_THEME_EVENT_TYPE:
                data_table = DataManager.GetTable("svr_kvk_event_list");
                break;
        }
        status_detail = new ThemeEventStatusDetail();
        status_detail.Init();
        if (data_table == null)
        {
            return status_detail;
        }

        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject basic = data_table.m_data["basic"];

            // Display starts as false, so the early return below reports a known event id but no
            // display.
            status_detail.m_should_display = false;
            status_detail.m_event_id = basic["id"].l;
            status_detail.m_status = GetEventStatusByTime(basic);

            // && binds tighter than ||, so the early return applies to INVAILD, or to END once the
            // game time has passed main_button_end. Example: with end 300, main_button_end 400 and
            // a time of 350, the status is END but still displayed, with m_nearest_time 300.
            if (status_detail.m_status == ThemeEventStatus.INVAILD
                || status_detail.m_status == ThemeEventStatus.END
                    && TimerManager.GameTime() > basic["main_button_end"].l)
            {
                return status_detail;
            }

            status_detail.m_should_display = true;

            // Only PREVIEW counts down to the start. GOING and a still-displayed END both point at
            // the end time.
            if (status_detail.m_status == ThemeEventStatus.PREVIEW)
            {
                status_detail.m_nearest_time = basic["begin"].l;
            }
            else
            {
                status_detail.m_nearest_time = basic["end"].l;
            }
        }

        return status_detail;
    }

    /// <summary>
    /// The boundaries are checked in order against the current game time. Example: with forecast
    /// 100, begin 200 and end 300, a time of 50 gives INVAILD, 150 gives PREVIEW, 250 gives GOING
    /// and 300 gives END, because each comparison is strictly greater.
    /// </summary>
    private static ThemeEventStatus GetEventStatusByTime(JSONObject basic)
    {
        ThemeEventStatus status = ThemeEventStatus.INVAILD;
        if (basic["forecast_time"].l > TimerManager.GameTime())
        {
            status = ThemeEventStatus.INVAILD;
        }
        else if (basic["begin"].l > TimerManager.GameTime())
        {
            status = ThemeEventStatus.PREVIEW;
        }
        else if (basic["end"].l > TimerManager.GameTime())
        {
            status = ThemeEventStatus.GOING;
        }
        else
        {
            status = ThemeEventStatus.END;
        }

        return status;
    }

    /// <summary>
    /// Same rules as GetThemeEventStatus, except that a displayed END event points m_nearest_time
    /// at main_button_end rather than end. This lets the caller time the next refresh to when the
    /// button closes.
    /// </summary>
    public static ThemeEventStatusDetail GetThemeEventDataFreshStatus(int event_type)
    {
        DataTable data_table = new DataTable();
        ThemeEventStatusDetail status_detail;
        switch (event_type)
        {
            //国战
            case THEME_EVENT_TYPE:
                data_table = DataManager.GetTable("svr_theme_event_list");
                break;

            //联盟活动
            case ALLIANCE_THEME_EVENT_TYPE:
                data_table = DataManager.GetTable("svr_theme_al_event_list");
                break;

            //kvk活动
            case KVK_THEME_EVENT_TYPE:
                data_table = DataManager.GetTable("svr_kvk_event_list");
                break;
        }
        status_detail = new ThemeEventStatusDetail();
        status_detail.Init();
        if (data_table == null)
        {
            return status_detail;
        }

        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject basic = data_table.m_data["basic"];

            status_detail.m_status = GetEventStatusByTime(basic);

            status_detail.m_should_display = false;
            status_detail.m_event_id = basic["id"].l;

            if (status_detail.m_status == ThemeEventStatus.INVAILD
                || status_detail.m_status == ThemeEventStatus.END
                    && TimerManager.GameTime() > basic["main_button_end"].l)
            {
                return status_detail;
            }

            status_detail.m_should_display = true;

            if (status_detail.m_status == ThemeEventStatus.PREVIEW)
            {
                status_detail.m_nearest_time = basic["begin"].l;
            }
            else if (status_detail.m_status == ThemeEventStatus.GOING)
            {
                status_detail.m_nearest_time = basic["end"].l;
            }
            else if (status_detail.m_status == ThemeEventStatus.END)
            {
                status_detail.m_nearest_time = basic["main_button_end"].l;
            }
        }

        return status_detail;
    }


    /// <summary>
    /// Compares only the current table's basic.id with id and ignores the event times, so an event
    /// that has ended still matches until the table changes.
    /// </summary>
    public static bool IsThemeEventActive(long id, int event_type)
    {
        DataTable data_table = new DataTable();
        switch (event_type)
        {
            //联盟活动
            case ALLIANCE_THEME_EVENT_TYPE:
                data_table = DataManager.GetTable("svr_theme_al_event_list");
                break;

            //kvk活动
            case KVK_THEME_EVENT_TYPE:
                data_table = DataManager.GetTable("svr_kvk_event_list");
                break;

            default:
                data_table = DataManager.GetTable("svr_theme_event_list");
                break;
        }

        if (data_table == null)
        {
            return false;
        }

        bool is_active = false;

        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject detail = data_table.m_data["basic"];

            if (detail["id"].l == id)
            {
                return true;
            }
        }
        return is_active;
    }


    /// <summary>
    /// 私有方法
    /// </summary>

    private static HistoryThemeEventPlayerInfo ParseThemeEventPlayerInfo(JSONObject event_data)
    {
        // All six keys are read without presence checks. The rank is read as a long and cast to
        // int.
        return new HistoryThemeEventPlayerInfo()
        {
            m_al_short_name = event_data["al_short_name"].str,
            m_name = event_data["uname"].str,
            m_uid = event_data["uid"].l,
            m_sid = event_data["sid"].l,
            rank = (int)event_data["rank"].l
        };
    }

    private static HistoryThemeEventPlayerInfo ParseThemeEventAllianceInfo(JSONObject event_data)
    {
        // Alliance rows reuse the player row shape. The alliance name fills both m_al_name and
        // m_name, and the alliance id goes into m_uid.
        return new HistoryThemeEventPlayerInfo()
        {
            m_al_short_name = event_data["al_short_name"].str,
            m_al_name = event_data["alname"].str,
            m_name = event_data["alname"].str,
            m_uid = event_data["aid"].l,
            m_sid = event_data["sid"].l,
            rank = (int)event_data["rank"].l
        };
    }

    private static ThemeBasicEventBrief ParseHistoryEventBrief(JSONObject event_data)
    {
        // Like ParseEventBrief, but is_kingdom is optional here and the result also carries
        // sid_list and show_rank_score.
        JSONObject basic = event_data["basic"];
        ThemeBasicEventBrief history_event_detail = new ThemeBasicEventBrief();
        history_event_detail.Init();

        if (JSONObject.IsValid(basic))
        {
            history_event_detail.m_id = basic["id"].l;
            history_event_detail.m_icon_name = basic["event_ui"].l;
            history_event_detail.m_begin_time = basic["begin"].l;
            history_event_detail.m_end_time = basic["end"].l;
            if (basic.HasField("is_kingdom"))
            {
                int is_kingdom = basic["is_kingdom"].i;
                if (is_kingdom == 1)
                {
                    history_event_detail.m_has_multi_kindom = true;
                }
            }

            // The configured language index plus one is the localization key; for example, a
            // setting of 0 reads key "1". Unlike ParseLocalization there is no fallback, so m_name
            // keeps its Init value when that key is missing.
            int language = ConfigUtil.GetIntField(ConfigType.LANGUAGE);
            ++language;
            JSONObject data = event_data["localization"];
            if (data.HasField(language.ToString()))
            {
                history_event_detail.m_name = data[language.ToString()]["title"].str;
            }

            if (basic.HasField("sid_list"))
            {
                history_event_detail.m_sid_list = ParseKindomResultList(basic["sid_list"]);
            }
            if (basic.HasField("show_rank_score"))
            {
                history_event_detail.m_show_rank_score = basic["show_rank_score"].i == 1 ? true : false;
            }
        }

        return history_event_detail;
    }

    private static ThemeBasicEventBrief ParseEventBrief(JSONObject event_data)
    {
        // Builds the compact brief used by the cached getters. It adds the time-based status and
        // the main button end, and reads is_kingdom without a presence check.
        JSONObject basic = event_data["basic"];
        ThemeBasicEventBrief basic_detail = new ThemeBasicEventBrief();
        basic_detail.Init();

        if (JSONObject.IsValid(basic))
        {
            basic_detail.m_id = basic["id"].l;
            basic_detail.m_icon_name = basic["event_ui"].l;
            basic_detail.m_begin_time = basic["begin"].l;
            basic_detail.m_end_time = basic["end"].l;
            basic_detail.m_status = GetEventStatusByTime(basic);
            basic_detail.m_button_end = basic["main_button_end"].l;

            int is_kingdom = basic["is_kingdom"].i;
            if (is_kingdom == 1)
            {
                basic_detail.m_has_multi_kindom = true;
            }

            int language = ConfigUtil.GetIntField(ConfigType.LANGUAGE);
            ++language;
        // If the language key is missing, m_name keeps its Init value, because this lookup has no
        // fallback to "1".
        JSONObject data = event_data["localization"];
            if (data.HasField(language.ToString()))
            {
                basic_detail.m_name = data[language.ToString()]["title"].str;
            }
        }

        return basic_detail;
    }

    private static List<ThemeEventReward> ParseRewardDetail(JSONObject reward_list)
    {
        // Same band parsing as ParseGoalRewardList, but with no received flag.
        List<ThemeEventReward> reward_detail_list = new List<ThemeEventReward>();
        if (JSONObject.IsValid(reward_list))
        {
            for (int i = 0; i < reward_list.list_count; i++)
            {
                JSONObject reward = reward_list[i];
                ThemeEventReward reward_detail = new ThemeEventReward();
                int begin = reward["from"].i;
                int end = reward["to"].i;
                reward_detail.m_reward_list = DataUtil.ParseRewardList(reward["reward"]);
                reward_detail.m_from = begin;
                reward_detail.m_to = end;

                reward_detail_list.Add(reward_detail);
            }
        }
        return reward_detail_list;
    }

    private static JSONObject ParseLocalization(JSONObject localization)
    {
        // Example: a language setting of 2 reads key "3"; if that key is absent, the "1" block is
        // returned instead.
        int language = ConfigUtil.GetIntField(ConfigType.LANGUAGE);
        ++language;

        if (localization.HasField(language.ToString()))
        {
            return localization[language.ToString()];
        }
        else
        {
            return localization["1"];
        }
    }

    /// <summary>
    /// 捐赠相关
    /// </summary>

    public static MdNetParam RequestDonateScore(int uid, int score)
    {
        // Returns the parameters for send_event_score, with the target uid as key0 and the donated
        // amount as key1.
        MdNetParam param = new MdNetParam(Const.s_server_url, "send_event_score", 0, false, false, false, false, false);
        param.AddParam("key0", uid); //uid
        param.AddParam("key1", score); //捐赠值
        return param;
    }

    public static string GetEventTypeTitle(int event_type)
    {
        // KVK_THEME_EVENT_TYPE and every unlisted code return an empty string.
        string event_title = string.Empty;
        switch (event_type)
        {
            //联合战备
            case THEME_EVENT_TYPE:
                event_title = DocmData.GetLabel(65077);
                break;

            //联盟活动
            case ALLIANCE_THEME_EVENT_TYPE:
                event_title = DocmData.GetLabel(65110);
                break;
        }
        return event_title;
    }

    public static List<KVKHistoryDetail> GetKvkHistoryInfo()
    {
        // Not cached: every call reparses the KVK history table.
        DataTable data_table = new DataTable();
        data_table = DataManager.GetTable("svr_kvk_event_history_list");

        List<KVKHistoryDetail> result_list = new List<KVKHistoryDetail>();

        if (data_table == null)
        {
            return result_list;
        }

        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject now_list = data_table.m_data;
            for (int i = 0; i < now_list.list_count; ++i)
            {
                KVKHistoryDetail kvk_history = new KVKHistoryDetail();
                JSONObject now_month = now_list[i];
                if (JSONObject.IsValid(now_month))
                {
                    kvk_history.m_history_brief = ParseHistoryEventBrief(now_month);
                    kvk_history.m_result = ParseKindomResultList(now_month["result"]["rank_result"]);
                    // Kingdom names come from each history entry's own sid_list, so a sid absent
                    // from that list gets an empty name.
                    for (int j = 0; j < kvk_history.m_result.Count; j++) {
                        kvk_history.m_result[j].m_name = GetSvrNameBySid(kvk_history.m_history_brief.m_sid_list, kvk_history.m_result[j].m_sid);
                    }
                    result_list.Add(kvk_history);
                }

                // As with the theme history list, at most the first ten entries are examined, and
                // invalid ones still count toward the ten.
                if (i >= 9)
                {
                    break;
                }
            }
        }

        return result_list;
    }

    /// <summary>
    /// Returns the participating kingdoms only while the current KVK event is in PREVIEW or GOING.
    /// Otherwise it returns an empty list, including when the table or its basic block is missing.
    /// </summary>
    public static List<KindomResult> GetKvkKindomsList() {

        List<KindomResult> result_list = new List<KindomResult>();
        
        DataTable data_table = DataManager.GetTable("svr_kvk_event_list");
        if (data_table == null)
        {
            return result_list;
        }

        if (JSONObject.IsValid(data_table.m_data))
        {
            JSONObject kvkDetail = data_table.m_data;
            if (kvkDetail.HasField("basic"))
            {
                int kvkEventStatus = (int)GetEventStatusByTime(kvkDetail["basic"]);
                if (kvkEventStatus == (int)ThemeEventStatus.PREVIEW || kvkEventStatus == (int)ThemeEventStatus.GOING)
                {
                    result_list = ParseKindomResultList(kvkDetail["basic"]["sid_list"]);
                }
            }
        }

        return result_list;

    }


    public static List<int> GetKvkKindomIdList()
    {
        // Returns the live cached list rather than a copy, so holders of it see every later refill
        // by SetKvkKindomIdList.
        return m_kvk_kindomid_list;
    }

    public static void SetKvkKindomIdList()
    {
        // Cleared first, so the list ends up empty whenever GetKvkKindomsList finds no running or
        // previewed KVK event.
        m_kvk_kindomid_list.Clear();
        List<KindomResult> kindomList = GetKvkKindomsList();
        foreach (KindomResult item in kindomList)
        {
            m_kvk_kindomid_list.Add(item.m_sid);
        }
    }

    /// <summary>
    /// Returns the name of the first entry whose sid matches, or an empty string if none does.
    /// </summary>
    public static string GetSvrNameBySid(List<KindomResult> kingdom_list, int sid) {
        string svr_name = string.Empty;
        foreach (KindomResult item in kingdom_list) {
            if (item.m_sid == sid) {
                return item.m_name;
            }
        }
        return svr_name;
    }

    /// <summary>
    /// A server counts as an enemy only if it differs from the player's own kingdom and appears in
    /// the cached KVK kingdom list. The answer therefore depends on the last SetKvkKindomIdList
    /// call.
    /// </summary>
    public static bool IsEnemiesCity(int server_id) {
        List<int> kvk_kindom_id_list = GetKvkKindomIdList();
        int my_kindom_id = UserData.GetKindomId();
        if (server_id == my_kindom_id) {
            return false;
        }

        // Linear search over the cached ids. With ids {3, 7} and an own kingdom of 3, server 7
        // gives true and server 3 gives false.
        int max = kvk_kindom_id_list.Count;
        for (int i = 0; i < max; i++) {
            if (kvk_kindom_id_list[i] == server_id) {
                return true;
            }
        }
        return false;
    }

    public static void SetKvkStatus(Hashtable map)
    {
        // The status is reset to INVAILD first, so a missing table or basic block never leaves an
        // older status in place.
        DataTable kvk_event_dt = DataManager.GetTable("svr_kvk_event_list");
        m_kvk_status = (int)ThemeEventStatus.INVAILD;
        if (kvk_event_dt != null && JSONObject.IsValid(kvk_event_dt.m_data)) {
            JSONObject jsonObject = kvk_event_dt.m_data;
            if (jsonObject.HasField("basic")) {
                m_kvk_status = (int)GetEventStatusByTime(jsonObject["basic"]);
            }
        }
    }

    /// <summary>
    /// Reflects the last SetKvkStatus call rather than the current time.
    /// </summary>
    public static int GetKvkStatus() {
        return m_kvk_status;
    }

    public static bool HasKvkEvent()
    {
        // True only for PREVIEW or GOING as recorded by the last SetKvkStatus call. Init makes it
        // false again.
        return m_kvk_status == (int)ThemeEventStatus.PREVIEW || m_kvk_status == (int)ThemeEventStatus.GOING;
    }

    public static string GetEventLvString(int level) {
        string event_lv_string;
        // Levels 0 to 5 each have their own label. Any other level, including a negative one, uses
        // the level 0 label.
        switch (level)
        {
            case 0:
                event_lv_string = DocmData.GetLabel(65150);
                break;
            case 1:
                event_lv_string = DocmData.GetLabel(65151);
                break;
            case 2:
                event_lv_string = DocmData.GetLabel(65152);
                break;
            case 3:
                event_lv_string = DocmData.GetLabel(65153);
                break;
            case 4:
                event_lv_string = DocmData.GetLabel(65154);
                break;
            case 5:
                event_lv_string = DocmData.GetLabel(65155);
                break;
            default:
                event_lv_string = DocmData.GetLabel(65150);
                break;
        }
        return event_lv_string;
    }

    public static string GetEventLvIcon(int level)
    {
        // The icon name comes straight from the level, with no range check.
        string event_lv_icon = DataUtil.GetIconName(ICON_TYPE.ALLIANCE_EVENT_LV, level);
        return event_lv_icon;
    }

    public static bool IsThemeType(int event_type) {
        // True only for the three event type codes declared at the top of this class.
        bool result = false;
        if (event_type == THEME_EVENT_TYPE || 
            event_type == ALLIANCE_THEME_EVENT_TYPE ||
            event_type == KVK_THEME_EVENT_TYPE) {
            result = true;
        }
        return result;
    }


}
