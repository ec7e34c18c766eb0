// Stand-in for UnityEngine.WWW and WWWForm: a real HTTP request (POST with a form, or GET),
// yielded on by a coroutine until it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

        public void AddField(string name, string value) { m_fields.Add(new KeyValuePair<string, string>(name, value ?? string.Empty)); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
    }

    public class WWW : AsyncOperation, IDisposable
    {
        /// <summary>
        /// Requests time out after 30 seconds here, while Unity's WWW sets no timeout of its own.
        /// </summary>
        private static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly Task<byte[]> m_task;

        public string url { get; private set; }

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            m_task = form == null ? Get(url) : Post(url, form);
        }

        private static async Task<byte[]> Get(string url)
        {
            HttpResponseMessage res = await s_client.GetAsync(url).ConfigureAwait(false);
            res.EnsureSuccessStatusCode();
            return await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        private static async Task<byte[]> Post(string url, WWWForm form)
        {
            HttpResponseMessage res = await s_client.PostAsync(url, new FormUrlEncodedContent(form.m_fields)).ConfigureAwait(false);
            res.EnsureSuccessStatusCode();
            return await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
        }

        public override bool isDone { get { return m_task.IsCompleted; } }

        public string error
        {
            get
            {
                if (!m_task.IsCompleted || m_task.Status == TaskStatus.RanToCompletion) return null;
                return m_task.Exception == null ? "cancelled" : m_task.Exception.GetBaseException().Message;
            }
        }

        public byte[] bytes { get { return m_task.Status == TaskStatus.RanToCompletion ? m_task.Result : new byte[0]; } }

        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        /// <summary>
        /// Does nothing here, unlike Unity, whose Dispose aborts a request that is still running.
        /// </summary>
        public void Dispose() { }
    }
}
