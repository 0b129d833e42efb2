// Stand-in for the Unity engine's WWW, WWWForm and UnityWebRequest: real HTTP with HttpClient.
// The setting UNITY_URL_MAP ("https://a.example/=http://127.0.0.1:8123/a/;...") points outside
// addresses at this machine; any other address outside this machine fails at once, as offline.
// A request finishes by the next frame (the loop waits a few seconds at most), so runs repeat.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    internal static class Http
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        static readonly List<Task> s_Pending = new List<Task>();
        static readonly List<Action> s_Done = new List<Action>();

        internal static string Map(string url)
        {
            string map = Environment.GetEnvironmentVariable("UNITY_URL_MAP") ?? "";
            foreach (string pair in map.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int i = pair.IndexOf('=');
                if (i > 0 && url.StartsWith(pair.Substring(0, i), StringComparison.OrdinalIgnoreCase))
                    return pair.Substring(i + 1) + url.Substring(i);
            }
            return url;
        }

        internal class Response
        {
            public long code;
            public byte[] data = new byte[0];
            public string error;
            public Dictionary<string, string> headers = new Dictionary<string, string>();
        }

        /// Starts the request; done is called at the start of a later frame, never at once, as in Unity.
        internal static void Send(string method, string url, byte[] body, Dictionary<string, string> headers, Action<Response> answer)
        {
            Action<Response> done = r => { lock (s_Done) s_Done.Add(() => answer(r)); };
            string mapped = Map(url);
            Uri uri;
            if (!Uri.TryCreate(mapped, UriKind.Absolute, out uri)) { done(new Response { error = "Malformed URL" }); return; }
            if (uri.IsFile)
            {
                done(File.Exists(uri.LocalPath) ? new Response { code = 200, data = File.ReadAllBytes(uri.LocalPath) } : new Response { error = "Cannot open file" });
                return;
            }
            if (!uri.IsLoopback) { done(new Response { error = "Cannot resolve destination host" }); return; }
            Task t = Task.Run(async () =>
            {
                Response r = new Response();
                try
                {
                    var req = new HttpRequestMessage(new HttpMethod(method), uri);
                    if (body != null) req.Content = new ByteArrayContent(body);
                    foreach (var h in headers)
                    {
                        if (h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            if (req.Content == null) req.Content = new ByteArrayContent(new byte[0]);
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                        else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    using (HttpResponseMessage res = await s_Client.SendAsync(req))
                    {
                        r.code = (long)res.StatusCode;
                        r.data = await res.Content.ReadAsByteArrayAsync();
                        foreach (var h in res.Headers.Concat(res.Content.Headers)) r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                        if (r.code >= 400) r.error = "HTTP/1.1 " + r.code + " " + res.ReasonPhrase;
                    }
                }
                catch (Exception e) { r.error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host"; }
                done(r);
            });
            lock (s_Pending) s_Pending.Add(t);
        }

        /// Called by the loop each frame: waits (a few seconds at most) for requests in flight, then
        /// hands on their answers.
        internal static void Settle()
        {
            Task[] pending;
            lock (s_Pending) { pending = s_Pending.ToArray(); s_Pending.Clear(); }
            if (pending.Length > 0) Task.WaitAll(pending, TimeSpan.FromSeconds(6));
            Action[] done;
            lock (s_Done) { done = s_Done.ToArray(); s_Done.Clear(); }
            foreach (Action a in done) a();
        }
    }

    public class UploadHandler { internal byte[] m_Data; public byte[] data { get { return m_Data; } } }
    public class UploadHandlerRaw : UploadHandler { public UploadHandlerRaw(byte[] data) { m_Data = data; } }
    public class DownloadHandler
    {
        internal byte[] m_Data = new byte[0];
        public string text { get { return Encoding.UTF8.GetString(m_Data); } }
    }
    public class DownloadHandlerBuffer : DownloadHandler { }
    public class UnityWebRequestAsyncOperation : AsyncOperation { public UnityWebRequest webRequest; }

    public class UnityWebRequest : IDisposable
    {
        public string url, method;
        public UploadHandler uploadHandler;
        public DownloadHandler downloadHandler;
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        public string error;
        public long responseCode;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
        }
        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url, "GET", new DownloadHandlerBuffer(), null); }

        public void SetRequestHeader(string name, string value) { m_Headers[name] = value; }
        public string GetResponseHeader(string name) { string v; return m_ResponseHeaders.TryGetValue(name.ToUpperInvariant(), out v) ? v : null; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            Http.Send(method, url, uploadHandler == null ? null : uploadHandler.data, m_Headers, r =>
            {
                responseCode = r.code; error = r.error; m_ResponseHeaders = r.headers;
                if (downloadHandler != null) downloadHandler.m_Data = r.data;
                op.m_Done = true;
            });
            return op;
        }
        /// <summary>
        /// Empty here; Unity's Dispose frees the request and, by default, its upload and download
        /// handlers.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { m_Fields.Add(new KeyValuePair<string, string>(name, value)); }
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value ?? "")))); }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        volatile bool m_Done;
        byte[] m_Data = new byte[0];
        public string url;
        public string error;
        public Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, new Dictionary<string, string>()) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Networking.Http.Send(postData == null ? "GET" : "POST", url, postData, headers ?? new Dictionary<string, string>(), r =>
            {
                m_Data = r.data; error = r.error; responseHeaders = r.headers;
                m_Done = true;
            });
        }
        public override bool keepWaiting { get { return !m_Done; } }
        public bool isDone { get { return m_Done; } }
        public string text { get { return Encoding.UTF8.GetString(m_Data); } }
        public Texture2D texture
        {
            get { Texture2D t = new Texture2D(2, 2) { name = url }; t.LoadImage(m_Data); return t; }
        }
        public void Dispose() { }
    }
}
