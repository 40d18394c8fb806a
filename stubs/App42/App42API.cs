// Stands in for the App42 SDK's entry point (com.shephertz.app42.paas.sdk.csharp.App42API) and its
// callback interface App42CallBack. The "server" is a JSON file on this machine (see App42Store.cs);
// StoreFile and RegisterFacebookUser belong to this stand-in, not to the SDK.
using System.Collections.Generic;
using com.shephertz.app42.paas.sdk.csharp.gift;
using com.shephertz.app42.paas.sdk.csharp.social;
using com.shephertz.app42.paas.sdk.csharp.storage;
using com.shephertz.app42.paas.sdk.csharp.timer;
using com.shephertz.app42.paas.sdk.csharp.upload;
using com.shephertz.app42.paas.sdk.csharp.user;

namespace com.shephertz.app42.paas.sdk.csharp
{
    /// <summary>What every service method answers through, on a later frame, after it has returned.</summary>
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(System.Exception exception);
    }

    public static class App42API
    {
        /// <summary>
        /// Path of the JSON file holding the server's data: the setting APP42_SERVER_FILE, else
        /// App42Server.json in the device's data folder.
        /// </summary>
        public static string StoreFile
        {
            get { return App42Store.ResolvePath(); }
        }

        public static void Initialize(string apiKey, string secretKey) { }

        public static UserService BuildUserService() { return new UserService(); }
        public static SocialService BuildSocialService() { return new SocialService(); }
        public static UploadService BuildUploadService() { return new UploadService(); }
        public static GiftService BuildGiftService() { return new GiftService(); }
        public static StorageService BuildStorageService() { return new StorageService(); }
        public static TimerService BuildTimerService() { return new TimerService(); }

        /// <summary>
        /// Stand-in hook (a test or the Facebook stand-in calls it): makes the access token known to the
        /// server as the Facebook user userId with that name and friends. Friendship counts both ways.
        /// Registering the user again replaces its token, name, friends and picture.
        /// </summary>
        public static void RegisterFacebookUser(string accessToken, string userId, string name,
            IEnumerable<string> friendIds, string pictureUrl = null)
        {
            App42Store.RegisterFacebookUser(accessToken, userId, name, friendIds, pictureUrl);
        }
    }

    /// <summary>The plain success answer of calls that return no data (deletes).</summary>
    public class App42Response
    {
        public override string ToString() { return "{\"success\":true}"; }
    }
}
