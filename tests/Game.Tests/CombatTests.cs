/*
 * Checks the dragon's combat plans: the CombatMode window, the CombatModeChangeName,
 * CombatModeTotalBuff and HeroSelectEquip windows it opens, and the EquipmentModel and
 * CombatModeModel queries behind them. Window tests run the fixture's scripted commands, find
 * widgets by path with Find and Active, and read the requests sent to the server through LastKeys
 * and Count. A window opened with a callback message name sends it back after a success or on
 * close; Listen records these messages. Each test closes what it opened with m_game.Close. Server
 * data is edited through WithTable for the code that needs the change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests
{
    // The dragon's combat plans (svr_dragon_plan): plan 1 "Vanguard" wears 5001 (slot 1) and the
    // soul piece 5003 (slot 5), skills 101 x2 and monster 201 x1; plan 2 has no name and 101 x1.
    [Collection("game")]
    public class CombatTests
    {
        /// <summary>
        /// Shared fixture; Run executes one scripted command and returns its text output.
        /// </summary>
        private readonly GameFixture m_game;

        public CombatTests(GameFixture game) { m_game = game; }

        /// <summary>
        /// Parses an "h:m:s" label into seconds, e.g. "01:02:03" gives 1*3600 + 2*60 + 3 = 3723;
        /// fewer than three parts or a non-number makes it throw, and extra parts are ignored.
        /// </summary>
        private static int Seconds(string hms)
        {
            string[] parts = hms.Split(':');
            return int.Parse(parts[0]) * 3600 + int.Parse(parts[1]) * 60 + int.Parse(parts[2]);
        }

        /// <summary>
        /// Path from the window root to the plan rows, used with Find and Active.
        /// </summary>
        private const string SLOTS = "mode_page/mode_detail_scroll_view/mode_list_panel/mode_list_root/";

        private string SlotClick(int plan_id, int pos)
        {
            // SlotClick(1, 2) gives "click CombatMode
            // [1]mode_list_item/body/body_content/[2]equipment_item".
            return "click CombatMode [" + plan_id + "]mode_list_item/body/body_content/[" + pos + "]equipment_item";
        }

        [Fact]
        public void CombatModeListsThePlansWithTheirSlots()
        {
            m_game.Run("send CombatMode:action_open {}");
            string shown = m_game.Run("show CombatMode");
            Assert.Contains("mode_name_desc \"Vanguard\"", shown);
            Assert.Contains("mode_name_desc \"Plan 2\"", shown);   // a plan without a name
            Assert.Null(Find("CombatMode", SLOTS + "[3]mode_list_item")); // svr_buff 272: two plans

            string plan1 = SLOTS + "[1]mode_list_item/";
            // Slot 1 of plan 1 shows the worn 5001 with its icon.
            Assert.True(Active("CombatMode", plan1 + "[1]equipment_item/equipment_status"));
            Assert.Equal("equipment_11", Find("CombatMode", plan1 + "[1]equipment_item/equipment_status/item_icon").GetComponent<UISprite>().spriteName);
            // Empty slot 2 hints that an owned piece fits it; empty slot 3 has no such piece.
            Assert.True(Active("CombatMode", plan1 + "[2]equipment_item/no_equipment_status/has_equip_status")); // 5002 fits
            Assert.False(Active("CombatMode", plan1 + "[3]equipment_item/no_equipment_status/has_equip_status"));
            // Slot 7 is shown locked.
            Assert.True(Active("CombatMode", plan1 + "[7]equipment_item/lock_status"));

            // the worn soul piece counts down
            UILabel left = Find("CombatMode", plan1 + "[5]equipment_item/equipment_status/soul_status/time_left_desc").GetComponent<UILabel>();
            // The label is read before and after one second of game time and must drop by exactly
            // one.
            int before = Seconds(left.text);
            m_game.Run("wait 1");
            Assert.Equal(before - 1, Seconds(left.text));

            // a refresh fills the same rows anew
            m_game.Run("send CombatMode:action_refresh {}");
            // The refresh rebuilds both rows with the same names and slot 1 icon.
            shown = m_game.Run("show CombatMode");
            Assert.Contains("mode_name_desc \"Vanguard\"", shown);
            Assert.Contains("mode_name_desc \"Plan 2\"", shown);
            Assert.Equal("equipment_11", Find("CombatMode", plan1 + "[1]equipment_item/equipment_status/item_icon").GetComponent<UISprite>().spriteName);
            m_game.Close("CombatMode");
        }

        [Fact]
        public void RenamingAPlanSendsTheNameClosesAndRefreshesThePlans()
        {
            m_game.Run("send CombatMode:action_open {}");
            Listen("CombatMode:action_refresh", refreshed =>
            {
                // The rename window opens prefilled with the plan's current name.
                m_game.Run("click CombatMode [1]mode_list_item/head_toolbar/rename_btn");
                Assert.Equal("Vanguard", Find("CombatModeChangeName", "change_name_input").GetComponent<UIInput>().value);

                m_game.Run("input CombatModeChangeName change_name_input Raiders");
                m_game.Run("click CombatModeChangeName change_name_btn");
                // The request carries the plan id and the new name; after success the window
                // closes and the refresh callback arrives once.
                Assert.Equal("1,Raiders", LastKeys("set_dragon_plan_name"));
                Assert.False(WindowManager.GetActive("CombatModeChangeName"));
                Assert.Single(refreshed);
            });
            m_game.Close("CombatMode");
        }

        [Fact]
        public void ABadNameOrThePlansOwnSendsNothingAndAServerErrorKeepsTheWindow()
        {
            m_game.Run("send CombatMode:action_open {}");
            m_game.Run("click CombatMode [2]mode_list_item/head_toolbar/rename_btn");
            // Counts rename requests so far, so the two rejected names can be shown to send none.
            int before = Count("command=set_dragon_plan_name");

            // "ab" is rejected locally with an error before any request.
            m_game.Run("input CombatModeChangeName change_name_input ab");
            m_game.Run("click CombatModeChangeName change_name_btn");
            Assert.Contains("content_lb \"The name is invalid.\"", m_game.Run("show Error"));
            m_game.Run("click Error ok_btn");

            // Entering the plan's own name is also rejected locally.
            m_game.Run("input CombatModeChangeName change_name_input Plan 2");
            m_game.Run("click CombatModeChangeName change_name_btn");
            Assert.Contains("content_lb \"The new name is the same as the old one.\"", m_game.Run("show Error"));
            m_game.Run("click Error ok_btn");
            Assert.Equal(before, Count("command=set_dragon_plan_name"));

            m_game.Run("input CombatModeChangeName change_name_input Raiders");
            // SetNextError makes the server fail the next request: the request still goes out for
            // plan 2, but the rename window stays open.
            Host.GameHost.Server.SetNextError(20001);
            m_game.Run("click CombatModeChangeName change_name_btn");
            Assert.Equal("2,Raiders", LastKeys("set_dragon_plan_name"));
            Assert.True(WindowManager.GetActive("CombatModeChangeName"));
            m_game.Close("Error", "CombatModeChangeName", "CombatMode");
        }

        [Fact]
        public void ARenameOpenedWithoutACallbackCallsNoEarlierOneBack()
        {
            Listen("CombatMode:action_refresh", refreshed =>
            {
                // Closing a rename opened with a callback sends that callback once.
                m_game.Run("send CombatModeChangeName:action_open {\"plan_id\":1,\"plan_name\":\"Vanguard\",\"callback\":\"CombatMode:action_refresh\"}");
                m_game.Run("send CombatModeChangeName:action_close {}");
                Assert.Single(refreshed);
                // A second opening without a callback sends nothing on close, so the first
                // callback is not reused.
                m_game.Run("send CombatModeChangeName:action_open {\"plan_id\":1,\"plan_name\":\"Vanguard\"}");
                m_game.Run("send CombatModeChangeName:action_close {}");
                Assert.Single(refreshed);
            });
            m_game.Close("CombatMode");
        }

        [Fact]
        public void TotalBoostListsThePlansSkillBuffs()
        {
            m_game.Run("send CombatMode:action_open {}");
            // Plan 2 holds skill 101 once, and its total boost lists Troop Attack at +10.
            m_game.Run("click CombatMode [2]mode_list_item/head_toolbar/total_boost_btn");
            string shown = m_game.Run("show CombatModeTotalBuff");
            Assert.Contains("name_desc \"Troop Attack\"", shown);
            Assert.Contains("sel_desc \"+10\"", shown);
            m_game.Run("click CombatModeTotalBuff topright_button");
            Assert.False(WindowManager.GetActive("CombatModeTotalBuff"));
            m_game.Close("CombatMode");
        }

        [Fact]
        public void ASlotWithEquipmentForItOpensHeroSelectEquipForThatPlanAndSlot()
        {
            m_game.Run("send CombatMode:action_open {}");
            // Slot 2 of plan 1 opens the picker titled for that slot, listing only the pieces that
            // fit it.
            m_game.Run(SlotClick(1, 2));
            string shown = m_game.Run("show HeroSelectEquip");
            Assert.Contains("title_desc \"Chest\"", shown);
            Assert.Contains("[5002]equip_item", shown);
            Assert.DoesNotContain("[5001]equip_item", shown);  // a slot 1 piece
            m_game.Close("HeroSelectEquip", "CombatMode");
        }

        [Fact]
        public void ASlotNeedsAWorkshopIsLockedOrLeadsToTheForge()
        {
            m_game.Run("send CombatMode:action_open {}");
            // Changing the type of the building at plot 10 makes the slot click report that a
            // workshop is needed.
            GameFixture.WithTable("svr_building", t => t["10"].SetField("type", new JSONObject(2)), () =>
            {
                m_game.Run(SlotClick(1, 2));
                Assert.Contains("content_lb \"Build a workshop first.\"", m_game.Run("show Error"));
                m_game.Run("click Error ok_btn");
            });

            // A locked slot only shows an error; no picker opens.
            m_game.Run(SlotClick(1, 7));
            Assert.Contains("content_lb \"This slot is locked.\"", m_game.Run("show Error"));
            m_game.Run("click Error ok_btn");
            Assert.False(WindowManager.GetActive("HeroSelectEquip"));

            // nothing for slot 3: the prompt's forge button leaves the plans
            m_game.Run(SlotClick(2, 3));
            Assert.Contains("content_lb \"You have no equipment for this slot. Forge some?\"", m_game.Run("show PromptInfo"));
            // The prompt's right button closes the plans window.
            m_game.Run("click PromptInfo right_btn");
            Assert.False(WindowManager.GetActive("CombatMode"));
        }

        [Fact]
        public void OnlyTheChosenPieceShowsTheSelectedMarker()
        {
            // Copies 5002's record through its text form as 5004, so two pieces fit the same slot.
            GameFixture.WithTable("svr_equip", t => t.SetField("5004", new JSONObject(t["5002"].ToString())), () =>   // a second chest piece
            {
                m_game.Run("send HeroSelectEquip:action_open {\"pos\":2,\"plan_id\":1}");
                // Choosing 5004 moves the selected marker onto it; 5002 shows the unselected
                // state.
                m_game.Run("click HeroSelectEquip [5004]equip_item");
                Assert.True(Active("HeroSelectEquip", "[5004]equip_item/tab_selected_status"));
                Assert.False(Active("HeroSelectEquip", "[5004]equip_item/tab_unselect_status"));
                Assert.False(Active("HeroSelectEquip", "[5002]equip_item/tab_selected_status"));
                Assert.True(Active("HeroSelectEquip", "[5002]equip_item/tab_unselect_status"));
                m_game.Close("HeroSelectEquip");
            });
        }

        [Fact]
        public void WearingInAPlanSendsThePlanAndSlotClosesAndCallsBack()
        {
            Listen("CombatMode:action_refresh", refreshed =>
            {
                m_game.Run("send HeroSelectEquip:action_open {\"pos\":2,\"plan_id\":1,\"callback\":\"CombatMode:action_refresh\"}");
                m_game.Run("click HeroSelectEquip [5002]equip_item");
                m_game.Run("click HeroSelectEquip wear_btn");
                // The request holds plan, piece, slot and a last field of 0; unloading sends 1 in
                // that field.
                Assert.Equal("1,5002,2,0", LastKeys("set_dragon_plan_equip"));
                // After success the picker closes and the callback is sent once.
                Assert.False(WindowManager.GetActive("HeroSelectEquip"));
                Assert.Single(refreshed);
            });
        }

        [Fact]
        public void UnloadTakesTheWornPieceOutOfThePlanAndRefreshes()
        {
            m_game.Run("send HeroSelectEquip:action_open {\"pos\":1,\"plan_id\":1}");
            // Slot 1 of plan 1 already holds 5001, so the picker opens on the put-off tab.
            Assert.True(Active("HeroSelectEquip", "hero_select_equip_page/equip_put_off_tab_status"));
            Listen("HeroSelectEquip:action_refresh_hero_select_equip_page", refreshed =>
            {
                // Unloading sends plan 1, piece 5001, slot 1, flag 1; it refreshes the picker page
                // and leaves it open.
                m_game.Run("click HeroSelectEquip unload_btn");
                Assert.Equal("1,5001,1,1", LastKeys("set_dragon_plan_equip"));
                Assert.Single(refreshed);
                Assert.True(WindowManager.GetActive("HeroSelectEquip"));

                // a server error: no refresh
                Host.GameHost.Server.SetNextError(20001);
                // After a failed request no refresh is sent.
                m_game.Run("click HeroSelectEquip unload_btn");
                Assert.Single(refreshed);
            });
            m_game.Close("Error", "HeroSelectEquip");
        }

        [Fact]
        public void ASoulPieceAsksFirstInTheCurrentPlanAndPlanZeroIsTheDragonItself()
        {
            // 5003 out of plan 1 (the dragon's) and not counting down yet
            GameFixture.WithTable("svr_dragon", t => t.SetField("plan_id", new JSONObject(1)), () =>
            GameFixture.WithTable("svr_dragon_plan", t => t["1"].SetField("equip", new JSONObject("{\"1\":5001}")), () =>
            GameFixture.WithTable("svr_equip", t => { t["5003"].SetField("end_time", new JSONObject(0)); t["5003"].SetField("status", new JSONObject(0)); }, () =>
            {
                // Slot 5 of plan 1 is now empty, and 5003 shows no countdown.
                m_game.Run("send HeroSelectEquip:action_open {\"pos\":5,\"plan_id\":1}");
                int before = Count("command=set_dragon_plan_equip");
                m_game.Run("click HeroSelectEquip [5003]equip_item");
                m_game.Run("click HeroSelectEquip wear_btn");
                // Wearing a soul piece first asks for confirmation; no request is sent until it is
                // confirmed.
                Assert.Contains("content_lb \"Wearing this soul piece starts its 1h countdown. Wear it?\"", m_game.Run("show Error"));
                Assert.Equal(before, Count("command=set_dragon_plan_equip"));
                // The left button confirms: plan 1, piece 5003, slot 5, flag 0 go out and the
                // picker closes.
                m_game.Run("click Error left_btn");
                Assert.Equal("1,5003,5,0", LastKeys("set_dragon_plan_equip"));
                Assert.False(WindowManager.GetActive("HeroSelectEquip"));
            })));

            // With plan_id 0, wearing without clicking a piece sends put_on_equip with 5002 and
            // slot 2 instead of a plan request.
            m_game.Run("send HeroSelectEquip:action_open {\"pos\":2,\"plan_id\":0}");
            m_game.Run("click HeroSelectEquip wear_btn");
            Assert.Equal("5002,2", LastKeys("put_on_equip"));
        }

        [Fact]
        public void TheFilterKeepsThePiecesWithAChosenAttribute()
        {
            m_game.Run("send HeroSelectEquip:action_open {\"pos\":2,\"plan_id\":1}");
            // Before filtering, the list shows the pieces that fit.
            Assert.True(Active("HeroSelectEquip", "select_equip_tab_group/have_equip_tab_status"));
            m_game.Run("click HeroSelectEquip filter_btn");
            m_game.Run("click ForgeFilter select_all_btn");      // none
            m_game.Run("click ForgeFilter [0]filter_list_item"); // attack only: the mail gives health
            m_game.Run("click ForgeFilter filter_btn");
            // The only chest piece is filtered out, so the empty state shows.
            Assert.True(Active("HeroSelectEquip", "select_equip_tab_group/no_equip_tab_status"));
            Assert.False(Active("HeroSelectEquip", "select_equip_tab_group/have_equip_tab_status"));
            // A Tip window is also left open by the filter step, so it is closed too.
            m_game.Close("Tip", "HeroSelectEquip");
        }

        [Fact]
        public void HelpButtonsOpenTheirHelp()
        {
            m_game.Run("send CombatMode:action_open {}");
            // Each help button opens HelpInfo with its own title.
            m_game.Run("click CombatMode help_btn");
            Assert.Contains("title_lb \"Combat plans\"", m_game.Run("show HelpInfo"));
            m_game.Run("send HeroSelectEquip:action_open {\"pos\":2}");
            m_game.Run("click HeroSelectEquip soul_help_info_btn");
            Assert.Contains("title_lb \"Soul pieces\"", m_game.Run("show HelpInfo"));
            m_game.Close("HelpInfo", "HeroSelectEquip", "CombatMode");
        }

        [Fact]
        public void ADeadDragonClosesThePlanWindowsAndHeroSelectEquipWithoutItsCallback()
        {
            // Opens the plans window, its two side windows and a picker with a callback, so the
            // dead dragon's effect on each can be checked.
            m_game.Run("send CombatMode:action_open {}");
            m_game.Run("click CombatMode [1]mode_list_item/head_toolbar/total_boost_btn");
            m_game.Run("click CombatMode [1]mode_list_item/head_toolbar/rename_btn");
            m_game.Run("send HeroSelectEquip:action_open {\"pos\":2,\"plan_id\":1,\"callback\":\"CombatMode:action_refresh\"}");
            Listen("CombatMode:action_refresh", refreshed =>
            {
                GameFixture.WithTable("svr_dragon", t => t.SetField("status", new JSONObject((int)HERO_STATUS.DEAD)), () =>
                {
                    // After the player update, the three plan windows close at once, while
                    // HeroSelectEquip stays until one second of game time has passed.
                    m_game.Run("send data:action_svr_player_update {}");
                    Assert.False(WindowManager.GetActive("CombatMode"));
                    Assert.False(WindowManager.GetActive("CombatModeChangeName"));
                    Assert.False(WindowManager.GetActive("CombatModeTotalBuff"));
                    Assert.True(WindowManager.GetActive("HeroSelectEquip"));
                    m_game.Run("wait 1");
                    Assert.False(WindowManager.GetActive("HeroSelectEquip"));
                });
                // The picker closes without sending its callback.
                Assert.Empty(refreshed);
            });
        }

        private static string Compared(long svr_equip_id, int pos, int plan_id)
        {
            // Turns the comparison into "key:buffId=max/status" entries joined by spaces, in the
            // dictionary's enumeration order and each list's order.
            HeroSvrEquipment equip = EquipmentModel.GetSvrPlanEquipment(svr_equip_id, plan_id);
            List<string> list = new List<string>();
            foreach (KeyValuePair<int, List<EquipBuffBrief>> kv in EquipmentModel.CompareTwoEquipBuffChange(equip, pos, plan_id))
                foreach (EquipBuffBrief ebb in kv.Value)
                    list.Add(kv.Key + ":" + ebb.m_id + "=" + ebb.m_max_num + "/" + ebb.m_cmp_status);
            return string.Join(" ", list);
        }

        [Fact]
        public void ComparingWithTheWornPieceMarksMoreLessNewAndLostBuffs()
        {
            // Comparing 5001 with itself in its own plan gives status 0 under key 11.
            Assert.Equal("11:3=120/0", Compared(5001, 1, 1));           // the worn one itself
            // Plan 2 has nothing in slot 1, so the entry comes under key -1 with status 1.
            Assert.Equal("-1:3=120/1", Compared(5001, 1, 2));           // plan 2 wears nothing there
            // With 5002 holding buff 3 at 100 and buff 1 at 40, buff 1 gets status 1 and buff 3
            // gets status 2 at 100.
            GameFixture.WithTable("svr_equip", t => t["5002"].SetField("buff", new JSONObject("{\"3\":100,\"1\":40}")), () =>
                Assert.Equal("11:1=40/1 11:3=100/2", Compared(5002, 1, 1)));
            // With buff 3 gone from 5002, buff 3 is still listed, at 5001's 120 with status 2.
            GameFixture.WithTable("svr_equip", t => t["5002"].SetField("buff", new JSONObject("{\"1\":40}")), () =>
                Assert.Equal("11:1=40/1 11:3=120/2", Compared(5002, 1, 1))); // 5001's health is lost
        }

        [Fact]
        public void TheLastSlotOpensAtItsDragonLevelAndPlanZeroIsWhatTheDragonWears()
        {
            // Slot 5 is open at the base dragon level; slot 6 opens once the dragon reaches level
            // 10.
            Assert.True(EquipmentModel.IsEquipPosUnlock(5));
            Assert.False(EquipmentModel.IsEquipPosUnlock(6));
            GameFixture.WithTable("svr_dragon", t => t.SetField("level", new JSONObject(10)), () =>
                Assert.True(EquipmentModel.IsEquipPosUnlock(6)));

            Assert.Equal(5003, EquipmentModel.GetDressPlanEquip(5, 0).m_svr_equip_id);   // status 1: worn
            // Plan 0 has nothing in slot 1, so the entry comes back with id -1.
            Assert.Equal(-1, EquipmentModel.GetDressPlanEquip(1, 0).m_id);
            // 5001 sits in slot 1 of plan 1; in plan 2 its plan position is -1.
            Assert.Equal(1, EquipmentModel.GetSvrPlanEquipment(5001, 1).m_plan_pos);
            Assert.Equal(-1, EquipmentModel.GetSvrPlanEquipment(5001, 2).m_plan_pos);
            Assert.False(EquipmentModel.HasMorePlanEquipByType(1, 1));
            Assert.True(EquipmentModel.HasMorePlanEquipByType(1, 2));
        }

        [Fact]
        public void PlanSkillBriefsCanUpgradeLackANeedOrAreFull()
        {
            // Skill 101 in plan 1 at 2 of 5 points: buff 20 now and 30 at the next point, with 3
            // remaining and status 0.
            HeroSkillBrief brief = CombatModeModel.GetPlanSkillBrief(1, 101, 0, 2);
            Assert.Equal(0, brief.m_status);
            Assert.Equal(2, brief.m_cur_point);
            Assert.Equal(5, brief.m_top_point);
            Assert.Equal(20f, brief.m_cur_point_buff_value);
            Assert.Equal(30f, brief.m_next_point_buff_value);
            Assert.Equal(3, brief.m_remain_point);
            Assert.Equal("Troop Attack", brief.m_buff_name);

            // With 101 at 0 in plan 1, skill 102 reports status 1; raising 101 to 3 brings it back
            // to 0.
            GameFixture.WithTable("svr_dragon_plan", t => t["1"]["dragon_skill"].SetField("101", new JSONObject(0)), () =>
                Assert.Equal(1, CombatModeModel.GetPlanSkillBrief(1, 102, 1, 2).m_status));  // needs 101 at 1
            Assert.Equal(2, CombatModeModel.GetPlanSkillBrief(1, 201, 0, 1).m_status);      // monster skill full
            // Passing 7 as the last argument sets m_remain_point to 7 instead of 3.
            Assert.Equal(7, CombatModeModel.GetPlanSkillBrief(1, 101, 0, 2, 7).m_remain_point);
            GameFixture.WithTable("svr_dragon_plan", t => t["1"]["dragon_skill"].SetField("101", new JSONObject(3)), () =>
                Assert.Equal(0, CombatModeModel.GetPlanSkillBrief(1, 102, 1, 2).m_status));

            HeroSkillDetail detail = CombatModeModel.GetPlanDragonSkillDetail(2, 0);
            Assert.Equal(10, detail.m_buff_list[0].m_val); // point 2 adds 20 - 10
        }

        [Fact]
        public void ConsumedPointsAndTheBuffsOfAPlanAddUp()
        {
            // Plan 1 has 2 dragon points (101 twice) and 1 monster point (201 once); plan 2 has no
            // monster points, and the unknown plan 9 has no dragon points.
            Assert.Equal(2, CombatModeModel.GetPlanDragonConsumedSkillPoint(1));
            Assert.Equal(1, CombatModeModel.GetPlanMonsterConsumedSkillPoint(1));
            Assert.Equal(0, CombatModeModel.GetPlanMonsterConsumedSkillPoint(2));
            Assert.Equal(0, CombatModeModel.GetPlanDragonConsumedSkillPoint(9));

            // The first plan brief is plan 1, and its equipment list feeds the buff totals.
            DragonPlanBrief plan = CombatModeModel.GetDragonPlanDetail().m_plan_brief_list[0];
            List<BuffReward> buff_list = CombatModeModel.GetPlanBuffList(1, plan.m_equip_list);
            // the skills' 301 (20 + the monster's 5), 5001's buff 3, 5003's mystery buff 1; 301 last by order
            List<string> buffs = buff_list.ConvertAll(b => b.m_id + ":" + b.m_val);
            // Buff 301 adds the skills' 20 and the monster's 5 into 25, and is third in the list.
            Assert.Equal("301:25", buffs[2]);
            Assert.Contains("3:120", buffs);
            Assert.Contains("1:50", buffs);
            Assert.True(CombatModeModel.IsPlanHasUsefulSoulEquip(1) == false); // 5003 counts down
        }
    }
}
