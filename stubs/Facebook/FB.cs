// Stands in for the Facebook SDK for Unity's entry point (Facebook.Unity.FB), its delegates and
// HttpMethod. Plain stand-in: nothing goes to Facebook. Init succeeds at once; the user who logs in
// is the one this machine's settings name (environment variables, read at each login):
//   FACEBOOK_USER_ID    the user's Facebook id; when it is not set, a login is cancelled
//   FACEBOOK_USER_NAME  the user's full name (first word = first_name, the rest = last_name)
//   FACEBOOK_FRIENDS    optional, comma-separated ids of the user's friends
// A login also makes the token known to the App42 stand-in (App42API.RegisterFacebookUser), as the
// game's server learns a Facebook user from Facebook itself. Every callback is called before the
// call returns.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public static class FB
    {
        private static int requestCount, postCount;

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        /// <summary>Logs an app activation; nothing else happens.</summary>
        public static void ActivateApp() { }

        /// <summary>A new run of the app: not initialized, nobody logged in.</summary>
        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }

        /// <summary>
        /// Logs in the user of FACEBOOK_USER_ID with the asked permissions, or answers a cancelled
        /// login ("cancelled" in ResultDictionary, Error set, no token) when the setting is missing.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            LoginResult result;
            if (!IsInitialized)
                result = new LoginResult(NotInitialized, false);
            else
            {
                FacebookSettings user = FacebookSettings.Read();
                if (user == null)
                {
                    AccessToken.CurrentAccessToken = null;
                    result = new LoginResult("User cancelled login", true);
                }
                else
                {
                    var token = new AccessToken("token-" + user.Id, user.Id,
                        permissions == null ? new List<string>() : permissions.ToList());
                    AccessToken.CurrentAccessToken = token;
                    com.shephertz.app42.paas.sdk.csharp.App42API.RegisterFacebookUser(
                        token.TokenString, user.Id, user.Name, user.Friends, user.PictureUrl);
                    result = new LoginResult(token);
                }
            }
            if (callback != null) callback(result);
        }

        /// <summary>
        /// Answers "me" (or the logged-in user's own id) with the fields asked for in "?fields=..."
        /// (id, name, first_name, last_name, picture; id and name when none are asked). Any other
        /// query, or no login, answers an error.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            GraphResult result;
            if (!IsInitialized)
                result = new GraphResult(NotInitialized);
            else if (!IsLoggedIn)
                result = new GraphResult("An active access token must be used to query information about the current user.");
            else
            {
                string path = query ?? "";
                string fieldList = null;
                int q = path.IndexOf('?');
                if (q >= 0)
                {
                    foreach (string pair in path.Substring(q + 1).Split('&'))
                        if (pair.StartsWith("fields=")) fieldList = Uri.UnescapeDataString(pair.Substring(7));
                    path = path.Substring(0, q);
                }
                path = path.Trim('/');
                FacebookSettings user = FacebookSettings.Read();
                string me = AccessToken.CurrentAccessToken.UserId;
                if (method != HttpMethod.GET || (path != "me" && path != me) || user == null || user.Id != me)
                    result = new GraphResult("Unsupported request in the Facebook stand-in: " + method + " /" + path);
                else
                    result = new GraphResult(user.ToGraph(fieldList));
            }
            if (callback != null) callback(result);
        }

        /// <summary>
        /// The request dialog: sends to the ids given in "to", or else to the user's friends
        /// (FACEBOOK_FRIENDS) less excludeIds, at most maxRecipients of them. The result lists them
        /// in ResultDictionary["to"] as one comma-separated string; with no one to send to the dialog
        /// is cancelled (ResultDictionary["cancelled"], no error).
        /// </summary>
        public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null,
            IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "",
            FacebookDelegate<IAppRequestResult> callback = null)
        {
            AppRequestResult result;
            if (!IsInitialized)
                result = new AppRequestResult(NotInitialized);
            else if (!IsLoggedIn)
                result = new AppRequestResult("The user is not logged in.");
            else
            {
                List<string> ids;
                if (to != null)
                    ids = to.Where(id => !string.IsNullOrEmpty(id)).Distinct().ToList();
                else
                {
                    FacebookSettings user = FacebookSettings.Read();
                    ids = user == null ? new List<string>() : user.Friends.ToList();
                    if (excludeIds != null) ids = ids.Except(excludeIds).ToList();
                    if (maxRecipients.HasValue && ids.Count > maxRecipients.Value) ids = ids.Take(Math.Max(0, maxRecipients.Value)).ToList();
                }
                result = ids.Count == 0 ? AppRequestResult.CancelledResult() : new AppRequestResult("request-" + (++requestCount), ids);
            }
            if (callback != null) callback(result);
        }

        /// <summary>
        /// The feed dialog: posts for the user the settings name; without one the dialog is cancelled
        /// (ResultDictionary["cancelled"], no error), as the login is.
        /// </summary>
        public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "",
            string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
        {
            Share(callback);
        }

        private static void Share(FacebookDelegate<IShareResult> callback)
        {
            ShareResult result;
            if (!IsInitialized)
                result = new ShareResult(null, NotInitialized);
            else if (FacebookSettings.Read() == null)
                result = new ShareResult(null);
            else
                result = new ShareResult("post-" + (++postCount));
            if (callback != null) callback(result);
        }

        private const string NotInitialized = "FB.Init has not been called.";
    }

    /// <summary>The user this machine's settings name.</summary>
    internal class FacebookSettings
    {
        public string Id, Name;
        public List<string> Friends;
        public string PictureUrl { get { return "https://graph.facebook.com/" + Id + "/picture"; } }

        /// <summary>null when FACEBOOK_USER_ID is not set.</summary>
        public static FacebookSettings Read()
        {
            string id = Environment.GetEnvironmentVariable("FACEBOOK_USER_ID");
            if (string.IsNullOrWhiteSpace(id)) return null;
            id = id.Trim();
            string name = Environment.GetEnvironmentVariable("FACEBOOK_USER_NAME");
            string friends = Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS") ?? "";
            return new FacebookSettings
            {
                Id = id,
                Name = string.IsNullOrWhiteSpace(name) ? id : name.Trim(),
                Friends = friends.Split(',').Select(f => f.Trim()).Where(f => f.Length > 0 && f != id).Distinct().ToList()
            };
        }

        public Dictionary<string, object> ToGraph(string fieldList)
        {
            string[] fields = string.IsNullOrEmpty(fieldList)
                ? new[] { "id", "name" }
                : fieldList.Split(',').Select(f => f.Trim()).ToArray();
            int space = Name.IndexOf(' ');
            var graph = new Dictionary<string, object>();
            foreach (string field in fields)
            {
                switch (field)
                {
                    case "id": graph["id"] = Id; break;
                    case "name": graph["name"] = Name; break;
                    case "first_name": graph["first_name"] = space < 0 ? Name : Name.Substring(0, space); break;
                    case "last_name": graph["last_name"] = space < 0 ? "" : Name.Substring(space + 1).Trim(); break;
                    case "picture":
                        graph["picture"] = new Dictionary<string, object>
                        {
                            { "data", new Dictionary<string, object>
                                { { "height", 50 }, { "is_silhouette", true }, { "url", PictureUrl }, { "width", 50 } } }
                        };
                        break;
                }
            }
            if (!graph.ContainsKey("id")) graph["id"] = Id;
            return graph;
        }
    }
}
