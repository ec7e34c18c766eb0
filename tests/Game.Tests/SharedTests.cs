/*
 * Runs shared helpers against the live game that GameFixture provides: label escaping, table
 * versioning after a request, message names built from clicked list items, action lookup, and
 * sprite depth. Both test classes sit in the "game" xUnit collection, so they run one after
 * another on the same fixture rather than in parallel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("game")]
    public class SharedTests
    {
        private readonly GameFixture m_game;

        public SharedTests(GameFixture game) { m_game = game; }

        [Fact]
        public void LabelWithTwoValuesFillsBothEscapes()
        {
            // Values joined by '&' fill the label's escapes in order, so "3&10" under label 8
            // gives "3/10", while a single value fills label 38's only escape.
            Assert.Equal("3/10", DocmData.GetEscLabel(8, "3&10"));
            Assert.Equal("Own: 5", DocmData.GetEscLabel(38, "5"));
        }

        [Fact]
        public void EachNewContentOfATableIsANewVersion()
        {
            long before = DataManager.GetTable("svr_player").m_seq_num;
            GameObject go = new GameObject("probe_request");
            // A coroutine needs a live component to run on, so a throwaway object hosts the
            // request and is destroyed once the loop has drained it.
            go.AddComponent<MonoBehaviour>().StartCoroutine(NetProtocol.SyncRequest(new MdNetParam(Const.s_server_url, "ping")));
            EngineLoop.RunUntilIdle();
            Object.DestroyImmediate(go);
            Assert.NotEqual(before, DataManager.GetTable("svr_player").m_seq_num);
        }

        [Fact]
        public void ListItemClickCarriesOneDAPerParameterAndADisabledButtonTakesNoClick()
        {
            List<string> seen = new List<string>();
            // Each bracketed parameter in a clicked name adds one "_d_" to the message name, so
            // "[0][101]crystal_mat_item" reaches the two-segment listener and "[50gems]iap_item"
            // reaches the one-segment listener.
            MsgManager.AddListener("IapDelayPurchase:action__d__d_crystal_mat_item", new Callback<Hashtable>(h => seen.Add("two")));
            MsgManager.AddListener("IapDelayPurchase:action__d_iap_item", new Callback<Hashtable>(h => seen.Add("one")));
            MsgManager.AddListener("IapDelayPurchase:action_filter_btn", new Callback<Hashtable>(h => seen.Add("disabled")));
            m_game.Run("send IapDelayPurchase:action_open {\"gem\":50}");

            m_game.Run("click IapDelayPurchase [0][101]crystal_mat_item");
            m_game.Run("click IapDelayPurchase [50gems]iap_item");
            WindowManager.GetWindow("IapDelayPurchase").transform.Find("filter_btn").gameObject.AddComponent<UIButton>().isEnabled = false;
            m_game.Run("click IapDelayPurchase filter_btn");
            m_game.Run("click IapDelayPurchase ok_btn");

            Assert.Equal(new[] { "two", "one" }, seen);
        }

        [Fact]
        public void ActionsAreFoundByIdForAResearchAndAForge()
        {
            GameFixture.WithTable("svr_p_action_list", actions =>
            {
                actions.AddField("9301", new JSONObject("{\"type\":3,\"status\":1,\"begin\":1,\"end\":2000000000,\"cost\":60,\"src_name\":\"\",\"src_coord\":[0,0],\"src_aid\":0,\"can_help\":0,\"param\":{\"id\":101}}"));
                actions.AddField("9401", new JSONObject("{\"type\":4,\"status\":1,\"begin\":1,\"end\":2000000000,\"cost\":60,\"src_name\":\"\",\"src_coord\":[0,0],\"src_aid\":0,\"can_help\":0,\"param\":{\"game_id\":1001}}"));
            }, () =>
            {
                Assert.Equal(9301, ActionModel.GetActionDetail(9301, (int)Const.ACTION_ENUM.ACTION_RESEARCH).m_action_id);
                Assert.Equal(9401, ActionModel.GetActionDetail(9401, 4).m_action_id);
                // An unknown id returns an ActionDetail holding INVALID_ACTION_ID rather than
                // null, which is why m_action_id can be read straight off the result.
                Assert.Equal(ActionDetail.INVALID_ACTION_ID, ActionModel.GetActionDetail(9999).m_action_id);
                List<ActionDetail> forging = ActionModel.GetActionDetailList(Const.ACTION_ENUM.EQUIP_FORGE, 0);
                Assert.Equal(9401, Assert.Single(forging).m_action_id);
            });
        }

        [Fact]
        public void ABackgroundWithoutAWidgetGetsASprite()
        {
            GameObject bg = new GameObject("bg");
            // The bare object has no widget, so a UISprite is added and given the negated depth: 2
            // becomes -2.
            UiUtil.SetShadowItemDepth(bg.transform, 2);
            Assert.Equal(-2, bg.GetComponent<UISprite>().depth);
            Object.DestroyImmediate(bg);
        }
    }
}
