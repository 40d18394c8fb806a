// Stands in for the Facebook SDK for Unity's access token (Facebook.Unity.AccessToken): the token of
// the logged-in user, set by FB.LogInWithReadPermissions.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        /// <summary>The logged-in user's token; null when no one is logged in.</summary>
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        internal AccessToken(string tokenString, string userId, List<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions.AsReadOnly();
        }
    }
}
