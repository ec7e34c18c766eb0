/*
 * Checks the data side of the shared game. It covers what login leaves behind, how a base-data
 * module is parsed and written back, the rename request and its refusals, a server error code,
 * collecting a card, module md5 tracking, byte-exact caching of a downloaded asset, and a
 * world-map transition whose package is missing from the manifest. Tests set server tables
 * directly through DataManager.SetTable and read the requests the host's server received through
 * Count.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Game.Tests.GameFixture;

namespace Game.Tests
{
    [Collection("game")]
    public class DataTests
    {
        private readonly GameFixture m_game;

        public DataTests(GameFixture game) { m_game = game; }

        [Fact]
        public void LoginFillsTheTablesFromTheServerAndClosesTheLoginWindow()
        {
            // Nothing here logs in; this state comes from the fixture's GameHost.Start, which runs
            // once for the whole collection.
            Assert.True(DataManager.LoginOver);
            Assert.Equal(10001, UserData.GetUserId());
            Assert.Null(WindowManager.GetWindow("Login_uiwindow"));
            // Label 38 puts its argument into the text, so "5" comes back as "Own: 5".
            Assert.Equal("Own: 5", DocmData.GetEscLabel(38, "5"));
            Assert.NotEqual(0, Count("command=getdata", "key0=doc_label"));
        }

        [Fact]
        public void DocmBaseDataParsesAModuleAndWritesItBack()
        {
            DocmBaseData data = new DocmBaseData();
            // Row ids arrive as JSON keys, and InitBaseData reads them as numbers, which is why
            // doc_age[2] is the row keyed "2".
            DataManager.SetTable("doc_age", new JSONObject("{\"1\":{\"name\":\"Bronze\"},\"2\":{\"name\":\"Iron\"}}"), null, null);
            Assert.True(data.InitBaseData("doc_age"));
            Assert.Equal("Iron", data.doc_age[2].name);

            // ToJson writes the module under its name with string row keys again, so the round
            // trip is checked through written["doc_age"]["1"].
            JSONObject written = new JSONObject(data.ToJson());
            Assert.Equal("Bronze", written["doc_age"]["1"]["name"].str);

            DataManager.SetTable("doc_chat", new JSONObject("{\"x\":{}}"), null, null);
            Assert.False(data.InitBaseData("doc_chat")); // a row id that is not a number
        }

        [Fact]
        public void RenameReachesTheServerWithTheNewNameAndClosesTheWindow()
        {
            m_game.Run("send HeroChangeName:action_open {}");
            m_game.Run("input HeroChangeName change_name_input Smaug");
            Assert.Contains("use_status", m_game.Run("show HeroChangeName")); // the owned rename card is used
            m_game.Run("click HeroChangeName use_btn");

            // All three fields must sit in one request: the command, the new name as key0, and 208
            // as key3.
            Assert.NotEqual(0, Count("command=change_dragon_name", "key0=Smaug", "key3=208"));
            Assert.False(WindowManager.GetActive("HeroChangeName"));
        }

        [Theory]
        [InlineData("")]      // empty
        [InlineData("Ember")] // unchanged
        public void BadNameOpensTheErrorAndSendsNothing(string name)
        {
            // Earlier tests already sent renames, so the count is taken first; only a rise would
            // mean this input went out.
            int before = Count("command=change_dragon_name");
            m_game.Run("send HeroChangeName:action_open {}");
            // With the empty input the command ends in a space, and the window must refuse the
            // name before any request.
            m_game.Run("input HeroChangeName change_name_input " + name);
            m_game.Run("click HeroChangeName use_btn");

            Assert.Equal(before, Count("command=change_dragon_name"));
            Assert.True(WindowManager.GetActive("Error"));
            Assert.True(WindowManager.GetActive("HeroChangeName"));
            // Both windows are closed here so that later tests do not find them open.
            m_game.Run("click Error ok_btn");
            m_game.Run("click HeroChangeName topright_button");
        }

        [Fact]
        public void ServerErrorCodeReachesGetErrCodeAndTheErrorWindow()
        {
            m_game.Run("send HeroChangeName:action_open {}");
            m_game.Run("input HeroChangeName change_name_input Smaug");
            // The host's server answers the next request with code 20001, which must come out as
            // the gems message in the Error window.
            Host.GameHost.Server.SetNextError(20001);
            m_game.Run("click HeroChangeName use_btn");

            Assert.Contains("content_lb \"Not enough gems.\"", m_game.Run("show Error"));
            Assert.True(WindowManager.GetActive("HeroChangeName")); // stays open after the error
            m_game.Run("click Error ok_btn");
            m_game.Run("click HeroChangeName topright_button");
        }

        [Fact]
        public void IapCardShowsTheCardAndCollectsIt()
        {
            m_game.Run("send IapCard:action_open {}");
            string shown = m_game.Run("show IapCard");
            Assert.Contains("info_desc \"7-day card: collect your gems every day.\"", shown);
            Assert.Contains("reward_num \"100\"", shown);
            Assert.Contains("reward_num \"x5\"", shown);

            // Counting from before keeps the check true whatever earlier tests sent; one click
            // must add exactly one request.
            int before = Count("command=collect_iap_card");
            m_game.Run("click IapCard collect_btn");
            Assert.Equal(before + 1, Count("command=collect_iap_card"));
            Assert.False(WindowManager.GetActive("IapCard"));
        }

        [Fact]
        public void Md5ChangeOfAModuleThatNeedsReloadAsksForReload()
        {
            bool need_reload = false;
            List<string> modules = null;
            Md5Model.Init();
            // In each op_md5 entry the first element is the hash. Here a changed hash under 0 only
            // lists the module in modules, while a changed hash under 1 sets need_reload. The last
            // SetTable argument rises with each version.
            DataManager.SetTable("op_md5", new JSONObject("{\"doc_label\":[\"a\",0],\"doc_item\":[\"b\",1]}"), null, 1);
            Md5Model.CheckAndUpdateMd5(ref need_reload, ref modules);
            Assert.Equal("a", Md5Model.GetModuleMd5("doc_label"));

            DataManager.SetTable("op_md5", new JSONObject("{\"doc_label\":[\"c\",0],\"doc_item\":[\"b\",1]}"), null, 2);
            // need_reload and modules are passed by ref, so the values from the first call are
            // still in them here.
            Md5Model.CheckAndUpdateMd5(ref need_reload, ref modules);
            Assert.False(need_reload);
            Assert.Equal(new List<string> { "doc_label" }, modules);

            DataManager.SetTable("op_md5", new JSONObject("{\"doc_label\":[\"c\",0],\"doc_item\":[\"d\",1]}"), null, 3);
            Md5Model.CheckAndUpdateMd5(ref need_reload, ref modules);
            Assert.True(need_reload);
            // Once a reload is asked for, the stored module hashes no longer count as initialised.
            Assert.False(Md5Model.IsInitModuleMd5());
        }

        [Fact]
        public void ADownloadedBinaryAssetIsCachedByteForByte()
        {
            byte[] data = { 0x89, 0x50, 0x4E, 0x47, 0xFF, 0x00, 0xC3, 0x28, 0x80 };
            File.WriteAllBytes(Path.Combine(System.AppContext.BaseDirectory, "data", "assets", "static_files", "probe.png"), data);
            string cached = AssetUpdateManager.GetAssetPath("static_files", "probe.png");
            // Deleting the cached copy makes the file compared below come from this download and
            // not from an earlier run.
            File.Delete(cached);
            AssetUpdateManager.TryDownLoadAsset(new AssetInfo { m_pkg_name = "static_files", m_asset_name = "probe.png", m_size = data.Length }, 0);
            // The download is carried out by the engine's frames; wait 1 runs them before the
            // cached file is read.
            m_game.Run("wait 1");
            Assert.Equal(data, File.ReadAllBytes(cached));
        }

        [Fact]
        public void AWorldMapTransitionWhoseLakeFileTheManifestDoesNotListStillRunsItsActions()
        {
            // Removing the persisted static_files folder makes sure no file of that package is
            // already on disk.
            string lake_dir = Path.Combine(Application.persistentDataPath, "static_files");
            if (Directory.Exists(lake_dir))
                Directory.Delete(lake_dir, true);
            List<string> exceptions = new List<string>();
            // Exceptions reach the test only as log messages, so the callback keeps those of type
            // Exception, and the list must stay empty.
            Application.LogCallback catcher = (condition, stack, type) => { if (type == LogType.Exception) exceptions.Add(condition); };
            Application.logMessageReceived += catcher;
            // WithTable replaces the static_files entry of game_asset with an empty object for the
            // body and restores the table afterwards.
            WithTable("game_asset", t => t.SetField("static_files", new JSONObject(JSONObject.Type.OBJECT)), () =>
            {
                // The Cloud message carries the actions to run after the scene change; the test
                // expects IapCard open and Cloud closed afterwards.
                m_game.Run("send Cloud:action_open {\"action_param\":{\"action_list\":[\"IapCard:action_open\"],"
                    + "\"action_close_list\":[\"Iap:action_close\"],\"new_scene\":\"WorldMap\"}}");
                m_game.Run("wait 1");
                Assert.True(WindowManager.GetActive("IapCard"));
                Assert.False(WindowManager.GetActive("Cloud"));
            });
            Application.logMessageReceived -= catcher;
            Assert.Empty(exceptions);
            // The transition leaves IapCard open, so it is closed here.
            m_game.Run("send IapCard:action_close {}");
        }
    }
}
