using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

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
            Assert.True(DataManager.LoginOver);
            Assert.Equal(10001, UserData.GetUserId());
            Assert.Null(WindowManager.GetWindow("Login_uiwindow"));
            Assert.Equal("Own: 5", DocmData.GetEscLabel(38, "5"));
            Assert.Contains(Host.GameHost.Server.Requests, r => r.Contains("command=getdata") && r.Contains("key0=doc_label"));
        }

        [Fact]
        public void DocmBaseDataParsesAModuleAndWritesItBack()
        {
            DocmBaseData data = new DocmBaseData();
            DataManager.SetTable("doc_age", new JSONObject("{\"1\":{\"name\":\"Bronze\"},\"2\":{\"name\":\"Iron\"}}"), null, null);
            Assert.True(data.InitBaseData("doc_age"));
            Assert.Equal("Iron", data.doc_age[2].name);

            JSONObject written = new JSONObject(data.ToJson());
            Assert.Equal("Bronze", written["doc_age"]["1"]["name"].str);

            DataManager.SetTable("doc_chat", new JSONObject("{\"x\":{}}"), null, null);
            Assert.False(data.InitBaseData("doc_chat")); // a row id that is not a number
        }

        [Fact]
        public void ServerErrorCodeReachesGetErrCodeAndTheErrorWindow()
        {
            Host.GameHost.Server.SetNextError(20001);
            MdNetParam mdnp = new MdNetParam(Const.s_server_url, "buy");
            MonoBehaviour runner = WindowManager.GetUIRoot().GetComponent<UICamera>();
            runner.StartCoroutine(NetProtocol.SyncRequest(mdnp));
            EngineLoop.RunUntilIdle();

            Assert.Equal(20001, NetProtocol.GetErrCode(mdnp));
            EngineLoop.RunUntilIdle();
            Assert.Contains("content_lb \"Not enough gems.\"", m_game.Run("show Error"));
            m_game.Run("click Error ok_btn");
        }

        [Fact]
        public void Md5ChangeOfAModuleThatNeedsReloadAsksForReload()
        {
            bool need_reload = false;
            List<string> modules = null;
            Md5Model.Init();
            DataManager.SetTable("op_md5", new JSONObject("{\"doc_label\":[\"a\",0],\"doc_item\":[\"b\",1]}"), null, 1);
            Md5Model.CheckAndUpdateMd5(ref need_reload, ref modules);
            Assert.Equal("a", Md5Model.GetModuleMd5("doc_label"));

            DataManager.SetTable("op_md5", new JSONObject("{\"doc_label\":[\"c\",0],\"doc_item\":[\"b\",1]}"), null, 2);
            Md5Model.CheckAndUpdateMd5(ref need_reload, ref modules);
            Assert.False(need_reload);
            Assert.Equal(new List<string> { "doc_label" }, modules);

            DataManager.SetTable("op_md5", new JSONObject("{\"doc_label\":[\"c\",0],\"doc_item\":[\"d\",1]}"), null, 3);
            Md5Model.CheckAndUpdateMd5(ref need_reload, ref modules);
            Assert.True(need_reload);
            Assert.False(Md5Model.IsInitModuleMd5());
        }
    }
}
