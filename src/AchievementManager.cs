public static class AchievementManager
{
    /// <summary>Marks the star achieved (all three: the achievement) and saves, so the star is raised once.</summary>
    public static void RaiseOnAchievementComplete(AchievementType type, int starIndex)
    {
        Achievement achievement = DataManager.instance.achievementData.GetAchievement(type);
        achievement.IsStarAchieved[starIndex] = true;
        achievement.IsAchieved = !achievement.IsStarAchieved.Contains(false);
        DataManager.instance.WriteAchievementsData();
    }

    /// <summary>The text with its first letter in upper case: "win 5 matches" gives "Win 5 matches".</summary>
    public static string UppercaseFirst(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        return char.ToUpper(text[0]) + text.Substring(1);
    }
}
