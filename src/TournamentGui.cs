using UnityEngine;

/// <summary>The career screens: a career needs a profile, made on the new-profile panel.</summary>
public class TournamentGui : MonoBehaviour
{
    public GameObject newProfilePanel;
    /// <summary>The career level being played (issue 19, the career, sets it).</summary>
    public CareerLevel careerLevel;

    public void OnNewProfileCreate()
    {
        gameObject.SetActive(true);
        newProfilePanel.SetActive(true);
    }

    /// <summary>Saves the career's tournament as it stands.</summary>
    public void UpdateCareerTournamentData()
    {
        DataManager.instance.WriteCareerData();
    }
}
