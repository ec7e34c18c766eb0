/*
 * Drives the building menu and the academy's research windows through the shared game fixture,
 * then checks the building and research rules directly on BuildingModel and ResearchModel. Window
 * tests send scripted commands ("send", "click", "wait"), read the rendered widget tree back with
 * "show", and match labels and states in that text. Table edits are applied through
 * GameFixture.WithTable around the code that needs them. ResearchEndsIn and NoResearchRunning
 * build edits for svr_p_action_list. Status reads the status the model computes for one research
 * id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so the windows and server tables these
    /// tests change are not touched by another test at the same time.
    /// </summary>
    [Collection("game")]
    public class BuildingsTests
    {
        /// <summary>
        /// Shared fixture; Run executes one scripted command and returns its text output, which the
        /// "show" commands rely on.
        /// </summary>
        private readonly GameFixture m_game;

        public BuildingsTests(GameFixture game) { m_game = game; }

        // the running research (9101) ends in seconds from now
        private static Action<JSONObject> ResearchEndsIn(long seconds)
        {
            // Indexes the existing "9101" entry rather than creating it, so the table must already
            // hold that action; ResearchEndsIn(3) sets its end to the current game time plus 3.
            return t => t["9101"].SetField("end", new JSONObject(TimerManager.GameTime() + seconds));
        }

        /// <summary>
        /// Replaces the running research action with one that began at 1 and ended at 2; under this
        /// edit the model reports INVALID_ACTION_ID as the researching action.
        /// </summary>
        private static Action<JSONObject> NoResearchRunning()
        {
            return t => t.SetField("9101", new JSONObject("{\"type\":3,\"status\":1,\"begin\":1,\"end\":2,\"cost\":1,\"src_name\":\"\",\"src_coord\":[0,0],\"src_aid\":0,\"can_help\":0,\"param\":{\"id\":102}}"));
        }

        private static int Status(int id)
        {
            // Gives the computed m_research_status as an int so it can be compared with a
            // RESEARCH_STATUS value cast to int.
            return ResearchModel.GetResearchBrief(id).m_research_status;
        }

        // ---- the windows ----

        [Fact]
        public void CreateBuildingListsTheKindsLeftAndAnItemOpensItsDetail()
        {
            // Listen collects every message sent to the detail window's open action, so the test
            // can assert that one click opens it exactly once and inspect its parameters.
            GameFixture.Listen("BuildingDetail:action_open", opened =>
            {
                // The build menu opens for plot 12; that position is passed on unchanged to the
                // detail window.
                m_game.Run("send CreateBuilding:action_open {\"building_pos\":12}");
                string shown = m_game.Run("show CreateBuilding");
                Assert.Contains("gems_num_desc \"350\"", shown);
                Assert.Contains("[11]building_list_item", shown);
                // Category titles show built over allowed: Economic 1/2 agrees with
                // GetCurBuildingNum and GetMaxBuildingNum for ECONOMIC in the rules test.
                Assert.Contains("dragon_title_lb \"Dragon 0/1\"", shown);
                Assert.Contains("economic_title_lb \"Economic 1/2\"", shown);
                Assert.Contains("own_lb \"Own: 1\"", shown);                  // the farm
                // With no civil kind left, the whole civil title is left out instead of showing an
                // empty category.
                Assert.DoesNotContain("civil_title_lb", shown);                 // every civil kind built
                Assert.DoesNotContain("building_warning_root", shown);
                // Carriage returns are stripped so this multi-line match works whatever line
                // endings the output has; the Forge item ends with requirements_not_meet_tab
                // because its needs are not met.
                Assert.Contains("[5]building_list_item\n      building_icon [building_5]\n      building_name_desc \"Forge\"\n      building_info_desc \"Forge equipment.\"\n      requirements_not_meet_tab", shown.Replace("\r", ""));

                // Clicking the farm's item sends one open message carrying the plot, the building
                // id and create = true.
                m_game.Run("click CreateBuilding [11]building_list_item");
                Hashtable detail = Assert.Single(opened);
                Assert.Equal(12, detail["building_pos"]);
                Assert.Equal(11, detail["id"]);
                Assert.Equal(true, detail["create"]);
                Assert.Equal(false, detail["is_building_area_max"]);

                // The back button only hides the window, so GetActive turns false.
                m_game.Run("click CreateBuilding back_btn");
                Assert.False(WindowManager.GetActive("CreateBuilding"));
            });
        }

        [Fact]
        public void CreateBuildingItemsOfEachCategoryAreNamedByIdAndOpenTheirDetail()
        {
            // slot 3 holds a farm: the civil kind 32 is left to build
            GameFixture.WithTable("svr_building", t => t.SetField("3", new JSONObject("{\"type\":21,\"level\":1}")), () =>
            GameFixture.Listen("BuildingDetail:action_open", opened =>
            {
                // With slot 3 also holding a farm, one item from each of the three categories is
                // listed.
                m_game.Run("send CreateBuilding:action_open {\"building_pos\":12}");
                string shown = m_game.Run("show CreateBuilding");
                foreach (int id in new[] { 5, 21, 32 })   // special, economic, civil
                    Assert.Contains("[" + id + "]building_list_item\n", shown.Replace("\r", ""));

                // Clicks the second child of the civil list root through UICamera instead of a
                // named path; RunUntilIdle lets the queued work finish before the open message is
                // checked.
                UICamera.Click(GameFixture.Find("CreateBuilding", "civil_list_item_root").GetChild(1).gameObject);
                EngineLoop.RunUntilIdle();
                Assert.Equal(32, Assert.Single(opened)["id"]);
                m_game.Run("click CreateBuilding back_btn");
            }));
            // Runs after the table edit's callback, so the next test that opens the build menu
            // builds the window again.
            WindowManager.RemoveWindow("CreateBuilding");   // the blank window keeps the civil title it made
        }

        [Fact]
        public void ResearchListShowsTheBuildingTheCategoriesAndTheRunningResearch()
        {
            // page_status 0 opens the academy at its list page; building_pos 8 is the academy's
            // plot.
            m_game.Run("send Research:action_open {\"building_pos\":8,\"page_status\":0}");
            string shown = m_game.Run("show Research");
            Assert.Contains("building_name_lb \"Academy\"", shown);
            Assert.Contains("gem_num_desc \"350\"", shown);
            Assert.Contains("tech_type_meet_name_desc \"Economics\"", shown);
            // A category whose requirement is unmet shows the requirement text instead of its
            // name.
            Assert.Contains("tech_type_not_meet_name_desc \"Castle Lv 10 required\"", shown);
            // The running research 102 appears with its icon, and with the base timer it offers a
            // speed-up rather than a free finish.
            Assert.Contains("researching_info_root\n      icon [research_102]\n      speed_up_status", shown.Replace("\r", ""));
            m_game.Run("click Research back_btn");
            Assert.False(WindowManager.GetActive("Research"));
        }

        [Fact]
        public void ResearchTreeMarksEachResearchAndGoesBackToTheList()
        {
            m_game.Run("send Research:action_open {\"building_pos\":8,\"page_status\":0}");
            // List item 1 opens the Economics tree, where tech item 0 is research 101 and tech
            // item 1 is research 102.
            m_game.Run("click Research [1]research_list_item");
            string shown = m_game.Run("show Research").Replace("\r", "");
            Assert.Contains("tree_page_title_desc \"Economics\"", shown);
            Assert.Contains("[0]tech_item\n            research_status_root\n              can_upgrade_status", shown);
            // Research 101 is at level 1 of 3, matching GetLevel(101).
            Assert.Contains("tech_level_desc \"1/3\"", shown);
            Assert.Contains("[1]tech_item\n            research_status_root\n              researching_status", shown);
            Assert.Contains("lock_icon [icon_small_texture_78]", shown);   // the facade
            Assert.DoesNotContain("[3]tech_item", shown);                  // not in the tree

            // tree_back_btn swaps pages inside the same window; the list page returns and the tree
            // page is gone.
            m_game.Run("click Research tree_back_btn");
            shown = m_game.Run("show Research");
            Assert.Contains("research_list_page", shown);
            Assert.DoesNotContain("research_tree_page", shown);
            m_game.Run("click Research back_btn");
        }

        [Fact]
        public void ResearchDetailFromTheTreeShowsLevelNeedsRewardsAndIsKeptAsLastOpened()
        {
            m_game.Run("send Research:action_open {\"building_pos\":8,\"page_status\":0}");
            m_game.Run("click Research [1]research_list_item");
            // Opens research 101 from its tree slot.
            m_game.Run("click Research [0]tech_item");
            string shown = m_game.Run("show Research");
            Assert.Contains("detail_page_title_desc \"Farming\"", shown);
            Assert.Contains("desc \"1/3\"", shown);
            Assert.Contains("num_desc \"1,000/500\"", shown);      // gold needed
            Assert.Contains("num_desc \"+5%\"", shown);            // the buff 5% -> 10%
            Assert.Contains("name_desc \"Rename Card\"", shown);
            Assert.Contains("cur_desc \"Current: 5%\"", shown);
            Assert.Contains("researching_other_status", shown);    // 102 runs

            // Returning to the list and reopening the tree shows 101 as the last upgraded entry,
            // because viewing its detail records it.
            m_game.Run("send Research:action_research_list_page {}");
            m_game.Run("click Research [1]research_list_item");
            Assert.Contains("last_operate_research_desc \"Last upgraded: Farming\"", m_game.Run("show Research"));
            m_game.Run("click Research back_btn");
        }

        [Fact]
        public void ResearchDetailFromAnotherWindowShowsWhatItLacksAndCallsBackOnClose()
        {
            GameFixture.Listen("Probe:action_refresh", seen =>
            {
                // page_status 2 opens the detail page of research 201 directly; the callback
                // message is held until the window closes, so nothing is seen yet.
                m_game.Run("send Research:action_open {\"page_status\":2,\"tech_id\":201,\"callback\":\"Probe:action_refresh\"}");
                string shown = m_game.Run("show Research");
                Assert.Contains("lack_rely_status", shown);
                Assert.Contains("num_desc \"1/2\"", shown);   // research 101 at 1 of 2
                // not_meet_sp marks the unmet requirement.
                Assert.Contains("not_meet_sp", shown);
                Assert.Empty(seen);
                m_game.Run("click Research tree_back_btn");   // the list shows the academy, found by its type
                Assert.Contains("building_name_lb \"Academy\"", m_game.Run("show Research"));

                // Closing sends the stored callback exactly once.
                m_game.Run("click Research back_btn");
                Assert.False(WindowManager.GetActive("Research"));
                Assert.Single(seen);

                // A later opening without a callback sends nothing on close, so the earlier
                // callback is not kept.
                m_game.Run("send Research:action_open {\"building_pos\":8}");   // the callback was sent once
                m_game.Run("click Research back_btn");
                Assert.Single(seen);
            });
        }

        // ---- rules ----

        [Fact]
        public void ResearchStatusTakesTheFirstRuleThatHolds()
        {
            // With 102 running, 101 (which could otherwise upgrade) reports
            // RESEARCHING_OTEHR_TECH, and 203 reports that neither resources nor gems cover it.
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_UPGRADING, Status(102));
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_CANNOT_UPGRADE, Status(103));
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_2_HIGH_LEVEL_TECH_NEED, Status(201));
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_MORE_HIGH_LEVEL_NEED, Status(202));
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_NO_NOT_ENOUGH_RESOURCE_AND_GEM, Status(203));
            Assert.Equal((int)RESEARCH_STATUS.RESEARCH_RESEARCHING_OTEHR_TECH, Status(101));

            GameFixture.WithTable("svr_p_action_list", NoResearchRunning(), () =>
            {
                // With the running action cleared, 101 and 102 become upgradable, 203 only lacks
                // resources, and 204 stays CANNOT_UPGRADE.
                Assert.Equal(ActionDetail.INVALID_ACTION_ID, ResearchModel.GetResearchingAction().m_action_id);
                Assert.Equal((int)RESEARCH_STATUS.RESEARCH_LACK_OF_RESOURCES, Status(203));
                Assert.Equal((int)RESEARCH_STATUS.RESEARCH_CAN_UPGRADE, Status(101));
                Assert.Equal((int)RESEARCH_STATUS.RESEARCH_CAN_UPGRADE, Status(102));
                Assert.Equal((int)RESEARCH_STATUS.RESEARCH_CANNOT_UPGRADE, Status(204));   // at its top level
            });

            // a research needed comes before a building needed
            GameFixture.WithTable("svr_building", t => t["8"].SetField("level", new JSONObject(1)), () =>
                Assert.Equal((int)RESEARCH_STATUS.RESEARCH_2_HIGH_LEVEL_TECH_NEED, Status(201)));
        }

        [Fact]
        public void ResearchLevelsUnlocksAndUnknownIds()
        {
            // Research 101 is at level 1; research 102 has no level yet.
            Assert.Equal(1, ResearchModel.GetLevel(101));
            Assert.Equal(0, ResearchModel.GetLevel(102));
            Assert.True(ResearchModel.GetResearchBrief(101).m_is_unlock);    // has a level
            Assert.True(ResearchModel.GetResearchBrief(102).m_is_unlock);    // its needs are met
            Assert.False(ResearchModel.GetResearchBrief(201).m_is_unlock);

            // Unknown ids do not throw: an invalid node status, level 0 and category -1 come back.
            ResearchBrief unknown = ResearchModel.GetResearchBrief(999);
            Assert.Equal((int)RESEARCH_NODE_STATUS.RESEARCH_NODE_STATUS_INVALID, unknown.m_node_status);
            Assert.Equal(0, ResearchModel.GetLevel(999));
            Assert.Equal(-1, ResearchModel.GetResearchCategory(999));

            // Research 203 belongs to category 2 and sits at index 2 of that category's list.
            Assert.Equal(2, ResearchModel.GetResearchCategory(203));
            Assert.Equal(2, ResearchModel.GetIndexInResearchBriefListByID(203));
            // The category 1 list is ordered by id: 101, 102, 103, 104.
            Assert.Equal(new[] { 101, 102, 103, 104 }, ResearchModel.GetResearchBriefList(1).ConvertAll(b => b.m_id));
        }

        [Fact]
        public void ResearchDetailAtTheTopLevelAndWhileUpgrading()
        {
            // Research 204 is at its top level, so the page shows its current value of 4% and
            // hides the requirement section.
            m_game.Run("send Research:action_open {\"page_status\":2,\"tech_id\":204}");
            string shown = m_game.Run("show Research");
            Assert.Contains("max_level_status_root\n      mastered_plus_desc \"Current: 4%\"", shown.Replace("\r", ""));
            Assert.DoesNotContain("require_info_root", shown);

            // The running research 102 shows the upgrading and speed-up states instead of
            // requirements.
            m_game.Run("send Research:action_open {\"page_status\":2,\"tech_id\":102}");
            shown = m_game.Run("show Research");
            Assert.Contains("research_upgrading_status_root", shown);
            Assert.Contains("speed_up_status_root", shown);
            Assert.DoesNotContain("require_info_root", shown);
            m_game.Run("click Research back_btn");

            // With nothing running, 101 shows its requirements met and 203 shows missing
            // resources.
            GameFixture.WithTable("svr_p_action_list", NoResearchRunning(), () =>
            {
                m_game.Run("send Research:action_open {\"page_status\":2,\"tech_id\":101}");
                Assert.Contains("requirements_met_status", m_game.Run("show Research"));
                m_game.Run("send Research:action_open {\"page_status\":2,\"tech_id\":203}");
                Assert.Contains("lack_resources_status", m_game.Run("show Research"));
                m_game.Run("click Research back_btn");
            });
        }

        [Fact]
        public void ResearchDetailShowsItsSectionsAgainAfterATopLevelOrAnUpgradingOne()
        {
            // The detail page reuses one set of sections, so after a page that hid them (204 at
            // its top level, or 102 while upgrading), opening 101 must show the requirement and
            // reward sections again.
            foreach (int before in new[] { 204, 102 })   // at the top level; upgrading
            {
                m_game.Run("send Research:action_open {\"page_status\":2,\"tech_id\":" + before + "}");
                m_game.Run("send Research:action_open {\"page_status\":2,\"tech_id\":101}");
                string shown = m_game.Run("show Research");
                Assert.Contains("require_info_root", shown);
                Assert.Contains("reward_info_root", shown);
                Assert.Contains("cur_desc \"Current: 5%\"", shown);
            }
            m_game.Run("click Research back_btn");
        }

        [Fact]
        public void RunningResearchIsFreeWithinTheFreeTimeElseHelpedInAnAllianceAndItsEndRefreshesTheList()
        {
            // An end 3 seconds away falls within the free time, so a free finish is offered
            // instead of a speed-up.
            GameFixture.WithTable("svr_p_action_list", ResearchEndsIn(3), () =>
            {
                m_game.Run("send Research:action_open {\"building_pos\":8,\"page_status\":0}");
                string shown = m_game.Run("show Research");
                Assert.Contains("free_status", shown);
                Assert.DoesNotContain("speed_up_status", shown);

                // Waiting 4 seconds passes the end; the list drops the running research without
                // being reopened.
                m_game.Run("wait 4");
                Assert.DoesNotContain("researching_info_root", m_game.Run("show Research"));
                m_game.Run("click Research back_btn");
            });

            // past the free time, a player in an alliance asks it for help first
            GameFixture.WithTable("svr_player", t => t.SetField("alliance_id", new JSONObject(5)), () =>
            {
                // With alliance_id set to 5 and the base timer, the row offers help instead of a
                // speed-up.
                m_game.Run("send Research:action_open {\"building_pos\":8,\"page_status\":0}");
                string shown = m_game.Run("show Research");
                Assert.Contains("help_status", shown);
                Assert.DoesNotContain("speed_up_status", shown);
                m_game.Run("click Research back_btn");
            });
        }

        [Fact]
        public void BuildingKindsCountedByCategoryAndAFullAreaWarns()
        {
            // One economic kind is built out of two allowed, and more than one building of an
            // economic kind is allowed while a special one is not.
            Assert.Equal(1, BuildingModel.GetCurBuildingNum((int)BUILDING_TYPE.ECONOMIC, true));
            Assert.Equal(2, BuildingModel.GetMaxBuildingNum((int)BUILDING_TYPE.ECONOMIC));
            Assert.True(BuildingModel.HasCanBuildMultiple((int)BUILDING_TYPE.ECONOMIC, true));
            Assert.False(BuildingModel.HasCanBuildMultiple((int)BUILDING_TYPE.SOECIAL, true));
            // Every civil kind is already built, so the civil list is empty.
            Assert.Empty(BuildingModel.GetBuildingBriefList((int)BUILDING_TYPE.CIVIL, true));
            // The farm kind 21 belongs to area 2, which the base data leaves short of full.
            Assert.Equal(2, BuildingModel.GetAreaTypeById(21));
            Assert.False(BuildingModel.IsBuildingMaxInArea(2));

            // two more farms fill the fields' three plots
            GameFixture.WithTable("svr_building", t =>
            {
                // Keys are plot positions; each new entry holds a level 1 farm.
                t.SetField("21", new JSONObject("{\"type\":21,\"level\":1}"));
                t.SetField("22", new JSONObject("{\"type\":21,\"level\":1}"));
            }, () =>
            {
                // Three farms fill area 2, so only the economic category warns.
                Assert.True(BuildingModel.IsBuildingMaxInArea(2));
                Assert.True(BuildingModel.NeedShowWarningTitle((int)BUILDING_TYPE.ECONOMIC));
                Assert.False(BuildingModel.NeedShowWarningTitle((int)BUILDING_TYPE.CIVIL));
                // The farm entry, first in the economic list, now counts three owned.
                Assert.Equal(3, BuildingModel.GetBuildingBriefList((int)BUILDING_TYPE.ECONOMIC, true)[0].m_own);

                // The build menu shows the same warning.
                m_game.Run("send CreateBuilding:action_open {\"building_pos\":12}");
                Assert.Contains("building_warning_root", m_game.Run("show CreateBuilding"));
                m_game.Run("click CreateBuilding back_btn");
            });
        }
    }
}
