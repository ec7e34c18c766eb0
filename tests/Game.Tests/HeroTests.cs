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
    }
}
