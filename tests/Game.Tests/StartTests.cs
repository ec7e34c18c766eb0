/*
 * Checks what the game's start leaves in place and what later system events do to it, all through
 * the shared GameFixture and the static game state it exposes. The reload test changes that state
 * first, so the reload has something to undo. The pause test listens on the message manager for
 * the two system messages. The last test builds a collectible load context holding fresh copies of
 * Game and UnityEngine, so TimerManager is first touched after the engine clock has been advanced.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests
{
    /// <summary>
    /// Tests in one xUnit collection share the fixture and do not run in parallel with each other,
    /// which these tests rely on because they all change static game state.
    /// </summary>
    [Collection("game")]
    public class StartTests
    {
        private readonly GameFixture m_game;

        public StartTests(GameFixture game) { m_game = game; }

        [Fact]
        public void StartRegistersPluginsAndReloadRunsTheStartAgain()
        {
            Assert.NotNull(GamePlugin.GetPlugin("Tip"));
            Assert.Equal(-1, CoordJumpModel.m_kindom_k);
            Assert.True(DG.Tweening.DOTween.s_initialized);

            // Setting a non-default value and opening a window give the reload something to undo;
            // without them the checks after the broadcast would pass even if reload did nothing.
            CoordJumpModel.m_kindom_k = 7;
            m_game.Run("send IapDelayPurchase:action_open {\"gem\":1}");
            // The clear count is static, so it is read here and the reload must raise it by
            // exactly one.
            int clears = DG.Tweening.DOTween.s_clear_count;

            Broadcast(MsgHelper.Action("system", "reload"), null);

            Assert.Equal(-1, CoordJumpModel.m_kindom_k);          // managers initialised again
            Assert.Null(WindowManager.GetWindow("IapDelayPurchase")); // and their windows gone
            Assert.Equal(clears + 1, DG.Tweening.DOTween.s_clear_count);
        }

        [Fact]
        public void PauseAndReturnBroadcastBackgroundThenReturn()
        {
            List<string> seen = new List<string>();
            MsgManager.AddListener("system:game_background", new Callback<Hashtable>(h => seen.Add("background")));
            MsgManager.AddListener("system:game_return", new Callback<Hashtable>(h => seen.Add("return")));

            EngineLoop.ApplicationPause(true);
            EngineLoop.ApplicationPause(false);

            Assert.Equal(new[] { "background", "return" }, seen);
            // The counter is never reset here, so this only proves that at least one cancel has
            // happened in the run.
            Assert.True(Prime31.GoogleCloudMessaging.s_cancel_count > 0);
        }

        [Fact]
        public void LoggedExceptionIsSentToTheLogServer()
        {
            // Only log entries added after this count are searched, so an earlier test's "boom"
            // cannot satisfy the check.
            int before = LogManager.s_cb_logs.Count;
            Debug.LogException(new System.InvalidOperationException("boom"));
            Assert.Contains(LogManager.s_cb_logs.GetRange(before, LogManager.s_cb_logs.Count - before), l => l.Contains("boom"));
        }

        [Fact]
        public void ConversionIsReportedToBothTrackers()
        {
            // The list is static and shared with the store tests, so it is emptied before one
            // tracked action must yield exactly these two entries.
            ExportFunction.s_conversions.Clear();
            GoogleConversionTracking.TrackAction(MATEvent.BUY_50_GEMS);
            Assert.Equal(new[] { "YOUR_TRACKING_ID|YOUR_LABEL_05|4.99|True", "YOUR_TRACKING_ID_NEW|YOUR_LABEL_NEW_05|4.99|True" },
                ExportFunction.s_conversions);
        }

        // the engine and the game loaded afresh, so that TimerManager is first used after the start
        private sealed class FreshGame : AssemblyLoadContext
        {
            /// <summary>
            /// Passing true makes the context collectible, which the Unload call at the end needs.
            /// </summary>
            public FreshGame() : base(true) { }

            protected override Assembly Load(AssemblyName name)
            {
                // Only these two names load from the test's base directory into this context;
                // returning null for every other name leaves it to the default context, so the
                // rest stays shared.
                return name.Name == "Game" || name.Name == "UnityEngine" ? LoadFromAssemblyPath(Path.Combine(System.AppContext.BaseDirectory, name.Name + ".dll")) : null;
            }
        }

        [Fact]
        public void DeviceTimeFirstAskedAfterTheStartIsTheClocksTime()
        {
            FreshGame fresh = new FreshGame();
            // The types here are new copies that differ from the ones the test compiled against,
            // so they are reached only through reflection.
            Assembly game = fresh.LoadFromAssemblyName(new AssemblyName("Game"));
            Assembly engine = fresh.LoadFromAssemblyName(new AssemblyName("UnityEngine"));
            engine.GetType("UnityEngine.EngineLoop").GetMethod("Advance").Invoke(null, new object[] { 100f });
            long unix_time = (long)game.GetType("TimerManager").GetMethod("UnixTime").Invoke(null, null);
            // UnixTime must match the wall clock, not the 100 engine seconds advanced above; the
            // two-second lower bound covers the time between the call and the check.
            Assert.InRange(unix_time, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 2, System.DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            fresh.Unload();
        }
    }
}
