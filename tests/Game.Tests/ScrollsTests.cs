/*
 * Covers the forge screens: the Forge building page, the scroll list with its groups and
 * qualities, the forging details with materials and soul fragments, the scroll store and the
 * scroll detail window. Most tests reach the details through OpenDetails, which opens the scroll
 * list, may pick a quality and presses the forge button. ForgeAction and Buffs return table edits
 * for WithTable, so a running forging or a longer buff list exists only inside the body. CloseAll
 * ends most tests, because the shared fixture keeps windows open from one test to the next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests
{
    /// <summary>
    /// Shares the one GameFixture of the "game" collection, so windows and tables touched here are
    /// the ones the other classes in it see.
    /// </summary>
    [Collection("game")]
    public class ScrollsTests
    {
        /// <summary>
        /// Widget paths for the entries of scroll 1001, the Iron Helm, and scroll 1002, the soul
        /// scroll Soul Blade.
        /// </summary>
        private const string ITEM = "[1001]scrolls_equip_item";
        private const string SOUL_ITEM = "[1002]scrolls_equip_item";
        private readonly GameFixture m_game;

        public ScrollsTests(GameFixture game) { m_game = game; }

        // the forging (9401) ends in time_left seconds from now
        private static Action<JSONObject> ForgeAction(long time_left)
        {
            // GameTime is read once, when the edit is built: begin is 1000 seconds before it, end
            // is time_left after it, and cost is their difference, 1000 + time_left. For time_left
            // 100 that gives cost 1100 with 100 seconds left.
            long now = TimerManager.GameTime();
            return t => t.SetField("9401", new JSONObject("{\"type\":4,\"status\":1,\"begin\":" + (now - 1000) + ",\"end\":" + (now + time_left) + ",\"cost\":" + (1000 + time_left)
                + ",\"src_name\":\"\",\"src_coord\":[0,0],\"src_aid\":0,\"can_help\":0,\"param\":{\"game_id\":2001}}"));
        }

        // each quality of the equipment has count buffs
        private static Action<JSONObject> Buffs(string equip_id, int count)
        {
            // Builds one quality as count buff entries keyed 9101, 9102 and on, each [0, 10, 20,
            // 0], and repeats that quality six times in the buff array; for count 4 the keys run
            // from 9101 to 9104.
            string[] buffs = new string[count];
            for (int i = 0; i < count; i++)
                buffs[i] = "\"" + (9101 + i) + "\": [0, 10, 20, 0]";
            string quality = "{" + string.Join(", ", buffs) + "}";
            return t => t[equip_id].SetField("buff", new JSONObject("[" + string.Join(", ", new[] { quality, quality, quality, quality, quality, quality }) + "]"));
        }

        private void CloseAll()
        {
            // Closes the details, the scroll windows and Forge together with any PromptInfo or
            // Error left open.
            m_game.Close("ForgeForgingDetails", "ForgeScrollsDetail", "ForgeScrollsDesign", "ForgeScrollsForge", "Forge", "PromptInfo", "Error");
        }

        private string OpenDetails(string item = ITEM, int quality = 0)
        {
            m_game.Run("send ForgeScrollsForge:action_open {}");
            // Quality 0, the default, skips the quality click; any other number presses that
            // quality button inside the entry.
            if (quality > 0)
                m_game.Run("click ForgeScrollsForge " + item + "/equip_quality_root/quality_grid/[" + quality + "]equip_item_quality_btn");
            m_game.Run("click ForgeScrollsForge " + item + "/equip_base_root/can_forge_status/normal_can_forge_btn");
            return m_game.Run("show ForgeForgingDetails");
        }

        [Fact]
        public void ForgeShowsItsBuildingAndTheForgingWithItsTimeLeft()
        {
            WithTable("svr_p_action_list", ForgeAction(1000), () =>
            {
                // Forge opens with the building slot as its payload.
                m_game.Run("send Forge:action_open {\"building_pos\": 9}");
                string shown = m_game.Run("show Forge");
                Assert.Contains("building_name_lb \"Forge\"", shown);
                Assert.Contains("building_level_lb \"5\"", shown);
                Assert.Contains("equip_icon [equipment_2001]", shown);
                Assert.Contains("action_desc \"Forging Iron Helm\"", shown);
                // 1000 seconds is 00:16:40; the match stops at the tens of seconds, so it holds
                // from 16:40 to 16:49 and not only at one exact second.
                Assert.Contains("desc \"00:16:4", shown);
                Assert.Contains("speed_up_status", shown);
                m_game.Run("click Forge back_btn");
                Assert.False(WindowManager.GetActive("Forge"));
            });
        }

        [Fact]
        public void ForgingBarOffersFreeWithinTheFreeTimeAndHelpInAnAlliance()
        {
            // With 100 seconds left the bar offers the free finish; with 1000 left and an alliance
            // id set it offers help, and the foreground sprite index goes from 0 to 1.
            WithTable("svr_p_action_list", ForgeAction(100), () =>
            {
                m_game.Run("send Forge:action_open {\"building_pos\": 9}");
                string shown = m_game.Run("show Forge");
                Assert.Contains("free_status", shown);
                Assert.Contains("fg_sp [action_foreground_0]", shown);
            });
            WithTable("svr_p_action_list", ForgeAction(1000), () => WithTable("svr_player", t => t.SetField("alliance_id", new JSONObject(5)), () =>
            {
                m_game.Run("send Forge:action_forge_main_page {}");
                string shown = m_game.Run("show Forge");
                Assert.Contains("help_status", shown);
                Assert.Contains("fg_sp [action_foreground_1]", shown);
            }));
            // Outside both WithTable bodies the action list no longer has the forging, so the
            // refreshed page has no forging bar.
            m_game.Run("send Forge:action_forge_main_page {}");
            Assert.DoesNotContain("forging_equip_info_root", m_game.Run("show Forge"));
            CloseAll();
        }

        [Fact]
        public void ForgePageEntriesOpenTheForgeWindows()
        {
            m_game.Run("send Forge:action_open {\"building_pos\": 9}");
            // Each info entry opens its own window; the crystals entry opens ForgeMatter on its
            // crystal tab, which Active checks by widget path.
            m_game.Run("click Forge forge_info_root");
            Assert.Contains("[1001]scrolls_equip_item", m_game.Run("show ForgeScrollsForge"));
            m_game.Run("click Forge store_info_root");
            Assert.Contains("title \"Scroll Store\"", m_game.Run("show ForgeScrollsDesign"));
            m_game.Run("click Forge compose_matter_info_root");
            Assert.True(WindowManager.GetActive("ForgeCompose"));
            m_game.Run("click Forge equipment_info_root");
            Assert.Contains("Dragon Helm", m_game.Run("show ForgePack"));
            m_game.Run("click Forge crystals_info_root");
            Assert.True(Active("ForgeMatter", "crystal_tab_status"));
            m_game.Close("ForgeMatter", "ForgePack", "ForgeCompose");
            CloseAll();
        }

        [Fact]
        public void ForgingBarOpensTheForgingFooterOfTheRunningAction()
        {
            // Count with several texts counts the requests that hold all of them, so only free
            // speed-ups of action 9401 are counted.
            int sent = Count("command=free_speed_up", "key0=9401");
            WithTable("svr_p_action_list", ForgeAction(100), () =>
            {
                m_game.Run("send Forge:action_open {\"building_pos\": 9}");
                m_game.Run("click Forge forging_equip_info_root");
                string shown = m_game.Run("show ForgeForgingDetails");
                Assert.Contains("title_desc \"Iron Helm\"", shown);
                Assert.Contains("forging_footer_status", shown);
                // The free button sends one free speed-up for 9401, which is counted after the
                // table is given back.
                m_game.Run("click ForgeForgingDetails forge_free_btn");
                Assert.DoesNotContain("forging_equip_info_root", m_game.Run("show Forge"));   // the page refreshes as the details close
            });
            Assert.Equal(sent + 1, Count("command=free_speed_up", "key0=9401"));
            CloseAll();
        }

        [Fact]
        public void ScrollsForgeListsTheScrollsByGroupAndAQualityShowsItsBuffs()
        {
            m_game.Run("send ForgeScrollsForge:action_open {}");
            string shown = m_game.Run("show ForgeScrollsForge");
            Assert.Contains(ITEM, shown);
            Assert.Contains(SOUL_ITEM, shown);
            Assert.Contains("name_desc \"Iron Helm\"", shown);
            Assert.Contains("pos_desc \"Head\"", shown);
            Assert.Contains("desc \"50%\"", shown);              // two of the four materials are level 1
            Assert.Contains("num_desc \"+10~+20\"", shown);

            // the list's items (a clicked button missing from the art is made under the window)
            m_game.Run("click ForgeScrollsForge soul_group_btn");
            shown = m_game.Run("show ForgeScrollsForge");
            // The leading spaces tie each match to a row at the list's depth in the dump, so the
            // same name at another depth does not count.
            Assert.DoesNotContain("    " + ITEM, shown);
            Assert.Contains("    " + SOUL_ITEM, shown);
            m_game.Run("click ForgeScrollsForge normal_group_btn");
            shown = m_game.Run("show ForgeScrollsForge");
            Assert.DoesNotContain("    " + SOUL_ITEM, shown);
            m_game.Run("click ForgeScrollsForge all_group_btn");
            Assert.Contains("    " + SOUL_ITEM, m_game.Run("show ForgeScrollsForge"));

            // Quality 3 raises the range from +10~+20 to +30~+60 and names the quality Rare.
            m_game.Run("click ForgeScrollsForge " + ITEM + "/equip_quality_root/quality_grid/[3]equip_item_quality_btn");
            shown = m_game.Run("show ForgeScrollsForge");
            Assert.Contains("num_desc \"+30~+60\"", shown);
            Assert.Contains("num_lb \"Rare\"", shown);

            m_game.Run("click ForgeScrollsForge " + ITEM + "/equip_base_root/detail_btn");
            Assert.Contains("name_desc \"Iron Helm\"", m_game.Run("show ForgeScrollsDetail"));
            CloseAll();
        }

        [Fact]
        public void ForgeButtonOpensTheForgingDetailsWithTheScrollsMaterials()
        {
            string shown = OpenDetails();
            Assert.Contains("title_desc \"Iron Helm\"", shown);
            // The 10 gems shown here come back as key3=10 in the instant forging request of
            // InstantForgingAsksFirstAboveTheConsumeReminder.
            Assert.Contains("gold_num_desc \"5,000\"", shown);
            Assert.Contains("[1102]material_item", shown);
            Assert.Contains("time_desc \"00:10:00\"", shown);
            Assert.Contains("gem_num_desc \"10\"", shown);
            CloseAll();
        }

        [Fact]
        public void WhileForgingTheForgeButtonOffersToFinishItForGems()
        {
            int sent = Count("command=gem_speed_up", "key0=9401");
            // While a forging runs, the forge button opens ForgeForgingFinish instead of the
            // details; broadcasting its callback message does what the confirm would and sends one
            // gem speed-up for 9401.
            Listen("ForgeForgingFinish:action_open", finishes => WithTable("svr_p_action_list", ForgeAction(1000), () =>
            {
                m_game.Run("send Forge:action_open {\"building_pos\": 9}");
                m_game.Run("send ForgeScrollsForge:action_open {}");
                m_game.Run("click ForgeScrollsForge " + ITEM + "/equip_base_root/can_forge_status/normal_can_forge_btn");
                Assert.False(WindowManager.GetActive("ForgeForgingDetails"));
                Hashtable finish = Assert.Single(finishes);
                Assert.Equal(17, (int)finish["gem_cost"]);
                Broadcast((string)finish["action_callback"], new Hashtable());
            }));
            Assert.Equal(sent + 1, Count("command=gem_speed_up", "key0=9401"));
            m_game.Run("wait 1");
            // the forge has ended: the Forge page drops its forging bar and the scroll's forging opens
            Assert.DoesNotContain("forging_equip_info_root", m_game.Run("show Forge"));
            Assert.Contains("title_desc \"Iron Helm\"", m_game.Run("show ForgeForgingDetails"));
            CloseAll();
        }

        [Fact]
        public void ASoulQualityNotResearchedAsksForTheResearch()
        {
            // the best core owned is level 2, whose research is not done
            OpenDetails(SOUL_ITEM);
            // The refused forge leaves the details closed and prompts instead.
            Assert.False(WindowManager.GetActive("ForgeForgingDetails"));
            Assert.Contains("content_lb \"Research this soul level first.\"", m_game.Run("show PromptInfo"));
            CloseAll();
        }

        [Fact]
        public void ScrollsDesignFiltersByPositionShowsDetailsAndBuysAScroll()
        {
            // The payload sets the window title, which the dump then shows.
            m_game.Run("send ForgeScrollsDesign:action_open {\"title_desc\": \"Designs\"}");
            string shown = m_game.Run("show ForgeScrollsDesign");
            Assert.Contains("title \"Designs\"", shown);
            Assert.Contains(ITEM, shown);
            Assert.Contains("gem_num_desc \"80\"", shown);

            // Tab 5 keeps only the soul scroll's position.
            m_game.Run("click ForgeScrollsDesign [5]pos_tab_btn");
            shown = m_game.Run("show ForgeScrollsDesign");
            Assert.DoesNotContain("Iron Helm", shown);
            Assert.Contains("name_desc \"Soul Blade\"", shown);

            m_game.Run("click ForgeScrollsDesign " + SOUL_ITEM + "/equip_base_root/scrolls_detail_btn");
            Assert.Contains("name_desc \"Soul Blade\"", m_game.Run("show ForgeScrollsDetail"));
            m_game.Run("click ForgeScrollsDetail close_btn");

            // The buy request carries scroll 1002 and its 80-gem price, and the store still lists
            // the scroll afterwards.
            int sent = Count("command=buy_scroll", "key0=1002", "key1=80");
            m_game.Run("click ForgeScrollsDesign " + SOUL_ITEM + "/equip_base_root/can_get_status/get_scrolls_btn");
            Assert.Equal(sent + 1, Count("command=buy_scroll", "key0=1002", "key1=80"));
            Assert.Contains("Soul Blade", m_game.Run("show ForgeScrollsDesign"));
            m_game.Run("click ForgeScrollsDesign scrolls_design_page_back_btn");
            Assert.False(WindowManager.GetActive("ForgeScrollsDesign"));
        }

        [Fact]
        public void ScrollsDetailQualityChangesTheBuffsAndASoulsCore()
        {
            m_game.Run("send ForgeScrollsForge:action_open {}");
            m_game.Run("click ForgeScrollsForge " + SOUL_ITEM + "/equip_base_root/detail_btn");
            string shown = m_game.Run("show ForgeScrollsDetail");
            // The required core goes from 3102 to 3103 when quality 3 is picked, and the buff from
            // +60 to +90.
            Assert.Contains("[56][3102]require_item", shown);   // the best core owned: level 2
            Assert.Contains("num_desc \"+60\"", shown);

            m_game.Run("click ForgeScrollsDetail [3]equip_item_quality_btn");
            shown = m_game.Run("show ForgeScrollsDetail");
            Assert.Contains("[56][3103]require_item", shown);
            Assert.Contains("num_desc \"+90\"", shown);
            Assert.Contains("num_lb \"Rare\"", shown);

            m_game.Run("click ForgeScrollsDetail close_btn");
            Assert.False(WindowManager.GetActive("ForgeScrollsDetail"));
            CloseAll();
        }

        [Fact]
        public void AMaterialAlreadyChosenOrUsedUpChangesNothingAnotherChangesTheChances()
        {
            OpenDetails();
            m_game.Run("click ForgeForgingDetails [1102]material_item");          // slot 0 has it
            m_game.Run("click ForgeForgingDetails [1]forge_material_btn");
            m_game.Run("click ForgeForgingDetails [1102]material_item");          // its only one is in slot 0
            string shown = m_game.Run("show ForgeForgingDetails");
            Assert.Contains("desc \"50%\"", shown);

            // Freeing slot 0 and adding 1101, of which a second one is owned, raises the chance
            // from 50% to 75%.
            m_game.Run("click ForgeForgingDetails [0]forge_material_btn");
            m_game.Run("click ForgeForgingDetails [1101]material_item");          // a second one is left
            shown = m_game.Run("show ForgeForgingDetails");
            Assert.Contains("desc \"75%\"", shown);
            Assert.DoesNotContain("desc \"50%\"", shown);

            // Quality 3 gives the same +30~+60 range here as in the scroll list.
            m_game.Run("click ForgeForgingDetails [3]equip_quality_btn");
            Assert.Contains("num_desc \"+30~+60\"", m_game.Run("show ForgeForgingDetails"));
            CloseAll();
        }

        [Fact]
        public void ForgingNeedsAFreeGridAndTheGoldAndAnErrorKeepsTheWindow()
        {
            OpenDetails();
            int sent = Count("command=compose_equip");
            Listen("ForgeUnlockEquipGride:action_open", unlocks =>
            {
                // With equip_grid 0 for this click only, forging opens the unlock-grid window and
                // sends no request.
                WithTable("svr_player", t => t.SetField("equip_grid", new JSONObject(0)), () => m_game.Run("click ForgeForgingDetails forging_btn"));
                Assert.NotEmpty(unlocks);
            });

            // With the grid back, the gold check refuses next and nothing is sent; left_btn
            // dismisses the prompt.
            m_game.Run("click ForgeForgingDetails forging_btn");
            Assert.Contains("content_lb \"Not enough gold\"", m_game.Run("show PromptInfo"));
            Assert.Equal(sent, Count("command=compose_equip"));
            m_game.Run("click PromptInfo left_btn");

            // Gold key "0" is set to 9000 for the click, above the 5,000 shown, so the request
            // goes out; the queued error fails it and the details stay open.
            WithTable("svr_resource", t => t.SetField("0", new JSONObject(9000)), () =>
            {
                Host.GameHost.Server.SetNextError(20001);
                m_game.Run("click ForgeForgingDetails forging_btn");
            });
            Assert.Equal(sent + 1, Count("command=compose_equip"));
            Assert.True(WindowManager.GetActive("ForgeForgingDetails"));
            CloseAll();
        }

        [Fact]
        public void ForgingHoldsItsTipsAndAfterTwoSecondsClosesTheForgeWindows()
        {
            m_game.Run("send Forge:action_open {\"building_pos\": 9}");
            OpenDetails();
            // The expected request: scroll 1001, the four materials, and key2 0 for a normal
            // forging, where the instant one sends 1.
            string[] forging = { "command=compose_equip", "key0=1001", "key1=1102,1101,1203,1201", "key2=0" };
            int sent = Count(forging);
            WithTable("svr_resource", t => t.SetField("0", new JSONObject(9000)), () => m_game.Run("click ForgeForgingDetails forging_btn"));
            Assert.Equal(sent + 1, Count(forging));
            // A tip added while forging is held back: Tip stays closed and the details stay up
            // until the two-second wait, after which the forge windows close and the tip shows.
            TipModel.AddTips("Iron Helm is being forged", 58);
            Assert.False(WindowManager.GetActive("Tip"));
            Assert.True(WindowManager.GetActive("ForgeForgingDetails"));

            m_game.Run("wait 2");
            Assert.Contains("closed", m_game.Run("show ForgeForgingDetails"));
            Assert.Contains("closed", m_game.Run("show ForgeScrollsForge"));
            Assert.Contains("closed", m_game.Run("show Forge"));
            Assert.Contains("Iron Helm is being forged", m_game.Run("show Tip"));
            m_game.Run("send Tip:action_close {}");
        }

        [Fact]
        public void InstantForgingAsksFirstAboveTheConsumeReminder()
        {
            OpenDetails();
            int sent = Count("command=compose_equip", "key2=1");
            // With factor 82 lowered to 5 for the body, the 10 gems of the instant forging are
            // above it, so a prompt comes first.
            WithTable("game_basic_factor", t => t.SetField("82", new JSONObject(5)), () =>
            {
                m_game.Run("click ForgeForgingDetails instant_forging_btn");
                Assert.Contains("content_lb \"Spend gems to finish at once?\"", m_game.Run("show PromptInfo"));
                Assert.Equal(sent, Count("command=compose_equip", "key2=1"));
                m_game.Run("click PromptInfo right_btn");
            });
            // The confirmed request has key2 1 and key3 10, the gems shown on the details.
            Assert.Equal(sent + 1, Count("command=compose_equip", "key2=1", "key3=10"));
            m_game.Run("wait 2");
            Assert.False(WindowManager.GetActive("ForgeForgingDetails"));
            CloseAll();
        }

        [Fact]
        public void CancellingAForgingThatHasEndedSaysSo()
        {
            OpenDetails();
            // cancel_btn opens a confirmation; with the forging ended, its right button sends no
            // cancel and shows an error.
            m_game.Run("click ForgeForgingDetails cancel_btn");
            int sent = Count("command=cancel_action");
            m_game.Run("click Error right_btn");
            Assert.Equal(sent, Count("command=cancel_action"));
            Assert.Contains("The forging has already ended.", m_game.Run("show Error"));
            CloseAll();
        }

        [Fact]
        public void HelpAndSpeedUpCallbacksShowTheForgingFooter()
        {
            OpenDetails();
            int sent = Count("command=alliance_help_self", "key0=9401");
            WithTable("svr_p_action_list", ForgeAction(1000), () =>
            {
                // The page message carries the action's detail and status 1, which makes the
                // details show the forging footer.
                Hashtable page = new Hashtable();
                page.Add("action_detail", ActionModel.GetActionDetail(9401));
                page.Add("status", 1);
                Broadcast("ForgeForgingDetails:action_forging_details_page", page);
                string shown = m_game.Run("show ForgeForgingDetails");
                Assert.Contains("forging_footer_status", shown);
                Assert.Contains("title_desc \"Iron Helm\"", shown);     // the brief is kept
                // The help request is counted after WithTable has given the action list back.
                m_game.Run("click ForgeForgingDetails forge_help_btn");
            });
            Assert.Equal(sent + 1, Count("command=alliance_help_self", "key0=9401"));
            CloseAll();
        }

        [Fact]
        public void SoulForgingFiltersFragmentsAndFillsOnlyOpenFreeSlots()
        {
            // Opens the soul scroll at quality 1; the ground tab lists 4301 and the range tab
            // 4201.
            OpenDetails(SOUL_ITEM, 1);
            string shown = m_game.Run("show ForgeForgingDetails");
            Assert.Contains("title_desc \"Soul Blade\"", shown);
            Assert.Contains("[4201]fragment_item", shown);

            m_game.Run("click ForgeForgingDetails ground_tab_btn");
            shown = m_game.Run("show ForgeForgingDetails");
            Assert.Contains("[4301]fragment_item", shown);
            Assert.DoesNotContain("[4201]fragment_item", shown);
            m_game.Run("click ForgeForgingDetails range_tab_btn");
            Assert.Contains("[4201]fragment_item", m_game.Run("show ForgeForgingDetails"));
            m_game.Run("click ForgeForgingDetails all_tab_btn");

            // Slot 2 is locked at this quality, so choosing it shows an error.
            m_game.Run("click ForgeForgingDetails [2]forge_fragment_btn");
            Assert.Contains("This slot is locked.", m_game.Run("show Error"));
            m_game.Run("send Error:action_close {}");

            // Two fragments fill the open slots and add their buffs to the core's, making +100; a
            // third finds no free slot.
            m_game.Run("click ForgeForgingDetails [4101]fragment_item");
            m_game.Run("click ForgeForgingDetails [4201]fragment_item");
            shown = m_game.Run("show ForgeForgingDetails");
            Assert.Contains("num_desc \"+100\"", shown);                  // the fragments' buffs join the core's
            m_game.Run("click ForgeForgingDetails [4301]fragment_item");
            Assert.Contains("Every slot is taken.", m_game.Run("show Error"));
            CloseAll();
        }

        [Fact]
        public void TheBuffListCollapsesBackToTheMaterialsAndExpandsWithTheShownItemsBuffs()
        {
            // Ten buffs on scroll 2001 make the long list, shown in the expand state; hiding it
            // brings back the material buttons.
            WithTable("game_equipment", Buffs("2001", 10), () =>
            {
                OpenDetails();
                m_game.Run("click ForgeForgingDetails show_buff_desc_btn");
                Assert.True(Active("ForgeForgingDetails", "forging_details_page/forge_detail_tab_group/expand_buff_status"));
                Assert.False(Active("ForgeForgingDetails", "forging_details_page/materials_btn_group"));
                m_game.Run("click ForgeForgingDetails hide_buff_desc_btn");
                Assert.True(Active("ForgeForgingDetails", "forging_details_page/materials_btn_group"));
                CloseAll();
            });
            // a scroll with fewer buffs shows its own in the short list, not the long list of the one before
            WithTable("game_equipment", Buffs("2001", 4), () =>
            {
                // With four buffs, right after the ten-buff run, the expand state stays off and
                // the static short list shows.
                OpenDetails();
                m_game.Run("click ForgeForgingDetails show_buff_desc_btn");
                Assert.False(Active("ForgeForgingDetails", "forging_details_page/forge_detail_tab_group/expand_buff_status"));
                Assert.True(Active("ForgeForgingDetails", "forging_details_page/buff_expanded_root/expanded_buff_static_list"));
                CloseAll();
            });
        }

        [Fact]
        public void TheSoulBuffListCollapsesBackToTheFragmentTabs()
        {
            // Hiding the soul buff list brings back the fragment tabs, and the ground tab still
            // filters afterwards.
            WithTable("game_equipment", Buffs("2101", 4), () =>
            {
                OpenDetails(SOUL_ITEM, 1);
                m_game.Run("click ForgeForgingDetails show_soul_buff_desc_btn");
                Assert.False(Active("ForgeForgingDetails", "soul_forging_details_page/fragment_btn_group"));
                m_game.Run("click ForgeForgingDetails hide_soul_buff_desc_btn");
                Assert.True(Active("ForgeForgingDetails", "soul_forging_details_page/fragment_btn_group"));
                m_game.Run("click ForgeForgingDetails ground_tab_btn");   // its tabs work again
                Assert.DoesNotContain("[4201]fragment_item", m_game.Run("show ForgeForgingDetails"));
                CloseAll();
            });
        }
    }
}
