// Stands in for the App42 SDK's SocialService (com.shephertz.app42.paas.sdk.csharp.social): the
// Facebook friends of an access token, from the users registered through
// App42API.RegisterFacebookUser in the stand-in's store file; answers through the callback before
// returning.
using System.Collections.Generic;

namespace com.shephertz.app42.paas.sdk.csharp.social
{
    public class SocialService
    {
        internal SocialService() { }

        /// <summary>
        /// Answers a Social listing the token owner's friends: those registered with the owner, then
        /// those who registered the owner as a friend. A friend never registered itself has its id as
        /// name and an empty picture URL. App42NotFoundException (2400) for an unknown token.
        /// </summary>
        public void GetFacebookFriendsFromAccessToken(string facebookAccessToken, App42CallBack callBack)
        {
            App42Store.Call(callBack, false, data =>
            {
                App42Store.Require(facebookAccessToken, "facebookAccessToken");
                string ownerId = null;
                StoredFacebookUser owner = null;
                foreach (KeyValuePair<string, StoredFacebookUser> pair in data.FacebookUsers)
                    if (pair.Value != null && pair.Value.AccessToken == facebookAccessToken)
                    {
                        ownerId = pair.Key;
                        owner = pair.Value;
                    }
                if (owner == null)
                    throw new App42NotFoundException("No Facebook user for the given access token.",
                        App42ErrorCodes.FacebookTokenNotFound);

                var ids = new List<string>(owner.Friends ?? new List<string>());
                foreach (KeyValuePair<string, StoredFacebookUser> pair in data.FacebookUsers)
                    if (pair.Key != ownerId && pair.Value != null && pair.Value.Friends != null
                        && pair.Value.Friends.Contains(ownerId) && !ids.Contains(pair.Key))
                        ids.Add(pair.Key);

                var friends = new List<Social.Friends>();
                foreach (string id in ids)
                {
                    StoredFacebookUser friend;
                    data.FacebookUsers.TryGetValue(id, out friend);
                    friends.Add(new Social.Friends(id,
                        friend != null && friend.Name != null ? friend.Name : id,
                        friend != null && friend.Picture != null ? friend.Picture : ""));
                }
                return new Social(friends);
            });
        }
    }
}
