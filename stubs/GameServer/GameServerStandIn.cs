// Stand-in for the game server: HTTP on 127.0.0.1 and a free port, in-process. It serves the
// static modules (getdata key0=module) and the player's tables (svr_*) from the JSON files in
// data/, the downloadable assets (GET ...?asset=<pkg>/<name>) from data/assets/, answers every
// other command with success and the player's tables, records the requests it gets, and lets a
// test set the error code of its next answer (an asset's answer then fails).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    public sealed class GameServerStandIn : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly object m_lock = new object();
        private readonly List<string> m_requests = new List<string>();
        private int m_next_error;

        public int Port { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port; } }

        public GameServerStandIn()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            m_listener.Prefixes.Add(Url + "/");
            m_listener.Start();
            Thread thread = new Thread(Serve) { IsBackground = true, Name = "GameServerStandIn" };
            thread.Start();
        }

        /// <summary>The requests received so far: path and query, then the body.</summary>
        public List<string> Requests { get { lock (m_lock) return new List<string>(m_requests); } }

        /// <summary>The next answer carries this error code.</summary>
        public void SetNextError(int code) { lock (m_lock) m_next_error = code; }

        private void Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = m_listener.GetContext(); }
                catch (Exception) { return; }
                string body;
                using (StreamReader reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                int error;
                lock (m_lock)
                {
                    m_requests.Add(ctx.Request.Url.PathAndQuery + (body.Length > 0 ? " " + body : string.Empty));
                    error = m_next_error;
                    m_next_error = 0;
                }
                string asset = ctx.Request.QueryString["asset"];
                if (asset != null)
                {
                    ServeAsset(ctx.Response, asset, error);
                    continue;
                }
                byte[] data = Encoding.UTF8.GetBytes(Answer(body, error));
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(data, 0, data.Length);
                ctx.Response.Close();
            }
        }

        // a downloadable asset (asset=<pkg>/<name>) from data/assets/; 404 if missing, 500 when an error was set
        private static void ServeAsset(HttpListenerResponse response, string asset, int error)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "data", "assets", asset);
            if (error != 0)
                response.StatusCode = 500;
            else if (asset.Contains("..") || !File.Exists(file))
                response.StatusCode = 404;
            else
            {
                byte[] data = File.ReadAllBytes(file);
                response.OutputStream.Write(data, 0, data.Length);
            }
            response.Close();
        }

        private static string Table(string name)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "data", name + ".json");
            return File.Exists(file) ? "\"" + name + "\":" + File.ReadAllText(file) : null;
        }

        private static string Answer(string body, int error)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                string[] kv = pair.Split(new[] { '=' }, 2);
                if (kv.Length == 2) form[WebUtility.UrlDecode(kv[0])] = WebUtility.UrlDecode(kv[1]);
            }
            List<string> tables = new List<string>();
            string command;
            form.TryGetValue("command", out command);
            if (error == 0 && command == "getdata")
            {
                string module;
                string table = form.TryGetValue("key0", out module) && !module.Contains("/") && !module.Contains("..") ? Table(module) : null;
                if (table != null) tables.Add(table);
            }
            else if (error == 0)
            {
                foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data"), "svr_*.json"))
                    tables.Add(Table(Path.GetFileNameWithoutExtension(file)));
            }
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            return "{\"ret\":" + error + ",\"svr_time\":" + now + ",\"data\":{" + string.Join(",", tables) + "}}";
        }

        public void Dispose()
        {
            m_listener.Close();
        }
    }
}
