// Starts the game once per run exactly as the host does; the game's state is static, so every
// test class shares it in one collection that does not run in parallel.
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public sealed class GameFixture
    {
        public GameFixture()
        {
            Debug.s_echo = false;
            GameHost.Start();
        }

        /// <summary>Runs body with a server table changed as change says, then puts the table back.</summary>
        public static void WithTable(string name, System.Action<JSONObject> change, System.Action body)
        {
            DataTable table = DataManager.GetTable(name);
            JSONObject saved = table == null ? null : table.m_data;
            JSONObject changed = saved == null ? new JSONObject(JSONObject.Type.OBJECT) : new JSONObject(saved.ToString());
            change(changed);
            DataManager.SetTable(name, changed, null, null);
            try
            {
                body();
            }
            finally
            {
                DataManager.SetTable(name, saved, null, null);
            }
        }

        /// <summary>Runs a host command and fails on one the host could not carry out.</summary>
        public string Run(string command)
        {
            string output = GameHost.Execute(command);
            Assert.DoesNotContain("not found", output);
            return output;
        }
    }

    [CollectionDefinition("game")]
    public sealed class GameCollection : ICollectionFixture<GameFixture> { }
}
