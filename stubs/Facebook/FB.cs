// Stand-in for the Facebook Unity SDK (sign-in and social service): not the real SDK. Log-in grants
// the asked permissions to one local user and keeps the token under UNITY_DATA (fb_token.json) for
// the next start; FB.API (refused without a login) answers Graph GETs from the JSON file named by
// FB_GRAPH (path -> response), leaving out the ids a query excludes and the ids deleted before (kept
// under UNITY_DATA, fb_deleted.json), and records POST and DELETE; dialogs and app events print what
// they were asked ("[FB] ...").
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Facebook.Unity
{
    public static class FB
    {
        const string LocalUserId = "10000000001";

        static int nextId = 1000;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn
        {
            get
            {
                AccessToken token = AccessToken.CurrentAccessToken;
                return token != null && token.ExpirationTime > DateTime.UtcNow;
            }
        }

        /// <summary>Initialises at once, takes up the login kept from the last start, then calls back.</summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            AccessToken.CurrentAccessToken = LoadToken();
            if (onInitComplete != null)
                onInitComplete();
        }

        /// <summary>
        /// The body is empty and nothing is logged, while the real SDK records an app activation
        /// event.
        /// </summary>
        public static void ActivateApp()
        {
        }

        /// <summary>
        /// No login dialog appears and the user cannot decline: LogIn grants every asked permission
        /// at once, while the real SDK has the user log in through Facebook and lets them refuse.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LogIn(permissions, callback);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            try
            {
                File.Delete(DataPath("fb_token.json"));
            }
            catch (IOException)
            {
            }
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            // The callback runs before API returns, while the real SDK calls back only after the
            // Graph request completes.
            Graph(query, method, callback, formData);
        }

        /// <summary>The form overload (a WWWForm in the game): its fields are only printed.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, object formData)
        {
            Graph(query, method, callback, formData);
        }

        public static void AppRequest(
            string message,
            IEnumerable<string> to = null,
            IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null,
            int? maxRecipients = null,
            string data = "",
            string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            // The filters, excludeIds, maxRecipients and title arguments are ignored, and the
            // recipients are just the to list (none when it is null), while the real SDK lets the
            // user pick friends in a dialog.
            List<string> recipients = to == null ? new List<string>() : to.ToList();
            string requestId = NewId();
            Say(string.Format("AppRequest message=\"{0}\" to={1} data=\"{2}\" request={3}", message, string.Join(",", recipients), data, requestId));
            FBResult result = new FBResult(ToJson(new Dictionary<string, object> { { "request", requestId }, { "to", string.Join(",", recipients) } }));
            result.To = recipients;
            if (callback != null)
                callback(result);
        }

        public static void ShareLink(
            Uri contentURL = null,
            string contentTitle = "",
            string contentDescription = "",
            Uri photoURL = null,
            FacebookDelegate<IShareResult> callback = null)
        {
            string postId = NewPostId();
            Say(string.Format("ShareLink url={0} title=\"{1}\" description=\"{2}\" photo={3} post={4}", contentURL, contentTitle, contentDescription, photoURL, postId));
            Shared(postId, callback);
        }

        public static void FeedShare(
            string toId = "",
            Uri link = null,
            string linkName = "",
            string linkCaption = "",
            string linkDescription = "",
            Uri picture = null,
            string mediaSource = "",
            FacebookDelegate<IShareResult> callback = null)
        {
            string postId = NewPostId();
            Say(string.Format("FeedShare to={0} link={1} name=\"{2}\" caption=\"{3}\" description=\"{4}\" picture={5} media={6} post={7}",
                toId, link, linkName, linkCaption, linkDescription, picture, mediaSource, postId));
            Shared(postId, callback);
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Say(string.Format("LogAppEvent {0} value={1} params={2}", logEvent,
                valueToSum.HasValue ? valueToSum.Value.ToString(CultureInfo.InvariantCulture) : "none", Pairs(parameters)));
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            Say(string.Format("LogPurchase {0} {1} params={2}", logPurchase.ToString(CultureInfo.InvariantCulture), currency ?? "USD", Pairs(parameters)));
        }

        public static class Mobile
        {
            /// <summary>There is never a deferred app link: calls back with an empty result.</summary>
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                if (callback != null)
                    callback(new FBResult("{}"));
            }
        }

        #region log-in
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // The local user keeps what was granted before and gains what is asked now.
            AccessToken old = IsLoggedIn ? AccessToken.CurrentAccessToken : null;
            List<string> granted = old == null ? new List<string>() : old.Permissions.ToList();
            if (permissions != null)
                foreach (string p in permissions)
                    if (!granted.Contains(p))
                        granted.Add(p);
            string tokenString = old != null ? old.TokenString : "EAAL" + Guid.NewGuid().ToString("N");
            AccessToken token = new AccessToken(tokenString, LocalUserId, DateTime.UtcNow.AddDays(60), granted);
            AccessToken.CurrentAccessToken = token;
            SaveToken(token);

            FBResult result = new FBResult(ToJson(new Dictionary<string, object>
            {
                { "access_token", token.TokenString },
                { "user_id", token.UserId },
                { "granted_permissions", string.Join(",", granted) },
                { "expiration_timestamp", new DateTimeOffset(token.ExpirationTime).ToUnixTimeSeconds() }
            }));
            if (callback != null)
                callback(result);
        }

        static string DataPath(string file)
        {
            string dir = Environment.GetEnvironmentVariable("UNITY_DATA");
            if (string.IsNullOrEmpty(dir))
                dir = "playerdata";
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, file);
        }

        static void SaveToken(AccessToken token)
        {
            string path = DataPath("fb_token.json");
            File.WriteAllText(path, ToJson(new Dictionary<string, object>
            {
                { "user_id", token.UserId },
                { "token", token.TokenString },
                { "permissions", token.Permissions },
                { "expires", token.ExpirationTime.ToString("o", CultureInfo.InvariantCulture) }
            }));
        }

        static AccessToken LoadToken()
        {
            try
            {
                string path = DataPath("fb_token.json");
                if (!File.Exists(path))
                    return null;
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    JsonElement root = doc.RootElement;
                    DateTime expires = DateTime.Parse(root.GetProperty("expires").GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                    if (expires <= DateTime.UtcNow)
                        return null;
                    List<string> permissions = root.GetProperty("permissions").EnumerateArray().Select(e => e.GetString()).ToList();
                    return new AccessToken(root.GetProperty("token").GetString(), root.GetProperty("user_id").GetString(), expires, permissions);
                }
            }
            catch (Exception)
            {
                // A damaged file counts as no login.
                return null;
            }
        }
        #endregion

        #region Graph
        static void Graph(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, object formData)
        {
            FBResult result;
            if (!IsLoggedIn)
            {
                // As the real Graph API does, a call without a token is refused.
                result = ErrorResult("An active access token must be used to query information about the current user.", "OAuthException", 2500);
            }
            else if (method == HttpMethod.GET)
            {
                result = Answer(query ?? "");
            }
            else
            {
                // A POST stores nothing, so a later GET never shows what it made, unlike the real
                // Graph API.
                Say(string.Format("{0} {1} {2}", method, query, FormText(formData)).TrimEnd());
                if (method == HttpMethod.DELETE)
                {
                    List<string> deleted = Deleted();
                    // A deleted id only drops out of later "data" lists; a GET of its own path is
                    // still answered from FB_GRAPH if the file holds it, where the real Graph API
                    // gives an error.
                    deleted.Add(query.Trim('/'));
                    File.WriteAllText(DataPath("fb_deleted.json"), ToJson(deleted));
                }
                // A POST that makes something (an Open Graph object or action) is answered with its id.
                result = new FBResult(method == HttpMethod.POST
                    ? ToJson(new Dictionary<string, object> { { "success", true }, { "id", NewId() } })
                    : "{\"success\":true}");
            }
            if (callback != null)
                callback(result);
        }

        /// <summary>
        /// The FB_GRAPH file's answer for the path: exactly, then without the query string (each
        /// also with its leading '/' added or dropped). Absent: an empty list for a path with an
        /// edge (/me/friends), an error for a bare node (/me?fields=...).
        /// </summary>
        static FBResult Answer(string query)
        {
            string bare = query.Split('?')[0];
            Dictionary<string, string> graph = LoadGraph();
            foreach (string key in new[] { query, bare, ToggleSlash(query), ToggleSlash(bare) })
            {
                string raw;
                if (graph.TryGetValue(key, out raw))
                    return new FBResult(Without(raw, query));
            }
            if (bare.Trim('/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Length > 1)
                return new FBResult("{\"data\":[]}");
            return ErrorResult(string.Format("No answer for {0} in FB_GRAPH", bare), "GraphMethodException", 100);
        }

        /// <summary>The answer's "data" list without the deleted ids and the query's excluded_ids=['a','b',].</summary>
        static string Without(string raw, string query)
        {
            List<string> gone = Deleted();
            int at = query.IndexOf("excluded_ids=[", StringComparison.Ordinal);
            if (at >= 0)
            {
                string list = query.Substring(at + 14).Split(']')[0];
                gone.AddRange(list.Split(',').Select(id => id.Trim('\'', '"', ' ')));
            }
            JsonObject answer = JsonNode.Parse(raw) as JsonObject;
            JsonArray data = answer == null ? null : answer["data"] as JsonArray;
            if (data == null || gone.Count == 0)
                return raw;
            foreach (JsonNode item in data.Where(i => i is JsonObject && gone.Contains(i["id"]?.ToString())).ToList())
                data.Remove(item);
            return answer.ToJsonString();
        }

        static List<string> Deleted()
        {
            string path = DataPath("fb_deleted.json");
            return File.Exists(path) ? JsonSerializer.Deserialize<List<string>>(File.ReadAllText(path)) : new List<string>();
        }

        static FBResult ErrorResult(string message, string type, int code)
        {
            return new FBResult(ToJson(new Dictionary<string, object>
            {
                { "error", new Dictionary<string, object> { { "message", message }, { "type", type }, { "code", code } } }
            }), message);
        }

        static Dictionary<string, string> LoadGraph()
        {
            Dictionary<string, string> graph = new Dictionary<string, string>();
            string path = Environment.GetEnvironmentVariable("FB_GRAPH");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return graph;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
                {
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        graph[p.Name] = p.Value.GetRawText();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[FB] FB_GRAPH file {0} unreadable: {1}", path, ex.Message);
            }
            return graph;
        }

        static string ToggleSlash(string path)
        {
            return path.StartsWith("/") ? path.Substring(1) : "/" + path;
        }

        /// <summary>key=value pairs of a dictionary form, or the text of a form that offers its encoded bytes as "data".</summary>
        static string FormText(object form)
        {
            if (form == null)
                return "";
            IEnumerable<KeyValuePair<string, string>> pairs = form as IEnumerable<KeyValuePair<string, string>>;
            if (pairs != null)
                return string.Join("&", pairs.Select(kv => kv.Key + "=" + kv.Value));
            PropertyInfo data = form.GetType().GetProperty("data");
            if (data != null && data.PropertyType == typeof(byte[]))
            {
                byte[] bytes = data.GetValue(form) as byte[];
                if (bytes != null)
                    return Uri.UnescapeDataString(Encoding.UTF8.GetString(bytes).Replace('+', ' '));
            }
            return form.ToString();
        }
        #endregion

        static void Shared(string postId, FacebookDelegate<IShareResult> callback)
        {
            FBResult result = new FBResult(ToJson(new Dictionary<string, object> { { "postId", postId } }));
            result.PostId = postId;
            if (callback != null)
                callback(result);
        }

        static string NewId()
        {
            return (nextId++).ToString(CultureInfo.InvariantCulture);
        }

        static string NewPostId()
        {
            return (AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.UserId : LocalUserId) + "_" + NewId();
        }

        static string Pairs(Dictionary<string, object> parameters)
        {
            if (parameters == null || parameters.Count == 0)
                return "{}";
            return "{" + string.Join(",", parameters.Select(kv => kv.Key + "=" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture))) + "}";
        }

        static string ToJson(object value)
        {
            return JsonSerializer.Serialize(value);
        }

        static void Say(string line)
        {
            Console.WriteLine("[FB] " + line);
        }
    }
}
