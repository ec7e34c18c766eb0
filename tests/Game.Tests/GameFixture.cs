// Starts the game once per run exactly as the host does; the game's state is static, so every
// test class shares it in one collection that does not run in parallel. Also the helpers the
// tests share: the requests the server stand-in got, a window's objects, closing windows,
// listening for a message, and changing server tables for a while.
using System;
using System.Collections;
using System.Collections.Generic;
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
            // The collection fixture is built once, so the game starts once for every test class.
            GameHost.Start();
        }

        /// <summary>Runs a host command and fails on one the host could not carry out.</summary>
        public string Run(string command)
        {
            string output = GameHost.Execute(command);
            // Any output containing these words fails, even where the command itself worked.
            Assert.DoesNotContain("not found", output);
            return output;
        }

        /// <summary>Closes each of the windows that is open.</summary>
        public void Close(params string[] plugins)
        {
            foreach (string plugin in plugins)
            {
                // A window that is not open is skipped, so closing it sends nothing.
                if (WindowManager.GetActive(plugin))
                    Run("send " + plugin + ":action_close {}");
            }
        }

        /// <summary>Broadcasts a message whose parameters the host's send cannot carry (objects), then
        /// runs the frames until only time-waits are left.</summary>
        public static void Broadcast(string msg, Hashtable hash)
        {
            MsgManager.Broadcast(msg, hash);
            EngineLoop.RunUntilIdle();
        }

        // ---- the requests the server stand-in got ----

        // each request's fields (its query's and its form's), decoded
        private static List<Dictionary<string, string>> Requests()
        {
            List<Dictionary<string, string>> requests = new List<Dictionary<string, string>>();
            foreach (string request in GameHost.Server.Requests)
            {
                // A request is its path, then optionally a space and the form body. For example,
                // "/api?command=x&key0=1 key1=2" gives the fields "command=x&key0=1&key1=2".
                int space = request.IndexOf(' ');
                string path = space < 0 ? request : request.Substring(0, space);
                int query = path.IndexOf('?');
                // If either part is empty, the join leaves an empty pair. The loop drops it
                // because it has no '='.
                string fields = (query < 0 ? string.Empty : path.Substring(query + 1)) + "&" + (space < 0 ? string.Empty : request.Substring(space + 1));
                Dictionary<string, string> form = new Dictionary<string, string>();
                foreach (string pair in fields.Split('&'))
                {
                    // Splits at the first '=' only, so a value holding '=' stays whole. Decoding
                    // comes after the split, so encoded '&' and '=' inside a value do not split
                    // it.
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    // Where a name appears twice, the later value wins, so a form field overrides
                    // a query field of the same name.
                    if (kv.Length == 2) form[System.Net.WebUtility.UrlDecode(kv[0])] = System.Net.WebUtility.UrlDecode(kv[1]);
                }
                requests.Add(form);
            }
            return requests;
        }

        /// <summary>How many requests carried every one of the fields ("name=value").</summary>
        public static int Count(params string[] fields)
        {
            // With no fields every request counts, since TrueForAll holds on an empty array. Each
            // field must contain '='; one without it throws.
            return Requests().FindAll(form => Array.TrueForAll(fields, field =>
            {
                string[] kv = field.Split(new[] { '=' }, 2);
                string value;
                // Values must match exactly, case included.
                return form.TryGetValue(kv[0], out value) && value == kv[1];
            })).Count;
        }

        /// <summary>The values key0, key1, ... of the last request of the command, joined by ','.</summary>
        public static string LastKeys(string command)
        {
            List<Dictionary<string, string>> sent = Requests().FindAll(form => form.ContainsKey("command") && form["command"] == command);
            // Fails the test if the command was never sent.
            Assert.NotEmpty(sent);
            Dictionary<string, string> last = sent[sent.Count - 1];
            List<string> keys = new List<string>();
            // Stops at the first missing index: with key0 and key2 but no key1, only key0's value
            // is returned.
            for (int i = 0; last.ContainsKey("key" + i); i++)
                keys.Add(last["key" + i]);
            return string.Join(",", keys);
        }

        // ---- a window's objects ----

        /// <summary>The object at the path in the window as the host finds it (the path's first name
        /// may be anywhere in the window), or null.</summary>
        public static Transform Find(string window, string path)
        {
            // A window GetWindow does not know (null) throws here instead of giving null.
            Transform root = WindowManager.GetWindow(window).transform;
            Transform found = root.FindExisting(path);
            if (found != null)
                return found;
            // Splits at the first '/' only: "a/b/c" looks for a anywhere in the window, then for
            // b/c beneath it.
            string[] parts = path.Split(new[] { '/' }, 2);
            Transform first = Util.GetTrans(root, parts[0]);
            return first == null || parts.Length == 1 ? first : first.FindExisting(parts[1]);
        }

        public static bool Active(string window, string path)
        {
            Transform found = Find(window, path);
            Assert.NotNull(found);
            // activeSelf reads the object's own flag, so an object under an inactive parent still
            // counts as active.
            return found.gameObject.activeSelf;
        }

        public static string Text(string window, string path)
        {
            // Throws if nothing is found or the object has no UILabel.
            return Find(window, path).GetComponent<UILabel>().text;
        }

        // ---- messages and tables ----

        /// <summary>Runs body while listening for the message; body gets what was broadcast with it so far.</summary>
        public static void Listen(string msg, Action<List<Hashtable>> body)
        {
            List<Hashtable> heard = new List<Hashtable>();
            // heard fills as messages arrive, so body sees each one as soon as it is broadcast.
            Callback<Hashtable> listener = h => heard.Add(h);
            MsgManager.AddListener(msg, listener);
            try
            {
                body(heard);
            }
            finally
            {
                // Removed in finally, so a failing assert in body does not leave the listener on
                // for later tests.
                MsgManager.RemoveListener(msg, listener);
            }
        }

        /// <summary>Runs body, then puts each of the server tables back as it was before.</summary>
        public static void KeepTables(Action body, params string[] names)
        {
            JSONObject[] saved = Array.ConvertAll(names, name =>
            {
                DataTable table = DataManager.GetTable(name);
                // The copy goes through text, so changes to the live table do not reach it. A
                // missing table is saved as null, and null is what gets set back.
                return table == null || table.m_data == null ? null : new JSONObject(table.m_data.ToString());
            });
            try
            {
                body();
            }
            finally
            {
                // Restores in reverse order, so if a name is listed twice, its first entry's saved
                // state is set last and wins.
                for (int i = names.Length - 1; i >= 0; i--)
                    DataManager.SetTable(names[i], saved[i], null, null);
            }
        }

        /// <summary>Runs body with a server table changed as change says, then puts the table back.</summary>
        public static void WithTable(string name, Action<JSONObject> change, Action body)
        {
            KeepTables(() =>
            {
                DataTable table = DataManager.GetTable(name);
                // A missing table starts from an empty object.
                JSONObject changed = table == null || table.m_data == null ? new JSONObject(JSONObject.Type.OBJECT) : new JSONObject(table.m_data.ToString());
                change(changed);
                DataManager.SetTable(name, changed, null, null);
                body();
            }, name);
        }

        /// <summary>Sets one field of a server table (the server's next answer brings the table back).</summary>
        public static void SetField(string name, string field, string json_value)
        {
            // The table must exist and hold data, or this throws. Nothing here puts the old value
            // back.
            JSONObject table = new JSONObject(DataManager.GetTable(name).m_data.ToString());
            table.SetField(field, new JSONObject(json_value));
            DataManager.SetTable(name, table, null, null);
        }
    }

    [CollectionDefinition("game")]
    public sealed class GameCollection : ICollectionFixture<GameFixture> { }
}
