/*
 * Exercises window plugins through the fixture's text commands and the message bus. Each test
 * opens a window by sending or broadcasting a "Plugin:action_open" message with JSON or Hashtable
 * arguments. It then clicks named buttons, reads label text or the "show" dump, and checks
 * WindowManager's active flag. Classes in the "game" xunit collection run one after another rather
 * than in parallel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests
{
    [Collection("game")]
    public class WindowTests
    {
        /// <summary>
        /// Injected by xunit through the constructor and used for every Run command.
        /// </summary>
        private readonly GameFixture m_game;

        public WindowTests(GameFixture game) { m_game = game; }

        [Fact]
        public void IapDelayPurchaseShowsItsGemsAndOkButtonClosesIt()
        {
            m_game.Run("send IapDelayPurchase:action_open {\"gem\":50}");
            Assert.True(WindowManager.GetActive("IapDelayPurchase"));
            Assert.Equal("50", Text("IapDelayPurchase", "gem_lb"));

            m_game.Run("click IapDelayPurchase ok_btn");
            Assert.False(WindowManager.GetActive("IapDelayPurchase"));
        }

        [Fact]
        public void TipShowsItsTextAndClosesItselfAfterItsStayTime()
        {
            // The three-second stay time is what the wait steps below straddle.
            TipDetail tip = new TipDetail { m_content = "Building done", m_stay_time = 3f };
            Broadcast("Tip:action_open", new Hashtable { { "tip_detail", tip } });
            Assert.True(WindowManager.GetActive("Tip"));
            Assert.Equal("Building done", Text("Tip", "tip_lb"));

            // 2.9 seconds is just under the stay time, so the tip must still be open; the extra
            // 0.2 brings the total to 3.1 and past it.
            m_game.Run("wait 2.9");
            Assert.True(WindowManager.GetActive("Tip"));
            m_game.Run("wait 0.2");
            Assert.False(WindowManager.GetActive("Tip"));
        }

        [Fact]
        public void TipClosesOnBackground()
        {
            // A 30-second stay keeps the timer from closing the tip during the test, so only the
            // background message can close it.
            TipDetail tip = new TipDetail { m_content = "x", m_stay_time = 30f };
            MsgManager.Broadcast("Tip:action_open", new Hashtable { { "tip_detail", tip } });
            m_game.Run("send Tip:action_background {}");
            Assert.False(WindowManager.GetActive("Tip"));
        }

        [Fact]
        public void PromptButtonsBroadcastTheirCallbacks()
        {
            List<string> seen = new List<string>();
            // The prompt broadcasts whichever message names arrive as left_callback and
            // right_callback; these listeners record which one fired.
            MsgManager.AddListener("Probe:left", new Callback<Hashtable>(h => seen.Add("left")));
            MsgManager.AddListener("Probe:right", new Callback<Hashtable>(h => seen.Add("right")));

            string open = "send PromptInfo:action_open {\"title\":\"Sure?\",\"content\":\"Forge it\",\"button_num\":2,"
                + "\"left_callback\":\"Probe:left\",\"right_callback\":\"Probe:right\"}";
            m_game.Run(open);
            Assert.Contains("content_lb \"Forge it\"", m_game.Run("show PromptInfo"));
            m_game.Run("click PromptInfo right_btn");
            // Pressing a button also closes the prompt, so it is reopened before testing the other
            // button.
            Assert.False(WindowManager.GetActive("PromptInfo"));
            m_game.Run(open);
            m_game.Run("click PromptInfo left_btn");

            // The order checks that each button fired only its own callback, in click order.
            Assert.Equal(new[] { "right", "left" }, seen);
        }

        [Fact]
        public void ErrorOkButtonBroadcastsConfirm()
        {
            Listen("Probe:confirm", confirms =>
            {
                // With status 0 the test expects the single-button layout.
                m_game.Run("send Error:action_open {\"status\":0,\"content\":\"No gems\",\"confirm\":\"Probe:confirm\"}");
                string shown = m_game.Run("show Error");
                Assert.Contains("one_btn_root", shown);
                Assert.DoesNotContain("two_btn_root", shown);

                m_game.Run("click Error ok_btn");
                Assert.Single(confirms);
                // After OK, the dump reports the window as closed instead of listing its labels.
                Assert.Equal("Error: closed", m_game.Run("show Error"));
            });
        }

        [Fact]
        public void MessageToUnregisteredPluginDoesNothing()
        {
            // Null means no listener handled the message, and no window was created for the name.
            Assert.Null(MsgManager.Broadcast("Nope:action_open", new Hashtable()));
            Assert.Null(WindowManager.GetWindow("Nope"));
        }

        [Fact]
        public void HelpInfoShowsTheHelpOfItsSourceType()
        {
            m_game.Run("send HelpInfo:action_open {\"src_type\":13}");
            string shown = m_game.Run("show HelpInfo");
            Assert.Contains("title_lb \"Forge\"", shown);
            Assert.Contains("content_lb \"Better materials give better quality.\"", shown);

            // Reopening with a different source replaces the earlier content rather than adding to
            // it.
            m_game.Run("send HelpInfo:action_open {\"src_type\":1000,\"id\":1}"); // a building's help
            shown = m_game.Run("show HelpInfo");
            Assert.Contains("content_lb \"Upgrade the castle to unlock buildings.\"", shown);
            Assert.DoesNotContain("Forge", shown);

            m_game.Run("click HelpInfo close_btn");
            Assert.False(WindowManager.GetActive("HelpInfo"));
        }
    }
}
