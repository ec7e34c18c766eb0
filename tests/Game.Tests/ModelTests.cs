/*
 * Calls model functions directly, without opening windows: the More page's entries and blog unread
 * count, the marketplace figures read from the player's buffs, and the language string for Chinese
 * devices. The constructor takes the shared GameFixture, so these run on the same game data as the
 * window tests.
 */
using System.Collections.Generic;
using Xunit;

namespace Game.Tests
{
    [Collection("game")]
    public class ModelTests
    {
        public ModelTests(GameFixture game) { }

        [Fact]
        public void MorePageListsShownEntriesInDisplayOrderWithBlogUnreadCount()
        {
            // An empty last-read list makes every blog post unread, 3 here, before
            // UpdateBlogLastReadTime cuts that to one.
            ConfigUtil.ModifyField(ConfigType.BLOG_LAST_READ_TIME_LIST, new JSONObject(JSONObject.Type.OBJECT));
            List<MoreBrief> list = MoreModel.GetMoreBriefList();
            Assert.Equal(new[] { "WebPageBlog", "Setting" }, list.ConvertAll(m => m.m_plugin_name));
            Assert.Equal("Blog", list[0].m_desc);
            Assert.Equal(3, list[0].m_subscripts_num);
            Assert.True(list[0].m_show_subscripts);
            Assert.False(MoreModel.IsNeedShow(3));

            MoreModel.UpdateBlogLastReadTime();
            Assert.Equal(1, MoreModel.GetBlogUnReadNum()); // only the post after now
            Assert.Equal(4000000000L, MoreModel.GetLastBlogTime());
        }

        [Fact]
        public void MarketplaceBriefComesFromThePlayersBuffs()
        {
            MarketplaceBrief mb = MarketplaceModel.GetMarketplaceBrief();
            Assert.Equal(15, mb.m_transport_limit);
            Assert.Equal(10f, mb.m_cur_tax_rate);
            Assert.Equal(1200, mb.m_request_capacity);
            Assert.Equal(2, mb.m_transport_queue_num);
            Assert.Equal(0.25f, mb.m_troop_load_percent);
        }

        [Fact]
        public void ADeviceInSimplifiedOrTraditionalChineseGetsChinese()
        {
            // Both Chinese system languages map to the same string, cn.
            Assert.Equal("cn", LoginModel.GetCurLanguageString(LoginModel.GetLangId(UnityEngine.SystemLanguage.ChineseSimplified)));
            Assert.Equal("cn", LoginModel.GetCurLanguageString(LoginModel.GetLangId(UnityEngine.SystemLanguage.ChineseTraditional)));
        }
    }
}
