/*
 * Shows the level-complete screen: the level label, a reward row for each constraint the played
 * level has, and looping confetti animations while open.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSuccessView : MonoBehaviour
{
    public Text textLevelNo;
    public GameObject goConstraintsPoint;
    public GameObject goConstraintsTime;
    public Text textPointReward;
    public Text textTimeReward;

    public Spine.Unity.SkeletonAnimation[] skeletonAnimations;
    
    public void ShowView()
    {
        gameObject.SetActive(true);
        SetReward();
        SetActiveConfetti(true);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
        SetActiveConfetti(false);
    }

    private void SetReward()
    {
        // Both parts are 1-based. Example: globalLevelIndex 4 with played index 0 gives "[LEVEL
        // 5-1]".
        textLevelNo.text = "[LEVEL " + (LevelManager.Instance.currentLevelData.globalLevelIndex + 1) + "-" + (LevelManager.Instance.currentLevelData.GetPlayedLevelIndex() + 1) + "]";

        LevelReward levelReward = LevelManager.Instance.levelReward;
        BaseLevelSO levelSO = LevelManager.Instance.currentLevelData.GetPlayedLevel();
        // Both rows are hidden first, so only the rows for constraints the level actually has are
        // shown.
        goConstraintsPoint.SetActive(false);
        goConstraintsTime.SetActive(false);

        if (levelSO.constraints.Contains(LevelConstraints.POINT))
        {
            textPointReward.text = levelReward.points.ToString();
            goConstraintsPoint.SetActive(true);
        }
        
        if (levelSO.constraints.Contains(LevelConstraints.TIME))
        {
            textTimeReward.text = levelReward.timeReward.ToString();
            goConstraintsTime.SetActive(true);
        }
    }

    private void SetActiveConfetti(bool isActive)
    {
        for (int i = 0; i < skeletonAnimations.Length; i++)
        {
            // Assigning "animation" starts the confetti; assigning null clears it.
            skeletonAnimations[i].AnimationName = isActive ? "animation" : null;
        }
    }

    public void OnClose()
    {
        HideView();
        LevelManager.Instance.GoToMainMenu();
    }
}
