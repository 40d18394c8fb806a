/*
 * Shows the level-failed screen with the target score and offers to replay the level or return to
 * the main menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelFailedView : MonoBehaviour
{
    public Text textScore;

    public void ShowView()
    {
        // The player's score is always shown as 0 against the level's target point.
        textScore.text = "0/" + LevelManager.Instance.currentLevelData.GetLevelForPlay().targetPoint;
        gameObject.SetActive(true);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }

    public void OnPlayAgain()
    {
        gameObject.SetActive(false);
        GuiManager.instance.gamePlayLevelInfoView.ShowView(LevelManager.Instance.currentLevelData, false);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
        LevelManager.Instance.GoToMainMenu();
    }
}
