/*
 * Drives the store windows through the fixture's text commands, which open windows with send,
 * press buttons with click, let time pass with wait and render a window as text with show. The
 * tests then check the rendered text, the server requests counted by Count and what AppStore and
 * ExportFunction recorded. The Iap tests cover the packs, the promotions, purchase checks with
 * their receipts and the delayed-purchase notice. The Cloud tests cover fetching a scene's assets
 * before its queued actions run, including an asset missing from the manifest, a cached file and a
 * failed fetch. Most tests close the windows they open so the next test in the shared fixture
 * starts from a closed store.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests
{
    [Collection("game")]
    public class StoreTests
    {
        /// <summary>
        /// Cloud's param names a list of actions to run (open IapCard), a list to close (close Iap)
        /// and a new scene (WorldMap); the Cloud tests check each of these parts.
        /// </summary>
        private const string c_to_world_map = "send Cloud:action_open {\"action_param\":{\"action_list\":[\"IapCard:action_open\"],"
            + "\"action_close_list\":[\"Iap:action_close\"],\"new_scene\":\"WorldMap\"}}";
        /// <summary>
        /// Request fragments that Count matches, so a test can count the fetches of each asset by
        /// comparing counts before and after.
        /// </summary>
        private const string c_lake_asset = "asset=static_files/op_3_all_lake.bytes.txt";
        private const string c_world_map_asset = "asset=asset_bundle/prefab/scene/WorldMap/Prefab/WorldMap";

        private readonly GameFixture m_game;

        public StoreTests(GameFixture game) { m_game = game; }

        private static void EmptyAssetCache()
        {
            // Deleting both package folders makes every asset count as not downloaded; a folder
            // that does not exist is skipped.
            foreach (string pkg in new[] { "static_files", "asset_bundle" })
            {
                string dir = Path.Combine(Application.persistentDataPath, pkg);
                if (Directory.Exists(dir))
                    Directory.Delete(dir, true);
            }
        }

        // the errors logged while the commands run
        private List<string> RunCatchingErrors(params string[] commands)
        {
            List<string> errors = new List<string>();
            // Only Error-level messages are kept, so warnings and plain logs do not appear in the
            // result.
            Application.LogCallback catcher = (condition, stack, type) => { if (type == LogType.Error) errors.Add(condition); };
            Application.logMessageReceived += catcher;
            try { foreach (string command in commands) m_game.Run(command); }
            finally { Application.logMessageReceived -= catcher; }
            return errors;
        }

        // ---- Iap ----

        [Fact]
        public void IapShowsThePacksAndTheRunningPromotionsWithTheirTimeLeft()
        {
            m_game.Run("send Iap:action_open {}");
            // One second of game time lets the window finish filling its lists before it is
            // rendered.
            m_game.Run("wait 1");
            string shown = m_game.Run("show Iap");
            foreach (string pack in new[] { "10gems", "50gems", "100gems", "240gems", "665gems", "1600gems" })
                Assert.Contains("[" + pack + "]iap_item", shown);
            Assert.Contains("buy_btn_desc \"0.99\"", shown);
            Assert.Contains("buy_btn_desc \"99.99\"", shown);
            Assert.Contains("win_title \"Dragon Festival\"", shown);               // the running theme
            // Of the two normal promotion ids in the table, 102 is shown and 103 is not.
            Assert.Contains("[102][8][3000000000]normal_item", shown);            // the running normal one
            Assert.DoesNotContain("[103]", shown);                                // ended
            Assert.Contains("iap_onsale_name_lb \"Rename Card\"", shown);          // a bonus
            // The regex only asks for digits after "Ends in", so the test does not depend on the
            // exact time left.
            Assert.Matches("time_left_desc \"Ends in \\d+", shown);
            m_game.Run("click Iap close_btn");
            Assert.False(WindowManager.GetActive("Iap"));
        }

        [Fact]
        public void BuyingAPackAsksTheStoreWhichAnswersUnpaidSoNothingIsSent()
        {
            // The gems are read as a string so they can be compared unchanged after the click.
            string gems = DataManager.GetTable("svr_player").m_data["gems"].ToString();
            int checks = Count("command=purchase_check");
            m_game.Run("send Iap:action_open {}");
            m_game.Run("click Iap [50gems]iap_item/iap_buy_btn");

            Assert.Equal("50gems", AppStore.s_purchases[AppStore.s_purchases.Count - 1]);
            // No payment was queued, so the store answers unpaid and the purchase_check count must
            // stay where it was.
            Assert.Equal(checks, Count("command=purchase_check"));
            Assert.Equal(gems, DataManager.GetTable("svr_player").m_data["gems"].ToString());
            m_game.Run("send Iap:action_close {}");
        }

        [Fact]
        public void APaidPurchaseIsCheckedWithItsReceiptAndReported()
        {
            ExportFunction.s_conversions.Clear();
            m_game.Run("send Iap:action_open {}");
            // PayNextPurchase sets the receipt the store returns for the next purchase, which the
            // check request must then carry.
            AppStore.PayNextPurchase("receipt-50");
            m_game.Run("click Iap [50gems]iap_item/iap_buy_btn");

            // Exactly one purchase_check request carries this uid, product and receipt.
            Assert.Equal(1, Count("command=purchase_check", "uid=10001", "key0=50gems", "key1=receipt-50"));
            Assert.Contains(ExportFunction.s_conversions, c => c.Contains("YOUR_LABEL_05|4.99"));  // BUY_50_GEMS
            Assert.False(WindowManager.GetActive("IapDelayPurchase"));
            m_game.Run("send Iap:action_close {}");
        }

        [Fact]
        public void AFailedCheckTellsThePlayerTheGemsComeLater()
        {
            ExportFunction.s_conversions.Clear();
            m_game.Run("send Iap:action_open {}");
            AppStore.PayNextPurchase("receipt-late");
            // The server error on the check means no conversion is reported and the delay window
            // shows the 50 gems instead.
            Host.GameHost.Server.SetNextError(9);
            m_game.Run("click Iap [50gems]iap_item/iap_buy_btn");

            Assert.Empty(ExportFunction.s_conversions);
            Assert.Contains("gem_lb \"50\"", m_game.Run("show IapDelayPurchase"));
            m_game.Run("click IapDelayPurchase ok_btn");
            m_game.Run("send Iap:action_close {}");
        }

        [Fact]
        public void APromotionsBuyButtonBuysItsProduct()
        {
            m_game.Run("send Iap:action_open {}");
            // The promotion items' names carry the promotion's fields; each buy button buys its
            // own product, checked through the last entry in AppStore's list.
            m_game.Run("click Iap [101][7][3000000000][theme_1600gems]defaultdefaultiphone_theme_item/promote_buy_btn");
            Assert.Equal("theme_1600gems", AppStore.s_purchases[AppStore.s_purchases.Count - 1]);
            m_game.Run("click Iap [102][8][3000000000]normal_item/promote_buy_btn");
            Assert.Equal("normal_240gems", AppStore.s_purchases[AppStore.s_purchases.Count - 1]);
            m_game.Run("send Iap:action_close {}");
        }

        [Fact]
        public void ABlackUserIsShownNoPacks()
        {
            // WithTable changes the table only while its body runs; with black_user set the packs
            // vanish but the theme promotion stays.
            GameFixture.WithTable("svr_iap_promote", t => t.SetField("black_user", new JSONObject(1)), () =>
            {
                m_game.Run("send Iap:action_open {}");
                string shown = m_game.Run("show Iap");
                Assert.DoesNotContain("iap_item", shown);
                Assert.Contains("win_title \"Dragon Festival\"", shown);
            });
            m_game.Run("send Iap:action_close {}");
        }

        [Fact]
        public void AnUpdateOfThePromotionsRefreshesTheShownStore()
        {
            m_game.Run("send Iap:action_open {}");
            // The icon's transform is found before the update, so the check below proves that the
            // shown item was changed in place.
            Transform gems_icon = Find("Iap", "iap_list_panel/iap_list_root/[101][7][3000000000][theme_1600gems]defaultdefaultiphone_theme_item/gems_icon");
            Assert.Equal(1600, gems_icon.GetComponent<GemTextureUtil>().m_gem_num);
            // data:action_svr_iap_promote_update
            GameFixture.WithTable("svr_iap_promote", t => t["promote"][0].SetField("get_gems", new JSONObject(2000)), () =>
            {
                // Lets the update message raised by the table change be handled before the gem
                // number is read again.
                EngineLoop.RunUntilIdle();
                Assert.Equal(2000, gems_icon.GetComponent<GemTextureUtil>().m_gem_num);
            });
            m_game.Run("send Iap:action_close {}");
        }

        [Fact]
        public void APromotionThatEndsWhileShownIsTakenAway()
        {
            // The second promotion ends three seconds after the current game time, so waiting five
            // seconds passes its end while the window is open.
            GameFixture.WithTable("svr_iap_promote", t => t["promote"][1].SetField("end_time", new JSONObject(TimerManager.GameTime() + 3)), () =>
            {
                m_game.Run("send Iap:action_open {}");
                Assert.Contains("normal_item", m_game.Run("show Iap"));
                m_game.Run("wait 5");
                string shown = m_game.Run("show Iap");
                Assert.DoesNotContain("normal_item", shown);
                Assert.Contains("win_title \"Dragon Festival\"", shown);
            });
            m_game.Run("send Iap:action_close {}");
        }

        // ---- Cloud ----

        [Fact]
        public void CloudToTheWorldMapDownloadsItsAssetsThenRunsItsActions()
        {
            // With the cache empty, both the lake file and the WorldMap bundle must be fetched.
            EmptyAssetCache();
            int fetched = Count(c_world_map_asset);
            m_game.Run("send Iap:action_open {}");
            m_game.Run(c_to_world_map);
            m_game.Run("wait 1");

            Assert.False(WindowManager.GetActive("Iap"));                       // action_close_list
            Assert.Equal(fetched + 1, Count(c_world_map_asset));
            Assert.True(AssetUpdateManager.IsAssetDownloaded("static_files", "op_3_all_lake.bytes.txt"));
            Assert.True(AssetUpdateManager.IsAssetDownloaded("asset_bundle", "prefab/scene/WorldMap/Prefab/WorldMap"));
            Assert.StartsWith("Loading 100%", Text("Cloud", "load_progress_root"));
            // The fetched lake file is also loaded as the op_3_all_lake table, whose lakes list
            // holds three entries.
            Assert.Equal(3, DataManager.GetTable("op_3_all_lake").m_data["lakes"].list_count);
            Assert.True(WindowManager.GetActive("IapCard"));                    // action_list, after the downloads
            Assert.False(WindowManager.GetActive("Cloud"));                     // after IapCard:action_open:end
            m_game.Run("send IapCard:action_close {}");
        }

        [Fact]
        public void CloudWithoutItsListsClosesAtOnce()
        {
            m_game.Run("send Cloud:action_open {}");
            Assert.False(WindowManager.GetActive("Cloud"));
            // Cloud needs both lists: with only the close list, or below with only the action
            // list, it closes at once, and the listed action is not run.
            m_game.Run("send Cloud:action_open {\"action_param\":{\"action_close_list\":[\"Iap:action_close\"],\"new_scene\":\"WorldMap\"}}");
            Assert.False(WindowManager.GetActive("Cloud"));
            m_game.Run("send Cloud:action_open {\"action_param\":{\"action_list\":[\"IapCard:action_open\"],\"new_scene\":\"WorldMap\"}}");
            Assert.False(WindowManager.GetActive("Cloud"));
            Assert.False(WindowManager.GetActive("IapCard"));
        }

        [Fact]
        public void AResourceTheManifestDoesNotListIsLoggedAndSkipped()
        {
            EmptyAssetCache();
            int fetched = Count(c_world_map_asset);
            // An empty asset_bundle object in game_asset leaves no entry for the WorldMap bundle,
            // so it is logged and not fetched, while the lake file and the actions still go ahead.
            GameFixture.WithTable("game_asset", t => t.SetField("asset_bundle", new JSONObject(JSONObject.Type.OBJECT)), () =>
            {
                List<string> errors = RunCatchingErrors(c_to_world_map, "wait 1");
                Assert.Contains(errors, e => e.Contains("PreAssetDownload Error:asset_bundle, prefab/scene/WorldMap/Prefab/WorldMap"));
                Assert.Equal(fetched, Count(c_world_map_asset));
                Assert.True(AssetUpdateManager.IsAssetDownloaded("static_files", "op_3_all_lake.bytes.txt"));
                Assert.True(WindowManager.GetActive("IapCard"));
            });
            m_game.Run("send IapCard:action_close {}");
        }

        [Fact]
        public void ACachedAssetIsNotFetchedAgain()
        {
            EmptyAssetCache();
            string cached = AssetUpdateManager.GetAssetPath("asset_bundle", "prefab/scene/WorldMap/Prefab/WorldMap");
            Directory.CreateDirectory(Path.GetDirectoryName(cached));
            // A file already at the asset's path counts as downloaded; its text is still "cached"
            // afterwards, showing it was not overwritten, while the lake file is still fetched.
            File.WriteAllText(cached, "cached");
            int fetched = Count(c_world_map_asset);
            int lake_fetched = Count(c_lake_asset);

            m_game.Run(c_to_world_map);
            m_game.Run("wait 1");
            Assert.Equal(fetched, Count(c_world_map_asset));
            Assert.Equal(lake_fetched + 1, Count(c_lake_asset));
            Assert.Equal("cached", File.ReadAllText(cached));
            Assert.True(WindowManager.GetActive("IapCard"));
            m_game.Run("send IapCard:action_close {}");
        }

        [Fact]
        public void AFailedDownloadIsLoggedAndFetchedAgain()
        {
            EmptyAssetCache();
            int fetched = Count(c_world_map_asset);
            Host.GameHost.Server.SetNextError(1);   // the first asset request fails

            // Two seconds of game time leave room for the failed fetch and its retry.
            List<string> errors = RunCatchingErrors(c_to_world_map, "wait 2");
            Assert.Contains(errors, e => e.Contains("[AssetUpdateManager] asset_bundle/prefab/scene/WorldMap/Prefab/WorldMap failed"));
            // Two more fetches: the one that failed and the retry that succeeded.
            Assert.Equal(fetched + 2, Count(c_world_map_asset));
            Assert.True(AssetUpdateManager.IsAssetDownloaded("asset_bundle", "prefab/scene/WorldMap/Prefab/WorldMap"));
            Assert.True(WindowManager.GetActive("IapCard"));
            m_game.Run("send IapCard:action_close {}");
        }

        // ---- the guided buttons' requests ----

        [Fact]
        public void CleaningTheWaitingAnimationsRemovesOneTypeOrAll()
        {
            Dictionary<BUTTON_TYPE, GameObject> load_list = new Dictionary<BUTTON_TYPE, GameObject>();
            GameObject anim = new GameObject("wait_anim");
            load_list.Add(BUTTON_TYPE.DRAGON_SHARD_BUY, anim);

            // BUTTON_TYPE.NONE clears every type in the list, not just one.
            NetParamCtlModel.CleanLoadAnim(load_list, BUTTON_TYPE.NONE);
            Assert.Empty(load_list);
            // Unity's == returns true for a destroyed object, so this shows the animation object
            // was destroyed and not only removed from the dictionary.
            Assert.True(anim == null);
            Assert.False(NetParamCtlModel.IsWaitingForReq(BUTTON_TYPE.DRAGON_SHARD_BUY));
        }
    }
}
