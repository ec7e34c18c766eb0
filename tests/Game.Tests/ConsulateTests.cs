/*
 * Drives the Consulate window through host commands on the shared game. It checks what the window
 * shows and which requests reach the server: the troop list and a troop's details with recall, the
 * jump to a troop's map location, and dismissing all troops only after a confirmation.
 */
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests
{
    [Collection("game")]
    public class ConsulateTests
    {
        private readonly GameFixture m_game;

        public ConsulateTests(GameFixture game) { m_game = game; }

        [Fact]
        public void ConsulateListsStationedTroopsAndAnItemOpensItsDetails()
        {
            m_game.Run("send Consulate:action_open {}");
            string shown = m_game.Run("show Consulate");
            Assert.Contains("building_name_lb \"Consulate\"", shown);
            Assert.Contains("space_lb \"1,500/2,500\"", shown);   // the rally and the stationed troop
            Assert.DoesNotContain("Sigrid", shown);               // still marching

            // The bracket picks list item 1, and its details open in the same window, so the next
            // show reads that troop's owner and count.
            m_game.Run("click Consulate [1]troop_item");
            shown = m_game.Run("show Consulate");
            Assert.Contains("owner_name_lb \"Rollo\"", shown);
            Assert.Contains("troop_num_lb \"200\"", shown);

            m_game.Run("click Consulate recall_btn");
            // Recall sends nothing until the Error window's right_btn confirms it.
            m_game.Run("click Error right_btn"); // confirm
            // Count needs both fields in one request: the repatriate command with key0 9001.
            Assert.NotEqual(0, Count("command=repatriate", "key0=9001"));
            m_game.Run("click Consulate back_btn");
        }

        [Fact]
        public void LocationOfATroopJumpsToTheWorldMapThere()
        {
            m_game.Run("send Consulate:action_open {}");
            m_game.Run("click Consulate [1]troop_item/location_root/item_sent_location");
            Assert.Equal(30, CoordJumpModel.m_kindom_x);
            Assert.Equal(40, CoordJumpModel.m_kindom_y);
            // The jump leaves the Consulate closed, with the jump model holding the coordinates 30
            // and 40.
            Assert.False(WindowManager.GetActive("Consulate"));
        }

        [Fact]
        public void DismissAllAsksFirstThenSendsTheRequest()
        {
            m_game.Run("send Consulate:action_open {}");
            m_game.Run("click Consulate dismiss_btn");
            // The prompt opens first, so no request has gone out yet.
            Assert.Equal(0, Count("command=sendback_all_reinforce"));
            Assert.Contains("content_lb \"Send every stationed troop home?\"", m_game.Run("show PromptInfo"));

            m_game.Run("click PromptInfo right_btn");
            Assert.NotEqual(0, Count("command=sendback_all_reinforce"));
            Assert.True(WindowManager.GetActive("Consulate"));
            m_game.Run("click Consulate back_btn");
        }
    }
}
