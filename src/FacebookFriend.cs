/// <summary>
/// A friend on the Facebook leaderboard: the name, the address of the profile picture and the score,
/// kept as text.
/// </summary>
public class FacebookFriend
{
    public string firstName;
    public string lastName;
    public string profilePictureLink;
    public string score;
}

/// <summary>
/// The player on the leaderboard, with the members a friend has.
/// </summary>
public class FacebookUser : FacebookFriend
{
}
