// Stand-in for the Facebook SDK for Unity (Facebook.Unity, Facebook.MiniJSON). Login succeeds only for the
// user the FB_USER setting names; Graph calls answer from a small user table: the JSON file the FB_USERS
// setting names ([{"id","name","picture","friends":[ids]}]) plus whatever a test adds to FB.StandInUsers.
// Dialogs (share, invite, requests) show nothing: they report done when a user is logged in, else cancelled.
// As the SDK keeps its access token on the device, the login is kept in the persistent-data folder until LogOut.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.MiniJSON
{
    /// <summary>JSON text to and from MiniJSON's shapes: Dictionary&lt;string,object&gt;, List&lt;object&gt;, string, long, double, bool, null.</summary>
    public static class Json
    {
        public static object Deserialize(string json)
        {
            if (json == null)
                return null;
            using (JsonDocument doc = JsonDocument.Parse(json))
                return ToObject(doc.RootElement);
        }

        public static string Serialize(object obj)
        {
            return JsonSerializer.Serialize(obj);
        }

        static object ToObject(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject())
                        dict[p.Name] = ToObject(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(ToObject).ToList();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}

namespace Facebook.Unity
{
    using Json = Facebook.MiniJSON.Json;

    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        IDictionary<string, object> ResultDictionary { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface ILoginResult : IResult { }
    public interface IShareResult : IResult { }
    public interface IAppInviteResult : IResult { }
    public interface IAppRequestResult : IResult { }

    /// <summary>
    /// Carries only the user id and the permissions, where the SDK's token also holds the token
    /// string and the expiry time.
    /// </summary>
    public class AccessToken
    {
        internal AccessToken(string userId, IEnumerable<string> permissions)
        {
            UserId = userId;
            Permissions = permissions.ToList();
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }
    }

    /// <summary>A user in the stand-in's table (not Facebook API).</summary>
    public class FacebookUser
    {
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>The profile picture's URL.</summary>
        public string picture { get; set; }
        public List<string> friends { get; set; } = new List<string>();
    }

    public static class FB
    {
        /// <summary>The stand-in's user table; FB.Init adds the users of the FB_USERS file.</summary>
        public static readonly List<FacebookUser> StandInUsers = new List<FacebookUser>();

        static int lastCallbackId;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete)
        {
            string file = Environment.GetEnvironmentVariable("FB_USERS");
            if (!IsInitialized && !string.IsNullOrEmpty(file))
                StandInUsers.AddRange(JsonSerializer.Deserialize<List<FacebookUser>>(File.ReadAllText(file)));
            if (!IsInitialized && File.Exists(TokenFile))
            {
                string[] kept = File.ReadAllLines(TokenFile);
                AccessToken.CurrentAccessToken = new AccessToken(kept[0], kept[1].Split(',', StringSplitOptions.RemoveEmptyEntries));
            }
            IsInitialized = true;
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp()
        {
            // Only writes to the log, where the SDK also logs an app activation event with
            // Facebook.
            Debug.Log("Facebook: app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // No login dialog appears, and every permission asked for is granted as asked, where
            // the SDK grants only those the person accepts.
            FacebookUser user = FindUser(Environment.GetEnvironmentVariable("FB_USER"));
            if (!IsInitialized || user == null)
            {
                Answer(callback, Outcome(false));
                return;
            }
            List<string> granted = permissions == null ? new List<string>() : permissions.ToList();
            AccessToken.CurrentAccessToken = new AccessToken(user.id, granted);
            File.WriteAllLines(TokenFile, new[] { user.id, string.Join(",", granted) });
            Dictionary<string, object> raw = Outcome(true);
            raw["user_id"] = user.id;
            raw["permissions"] = string.Join(",", granted);
            Answer(callback, raw);
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            File.Delete(TokenFile);
        }

        static string TokenFile { get { return Path.Combine(Application.persistentDataPath, "facebook-token"); } }

        public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
        {
            // contentTitle, contentDescription and photoURL are ignored, and only the link goes to
            // the log.
            Dictionary<string, object> raw = Outcome(IsLoggedIn);
            if (IsLoggedIn)
            {
                raw["posted"] = true;
                Debug.Log("Facebook: shared " + contentURL);
            }
            Answer(callback, raw);
        }

        public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
            int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
        {
            // message, filters, excludeIds, maxRecipients, data and title are ignored. The request
            // id in the answer is just the callback id, and "to" echoes the ids given.
            Dictionary<string, object> raw = Outcome(IsLoggedIn);
            if (IsLoggedIn)
            {
                raw["request"] = raw["callback_id"];
                raw["to"] = to == null ? new List<string>() : to.ToList();
            }
            Answer(callback, raw);
        }

        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData = null)
        {
            // With no callback nothing happens at all, where the SDK still sends the request.
            if (callback == null)
                return;
            string path = query.Split('?')[0].Trim('/');
            string[] fields = FieldsOf(query);
            int width = Size(query, "width"), height = Size(query, "height");
            FacebookUser me = IsLoggedIn ? FindUser(AccessToken.CurrentAccessToken.UserId) : null;
            FacebookUser user = path == "me" ? me : FindUser(path);
            // Any method but GET gets an error here, where the Graph API also takes POST and
            // DELETE.
            if (me == null)
                callback(new Result(null, "Graph request refused: no user is logged in"));
            else if (method != HttpMethod.GET)
                callback(new Result(null, "The stand-in Graph API answers GET requests only"));
            else if (path == "me/friends")
            {
                List<object> friends = me.friends.Select(FindUser).Where(f => f != null).Select(f => (object)UserJson(f, fields, width, height)).ToList();
                callback(new Result(new Dictionary<string, object> { { "data", friends } }, null));
            }
            else if (user == null)
                callback(new Result(null, "Unsupported get request. Object with ID '" + path + "' does not exist"));
            else
                callback(new Result(UserJson(user, fields, width, height), null));
        }

        public static class Mobile
        {
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
            {
                Dictionary<string, object> raw = Outcome(IsLoggedIn);
                if (IsLoggedIn)
                {
                    raw["didComplete"] = true;
                    Debug.Log("Facebook: app invite sent for " + appLinkUrl);
                }
                Answer(callback, raw);
            }
        }

        static FacebookUser FindUser(string id)
        {
            return string.IsNullOrEmpty(id) ? null : StandInUsers.FirstOrDefault(u => u.id == id);
        }

        /// <summary>A dialog's answer: done, or cancelled.</summary>
        static Dictionary<string, object> Outcome(bool done)
        {
            Dictionary<string, object> raw = new Dictionary<string, object>();
            raw["callback_id"] = (++lastCallbackId).ToString();
            if (!done)
                raw["cancelled"] = true;
            return raw;
        }

        static void Answer<T>(FacebookDelegate<T> callback, Dictionary<string, object> raw) where T : IResult
        {
            if (callback != null)
                callback((T)(IResult)new Result(raw, null));
        }

        /// <summary>The field names a Graph query asks for: "fields=picture.height(200),name" gives picture and name.</summary>
        static string[] FieldsOf(string query)
        {
            int at = query.IndexOf("fields=");
            if (at < 0)
                return new[] { "id", "name" };
            return query.Substring(at + 7).Split('&')[0].Split(',').Select(f => f.Split('.', '(')[0].Trim()).ToArray();
        }

        /// <summary>The picture size a query asks for, e.g. width(200); Facebook's default is 50.</summary>
        static int Size(string query, string name)
        {
            int at = query.IndexOf(name + "(");
            if (at < 0)
                return 50;
            int start = at + name.Length + 1;
            return int.Parse(query.Substring(start, query.IndexOf(')', start) - start));
        }

        static Dictionary<string, object> UserJson(FacebookUser user, string[] fields, int width, int height)
        {
            Dictionary<string, object> json = new Dictionary<string, object> { { "id", user.id } };
            if (fields.Contains("name"))
                json["name"] = user.name;
            if (fields.Contains("picture"))
            {
                json["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> {
                    { "height", height }, { "width", width },
                    { "is_silhouette", string.IsNullOrEmpty(user.picture) }, { "url", user.picture ?? "" } } } };
            }
            return json;
        }

        class Result : IGraphResult, ILoginResult, IShareResult, IAppInviteResult, IAppRequestResult
        {
            public Result(Dictionary<string, object> raw, string error)
            {
                Error = error;
                if (raw != null)
                {
                    RawResult = Json.Serialize(raw);
                    ResultDictionary = (IDictionary<string, object>)Json.Deserialize(RawResult);
                    Cancelled = raw.ContainsKey("cancelled");
                }
            }

            public string Error { get; private set; }
            public IDictionary<string, object> ResultDictionary { get; private set; }
            public string RawResult { get; private set; }
            public bool Cancelled { get; private set; }
            /// <summary>Set only when a Graph answer is image data; the stand-in's answers are all JSON.</summary>
            public Texture2D Texture { get { return null; } }
        }
    }
}
