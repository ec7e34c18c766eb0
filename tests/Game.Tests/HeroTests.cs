using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("game")]
    public class HeroTests
    {
        private readonly GameFixture m_game;

        public HeroTests(GameFixture game) { m_game = game; }

        private static int Count(string text)
        {
            return Host.GameHost.Server.Requests.FindAll(r => r.Contains(text)).Count;
        }

        // the last request of the command, "" when none was sent
        private static string Last(string command)
        {
            List<string> requests = Host.GameHost.Server.Requests.FindAll(r => r.Contains("command=" + command + "&"));
            return requests.Count == 0 ? string.Empty : requests[requests.Count - 1];
        }

        // sets one field of a player table until the next answer of the server brings it back
        private static void SetField(string table_name, string field, string json_value)
        {
            JSONObject table = new JSONObject(DataManager.GetTable(table_name).m_data.ToString());
            table.SetField(field, new JSONObject(json_value));
            DataManager.SetTable(table_name, table, null, null);
        }

        private static void Restore(string table_name, JSONObject saved)
        {
            DataManager.SetTable(table_name, saved, null, null);
        }

        private static JSONObject Save(string table_name)
        {
            return new JSONObject(DataManager.GetTable(table_name).m_data.ToString());
        }

        // ---- HeroUpgrade ----

        [Fact]
        public void HeroUpgradeShowsTheNextLevelAndCollectingClosesIt()
        {
            m_game.Run("send HeroUpgrade:action_open {}");
            string shown = m_game.Run("show HeroUpgrade");
            Assert.Contains("rate_desc \"13\"", shown);
            Assert.Contains("force_desc \"+150\"", shown);        // 1,350 - 1,200
            Assert.Contains("skill_point_desc \"+2\"", shown);
            Assert.Contains("left_point_lb \"Skill points to spend: 4\"", shown);
            Assert.Contains("[0]heroupgrade_list_item", shown);
            Assert.Contains("[1]heroupgrade_list_item", shown);   // type 9 is not listed
            Assert.DoesNotContain("[2]heroupgrade_list_item", shown);
            Assert.True(PlayerModel.UpgradeShowing);

            int before = Count("command=collect_level_up_reward");
            m_game.Run("click HeroUpgrade ok_btn");
            m_game.Run("wait 2");
            Assert.Equal(before + 1, Count("command=collect_level_up_reward"));
            Assert.Contains("closed", m_game.Run("show HeroUpgrade"));
            Assert.False(PlayerModel.UpgradeShowing);
        }

        [Fact]
        public void HeroUpgradeStaysOpenWhenCollectingFails()
        {
            m_game.Run("send HeroUpgrade:action_open {}");
            Host.GameHost.Server.SetNextError(20001);
            m_game.Run("click HeroUpgrade ok_btn");
            m_game.Run("wait 2");
            Assert.True(WindowManager.GetAtive("HeroUpgrade"));
            Assert.Contains("content_lb \"Not enough gems.\"", m_game.Run("show Error"));
            m_game.Run("click Error ok_btn");
            m_game.Run("send HeroUpgrade:action_close {}");
        }

        [Fact]
        public void ExpForTwoLevelsShowsTheMoreTimesStatus()
        {
            JSONObject saved = Save("svr_player");
            try
            {
                SetField("svr_player", "exp", "4999");
                Assert.False(PlayerModel.CanLevelUp());
                SetField("svr_player", "exp", "5000");
                Assert.True(PlayerModel.CanLevelUp());
                Assert.False(PlayerModel.CanLevelUpMoreTimes());
                SetField("svr_player", "exp", "8000");
                Assert.True(PlayerModel.CanLevelUpMoreTimes());

                m_game.Run("send HeroUpgrade:action_open {}");
                string shown = m_game.Run("show HeroUpgrade");
                Assert.Contains("moretimes_status", shown);
                Assert.DoesNotContain("left_point_lb", shown);
                m_game.Run("send HeroUpgrade:action_close {}");
            }
            finally
            {
                Restore("svr_player", saved);
            }
        }

        [Fact]
        public void CollectingReopensTheWindowWhileAnotherLevelIsReached()
        {
            JSONObject saved = Save("svr_player");
            // the server's answer brings the player's table back: keep the exp high after it
            Callback<Hashtable> keep_exp = null;
            keep_exp = h =>
            {
                MsgManager.RemoveListener("data:action_svr_player_update", keep_exp);
                SetField("svr_player", "exp", "8000");
            };
            try
            {
                m_game.Run("send HeroUpgrade:action_open {}");
                MsgManager.AddListener("data:action_svr_player_update", keep_exp);
                m_game.Run("click HeroUpgrade ok_btn");
                m_game.Run("wait 2");
                Assert.True(WindowManager.GetAtive("HeroUpgrade"));
                Assert.Contains("moretimes_status", m_game.Run("show HeroUpgrade"));
            }
            finally
            {
                MsgManager.RemoveListener("data:action_svr_player_update", keep_exp);
                Restore("svr_player", saved);
                m_game.Run("send HeroUpgrade:action_close {}");
            }
        }

        [Fact]
        public void LevelUpRewardsAreEmptyAtTheTopLevel()
        {
            JSONObject saved = Save("svr_player");
            try
            {
                SetField("svr_player", "level", "14");
                Assert.Empty(PlayerModel.GetLevelUpReward());
                Assert.Equal(0, HeroModel.GetNextLevelSkillPoint(14));
                Assert.Equal(2, HeroModel.GetNextLevelSkillPoint(12));
            }
            finally
            {
                Restore("svr_player", saved);
            }
        }

        // ---- HeroSettingContact ----

        [Fact]
        public void HeroSettingContactShowsTheServersSupportAddress()
        {
            m_game.Run("send HeroSettingContact:action_open {}");
            Assert.Contains("email_desc \"support-k3@avalon.example\"", m_game.Run("show HeroSettingContact"));

            List<Hashtable> mails = new List<Hashtable>();
            Callback<Hashtable> on_mail = h => mails.Add(h);
            MsgManager.AddListener("MailWrite:action_open", on_mail);
            m_game.Run("click HeroSettingContact email_btn");
            MsgManager.RemoveListener("MailWrite:action_open", on_mail);
            Assert.Single(mails);
            Assert.Equal((int)DIRECT_MAIL_TYPE.DIRECT_MAIL_TYPE_SYS_CONTACT_SUPPORT, mails[0]["type"]);

            m_game.Run("click HeroSettingContact other_email_btn");
            string url = Application.s_opened_urls[Application.s_opened_urls.Count - 1];
            Assert.StartsWith("mailto:support-k3@avalon.example?&subject=Support%20request&body=", url);
            Assert.Contains("UID:10001", url);
            Assert.Contains("SID:3", url);
            Assert.Contains("CID:" + (245 * CityModel.MAP_SIZE + 120), url);
            Assert.Contains("kflv:7", url);

            m_game.Run("click HeroSettingContact iap_btn");
            Assert.Contains("Missing gems", m_game.Run("show HelpInfo"));
            m_game.Run("send HelpInfo:action_close {}");
            m_game.Run("click HeroSettingContact close_btn");
            Assert.False(WindowManager.GetAtive("HeroSettingContact"));
        }

        [Fact]
        public void PositionIdsAndCoordinatesConvertBothWays()
        {
            Coord coord = CityModel.IdToCoord(245 * CityModel.MAP_SIZE + 120);
            Assert.Equal(120, coord.m_x);
            Assert.Equal(245, coord.m_y);
            Assert.Equal(7, CityModel.CoordToId(new Coord(7, 0)));
        }
        // ---- DragonSuicidePotionList ----

        [Fact]
        public void AnOwnedPotionIsUsedAfterItsConfirmation()
        {
            m_game.Run("send DragonSuicidePotionList:action_open {}");
            string shown = m_game.Run("show DragonSuicidePotionList");
            Assert.Contains("item_name \"Draught of Ashes\"", shown);
            Assert.Contains("need_lb \"300\"", shown);   // the potion not owned

            int before = Count("command=dragon_suicide&");
            m_game.Run("click DragonSuicidePotionList [1101]potion_list_item/have_item_status/btn_root/use_item_btn");
            Assert.Contains("content_lb \"Your dragon drinks the draught and comes home. Go on?\"", m_game.Run("show Error"));
            Assert.Equal(before, Count("command=dragon_suicide&"));

            m_game.Run("click Error right_btn");
            Assert.Contains("key0=1101&key1=0", Last("dragon_suicide"));
            Assert.False(WindowManager.GetAtive("DragonSuicidePotionList"));
        }

        [Fact]
        public void APotionNotOwnedIsBoughtForItsPriceAndAWarning()
        {
            m_game.Run("send DragonSuicidePotionList:action_open {}");
            m_game.Run("click DragonSuicidePotionList [1102]potion_list_item/buy_item_status/btn_root/buy_use_item_btn");
            Assert.Contains("content_lb \"Your dragon will die and come home. Go on?\"", m_game.Run("show Error"));
            m_game.Run("click Error right_btn");
            Assert.Contains("key0=1102&key1=300", Last("dragon_suicide"));
            Assert.False(WindowManager.GetAtive("DragonSuicidePotionList"));
        }

        [Fact]
        public void ARefusedPotionShowsTheErrorAndClosesTheList()
        {
            List<Hashtable> refreshed = new List<Hashtable>();
            Callback<Hashtable> on_refresh = h => refreshed.Add(h);
            MsgManager.AddListener("Hero:action_refresh_hero_status", on_refresh);
            try
            {
                m_game.Run("send DragonSuicidePotionList:action_open {}");
                m_game.Run("click DragonSuicidePotionList [1101]potion_list_item/have_item_status/btn_root/use_item_btn");
                Host.GameHost.Server.SetNextError(20001);
                m_game.Run("click Error right_btn");
                Assert.Contains("content_lb \"Not enough gems.\"", m_game.Run("show Error"));
                Assert.Empty(refreshed);
                Assert.False(WindowManager.GetAtive("DragonSuicidePotionList"));
                m_game.Run("click Error ok_btn");

                m_game.Run("send DragonSuicidePotionList:action_open {}");
                m_game.Run("click DragonSuicidePotionList [1101]potion_list_item/have_item_status/btn_root/use_item_btn");
                m_game.Run("click Error right_btn");
                Assert.NotEmpty(refreshed);
            }
            finally
            {
                MsgManager.RemoveListener("Hero:action_refresh_hero_status", on_refresh);
            }
        }

        // ---- DragonShardBuy ----

        [Fact]
        public void DragonShardBuyListsTheShardItemsAndUsesOne()
        {
            m_game.Run("send DragonShardBuy:action_open {}");
            string shown = m_game.Run("show DragonShardBuy");
            Assert.Contains("owner_desc \"Own: 120\"", shown);
            Assert.Contains("[1201]dragonshard_list_item", shown);
            Assert.Contains("item_own_desc \"Own: 2\"", shown);
            Assert.Contains("need_lb \"50\"", shown);

            List<Hashtable> resets = new List<Hashtable>();
            Callback<Hashtable> on_reset = h => resets.Add(h);
            MsgManager.AddListener("DragonShardBuy:action_reset_btn", on_reset);
            m_game.Run("click DragonShardBuy [1201]dragonshard_list_item/have_item_status/use_btn");
            MsgManager.RemoveListener("DragonShardBuy:action_reset_btn", on_reset);
            Assert.Contains("key0=1201&key1=0", Last("use_item"));
            Assert.Single(resets);
            Assert.Equal(BUTTON_TYPE.DRAGON_SHARD_BUY, ((SeqType)resets[0]["type"]).m_type);
            Assert.False(NetParamCtlModel.IsWaitingForReq(BUTTON_TYPE.DRAGON_SHARD_BUY));
            Assert.True(WindowManager.GetAtive("DragonShardBuy"));
            m_game.Run("click DragonShardBuy close_btn");
            Assert.False(WindowManager.GetAtive("DragonShardBuy"));
        }

        [Fact]
        public void AShardItemNotOwnedIsBoughtAtOnceBelowTheReminderElseAfterAConfirmation()
        {
            m_game.Run("send DragonShardBuy:action_open {}");
            m_game.Run("click DragonShardBuy [1202]dragonshard_list_item/buy_item_status/buy_use_btn");
            Assert.Contains("key0=1202&key1=50", Last("use_item"));

            JSONObject saved = Save("game_item");
            try
            {
                JSONObject items = Save("game_item");
                items["1202"].SetField("price", new JSONObject("100"));   // the reminder: 100 gems
                DataManager.SetTable("game_item", items, null, null);
                int before = Count("command=use_item&");
                m_game.Run("click DragonShardBuy [1202]dragonshard_list_item/buy_item_status/buy_use_btn");
                Assert.Equal(before, Count("command=use_item&"));
                Assert.Contains("content_lb \"Buy and use the reset item?\"", m_game.Run("show PromptInfo"));
                m_game.Run("click PromptInfo right_btn");
                Assert.Contains("key0=1202&key1=100", Last("use_item"));
            }
            finally
            {
                Restore("game_item", saved);
                m_game.Run("send DragonShardBuy:action_close {}");
            }
        }

        [Fact]
        public void ARefusedShardUseKeepsTheListAsItWas()
        {
            m_game.Run("send DragonShardBuy:action_open {}");
            List<Hashtable> opened = new List<Hashtable>();
            Callback<Hashtable> on_open = h => opened.Add(h);
            MsgManager.AddListener("DragonShardBuy:action_open", on_open);
            Host.GameHost.Server.SetNextError(20001);
            m_game.Run("click DragonShardBuy [1201]dragonshard_list_item/have_item_status/use_btn");
            MsgManager.RemoveListener("DragonShardBuy:action_open", on_open);
            Assert.Empty(opened);
            Assert.False(NetParamCtlModel.IsWaitingForReq(BUTTON_TYPE.DRAGON_SHARD_BUY));
            m_game.Run("click Error ok_btn");
            m_game.Run("send DragonShardBuy:action_close {}");
        }

        // ---- Hero ----

        // opens Hero with the dragon in a status; the server's next answer brings the status back
        private string OpenHero(int status)
        {
            SetField("svr_dragon", "status", status.ToString());
            m_game.Run("send Hero:action_open {}");
            return m_game.Run("show Hero");
        }

        private void CloseHero(JSONObject saved_dragon)
        {
            Restore("svr_dragon", saved_dragon);
            m_game.Run("send Hero:action_close {}");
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

            m_game.Run("click Hero list_collapse_bottom_btn");
            shown = m_game.Run("show Hero");
            Assert.Contains("[1]plan_list_item\n              unselected_status\n                item_desc \"Vanguard\"", shown.Replace("\r", ""));
            Assert.Contains("[3]plan_list_item\n              locked_status\n                item_desc \"Plan 3\"", shown.Replace("\r", ""));
            m_game.Run("click Hero back_btn");
            Assert.False(WindowManager.GetAtive("Hero"));
        }

        [Fact]
        public void TheDeadCapturedAndMarchingDragonEachHaveTheirTab()
        {
            JSONObject saved = Save("svr_dragon");
            try
            {
                string shown = OpenHero((int)HERO_STATUS.DEAD);
                Assert.Contains("show_dead_status", shown);
                Assert.Contains("gem_desc \"500\"", shown);   // no revive item: its price
                Assert.DoesNotContain("add_exp_btn", shown);

                shown = OpenHero((int)HERO_STATUS.CAPTURED);
                Assert.Contains("show_captured_status", shown);
                Assert.Contains("captured_by_desc \"K4 [WLF]Fenrir\"", shown);
                Assert.Contains("captured_by_position_desc \"K4 X:30 Y:40\"", shown);
                Assert.Contains("status_desc \"Waiting to be executed\"", shown);
                Assert.Contains("can_suicide_status", shown);

                shown = OpenHero((int)HERO_STATUS.MARCHING);
                Assert.Contains("show_marching_status", shown);
                Assert.Contains("march_target_desc \"K3 X:120 Y:245\"", shown);
            }
            finally
            {
                CloseHero(saved);
            }
        }

        [Fact]
        public void AKillFreezeOnTheCapturedDragonHidesTheSuicideChoice()
        {
            JSONObject saved = Save("svr_dragon");
            JSONObject saved_actions = Save("svr_p_action_list");
            try
            {
                JSONObject actions = Save("svr_p_action_list");
                actions.SetField("9201", new JSONObject("{\"type\": 6, \"status\": 1, \"begin\": 1700000000, \"end\": 4000000000, \"cost\": 2300000000, \"src_name\": \"Aldric\", \"src_coord\": [120, 245], \"src_aid\": 0, \"can_help\": 0, \"param\": {\"buff_id\": 502}}"));
                DataManager.SetTable("svr_p_action_list", actions, null, null);
                Assert.Equal(9201, ActionModel.GetItemActionByBuffId(ActionDetail.BufferIdType.DragonKillFreeze).m_action_id);
                string shown = OpenHero((int)HERO_STATUS.CAPTURED);
                Assert.Contains("cannot_suicide_status", shown);
                Assert.DoesNotContain("can_suicide_status", shown);
            }
            finally
            {
                Restore("svr_p_action_list", saved_actions);
                CloseHero(saved);
            }
            Assert.Equal(ActionDetail.INVALID_ACTION_ID, ActionModel.GetItemActionByBuffId(ActionDetail.BufferIdType.DragonKillFreeze).m_action_id);
        }

        [Fact]
        public void AnEquipmentSlotOpensTheEquipmentChoice()
        {
            List<Hashtable> opened = new List<Hashtable>();
            Callback<Hashtable> on_open = h => opened.Add(h);
            MsgManager.AddListener("HeroSelectEquip:action_open", on_open);
            try
            {
                m_game.Run("send Hero:action_open {}");
                m_game.Run("click Hero [1]equipment_item");
                Assert.Single(opened);
                Assert.Equal(1, opened[0]["pos"]);
                Assert.Equal("Hero:action_refresh_hero_equips", opened[0]["callback"]);
            }
            finally
            {
                MsgManager.RemoveListener("HeroSelectEquip:action_open", on_open);
                m_game.Run("send HeroSelectEquip:action_close {}");
                m_game.Run("send Hero:action_close {}");
            }
        }

        [Fact]
        public void ASlotIsRefusedWhileTheDragonIsDeadOrHeldOrWithoutAWorkshop()
        {
            JSONObject saved = Save("svr_dragon");
            JSONObject saved_buildings = Save("svr_building");
            try
            {
                OpenHero((int)HERO_STATUS.DEAD);
                m_game.Run("click Hero [1]equipment_item");
                Assert.Contains("content_lb \"Your dragon is dead.\"", m_game.Run("show Error"));
                m_game.Run("click Error ok_btn");

                OpenHero((int)HERO_STATUS.WAIT_FOR_RELEASE);
                m_game.Run("click Hero [1]equipment_item");
                Assert.Contains("content_lb \"Your dragon is held by another lord.\"", m_game.Run("show Error"));
                m_game.Run("click Error ok_btn");

                OpenHero((int)HERO_STATUS.NORMAL);
                JSONObject buildings = new JSONObject(JSONObject.Type.OBJECT);
                foreach (string key in saved_buildings.keys)
                {
                    if (saved_buildings[key]["type"].i != 8)   // not the workshop
                        buildings.AddField(key, saved_buildings[key]);
                }
                DataManager.SetTable("svr_building", buildings, null, null);
                m_game.Run("click Hero [1]equipment_item");
                Assert.Contains("content_lb \"Build a workshop first.\"", m_game.Run("show Error"));
                m_game.Run("click Error ok_btn");
            }
            finally
            {
                Restore("svr_building", saved_buildings);
                CloseHero(saved);
            }
        }

        [Fact]
        public void ALockedSlotOrOneWithNothingToWearTellsSo()
        {
            JSONObject saved_factors = Save("game_basic_factor");
            List<Hashtable> guides = new List<Hashtable>();
            Callback<Hashtable> on_guide = h => guides.Add(h);
            try
            {
                JSONObject factors = Save("game_basic_factor");
                factors.SetField(((int)GAME_BASIC_FACTOR.EQUIPMENT_UNLOCK_LEVEL_WIDGET2).ToString(), new JSONObject("10"));
                DataManager.SetTable("game_basic_factor", factors, null, null);
                m_game.Run("send Hero:action_open {}");
                Assert.Contains("[7]equipment_item\n    equip_item\n    lock_status", m_game.Run("show Hero").Replace("\r", ""));
                m_game.Run("click Hero [7]equipment_item");
                Assert.Contains("content_lb \"This slot is locked.\"", m_game.Run("show PromptInfo"));
                m_game.Run("click PromptInfo ok_btn");

                MsgManager.AddListener("QuestGuide:action_open", on_guide);
                m_game.Run("click Hero [3]equipment_item");
                Assert.Contains("content_lb \"You have no equipment for this slot.\"", m_game.Run("show PromptInfo"));
                m_game.Run("click PromptInfo right_btn");
                Assert.Equal(147, Assert.Single(guides)["quest_guide_type"]);
                Assert.False(WindowManager.GetAtive("Hero"));
            }
            finally
            {
                MsgManager.RemoveListener("QuestGuide:action_open", on_guide);
                Restore("game_basic_factor", saved_factors);
            }
        }

        [Fact]
        public void TheDeadDragonIsRevivedWithItsItemAndAnInstantReviveAsksFirst()
        {
            JSONObject saved = Save("svr_dragon");
            try
            {
                OpenHero((int)HERO_STATUS.DEAD);
                m_game.Run("click Hero revive_btn");
                Assert.Contains("key0=1024&key1=500", Last("revive_dragon"));
                Assert.Contains("show_normal_status", m_game.Run("show Hero"));   // the answer's dragon

                OpenHero((int)HERO_STATUS.DEAD);
                int before = Count("command=revive_dragon&");
                m_game.Run("click Hero instant_revive_btn");
                Assert.Equal(before, Count("command=revive_dragon&"));         // 500 gems: above the reminder
                Assert.Contains("content_lb \"Buy and use the reset item?\"", m_game.Run("show PromptInfo"));
                m_game.Run("click PromptInfo right_btn");
                Assert.Equal(before + 1, Count("command=revive_dragon&"));

                OpenHero((int)HERO_STATUS.DEAD);
                Host.GameHost.Server.SetNextError(20001);
                m_game.Run("click Hero revive_btn");
                Assert.Contains("content_lb \"Not enough gems.\"", m_game.Run("show Error"));
                m_game.Run("click Error ok_btn");
                Assert.Contains("show_dead_status", m_game.Run("show Hero"));
            }
            finally
            {
                CloseHero(saved);
            }
        }

        [Fact]
        public void ALockedPlanTellsSoAndAnotherPlanIsSwitchedTo()
        {
            m_game.Run("send Hero:action_open {}");
            m_game.Run("click Hero list_collapse_bottom_btn");
            int before = Count("command=change_dragon_plan&");
            m_game.Run("click Hero [3]plan_list_item");
            Assert.Contains("content_lb \"Research more plan slots to unlock this plan.\"", m_game.Run("show PromptInfo"));
            m_game.Run("click PromptInfo ok_btn");
            Assert.Equal(before, Count("command=change_dragon_plan&"));

            m_game.Run("click Hero [2]plan_list_item");
            Assert.Contains("key0=2", Last("change_dragon_plan"));
            m_game.Run("send Hero:action_close {}");
        }

        [Fact]
        public void TheMarchTargetAndTheRescueJumpToTheWorldMap()
        {
            JSONObject saved = Save("svr_dragon");
            try
            {
                OpenHero((int)HERO_STATUS.MARCHING);
                m_game.Run("click Hero march_target_desc");
                Assert.Equal(3, CoordJumpModel.m_server_k);
                Assert.Equal(120, CoordJumpModel.m_kindom_x);
                Assert.Equal(245, CoordJumpModel.m_kindom_y);
                Assert.Equal("WorldMap", SceneManager.GetCurScene());
                Assert.False(WindowManager.GetAtive("Hero"));

                OpenHero((int)HERO_STATUS.CAPTURED);
                m_game.Run("click Hero rescue_btn");
                Assert.Equal(4, CoordJumpModel.m_server_k);
                Assert.Equal(30, CoordJumpModel.m_kindom_x);
                Assert.Equal(40, CoordJumpModel.m_kindom_y);
                Assert.False(WindowManager.GetAtive("Hero"));

                m_game.Run("send Hero:action_open {}");
                m_game.Run("send DragonShardBuy:action_open {}");
                m_game.Run("click Hero back_btn");   // back to the city, every window closed
                Assert.Equal("FreeMap", SceneManager.GetCurScene());
                Assert.False(WindowManager.GetAtive("Hero"));
                Assert.False(WindowManager.GetAtive("DragonShardBuy"));
            }
            finally
            {
                Restore("svr_dragon", saved);
                CoordJumpModel.Init();
                SceneManager.SetCurScene("FreeMap");
            }
        }

        [Fact]
        public void TheCapturedDragonsPotionsAndTheAllianceStoreOpenFromHero()
        {
            JSONObject saved = Save("svr_dragon");
            try
            {
                OpenHero((int)HERO_STATUS.CAPTURED);
                m_game.Run("click Hero can_suicide_potion_btn");
                Assert.True(WindowManager.GetAtive("DragonSuicidePotionList"));
                m_game.Run("click DragonSuicidePotionList back_btn");

                m_game.Run("click Hero alliance_store_btn");   // not in an alliance
                Assert.Contains("content_lb \"Join an alliance to enter its store.\"", m_game.Run("show Error"));
                m_game.Run("click Error ok_btn");
            }
            finally
            {
                CloseHero(saved);
            }
        }

        [Fact]
        public void TheDragonsDetailReadsItsLevelsAndItsCaptor()
        {
            DragonDetail detail = DragonModel.GetSelfDragonDetail();
            Assert.Equal(10001, detail.m_user_id);
            Assert.Equal(7, detail.m_top_level);
            Assert.Equal(500, detail.m_next_level_exp);
            Assert.Equal(4000000000, detail.m_hero_captor_brief.m_can_kill_time);
            Assert.Equal(7, DragonModel.GetDragonEquipList(detail).Count);
            Assert.Equal("Fenrir", DataUtil.GetFullUserName("Fenrir", 0, "WLF", false));
        }
    }
}
