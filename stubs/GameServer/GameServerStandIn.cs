// Stand-in for the game server: HTTP on 127.0.0.1 and a free port, in-process. It records the
// requests it gets and answers each with success (or with the error code a test set for the
// next answer).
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
                byte[] data = Encoding.UTF8.GetBytes("{\"ret\":" + error + "}");
                ctx.Response.ContentType = "application/json";
                ctx.Response.OutputStream.Write(data, 0, data.Length);
                ctx.Response.Close();
            }
        }

        public void Dispose()
        {
            m_listener.Close();
        }
    }
}
