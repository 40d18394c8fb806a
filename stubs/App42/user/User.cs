// Stands in for the App42 SDK's user answer (com.shephertz.app42.paas.sdk.csharp.user.User) and
// its nested User.Profile: the user a UserService call answers with, and the profile set on it.
namespace com.shephertz.app42.paas.sdk.csharp.user
{
    public class User
    {
        internal string userName;
        private Profile profile;

        internal User(string userName, string firstName, string lastName)
        {
            this.userName = userName;
            profile = new Profile(this);
            profile.SetFirstName(firstName);
            profile.SetLastName(lastName);
        }

        /// <summary>Never null: a user without a stored profile has one with no names.</summary>
        public Profile GetProfile()
        {
            return profile;
        }

        public class Profile
        {
            private string firstName;
            private string lastName;

            /// <summary>The new profile becomes the user's profile (UserService.CreateOrUpdateProfile stores it).</summary>
            public Profile(User user)
            {
                if (user != null)
                    user.profile = this;
            }

            public void SetFirstName(string firstName) { this.firstName = firstName; }
            public void SetLastName(string lastName) { this.lastName = lastName; }
            public string GetFirstName() { return firstName; }
            public string GetLastName() { return lastName; }
        }
    }
}
