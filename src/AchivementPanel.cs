using UnityEngine;

/// <summary>
/// The achievements screen: a row (AchievementItem) for each of the player's achievements, made when
/// the screen first opens; each row shows its achievement anew whenever the screen opens.
/// </summary>
public class AchivementPanel : MonoBehaviour
{
    public delegate void StopAllParticles();
    /// <summary>Raised when the screen closes: the rows stop their particles.</summary>
    public static event StopAllParticles stopAllParticles;

    public Transform content;
    /// <summary>The row, hidden until its achievement is given.</summary>
    public AchievementItem itemPrefab;

    void Awake()
    {
        foreach (Achievement achievement in DataManager.instance.achievementData.Achievements)
        {
            AchievementItem item = Instantiate(itemPrefab, content);
            item.achievementType = achievement.Type;
            item.gameObject.SetActive(true);
        }
    }

    void OnDisable()
    {
        if (stopAllParticles != null)
            stopAllParticles();
    }
}
