/*
 * Drives the hero and dragon screens through the shared fixture with text commands: "send" posts a
 * window message, "click" presses a widget path, "show" returns the window's tree as text, and
 * "wait" lets time pass so server answers are handled. The tests check that text, the requests
 * counted or keyed by the fixture, and the messages caught with Listen. Table edits are wrapped in
 * KeepTables or WithTable so the data is given back after the body. SetNextError queues a failure
 * for a server answer and is set right before the click whose request should fail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests
{
    /// <summary>
    /// Every class in the "game" collection shares one GameFixture and xUnit runs them one after
    /// another. Windows, tables and listeners left behind by one test are what the next one sees,
    /// so tests close their windows and wrap their table edits.
    /// </summary>
    [Collection("game")]
    public class HeroTests
    {
        /// <summary>
        /// The fixture that runs the text commands; helpers called without a prefix, such as Count,
        /// Listen and WithTable, come from its static members through the using static import.
        /// </summary>
        private readonly GameFixture m_game;

        public HeroTests(GameFixture game) { m_game = game; }

        // ---- HeroUpgrade ----

        [Fact]
        public void HeroUpgradeShowsTheNextLevelAndCollectingClosesIt()
        {
            // The window opens from a message with an empty JSON payload; "show" then returns its
            // widget tree, and the asserts look for a widget name followed by its quoted text.
            m_game.Run("send HeroUpgrade:action_open {}");
            string shown = m_game.Run("show HeroUpgrade");
            Assert.Contains("rate_desc \"13\"", shown);
            Assert.Contains("force_desc \"+150\"", shown);        // 1,350 - 1,200
            Assert.Contains("skill_point_desc \"+2\"", shown);
            Assert.Contains("left_point_lb \"Skill points to spend: 4\"", shown);
            // Rows [0] and [1] exist and [2] does not, so exactly two entries are listed.
            Assert.Contains("[0]heroupgrade_list_item", shown);
            Assert.Contains("[1]heroupgrade_list_item", shown);   // type 9 is not listed
            Assert.DoesNotContain("[2]heroupgrade_list_item", shown);
            Assert.True(PlayerModel.UpgradeShowing);

            // Count returns how many sent requests contain the text; taking it before the click
            // and expecting one more after it shows the click sent exactly one collect request.
            int before = Count("command=collect_level_up_reward");
            m_game.Run("click HeroUpgrade ok_btn");
            // The wait lets the collect answer arrive and be handled before the closed window and
            // the cleared UpgradeShowing flag are checked.
            m_game.Run("wait 2");
            Assert.Equal(before + 1, Count("command=collect_level_up_reward"));
            Assert.Contains("closed", m_game.Run("show HeroUpgrade"));
            Assert.False(PlayerModel.UpgradeShowing);
        }

        [Fact]
        public void HeroUpgradeStaysOpenWhenCollectingFails()
        {
            m_game.Run("send HeroUpgrade:action_open {}");
            // The error is queued right before the click so that the collect request is the one
            // answered with it.
            Host.GameHost.Server.SetNextError(20001);
            m_game.Run("click HeroUpgrade ok_btn");
            m_game.Run("wait 2");
            // On the failed answer the window stays open with the error over it; both are then
            // closed by the test itself.
            Assert.True(WindowManager.GetActive("HeroUpgrade"));
            Assert.Contains("content_lb \"Not enough gems.\"", m_game.Run("show Error"));
            m_game.Run("click Error ok_btn");
            m_game.Run("send HeroUpgrade:action_close {}");
        }

        [Fact]
        public void ExpForTwoLevelsShowsTheMoreTimesStatus()
        {
            // KeepTables gives svr_player back after the body, so the exp values written here do
            // not reach later tests.
            KeepTables(() =>
            {
                // In this data 4999 exp is one short of a level, 5000 allows one level but not a
                // second, and 8000 allows more than one.
                SetField("svr_player", "exp", "4999");
                Assert.False(PlayerModel.CanLevelUp());
                SetField("svr_player", "exp", "5000");
                Assert.True(PlayerModel.CanLevelUp());
                Assert.False(PlayerModel.CanLevelUpMoreTimes());
                SetField("svr_player", "exp", "8000");
                Assert.True(PlayerModel.CanLevelUpMoreTimes());

                m_game.Run("send HeroUpgrade:action_open {}");
                string shown = m_game.Run("show HeroUpgrade");
                // With exp for more than one level the window shows the more-times state in place
                // of the skill points label.
                Assert.Contains("moretimes_status", shown);
                Assert.DoesNotContain("left_point_lb", shown);
                m_game.Run("send HeroUpgrade:action_close {}");
            }, "svr_player");
        }

        [Fact]
        public void CollectingReopensTheWindowWhileAnotherLevelIsReached()
        {
            // the server's answer brings the player's table back: keep the exp high after it
            Callback<Hashtable> keep_exp = null;
            // The listener is declared as null first so the lambda can name itself; it
            // unsubscribes on its first call, so only the one update after the click is changed.
            keep_exp = h =>
            {
                MsgManager.RemoveListener("data:action_svr_player_update", keep_exp);
                SetField("svr_player", "exp", "8000");
            };
            KeepTables(() =>
            {
                try
                {
                    m_game.Run("send HeroUpgrade:action_open {}");
                    // Added after the window opens and before the click, so it runs on the player
                    // update that follows the collect.
                    MsgManager.AddListener("data:action_svr_player_update", keep_exp);
                    m_game.Run("click HeroUpgrade ok_btn");
                    m_game.Run("wait 2");
                    // The window is up again because the exp still covers another level after the
                    // answer, and the more-times state shows it.
                    Assert.True(WindowManager.GetActive("HeroUpgrade"));
                    Assert.Contains("moretimes_status", m_game.Run("show HeroUpgrade"));
                }
                finally
                {
                    // Removing again in finally covers an assert failing before the listener ran,
                    // so it is not left subscribed for later tests.
                    MsgManager.RemoveListener("data:action_svr_player_update", keep_exp);
                }
            }, "svr_player");
            // Hero is closed after KeepTables has given svr_player back.
            m_game.Run("send HeroUpgrade:action_close {}");
        }

        [Fact]
        public void LevelUpRewardsAreEmptyAtTheTopLevel()
        {
            // WithTable changes the table for the body only; at level 14, the top level here, the
            // next level gives no reward and no skill points.
            WithTable("svr_player", t => t.SetField("level", new JSONObject(14)), () =>
            {
                Assert.Empty(PlayerModel.GetLevelUpReward());
                Assert.Equal(0, HeroModel.GetNextLevelSkillPoint(14));
                // From level 12 the next level gives 2 points, so the zero at 14 comes from the
                // level and not from a table without points.
                Assert.Equal(2, HeroModel.GetNextLevelSkillPoint(12));
            });
        }

        // ---- HeroSettingContact ----

        [Fact]
        public void HeroSettingContactShowsTheServersSupportAddress()
        {
            m_game.Run("send HeroSettingContact:action_open {}");
            Assert.Contains("email_desc \"support-k3@avalon.example\"", m_game.Run("show HeroSettingContact"));

            // Listen collects each message sent on the named channel while the body runs;
            // Assert.Single checks the email button sent exactly one open and reads its type.
            Listen("MailWrite:action_open", mails =>
            {
                m_game.Run("click HeroSettingContact email_btn");
                Assert.Equal((int)DIRECT_MAIL_TYPE.DIRECT_MAIL_TYPE_SYS_CONTACT_SUPPORT, Assert.Single(mails)["type"]);
            });

            m_game.Run("click HeroSettingContact other_email_btn");
            // The last URL in s_opened_urls is the one this click opened.
            string url = Application.s_opened_urls[Application.s_opened_urls.Count - 1];
            Assert.StartsWith("mailto:support-k3@avalon.example?&subject=Support%20request&body=", url);
            // The + 6 skips the six characters of "&body="; the body is percent-encoded, so it is
            // decoded before the player's details are searched in it.
            string body = Uri.UnescapeDataString(url.Substring(url.IndexOf("&body=") + 6));
            Assert.Contains("UID:10001", body);
            Assert.Contains("SID:3", body);
            // The expected city id is built from MAP_SIZE as 245 * MAP_SIZE + 120, so it follows
            // the map size and is not a fixed number.
            Assert.Contains("CID:" + (245 * CityModel.MAP_SIZE + 120), body);
            Assert.Contains("kflv:7", body);

            // The iap button opens the help text about missing gems, which is closed by message
            // before the window's own close button is tried.
            m_game.Run("click HeroSettingContact iap_btn");
            Assert.Contains("Missing gems", m_game.Run("show HelpInfo"));
            m_game.Run("send HelpInfo:action_close {}");
            m_game.Run("click HeroSettingContact close_btn");
            Assert.False(WindowManager.GetActive("HeroSettingContact"));
        }

        // ---- DragonSuicidePotionList ----

        [Fact]
        public void AnOwnedPotionIsUsedAfterItsConfirmation()
        {
            m_game.Run("send DragonSuicidePotionList:action_open {}");
            string shown = m_game.Run("show DragonSuicidePotionList");
            Assert.Contains("item_name \"Draught of Ashes\"", shown);
            Assert.Contains("need_lb \"300\"", shown);   // the potion not owned

            int before = Count("command=dragon_suicide");
            // The path runs from the entry keyed 1101 through its owned state to the use button;
            // an owned potion asks first, so no request is counted yet.
            m_game.Run("click DragonSuicidePotionList [1101]potion_list_item/have_item_status/btn_root/use_item_btn");
            Assert.Contains("content_lb \"Your dragon drinks the draught and comes home. Go on?\"", m_game.Run("show Error"));
            Assert.Equal(before, Count("command=dragon_suicide"));

            // Listen wraps the confirming click so the hero refresh it triggers is caught;
            // NotEmpty allows more than one.
            Listen("Hero:action_refresh_hero_status", refreshed =>
            {
                m_game.Run("click Error right_btn");
                Assert.NotEmpty(refreshed);
            });
            // LastKeys joins the keys of the latest dragon_suicide request with commas: potion
            // 1101 with 0, as it is owned.
            Assert.Equal("1101,0", LastKeys("dragon_suicide"));
            Assert.False(WindowManager.GetActive("DragonSuicidePotionList"));
        }

        [Fact]
        public void APotionNotOwnedIsBoughtForItsPriceAndAWarning()
        {
            m_game.Run("send DragonSuicidePotionList:action_open {}");
            // The potion not owned goes through its buy-and-use button; its request carries the
            // 300 shown as need_lb in the previous test.
            m_game.Run("click DragonSuicidePotionList [1102]potion_list_item/buy_item_status/btn_root/buy_use_item_btn");
            Assert.Contains("content_lb \"Your dragon will die and come home. Go on?\"", m_game.Run("show Error"));
            m_game.Run("click Error right_btn");
            Assert.Equal("1102,300", LastKeys("dragon_suicide"));
            Assert.False(WindowManager.GetActive("DragonSuicidePotionList"));
        }

        [Fact]
        public void ARefusedPotionShowsTheErrorAndClosesTheList()
        {
            // The listener wraps the whole test, so any hero refresh from opening to the failed
            // answer is caught, and there must be none.
            Listen("Hero:action_refresh_hero_status", refreshed =>
            {
                m_game.Run("send DragonSuicidePotionList:action_open {}");
                m_game.Run("click DragonSuicidePotionList [1101]potion_list_item/have_item_status/btn_root/use_item_btn");
                // Queued after the confirmation opens and before right_btn, so it is the suicide
                // request that fails.
                Host.GameHost.Server.SetNextError(20001);
                m_game.Run("click Error right_btn");
                Assert.Contains("content_lb \"Not enough gems.\"", m_game.Run("show Error"));
                Assert.Empty(refreshed);
                // The list closes even on failure; the Error window is then closed by its ok
                // button.
                Assert.False(WindowManager.GetActive("DragonSuicidePotionList"));
                m_game.Run("click Error ok_btn");
            });
        }

        // ---- DragonShardBuy ----

        [Fact]
        public void DragonShardBuyListsTheShardItemsAndUsesOne()
        {
            m_game.Run("send DragonShardBuy:action_open {}");
            string shown = m_game.Run("show DragonShardBuy");
            // The header shows the shard total, and each entry shows its own owned count and gem
            // price.
            Assert.Contains("owner_desc \"Own: 120\"", shown);
            Assert.Contains("[1201]dragonshard_list_item", shown);
            Assert.Contains("item_own_desc \"Own: 2\"", shown);
            Assert.Contains("need_lb \"50\"", shown);

            // The reset message is caught during the use click and its answer; its single payload
            // is a SeqType whose m_type names the button to reset.
            Listen("DragonShardBuy:action_reset_btn", resets =>
            {
                m_game.Run("click DragonShardBuy [1201]dragonshard_list_item/have_item_status/use_btn");
                Assert.Equal("1201,0", LastKeys("use_item"));
                Assert.Equal(BUTTON_TYPE.DRAGON_SHARD_BUY, ((SeqType)Assert.Single(resets)["type"]).m_type);
            });
            // After the answer the button no longer waits for its request, so it can be pressed
            // again.
            Assert.False(NetParamCtlModel.IsWaitingForReq(BUTTON_TYPE.DRAGON_SHARD_BUY));
            Assert.True(WindowManager.GetActive("DragonShardBuy"));
            m_game.Run("click DragonShardBuy close_btn");
            Assert.False(WindowManager.GetActive("DragonShardBuy"));
        }

        [Fact]
        public void AShardItemNotOwnedIsBoughtAtOnceBelowTheReminderElseAfterAConfirmation()
        {
            m_game.Run("send DragonShardBuy:action_open {}");
            m_game.Run("click DragonShardBuy [1202]dragonshard_list_item/buy_item_status/buy_use_btn");
            // At a price of 50 the item is bought at once with no prompt; the keys are the item
            // and the gems spent.
            Assert.Equal("1202,50", LastKeys("use_item"));

            // Raising the price to 100 for the body only makes the same click ask first.
            WithTable("game_item", t => t["1202"].SetField("price", new JSONObject(100)), () =>   // the reminder: 100 gems
            {
                int before = Count("command=use_item");
                m_game.Run("click DragonShardBuy [1202]dragonshard_list_item/buy_item_status/buy_use_btn");
                // No request goes out before the prompt's right button; after it the keys carry
                // the new price, 100.
                Assert.Equal(before, Count("command=use_item"));
                Assert.Contains("content_lb \"Spend gems to buy and use this item?\"", m_game.Run("show PromptInfo"));
                m_game.Run("click PromptInfo right_btn");
                Assert.Equal("1202,100", LastKeys("use_item"));
            });
            m_game.Run("send DragonShardBuy:action_close {}");
        }

        [Fact]
        public void ARefusedShardUseKeepsTheListAsItWas()
        {
            m_game.Run("send DragonShardBuy:action_open {}");
            // Listens for the list being opened again after its first open; the failed use must
            // not send that message.
            Listen("DragonShardBuy:action_open", opened =>
            {
                Host.GameHost.Server.SetNextError(20001);
                m_game.Run("click DragonShardBuy [1201]dragonshard_list_item/have_item_status/use_btn");
                Assert.Empty(opened);
            });
            // The button's wait is cleared on the error answer as well.
            Assert.False(NetParamCtlModel.IsWaitingForReq(BUTTON_TYPE.DRAGON_SHARD_BUY));
            m_game.Run("click Error ok_btn");
            m_game.Run("send DragonShardBuy:action_close {}");
        }

        // ---- Hero ----

        // opens Hero with the dragon in a status; the server's next answer brings the status back
        private string OpenHero(int status)
        {
            // The status is written to svr_dragon before the open message, so the window draws
            // that state; callers wrap this in KeepTables so svr_dragon returns to its data
            // afterwards.
            SetField("svr_dragon", "status", status.ToString());
            m_game.Run("send Hero:action_open {}");
            return m_game.Run("show Hero");
        }

        // runs body, then closes Hero and gives the dragon's table and the others back
        private void KeepingHero(Action body, params string[] tables)
        {
            // The finally runs even when an assert in body throws, and it closes Hero before
            // KeepTables gives the tables back, so the next test starts with Hero closed and the
            // data as it was.
            KeepTables(() =>
            {
                try
                {
                    body();
                }
                finally
                {
                    m_game.Close("Hero");
                }
            }, tables);
        }

        [Fact]
        public void HeroShowsTheDragonItsSlotsAndItsPlans()
        {
            m_game.Run("send Hero:action_open {}");
            string shown = m_game.Run("show Hero");
            Assert.Contains("name_desc \"Ember\"", shown);
            Assert.Contains("lv_desc \"5\"", shown);
            Assert.Contains("exp_progress_bar \"120/500\"", shown);
            Assert.Contains("energy_num_desc \"60/100\"", shown);
            Assert.Contains("show_normal_status", shown);
            Assert.Contains("[7]equipment_item", shown);
            Assert.Contains("item_icon [equipment_11]", shown);            // slot 1 wears 5001
            Assert.Contains("item_icon [euipment_default_type_3]", shown); // slot 3 is empty

            // The collapse button brings up the plan list; the expected text spans several lines
            // with their indentation, so carriage returns are removed from the dump to match on
            // either line ending.
            m_game.Run("click Hero list_collapse_bottom_btn");
            shown = m_game.Run("show Hero");
            Assert.Contains("[1]plan_list_item\n              unselected_status\n                item_desc \"Vanguard\"", shown.Replace("\r", ""));
            Assert.Contains("[3]plan_list_item\n              locked_status\n                item_desc \"Plan 3\"", shown.Replace("\r", ""));
            m_game.Run("click Hero back_btn");
            Assert.False(WindowManager.GetActive("Hero"));
        }

        [Fact]
        public void TheDeadCapturedAndMarchingDragonEachHaveTheirTab()
        {
            KeepingHero(() =>
            {
                // Each OpenHero call rewrites the status and sends open again while Hero is up, so
                // one window is checked in three states in turn.
                string shown = OpenHero((int)HERO_STATUS.DEAD);
                Assert.Contains("show_dead_status", shown);
                Assert.Contains("gem_desc \"500\"", shown);   // no revive item: its price
                // The dead tab has no add_exp_btn.
                Assert.DoesNotContain("add_exp_btn", shown);

                shown = OpenHero((int)HERO_STATUS.CAPTURED);
                Assert.Contains("show_captured_status", shown);
                Assert.Contains("captured_by_desc \"K4 [WLF]Fenrir\"", shown);
                Assert.Contains("captured_by_position_desc \"K4 X:30 Y:40\"", shown);
                Assert.Contains("status_desc \"Waiting to be executed\"", shown);
                Assert.Contains("can_suicide_status", shown);
                WithTable("svr_dragon", t => t["captor"].SetField("alliance_nickname", new JSONObject("\"\"")), () =>
                    Assert.Contains("captured_by_desc \"K4 Fenrir\"", OpenHero((int)HERO_STATUS.CAPTURED)));   // no alliance: the name alone

                shown = OpenHero((int)HERO_STATUS.MARCHING);
                Assert.Contains("show_marching_status", shown);
                Assert.Contains("march_target_desc \"K3 X:120 Y:245\"", shown);
            }, "svr_dragon");
        }

        [Fact]
        public void AKillFreezeOnTheCapturedDragonHidesTheSuicideChoice()
        {
            const string freeze = "{\"type\": 6, \"status\": 1, \"begin\": 1700000000, \"end\": 4000000000, \"cost\": 2300000000, \"src_name\": \"Aldric\", \"src_coord\": [120, 245], \"src_aid\": 0, \"can_help\": 0, \"param\": {\"buff_id\": 502}}";
            // WithTable sits inside KeepingHero: the action list is given back first, then Hero is
            // closed and svr_dragon restored.
            KeepingHero(() => WithTable("svr_p_action_list", t => t.SetField("9201", new JSONObject(freeze)), () =>
            {
                // Confirms the inserted action is found by its buff before the window is checked.
                Assert.Equal(9201, ActionModel.GetItemActionByBuffId(ActionDetail.BufferIdType.DragonKillFreeze).m_action_id);
                string shown = OpenHero((int)HERO_STATUS.CAPTURED);
                Assert.Contains("cannot_suicide_status", shown);
                Assert.DoesNotContain("can_suicide_status", shown);
            }), "svr_dragon");
            // After WithTable the lookup gives INVALID_ACTION_ID again, which shows the action
            // list was given back.
            Assert.Equal(ActionDetail.INVALID_ACTION_ID, ActionModel.GetItemActionByBuffId(ActionDetail.BufferIdType.DragonKillFreeze).m_action_id);
        }

        [Fact]
        public void AnEquipmentSlotOpensTheEquipmentChoice()
        {
            Listen("HeroSelectEquip:action_open", opened =>
            {
                m_game.Run("send Hero:action_open {}");
                // Clicking slot 1 sends the equipment choice an open message with the slot
                // position and the message name Hero listens on for its refreshed equips.
                m_game.Run("click Hero [1]equipment_item");
                Hashtable open = Assert.Single(opened);
                Assert.Equal(1, open["pos"]);
                Assert.Equal("Hero:action_refresh_hero_equips", open["callback"]);
            });
            m_game.Close("HeroSelectEquip", "Hero");
        }

        [Fact]
        public void ASlotIsRefusedWhileTheDragonIsDeadOrHeldOrWithoutAWorkshop()
        {
            KeepingHero(() =>
            {
                // Each refusal opens the Error window, which is closed before the next state is
                // tried.
                OpenHero((int)HERO_STATUS.DEAD);
                m_game.Run("click Hero [1]equipment_item");
                Assert.Contains("content_lb \"Your dragon is dead.\"", m_game.Run("show Error"));
                m_game.Run("click Error ok_btn");

                OpenHero((int)HERO_STATUS.WAIT_FOR_RELEASE);
                m_game.Run("click Hero [1]equipment_item");
                Assert.Contains("content_lb \"Your dragon is held by another lord.\"", m_game.Run("show Error"));
                m_game.Run("click Error ok_btn");

                OpenHero((int)HERO_STATUS.NORMAL);
                // Builds a copy of svr_building without the workshop entries and sets it as the
                // table; svr_building is passed to KeepingHero, so the full table comes back.
                JSONObject built = DataManager.GetTable("svr_building").m_data;
                JSONObject buildings = new JSONObject(JSONObject.Type.OBJECT);
                foreach (string key in built.keys)
                {
                    if (built[key]["type"].i != 8)   // not the workshop
                        buildings.AddField(key, built[key]);
                }
                DataManager.SetTable("svr_building", buildings, null, null);
                m_game.Run("click Hero [1]equipment_item");
                Assert.Contains("content_lb \"Build a workshop first.\"", m_game.Run("show Error"));
                m_game.Run("click Error ok_btn");
            }, "svr_dragon", "svr_building");
        }

        [Fact]
        public void ALockedSlotOrOneWithNothingToWearTellsSo()
        {
            // The factor key is the enum's number as text; setting the slot 7 unlock level to 10
            // for the body only locks that slot.
            string unlock_level = ((int)GAME_BASIC_FACTOR.EQUIPMENT_UNLOCK_LEVEL_WIDGET2).ToString();
            WithTable("game_basic_factor", t => t.SetField(unlock_level, new JSONObject(10)), () =>
            {
                m_game.Run("send Hero:action_open {}");
                // The multi-line match puts lock_status right after equip_item under slot 7.
                Assert.Contains("[7]equipment_item\n    equip_item\n    lock_status", m_game.Run("show Hero").Replace("\r", ""));
                m_game.Run("click Hero [7]equipment_item");
                Assert.Contains("content_lb \"This slot is locked.\"", m_game.Run("show PromptInfo"));
                m_game.Run("click PromptInfo ok_btn");

                Listen("QuestGuide:action_open", guides =>
                {
                    // Slot 3 has nothing to wear; the prompt's right button opens one quest guide
                    // with type 147 and closes Hero.
                    m_game.Run("click Hero [3]equipment_item");
                    Assert.Contains("content_lb \"You have no equipment for this slot.\"", m_game.Run("show PromptInfo"));
                    m_game.Run("click PromptInfo right_btn");
                    Assert.Equal(147, Assert.Single(guides)["quest_guide_type"]);
                });
                Assert.False(WindowManager.GetActive("Hero"));
            });
        }

        [Fact]
        public void TheDeadDragonIsRevivedWithItsItemAndAnInstantReviveAsksFirst()
        {
            KeepingHero(() =>
            {
                OpenHero((int)HERO_STATUS.DEAD);
                // Revive with the item sends one request with keys 1024 and 500.
                m_game.Run("click Hero revive_btn");
                Assert.Equal("1024,500", LastKeys("revive_dragon"));
                Assert.Contains("show_normal_status", m_game.Run("show Hero"));   // the answer's dragon

                OpenHero((int)HERO_STATUS.DEAD);
                // The count taken before the instant revive shows the prompt holds the request
                // back until its right button is pressed.
                int before = Count("command=revive_dragon");
                m_game.Run("click Hero instant_revive_btn");
                Assert.Equal(before, Count("command=revive_dragon"));         // 500 gems: above the reminder
                Assert.Contains("content_lb \"Spend gems to buy and use this item?\"", m_game.Run("show PromptInfo"));
                m_game.Run("click PromptInfo right_btn");
                Assert.Equal(before + 1, Count("command=revive_dragon"));

                OpenHero((int)HERO_STATUS.DEAD);
                // A failed revive leaves the dragon dead, so once the error is closed the dead tab
                // is still drawn.
                Host.GameHost.Server.SetNextError(20001);
                m_game.Run("click Hero revive_btn");
                Assert.Contains("content_lb \"Not enough gems.\"", m_game.Run("show Error"));
                m_game.Run("click Error ok_btn");
                Assert.Contains("show_dead_status", m_game.Run("show Hero"));
            }, "svr_dragon");
        }

        [Fact]
        public void ALockedPlanTellsSoAndAnotherPlanIsSwitchedTo()
        {
            m_game.Run("send Hero:action_open {}");
            // Plan 3 is locked, so clicking it only prompts and sends no change request.
            m_game.Run("click Hero list_collapse_bottom_btn");
            int before = Count("command=change_dragon_plan");
            m_game.Run("click Hero [3]plan_list_item");
            Assert.Contains("content_lb \"Research more plan slots to unlock this plan.\"", m_game.Run("show PromptInfo"));
            m_game.Run("click PromptInfo ok_btn");
            Assert.Equal(before, Count("command=change_dragon_plan"));

            m_game.Run("click Hero [2]plan_list_item");
            // An unlocked plan changes at once; the request's only key is the plan number.
            Assert.Equal("2", LastKeys("change_dragon_plan"));
            m_game.Run("send Hero:action_close {}");
        }

        [Fact]
        public void TheMarchTargetAndTheRescueJumpToTheWorldMap()
        {
            // CoordJumpModel and the scene are outside the tables KeepTables gives back, so the
            // finally resets both even when an assert fails.
            try
            {
                KeepTables(() =>
                {
                    OpenHero((int)HERO_STATUS.MARCHING);
                    m_game.Run("click Hero march_target_desc");
                    // The jump takes kingdom 3 and X 120, Y 245, the same values the marching tab
                    // shows in its target text.
                    Assert.Equal(3, CoordJumpModel.m_server_k);
                    Assert.Equal(120, CoordJumpModel.m_kindom_x);
                    Assert.Equal(245, CoordJumpModel.m_kindom_y);
                    Assert.Equal("WorldMap", SceneManager.GetCurScene());
                    Assert.False(WindowManager.GetActive("Hero"));

                    OpenHero((int)HERO_STATUS.CAPTURED);
                    m_game.Run("click Hero rescue_btn");
                    // The rescue jumps to the captor's place, shown as K4 X:30 Y:40 in the
                    // captured tab.
                    Assert.Equal(4, CoordJumpModel.m_server_k);
                    Assert.Equal(30, CoordJumpModel.m_kindom_x);
                    Assert.Equal(40, CoordJumpModel.m_kindom_y);
                    Assert.False(WindowManager.GetActive("Hero"));

                    m_game.Run("send Hero:action_open {}");
                    m_game.Run("send DragonShardBuy:action_open {}");
                    m_game.Run("click Hero back_btn");   // back to the city, every window closed
                    Assert.Equal("FreeMap", SceneManager.GetCurScene());
                    Assert.False(WindowManager.GetActive("Hero"));
                    Assert.False(WindowManager.GetActive("DragonShardBuy"));
                }, "svr_dragon");
            }
            finally
            {
                CoordJumpModel.Init();
                SceneManager.SetCurScene("FreeMap");
            }
        }

        [Fact]
        public void TheCapturedDragonsPotionsAndTheAllianceStoreOpenFromHero()
        {
            KeepingHero(() =>
            {
                // From the captured tab the potion button opens the potion list, which is closed
                // again by its back button.
                OpenHero((int)HERO_STATUS.CAPTURED);
                m_game.Run("click Hero can_suicide_potion_btn");
                Assert.True(WindowManager.GetActive("DragonSuicidePotionList"));
                m_game.Run("click DragonSuicidePotionList back_btn");

                m_game.Run("click Hero alliance_store_btn");   // not in an alliance
                Assert.Contains("content_lb \"Join an alliance to enter its store.\"", m_game.Run("show Error"));
                m_game.Run("click Error ok_btn");
            }, "svr_dragon");
        }
    }
}
