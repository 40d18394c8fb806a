// Stands in for the App42 server itself (no SDK type): all server data in one JSON file on this
// machine, re-read at every call and written after every change, plus the callback runner the
// service stand-ins share (answers come on a later frame). Uploaded contents live in "<store file>.files/".
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace com.shephertz.app42.paas.sdk.csharp
{
    internal sealed class StoredProfile
    {
        [JsonProperty("firstName")] public string FirstName;
        [JsonProperty("lastName")] public string LastName;
    }

    internal sealed class StoredUser
    {
        [JsonProperty("userName")] public string UserName;
        [JsonProperty("password")] public string Password;
        [JsonProperty("email")] public string Email;
        [JsonProperty("profile")] public StoredProfile Profile;
    }

    internal sealed class StoredUpload
    {
        [JsonProperty("name")] public string Name;
        [JsonProperty("userName")] public string UserName;
        [JsonProperty("description")] public string Description;
        /// <summary>Content path relative to the files folder.</summary>
        [JsonProperty("file")] public string File;
    }

    internal sealed class StoredGiftRequest
    {
        [JsonProperty("requestId")] public string RequestId;
        [JsonProperty("sender")] public string Sender;
        [JsonProperty("recipient")] public string Recipient;
        [JsonProperty("message")] public string Message;
        [JsonProperty("accepted")] public bool Accepted;
    }

    internal sealed class StoredGift
    {
        /// <summary>Gifts held, by user.</summary>
        [JsonProperty("counts")] public Dictionary<string, int> Counts = new Dictionary<string, int>();
        [JsonProperty("requests")] public List<StoredGiftRequest> Requests = new List<StoredGiftRequest>();
    }

    internal sealed class StoredFacebookUser
    {
        [JsonProperty("accessToken")] public string AccessToken;
        [JsonProperty("name")] public string Name;
        [JsonProperty("picture")] public string Picture;
        [JsonProperty("friends")] public List<string> Friends = new List<string>();
    }

    internal sealed class StoreData
    {
        [JsonProperty("users")]
        public Dictionary<string, StoredUser> Users = new Dictionary<string, StoredUser>();
        /// <summary>db name -> collection name -> document id -> document.</summary>
        [JsonProperty("storage")]
        public Dictionary<string, Dictionary<string, Dictionary<string, JObject>>> Storage =
            new Dictionary<string, Dictionary<string, Dictionary<string, JObject>>>();
        [JsonProperty("uploads")]
        public List<StoredUpload> Uploads = new List<StoredUpload>();
        /// <summary>gift name -> counts and requests.</summary>
        [JsonProperty("gifts")]
        public Dictionary<string, StoredGift> Gifts = new Dictionary<string, StoredGift>();
        /// <summary>Facebook user id -> token, name, friends.</summary>
        [JsonProperty("facebookUsers")]
        public Dictionary<string, StoredFacebookUser> FacebookUsers = new Dictionary<string, StoredFacebookUser>();
    }

    internal static class App42Store
    {
        private static readonly object Gate = new object();

        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Include,
        };

        internal static string ResolvePath()
        {
            string fromEnv = Environment.GetEnvironmentVariable("APP42_SERVER_FILE");
            if (!string.IsNullOrEmpty(fromEnv))
                return fromEnv;
            return Path.Combine(UnityEngine.Application.persistentDataPath, "App42Server.json");
        }

        internal static string FilesDirectory
        {
            get { return Path.GetFullPath(App42API.StoreFile) + ".files"; }
        }

        // ---- calls ----

        /// <summary>
        /// Runs one service call: op on the store (saved afterwards when write is set), then the
        /// callback with its result or failure, delivered on a later frame, after the call has
        /// returned, as the service answers.
        /// </summary>
        internal static void Call(App42CallBack callBack, bool write, Func<StoreData, object> op)
        {
            object result;
            try
            {
                lock (Gate)
                {
                    StoreData data = Load();
                    result = op(data);
                    if (write)
                        Save(data);
                }
            }
            catch (App42Exception e)
            {
                Answer(callBack, () => callBack.OnException(e));
                return;
            }
            catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException
                || e is InvalidDataException)
            {
                Answer(callBack, () => callBack.OnException(new App42Exception("Server store failure: " + e.Message,
                    App42ErrorCodes.HttpServerError, App42ErrorCodes.ServerError, e)));
                return;
            }
            Answer(callBack, () => callBack.OnSuccess(result));
        }

        /// <summary>The answer reaches the callback on the next frame.</summary>
        internal static void Answer(App42CallBack callBack, Action answer)
        {
            if (callBack != null)
                UnityEngine.Engine.Later(0f, answer);
        }

        internal static void Require(string value, string what)
        {
            if (string.IsNullOrEmpty(value))
                throw new App42BadParameterException("Parameter '" + what + "' can not be null or blank.",
                    App42ErrorCodes.BadParameter);
        }

        internal static JObject ParseDocument(string json)
        {
            Require(json, "json");
            try
            {
                using (var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None })
                {
                    JToken token = JToken.ReadFrom(reader);
                    if (reader.Read() && reader.TokenType != JsonToken.Comment)
                        throw new JsonReaderException("Additional text after the JSON object.");
                    JObject obj = token as JObject;
                    if (obj == null)
                        throw new JsonReaderException("The document is not a JSON object.");
                    return obj;
                }
            }
            catch (JsonException e)
            {
                throw new App42BadParameterException("Passed JSON document is not valid: " + e.Message,
                    App42ErrorCodes.InvalidJson);
            }
        }

        // ---- file ----

        private static StoreData Load()
        {
            string path = App42API.StoreFile;
            if (!File.Exists(path))
            {
                StoreData fresh = new StoreData();
                Seed(fresh);
                Save(fresh);
                return fresh;
            }
            StoreData data = JsonConvert.DeserializeObject<StoreData>(File.ReadAllText(path), Settings);
            return data ?? new StoreData();
        }

        private static void Save(StoreData data)
        {
            string path = Path.GetFullPath(App42API.StoreFile);
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            string temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(data, Settings));
            File.Move(temp, path, true);
        }

        /// <summary>
        /// A new store gets the uploads listed in &lt;app folder&gt;/Resources/App42/uploads.json:
        /// [{"name","userName","description","file"}], file relative to &lt;app folder&gt;/Resources/.
        /// </summary>
        private static void Seed(StoreData data)
        {
            string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
            string list = Path.Combine(resources, "App42", "uploads.json");
            if (!File.Exists(list))
                return;
            List<StoredUpload> entries = JsonConvert.DeserializeObject<List<StoredUpload>>(File.ReadAllText(list), Settings);
            if (entries == null)
                return;
            foreach (StoredUpload entry in entries)
            {
                if (entry == null || string.IsNullOrEmpty(entry.Name) || string.IsNullOrEmpty(entry.UserName)
                    || string.IsNullOrEmpty(entry.File))
                    throw new InvalidDataException("App42 seed " + list + ": an entry lacks name, userName or file.");
                string source = Path.Combine(resources, entry.File);
                if (!File.Exists(source))
                    throw new FileNotFoundException("App42 seed " + list + ": no file " + source, source);
                PutUpload(data, entry.Name, entry.UserName, entry.Description, File.ReadAllBytes(source));
            }
        }

        /// <summary>Stores the content under the files folder and records (or replaces) the upload.</summary>
        internal static void PutUpload(StoreData data, string name, string userName, string description, byte[] content)
        {
            string relative = Path.Combine(SafeName(userName), SafeName(name));
            string full = Path.Combine(FilesDirectory, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(full));
            File.WriteAllBytes(full, content);
            data.Uploads.RemoveAll(u => u.Name == name && u.UserName == userName);
            data.Uploads.Add(new StoredUpload { Name = name, UserName = userName, Description = description, File = relative });
        }

        private static string SafeName(string name)
        {
            char[] chars = name.ToCharArray();
            char[] invalid = Path.GetInvalidFileNameChars();
            for (int i = 0; i < chars.Length; i++)
                if (Array.IndexOf(invalid, chars[i]) >= 0)
                    chars[i] = '_';
            string safe = new string(chars);
            return safe == "." || safe == ".." ? "_" + safe : safe;
        }

        // ---- facebook ----

        internal static void RegisterFacebookUser(string accessToken, string userId, string name,
            IEnumerable<string> friendIds, string pictureUrl)
        {
            if (string.IsNullOrEmpty(accessToken))
                throw new ArgumentException("accessToken can not be null or blank.", "accessToken");
            if (string.IsNullOrEmpty(userId))
                throw new ArgumentException("userId can not be null or blank.", "userId");
            lock (Gate)
            {
                StoreData data = Load();
                // one token belongs to one user
                foreach (StoredFacebookUser other in data.FacebookUsers.Values)
                    if (other.AccessToken == accessToken)
                        other.AccessToken = null;
                var user = new StoredFacebookUser { AccessToken = accessToken, Name = name, Picture = pictureUrl };
                if (friendIds != null)
                    foreach (string friend in friendIds)
                        if (!string.IsNullOrEmpty(friend) && friend != userId && !user.Friends.Contains(friend))
                            user.Friends.Add(friend);
                data.FacebookUsers[userId] = user;
                Save(data);
            }
        }
    }
}
