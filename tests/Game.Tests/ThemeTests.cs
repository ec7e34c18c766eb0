/*
 * Checks the alliance theme event and kvk windows, the rank rewards, score donation and reward tip
 * windows, and how ThemeEventModel reads the event tables. Most checks open a window with a send
 * command, render it with show and look for label text. A case that needs different data changes
 * one field with WithTable, whose change lasts only while its body runs, or replaces a whole table
 * inside KeepTables. In these tests, pages 0 to 3 of AllianceThemeEvent are the alliance event,
 * goals, rank and contribution pages, and pages 4 to 6 are the kvk event, kingdom and contribution
 * pages. Windows are closed at the end so the next test in the shared fixture opens them afresh.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests
{
    [Collection("game")]
    public class ThemeTests
    {
        /// <summary>
        /// The tables holding the alliance event and the kvk event, changed by WithTable in many
        /// tests.
        /// </summary>
        private const string AL_TABLE = "svr_theme_al_event_list";
        private const string KVK_TABLE = "svr_kvk_event_list";

        private readonly GameFixture m_game;

        public ThemeTests(GameFixture game) { m_game = game; }

        private static bool HasLine(string shown, string line)
        {
            // Comparing whole trimmed lines keeps "donate_btn" from matching "donate_gray_btn",
            // which a plain Contains would match.
            return shown.Split('\n').Any(l => l.Trim() == line);
        }

        private string OpenAlliance(int page)
        {
            // The two openers differ only in is_kvk_event; the page number picks the page that
            // opens.
            m_game.Run("send AllianceThemeEvent:action_open {\"theme_detail_page\":" + page + ",\"is_kvk_event\":false}");
            return m_game.Run("show AllianceThemeEvent");
        }

        private string OpenKvk(int page)
        {
            m_game.Run("send AllianceThemeEvent:action_open {\"theme_detail_page\":" + page + ",\"is_kvk_event\":true}");
            return m_game.Run("show AllianceThemeEvent");
        }

        // ---- AllianceThemeEvent ----

        [Fact]
        public void EventPageShowsTheTitleTheScoreAndTheTasks()
        {
            string shown = OpenAlliance(0);
            Assert.Contains("name_desc \"Alliance Muster\"", shown);
            Assert.Contains("point_desc \"1200\"", shown);
            Assert.Contains("name_desc \"Train troops\"", shown);
            Assert.Contains("desc \"3/10\"", shown);
            Assert.Contains("event_info_desc \"Gather your alliance and score together.\"", shown);
            m_game.Run("click AllianceThemeEvent back_btn");
            // A closed window renders as text containing "closed".
            Assert.Contains("closed", m_game.Run("show AllianceThemeEvent"));
        }

        [Fact]
        public void GoalsPageMarksTheReachedGoalAndShowsTheNextOne()
        {
            string shown = OpenAlliance(1);
            Assert.Contains("goal_point_desc \"1,200/5,000\"", shown);
            Assert.Contains("goal_level_desc \"2\"", shown);
            // With a score of 1,200 and goals of 1,000 and 5,000, goal 1 must be marked got and
            // goal 2 not: has_get comes first, not_get after it, and has_get appears only once.
            int has_get = shown.IndexOf("has_get");
            int not_get = shown.IndexOf("not_get");
            Assert.True(has_get >= 0 && not_get > has_get);          // goal 1 got, goal 2 not
            Assert.Equal(has_get, shown.LastIndexOf("has_get"));
            m_game.Close("AllianceThemeEvent");
        }

        [Fact]
        public void GoalsAnimationFromAScoreBeforeTheFirstGoalEndsInSeconds()
        {
            ThemeEventModel.m_alliance_theme_event_last_goal_point = 0;   // last seen 0, now 1,200: past goal 1 (1,000)
            m_game.Run("wait 0.02");                                     // frames of a 50 fps device
            OpenAlliance(1);
            // 150 frames of 0.02 seconds make three seconds; each frame advances the clock and
            // then steps the loop, and by the end the label must show the final score.
            for (int i = 0; i < 150; i++)                                // three seconds
            {
                EngineLoop.Advance(0.02f);
                EngineLoop.Step();
            }
            Assert.Contains("goal_point_desc \"1,200/5,000\"", m_game.Run("show AllianceThemeEvent"));
            m_game.Close("AllianceThemeEvent");
        }

        [Fact]
        public void RankPageShowsTheOwnRankAndTheListAndRefreshesWhileGoing()
        {
            OpenAlliance(0);
            m_game.Run("click AllianceThemeEvent rank_tab_btn");
            string shown = m_game.Run("show AllianceThemeEvent");
            Assert.Contains("rank_desc \"2\"", shown);
            Assert.Contains("name_desc \"[DRG]Dragons\"", shown);
            Assert.Contains("name_desc \"[WLF]Wolves\"", shown);
            Assert.Contains("server_desc \"K4\"", shown);

            // Renames the first rank_result entry, which shows as [WLF]Wolves; the shown list does
            // not change until the auto refresh fires.
            WithTable(AL_TABLE, t => t["result"]["rank_result"][0].SetField("alname", new JSONObject("\"Ravens\"")), () =>
            {
                Assert.DoesNotContain("Ravens", m_game.Run("show AllianceThemeEvent"));
                m_game.Run("wait 61"); // auto_refresh_interval
                Assert.Contains("name_desc \"[WLF]Ravens\"", m_game.Run("show AllianceThemeEvent"));
            });
            m_game.Close("AllianceThemeEvent");
        }

        [Fact]
        public void RankPageBeforeTheStartShowsTheRankRewards()
        {
            // With this begin value the rank page shows the preview state with the rank rewards
            // instead of a ranking.
            WithTable(AL_TABLE, t => t["basic"].SetField("begin", new JSONObject(2000000000L)), () =>
            {
                string shown = OpenAlliance(2);
                Assert.Contains("preview_status", shown);
                Assert.Contains("reward_desc \"Rank 1\"", shown);
                Assert.Contains("reward_desc \"Rank 2-10\"", shown);
            });
            m_game.Close("AllianceThemeEvent");
        }

        [Fact]
        public void RankPageTellsWhyTheAllianceHasNoExactRank()
        {
            // Rank 0 gives the "not ranked yet" tip.
            WithTable(AL_TABLE, t => t["result"]["alliance_result"].SetField("rank", new JSONObject(0)), () =>
                Assert.Contains("tips_desc \"Your alliance is not ranked yet.\"", OpenAlliance(2)));
            // is_accurate 0 gives an approximate rank tip and hides the exact rank state.
            WithTable(AL_TABLE, t => t["result"]["alliance_result"].SetField("is_accurate", new JSONObject(0)), () =>
            {
                string shown = OpenAlliance(2);
                Assert.Contains("tips_desc \"Your alliance ranks about 2.\"", shown);
                Assert.DoesNotContain("have_rank_status", shown);
            });
            // An empty rank_result gives the "no alliance is ranked" tip and no list items.
            WithTable(AL_TABLE, t => t["result"].SetField("rank_result", new JSONObject(JSONObject.Type.ARRAY)), () =>
            {
                string shown = OpenAlliance(2);
                Assert.Contains("tips_desc \"No alliance is ranked yet.\"", shown);
                Assert.DoesNotContain("rank_list_item", shown);
            });
            // Once WithTable has restored the table, the same page shows the ranked list again.
            Assert.Contains("name_desc \"[WLF]Wolves\"", OpenAlliance(2));   // ranked again: the list shows again
            m_game.Close("AllianceThemeEvent");
        }

        [Fact]
        public void ContributionPageListsTheMembersWhoScored()
        {
            string shown = OpenAlliance(3);
            Assert.Contains("[10001]member_item", shown);
            Assert.Contains("name_desc \"Aldric\"", shown);
            Assert.DoesNotContain("Bryn", shown);                    // score 0
            Assert.Contains("contribution_bottom_bar_status", shown);

            // action_refresh_window makes the open window render again from the changed table,
            // which now has no contributions.
            WithTable(AL_TABLE, t => t["result"].SetField("alliance_contribution", new JSONObject(JSONObject.Type.ARRAY)), () =>
            {
                m_game.Run("send AllianceThemeEvent:action_refresh_window {}");
                shown = m_game.Run("show AllianceThemeEvent");
                Assert.Contains("no_contribution_root", shown);
                Assert.DoesNotContain("have_contribution_root", shown);
            });
            m_game.Close("AllianceThemeEvent");
        }

        [Fact]
        public void WithoutAnEventThePagesShowNoEvent()
        {
            WindowManager.RemoveWindow("AllianceThemeEvent"); // a window that never showed an event
            KeepTables(() =>
            {
                // With no alliance event table, GetAllianceEventDetail returns an event whose id
                // is -1.
                DataManager.SetTable(AL_TABLE, null, null, null);
                Assert.Equal(-1, ThemeEventModel.GetAllianceEventDetail().m_basic.m_id);
                string shown = OpenAlliance(0);
                Assert.Contains("event_root", shown);
                Assert.DoesNotContain("event_info_root", shown);
                Assert.DoesNotContain("Alliance Muster", shown);
            }, AL_TABLE);
            m_game.Close("AllianceThemeEvent");
        }

        // ---- the kvk pages ----

        [Fact]
        public void KvkEventPageShowsTheVictoryReward()
        {
            string shown = OpenKvk(4);
            Assert.Contains("name_desc \"Kingdom Clash\"", shown);
            Assert.Contains("reward_icon [wild_12]", shown);
            Assert.Contains("reward_title_desc \"Land of Plenty\"", shown);
            Assert.Contains("name_desc \"Defeat enemy troops\"", shown);
            m_game.Close("AllianceThemeEvent");
        }

        [Fact]
        public void KvkKingdomPageSetsTheTwoKingdomsAgainstEachOther()
        {
            string shown = OpenKvk(5);
            Assert.Contains("kindom_desc \"K3 Avalon\"", shown);
            Assert.Contains("kindom_desc \"K4 Brennis\"", shown);
            // With scores, the shares are shown with two decimals.
            Assert.Contains("self_point_desc \"60.00%\"", shown);
            Assert.Contains("enemy_point_desc \"40.00%\"", shown);
            Assert.DoesNotContain("win_icon_group_status", shown);

            WithTable(KVK_TABLE, t =>
            {
                // When both kingdoms have a score of 0, each is shown at an even 50%, with no
                // decimals.
                t["result"]["rank_result"][0].SetField("score", new JSONObject(0));
                t["result"]["rank_result"][1].SetField("score", new JSONObject(0));
            }, () =>
            {
                shown = OpenKvk(5);
                Assert.Contains("self_point_desc \"50%\"", shown);
                Assert.Contains("enemy_point_desc \"50%\"", shown);
            });
            // With this end value the event counts as ended and the winner's icon group is shown.
            WithTable(KVK_TABLE, t => t["basic"].SetField("end", new JSONObject(1700000001L)), () =>
                Assert.Contains("win_icon_group_status", OpenKvk(5)));   // ended: the winner's icon
            m_game.Close("AllianceThemeEvent");
        }

        [Fact]
        public void KvkContributionPageNamesMembersWithTheirAlliance()
        {
            string shown = OpenKvk(6);
            Assert.Contains("name_desc \"[DRG]Aldric\"", shown);
            Assert.Contains("[10001]member_item", shown);
            m_game.Close("AllianceThemeEvent");
        }

        // ---- ThemeEventRankRewards ----

        [Fact]
        public void RankRewardsShowEachTypesTitleAndRanks()
        {
            // Each open replaces the same window's content: type 1 shows the alliance rank
            // rewards, type 0 the player's own rank rewards and type 2 the contribution rewards.
            m_game.Run("send ThemeEventRankRewards:action_open {\"theme_reward_type\":1}");
            string shown = m_game.Run("show ThemeEventRankRewards");
            Assert.Contains("title_lb \"Rank Rewards\"", shown);
            Assert.Contains("rank_rewards_info_lb \"Your alliance's rank earns these rewards.\"", shown);
            Assert.Contains("rank_desc \"Rank 1\"", shown);
            Assert.Contains("rank_desc \"Rank 2-10\"", shown);
            Assert.Contains("num_desc \"*20\"", shown);

            m_game.Run("send ThemeEventRankRewards:action_open {\"theme_reward_type\":0}");
            shown = m_game.Run("show ThemeEventRankRewards");
            Assert.Contains("rank_rewards_info_lb \"Your rank in the event earns these rewards.\"", shown);
            Assert.Contains("num_desc \"*30\"", shown);

            m_game.Run("send ThemeEventRankRewards:action_open {\"theme_reward_type\":2}");
            shown = m_game.Run("show ThemeEventRankRewards");
            Assert.Contains("title_lb \"Contribution Rewards\"", shown);
            Assert.Contains("rank_desc \"Contributor 1\"", shown);
            Assert.DoesNotContain("Rank 2-10", shown);
            m_game.Run("click ThemeEventRankRewards close_btn");
            Assert.Contains("closed", m_game.Run("show ThemeEventRankRewards"));
        }

        // ---- ThemeEventScoreDonate ----

        private const string DONATE_OPEN = "send ThemeEventScoreDonate:action_open {\"total_score\":500,\"target_uid\":10002,\"goal\":1000}";

        [Fact]
        public void ScoreDonateSendsTheChosenScoreUpToTheTotal()
        {
            // The request count is read first so only this test's donations are counted.
            int sent = Count("command=send_event_score");
            m_game.Run(DONATE_OPEN);
            m_game.Run("click ThemeEventScoreDonate donate_btn");   // nothing chosen: the button is gray
            Assert.Equal(sent, Count("command=send_event_score"));

            // An input over the total of 500 is clamped to 500, and that value is then sent.
            m_game.Run("input ThemeEventScoreDonate short_input 9999");
            Assert.Contains("short_input \"500\"", m_game.Run("show ThemeEventScoreDonate"));
            m_game.Run("click ThemeEventScoreDonate donate_btn");
            Assert.Equal(sent + 1, Count("command=send_event_score"));
            // key0 carries the target_uid and key1 the amount donated.
            Assert.True(Count("command=send_event_score", "key0=10002", "key1=500") > 0);
            Assert.Contains("closed", m_game.Run("show ThemeEventScoreDonate"));
        }

        [Fact]
        public void ScoreDonateErrorIsShownAndTheWindowCloses()
        {
            m_game.Run(DONATE_OPEN);
            m_game.Run("input ThemeEventScoreDonate short_input 100");
            // With the server error, the error window shows and the donation window closes anyway.
            Host.GameHost.Server.SetNextError(20001);
            m_game.Run("click ThemeEventScoreDonate donate_btn");
            Assert.Contains("content_lb", m_game.Run("show Error"));
            Assert.Contains("closed", m_game.Run("show ThemeEventScoreDonate"));
            m_game.Run("click Error ok_btn");
        }

        [Fact]
        public void ScoreDonateOfNothingOffersOnlyTheGrayButtonAndBackCloses()
        {
            m_game.Run(DONATE_OPEN);
            // Any score above zero shows the active button; at 0 only the gray one is left.
            m_game.Run("input ThemeEventScoreDonate short_input 120");
            Assert.True(HasLine(m_game.Run("show ThemeEventScoreDonate"), "donate_btn"));
            m_game.Run("input ThemeEventScoreDonate short_input 0");
            string shown = m_game.Run("show ThemeEventScoreDonate");
            Assert.True(HasLine(shown, "donate_gray_btn"));
            Assert.False(HasLine(shown, "donate_btn"));
            m_game.Run("click ThemeEventScoreDonate back_btn");
            Assert.Contains("closed", m_game.Run("show ThemeEventScoreDonate"));
        }

        // ---- ThemeEventRewardTip ----

        private static EventRewardTipDetail Tip(int event_type, int reward_type, int goal_or_rank)
        {
            // goal_or_rank fills both the reached goal and the rank, so one helper builds goal
            // tips and rank tips; each tip has a score of 1,200 against goals of 1,000 and 5,000.
            EventRewardTipDetail tip = new EventRewardTipDetail();
            tip.m_event_type = event_type;
            tip.m_event_ui = 2;
            tip.m_reward_type = reward_type;
            tip.m_reached_goal = goal_or_rank;
            tip.m_rank = goal_or_rank;
            tip.m_score = 1200;
            tip.m_goal_list = new List<int> { 1000, 5000 };
            tip.m_mail_id = 7001;
            tip.m_mail_sender_id = 88;
            return tip;
        }

        private string OpenTips(params EventRewardTipDetail[] tips)
        {
            // Set before the open so the tests can check that closing the tip resets it to false.
            PopTipsCtl.PopTipsShowing = true;
            Hashtable param = new Hashtable();
            param.Add("reward_tip_list", new List<EventRewardTipDetail>(tips));
            MsgManager.Broadcast("ThemeEventRewardTip:action_open", param);
            EngineLoop.RunUntilIdle(100);
            // the progress bar fills frame by frame as the clock moves; the stand-in's frames keep
            // the clock still, so the fill is stopped where it started
            WindowManager.GetWindow("ThemeEventRewardTip").m_view.StopAllCoroutines();
            return m_game.Run("show ThemeEventRewardTip");
        }

        [Fact]
        public void RewardTipShowsTheReachedGoalOrRankAndCloses()
        {
            // Two tips are queued: the first, event type 1000 with reward type 0, shows the
            // alliance event's reached goal, and ok still closes the window.
            string shown = OpenTips(Tip(1000, 0, 2), Tip(999, 1, 3));
            Assert.Contains("window_title_lb \"Alliance Event\"", shown);
            Assert.Contains("reach_desc \"Goal 2 reached!\"", shown);
            Assert.Contains("goal_point_desc \"1,200/5,000\"", shown);
            m_game.Run("click ThemeEventRewardTip ok_btn");
            Assert.Contains("closed", m_game.Run("show ThemeEventRewardTip"));
            Assert.False(PopTipsCtl.PopTipsShowing);

            shown = OpenTips(Tip(999, 1, 3));
            // Event type 999 with reward type 1 shows a rank tip with the score instead of the
            // goal bar.
            Assert.Contains("window_title_lb \"Kingdom Feast\"", shown);
            Assert.Contains("reach_desc \"Rank 3 reached!\"", shown);
            Assert.Contains("score_desc \"1,200\"", shown);
            m_game.Run("click ThemeEventRewardTip close_btn");
            Assert.Contains("closed", m_game.Run("show ThemeEventRewardTip"));
            Assert.False(PopTipsCtl.PopTipsShowing);
        }

        /// <summary>
        /// key1 and key3 carry the tip's mail sender id (88) and mail id (7001); key2 is 10001, the
        /// uid sent with the purchase check.
        /// </summary>
        private static readonly string[] MAIL_REQUEST = { "command=second_mail_list_get", "key0=5", "key1=88", "key2=10001", "key3=7001", "key4=1" };

        [Fact]
        public void GoToClaimOpensTheAllianceOrFetchesTheRewardMail()
        {
            m_game.Run("send ThemeEventRankRewards:action_open {\"theme_reward_type\":1}");
            // For the alliance goal tip, go to claim closes both the tip and the rank rewards
            // window opened before it.
            OpenTips(Tip(1000, 0, 1));
            m_game.Run("click ThemeEventRewardTip go_to_claim_btn");   // to the alliance: the other windows close
            Assert.Contains("closed", m_game.Run("show ThemeEventRewardTip"));
            Assert.Contains("closed", m_game.Run("show ThemeEventRankRewards"));

            int sent = Count(MAIL_REQUEST);
            // For the rank tip, go to claim sends one mail request, closes the tip and leaves a
            // single mail of event type 999 in mail list 5.
            OpenTips(Tip(999, 1, 3));
            m_game.Run("click ThemeEventRewardTip go_to_claim_btn");
            Assert.Equal(sent + 1, Count(MAIL_REQUEST));
            Assert.Contains("closed", m_game.Run("show ThemeEventRewardTip"));
            Assert.Equal(999, Assert.Single(MailModel.GetDetailMailList(5).m_mail_detail_list).m_event_type);

            OpenTips(Tip(999, 1, 3));
            // When the mail request fails, the error window shows and the tip stays open, so it is
            // closed by hand at the end.
            Host.GameHost.Server.SetNextError(20001);
            m_game.Run("click ThemeEventRewardTip go_to_claim_btn");
            Assert.Contains("content_lb", m_game.Run("show Error"));
            Assert.DoesNotContain("closed", m_game.Run("show ThemeEventRewardTip"));
            m_game.Run("click Error ok_btn");
            m_game.Run("click ThemeEventRewardTip close_btn");
        }

        // ---- ThemeEventModel ----

        [Fact]
        public void EventStatusFollowsItsTimesAndHidesAfterTheMainButtonEnds()
        {
            // Event type 1000 is read from the alliance event table in every case below.
            Assert.Equal(ThemeEventStatus.GOING, ThemeEventModel.GetThemeEventStatus(1000).m_status);
            Assert.True(ThemeEventModel.GetThemeEventStatus(1000).m_should_display);
            WithTable(AL_TABLE, t => t["basic"].SetField("begin", new JSONObject(2000000000L)), () =>
                Assert.Equal(ThemeEventStatus.PREVIEW, ThemeEventModel.GetThemeEventStatus(1000).m_status));
            // With this forecast_time the event is hidden even though its status is left
            // unchanged.
            WithTable(AL_TABLE, t => t["basic"].SetField("forecast_time", new JSONObject(2000000000L)), () =>
                Assert.False(ThemeEventModel.GetThemeEventStatus(1000).m_should_display));
            // An ended event is still displayed until main_button_end is also passed, as the next
            // case checks.
            WithTable(AL_TABLE, t => t["basic"].SetField("end", new JSONObject(1700000001L)), () =>
            {
                ThemeEventStatusDetail status = ThemeEventModel.GetThemeEventStatus(1000);
                Assert.Equal(ThemeEventStatus.END, status.m_status);
                Assert.True(status.m_should_display);
            });
            WithTable(AL_TABLE, t =>
            {
                t["basic"].SetField("end", new JSONObject(1700000001L));
                t["basic"].SetField("main_button_end", new JSONObject(1700000002L));
            }, () => Assert.False(ThemeEventModel.GetThemeEventStatus(1000).m_should_display));
        }

        [Fact]
        public void GoalsAtOrBelowTheScoreAreGot()
        {
            List<ThemeEventReward> goals = ThemeEventModel.GetAllianceEventDetail().m_alliance_goal_reward;
            Assert.True(goals[0].m_has_get);
            Assert.False(goals[1].m_has_get);
            // A score equal to goal 2's 5,000 marks it got, so the comparison includes equality.
            WithTable(AL_TABLE, t => t["result"]["alliance_result"].SetField("score", new JSONObject(5000)), () =>
                Assert.True(ThemeEventModel.GetAllianceEventDetail().m_alliance_goal_reward[1].m_has_get));
        }

        [Fact]
        public void LocalizationOfThePlayersLanguageFallsBackToTheFirst()
        {
            int language = ConfigUtil.GetIntField(ConfigType.LANGUAGE);
            // The language setting is global, so it is saved above and restored in finally even if
            // an assertion fails.
            ConfigUtil.ModifyField(ConfigType.LANGUAGE, new JSONObject(2));
            try
            {
                Assert.Equal("Alliance Muster", ThemeEventModel.GetAllianceEventDetail().m_basic.m_title);
                // Language 2 has no localization of its own and falls back to the first; adding
                // the "3" entry gives it a title of its own.
                WithTable(AL_TABLE, t => t["localization"].SetField("3", new JSONObject("{\"title\":\"Allianz\",\"content\":\"\",\"info\":\"\"}")), () =>
                    Assert.Equal("Allianz", ThemeEventModel.GetAllianceEventDetail().m_basic.m_title));
            }
            finally
            {
                ConfigUtil.ModifyField(ConfigType.LANGUAGE, new JSONObject(language));
            }
        }

        [Fact]
        public void KvkHistoryNamesTheKingdomsFromItsServerList()
        {
            KeepTables(() =>
            {
                // A single history entry whose rank_result lists sid 5 first and sid 3 second; the
                // names come from sid_list by sid, giving Cordell then Avalon.
                DataManager.SetTable("svr_kvk_event_history_list", new JSONObject(
                    "[{\"basic\":{\"id\":150,\"event_ui\":1,\"begin\":1600000000,\"end\":1600100000,\"sid_list\":[{\"sid\":3,\"name\":\"Avalon\"},{\"sid\":5,\"name\":\"Cordell\"}]}," +
                    "\"localization\":{\"1\":{\"title\":\"Old Clash\"}},\"result\":{\"rank_result\":[{\"sid\":5,\"rank\":1,\"score\":10},{\"sid\":3,\"rank\":2,\"score\":5}]}}]"), null, null);
                KVKHistoryDetail history = Assert.Single(ThemeEventModel.GetKvkHistoryInfo());
                Assert.Equal("Old Clash", history.m_history_brief.m_name);
                Assert.Equal(new[] { "Cordell", "Avalon" }, history.m_result.Select(r => r.m_name));
            }, "svr_kvk_event_history_list");
        }

        [Fact]
        public void KingdomsOfTheKvkOtherThanOwnAreEnemies()
        {
            // While the kvk runs, kingdom 4 is an enemy; 3 (the player's own) and 5 (not in the
            // kvk) are not.
            Assert.True(ThemeEventModel.HasKvkEvent());
            Assert.True(ThemeEventModel.IsEnemiesCity(4));
            Assert.False(ThemeEventModel.IsEnemiesCity(3));   // the player's own
            Assert.False(ThemeEventModel.IsEnemiesCity(5));   // not in the kvk
            // Once the kvk has ended there is no kvk event and no enemy kingdom; after WithTable
            // restores the table, kingdom 4 is an enemy again.
            WithTable(KVK_TABLE, t => t["basic"].SetField("end", new JSONObject(1700000001L)), () =>
            {
                Assert.False(ThemeEventModel.HasKvkEvent());
                Assert.False(ThemeEventModel.IsEnemiesCity(4));
            });
            Assert.True(ThemeEventModel.IsEnemiesCity(4));
        }

        [Fact]
        public void AChangedTableReachesTheAllianceEventBrief()
        {
            Assert.Equal("Alliance Muster", ThemeEventModel.GetAllianceEventBrief().m_name);
            // The brief reads the changed localization title at once and goes back to the old one
            // when the table is restored.
            WithTable(AL_TABLE, t => t["localization"]["1"].SetField("title", new JSONObject("\"Alliance Rally\"")), () =>
                Assert.Equal("Alliance Rally", ThemeEventModel.GetAllianceEventBrief().m_name));
            Assert.Equal("Alliance Muster", ThemeEventModel.GetAllianceEventBrief().m_name);
        }
    }
}
