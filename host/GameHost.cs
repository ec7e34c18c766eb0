// The example host: does Unity's part and no more. It starts the game server stand-in, points
// the game at it through the player's config (the developer menu's setting), creates a
// GameObject with GameStart, runs the frame loop, and carries out the player's commands.
using System.Collections;
using System.Text;
using System.Text.Json;
using GameServer;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// All state is static: Start runs once, then Execute runs for each input line, as Main does.
    /// </summary>
    public static class GameHost
    {
        /// <summary>
        /// Null until Start sets it; the quit command checks for that before disposing it.
        /// </summary>
        public static GameServerStandIn Server { get; private set; }

        public static void Start()
        {
            Server = new GameServerStandIn();
            // Serializing the URL gives a quoted JSON string, so the field holds a JSON string
            // value. Each ModifyField call reloads and rewrites the whole config file, so the
            // second call keeps the first field.
            ConfigUtil.ModifyField(ConfigType.MEAU_SERVER_URL, new JSONObject(JsonSerializer.Serialize(Server.Url)));
            ConfigUtil.ModifyField(ConfigType.MEAU_SOCKET_URL, new JSONObject(JsonSerializer.Serialize("127.0.0.1:" + Server.Port)));
            GameObject go = new GameObject("GameStart");
            GameStart game_start = go.AddComponent<GameStart>();
            game_start.m_base_font = new Font[] { new Font() }; // the scene's font

            EngineLoop.RunUntilIdle();
        }

        /// <summary>Carries out one command line; returns what it prints, or null on quit.</summary>
        public static string Execute(string line)
        {
            line = line.Trim();
            // A blank line prints nothing and runs no frames, because it returns before
            // RunUntilIdle.
            if (line.Length == 0) return string.Empty;
            // The line splits at the first space only, so "send Plugin:action_x {\"a\": 1}" gives
            // the command "send" and a rest that still holds the spaces inside the JSON.
            string[] parts = line.Split(new[] { ' ' }, 2);
            string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            string output = string.Empty;
            switch (parts[0])
            {
                case "send":
                    {
                        string[] args = rest.Split(new[] { ' ' }, 2);
                        // Without a JSON part the message gets an empty Hashtable. JSON that is
                        // not an object fails the cast, and text that is not JSON makes Parse
                        // throw.
                        Hashtable hash = args.Length > 1 ? (Hashtable)ToValue(JsonDocument.Parse(args[1]).RootElement) : new Hashtable();
                        MsgManager.Broadcast(args[0], hash);
                        break;
                    }
                case "click":
                    {
                        GameObject go = FindObject(rest);
                        // Returns before the frame loop, so a failed lookup advances nothing.
                        if (go == null) return "not found: " + rest;
                        UICamera.Click(go);
                        break;
                    }
                case "input":
                    {
                        // A limit of three keeps the spaces in the text: "input Login form/name_in
                        // hello world" finds "Login form/name_in" and sets the value "hello
                        // world". Without a text the value becomes empty.
                        string[] args = rest.Split(new[] { ' ' }, 3);
                        GameObject go = args.Length > 1 ? FindObject(args[0] + " " + args[1]) : null;
                        if (go == null) return "not found: " + rest;
                        go.GetComponent<UIInput>().value = args.Length > 2 ? args[2] : string.Empty;
                        break;
                    }
                case "show":
                    {
                        WindowBaseCtl ctl = WindowManager.GetWindow(rest);
                        if (ctl == null) return rest + ": no window";
                        // A window whose root object is inactive counts as closed, and nothing is
                        // listed for it.
                        if (!ctl.gameObject.activeSelf) return rest + ": closed";
                        StringBuilder sb = new StringBuilder();
                        Show(ctl.transform, 0, sb);
                        output = sb.ToString();
                        break;
                    }
                case "wait":
                    // The invariant culture makes "0.5" parse the same in any locale; text that is
                    // not a number throws.
                    EngineLoop.Advance(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    Application.Quit();
                    if (Server != null) Server.Dispose();
                    // Null is what makes Main stop reading input.
                    return null;
                default:
                    return "unknown command: " + parts[0];
            }
            // Each command that gets here runs the loop until idle, so a later "show" sees what a
            // click or a send changed.
            EngineLoop.RunUntilIdle();
            return output;
        }

        // "Plugin path/to/object": the object under the window, by path (whose first name may be
        // anywhere in the window); a placeholder window (missing art) has every object that is
        // asked for
        private static GameObject FindObject(string spec)
        {
            string[] args = spec.Split(new[] { ' ' }, 2);
            WindowBaseCtl ctl = WindowManager.GetWindow(args[0]);
            // A spec without a path, or one naming an unknown window, finds nothing.
            if (ctl == null || args.Length < 2) return null;
            Transform t = ctl.transform.FindExisting(args[1]);
            if (t == null)
            {
                string[] path = args[1].Split(new[] { '/' }, 2);
                Transform first = FindDeep(ctl.transform, path[0]);
                // Example "Login panel/ok_btn": when the full path is not found, "panel" is
                // searched for at any depth and "ok_btn" is looked up under it. With a one-name
                // path, the deep match itself is the result.
                t = first == null || path.Length == 1 ? first : first.FindExisting(path[1]);
            }
            if (t == null) t = ctl.transform.Find(args[1]);
            return t == null ? null : t.gameObject;
        }

        /// <summary>
        /// Depth-first: a child's whole subtree is searched before its next sibling, so a deep
        /// match under an earlier child wins over a shallower one under a later child.
        /// </summary>
        private static Transform FindDeep(Transform parent, string name)
        {
            foreach (Transform child in parent)
            {
                if (child.name == name) return child;
                Transform found = FindDeep(child, name);
                if (found != null) return found;
            }
            return null;
        }

        // the window's active objects, with their label and input texts and sprite names
        private static void Show(Transform t, int depth, StringBuilder sb)
        {
            // An inactive object is skipped together with its whole subtree.
            if (!t.gameObject.activeSelf) return;
            // Two spaces per level, giving lines such as `  ok_btn "OK" [btn_bg]`.
            sb.Append(new string(' ', depth * 2)).Append(t.name);
            // Only the first UILabel, UIInput and UISprite of an object are shown.
            UILabel label = t.gameObject.GetComponents<UILabel>().Length > 0 ? t.gameObject.GetComponents<UILabel>()[0] : null;
            if (label != null) sb.Append(" \"").Append(label.text).Append('"');
            UIInput input = t.gameObject.GetComponents<UIInput>().Length > 0 ? t.gameObject.GetComponents<UIInput>()[0] : null;
            if (input != null) sb.Append(" \"").Append(input.value).Append('"');
            UISprite sprite = t.gameObject.GetComponents<UISprite>().Length > 0 ? t.gameObject.GetComponents<UISprite>()[0] : null;
            if (sprite != null && sprite.spriteName.Length > 0) sb.Append(" [").Append(sprite.spriteName).Append(']');
            // Main trims the newline after the last object.
            sb.Append('\n');
            foreach (Transform child in t) Show(child, depth + 1, sb);
        }

        /// <summary>JSON as the game's parameters: objects as Hashtable, arrays as ArrayList, whole numbers as int (long when large).</summary>
        public static object ToValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Hashtable hash = new Hashtable();
                    // If a key repeats, the later value overwrites the earlier one.
                    foreach (JsonProperty p in e.EnumerateObject()) hash[p.Name] = ToValue(p.Value);
                    return hash;
                case JsonValueKind.Array:
                    ArrayList list = new ArrayList();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(ToValue(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    int i; long l;
                    // Numbers try int, then long, then float: 5 gives int 5, 3000000000 gives a
                    // long, 1.5 gives 1.5f. The float is narrowed from a double.
                    if (e.TryGetInt32(out i)) return i;
                    if (e.TryGetInt64(out l)) return l;
                    return (float)e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                // JSON null gives null.
                default: return null;
            }
        }
    }
}
