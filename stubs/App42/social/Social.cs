// Stands in for the App42 SDK's social answer (com.shephertz.app42.paas.sdk.csharp.social.Social)
// and its nested Social.Friends: the Facebook friends a SocialService call answers with.
using System.Collections.Generic;

namespace com.shephertz.app42.paas.sdk.csharp.social
{
    public class Social
    {
        private readonly IList<Friends> friendList;

        internal Social(IList<Friends> friendList)
        {
            this.friendList = friendList;
        }

        public IList<Friends> GetFriendList()
        {
            return friendList;
        }

        public class Friends
        {
            public string id;
            public string name;
            public string picture;

            internal Friends(string id, string name, string picture)
            {
                this.id = id;
                this.name = name;
                this.picture = picture;
            }

            public string GetId() { return id; }
            public string GetName() { return name; }
            public string GetPicture() { return picture; }
        }
    }
}
