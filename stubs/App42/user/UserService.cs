// Stands in for the App42 SDK's UserService (com.shephertz.app42.paas.sdk.csharp.user): users and
// their profiles kept in the stand-in's store file; answers through the callback before returning.
using System.Collections.Generic;

namespace com.shephertz.app42.paas.sdk.csharp.user
{
    public class UserService
    {
        internal UserService() { }

        /// <summary>Ignored: the stand-in deletes permanently whatever the headers say.</summary>
        public void SetOtherMetaHeaders(Dictionary<string, string> otherMetaHeaders) { }

        /// <summary>Answers the User; App42NotFoundException (2000) when there is no such user.</summary>
        public void GetUser(string userName, App42CallBack callBack)
        {
            App42Store.Call(callBack, false, data =>
            {
                App42Store.Require(userName, "userName");
                return ToUser(Find(data, userName));
            });
        }

        /// <summary>Answers the new User; App42BadParameterException when the name (2001) or email (2002) is taken.</summary>
        public void CreateUser(string userName, string password, string emailAddress, App42CallBack callBack)
        {
            App42Store.Call(callBack, true, data =>
            {
                App42Store.Require(userName, "userName");
                App42Store.Require(password, "password");
                App42Store.Require(emailAddress, "emailAddress");
                if (data.Users.ContainsKey(userName))
                    throw new App42BadParameterException("The request parameters are invalid. Username '" + userName + "' already exists.",
                        App42ErrorCodes.UserAlreadyExists);
                foreach (StoredUser other in data.Users.Values)
                    if (string.Equals(other.Email, emailAddress, System.StringComparison.OrdinalIgnoreCase))
                        throw new App42BadParameterException("The request parameters are invalid. Email address '" + emailAddress + "' already exists.",
                            App42ErrorCodes.EmailAlreadyExists);
                var stored = new StoredUser { UserName = userName, Password = password, Email = emailAddress };
                data.Users[userName] = stored;
                return ToUser(stored);
            });
        }

        /// <summary>Stores the user's profile (as set through new User.Profile(user)); answers the updated User.</summary>
        public void CreateOrUpdateProfile(User user, App42CallBack callBack)
        {
            App42Store.Call(callBack, true, data =>
            {
                if (user == null)
                    throw new App42BadParameterException("Parameter 'user' can not be null.", App42ErrorCodes.BadParameter);
                App42Store.Require(user.userName, "userName");
                StoredUser stored = Find(data, user.userName);
                User.Profile profile = user.GetProfile();
                stored.Profile = new StoredProfile
                {
                    FirstName = profile == null ? null : profile.GetFirstName(),
                    LastName = profile == null ? null : profile.GetLastName(),
                };
                return ToUser(stored);
            });
        }

        /// <summary>Removes the user; App42NotFoundException (2000) when there is no such user.</summary>
        public void DeleteUser(string userName, App42CallBack callBack)
        {
            App42Store.Call(callBack, true, data =>
            {
                App42Store.Require(userName, "userName");
                Find(data, userName);
                data.Users.Remove(userName);
                return new App42Response();
            });
        }

        private static StoredUser Find(StoreData data, string userName)
        {
            StoredUser stored;
            if (!data.Users.TryGetValue(userName, out stored))
                throw new App42NotFoundException("User by the name '" + userName + "' does not exist.",
                    App42ErrorCodes.UserNotFound);
            return stored;
        }

        private static User ToUser(StoredUser stored)
        {
            StoredProfile p = stored.Profile;
            return new User(stored.UserName, p == null ? null : p.FirstName, p == null ? null : p.LastName);
        }
    }
}
