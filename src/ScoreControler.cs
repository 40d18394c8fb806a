using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps the match's score: the ball's contacts since the last hit, both sides' points and whose serve
/// comes next. A side that reaches GameManager.noOfPointsToWin wins the set, and the one set ends the match.
/// </summary>
public class ScoreControler : MonoBehaviour
{
    public static ScoreControler instance;

    public int collisionCounter;
    public bool canDetectCollision;
    public bool isTriggerNet;

    public int userPoints;
    public int cpuPoints;

    void Awake()
    {
        instance = this;
        canDetectCollision = true;
    }

    /// <summary>
    /// The rally is over and the side won the point. Stops the rally before anything else, so the ball's
    /// later contacts are not ruled again.
    /// </summary>
    public void UpdatePoints(HitTurn winner)
    {
        GameManager.instance.isGameRunning = false;

        if (winner == HitTurn.PLAYER)
            userPoints++;
        else
            cpuPoints++;

        GuiManager.instance.gamePlayView.targetUserLabel.text = userPoints.ToString();
        GuiManager.instance.gamePlayView.targetCpuLabel.text = cpuPoints.ToString();
        GuiManager.instance.gamePlayView.AnimateScore(winner == HitTurn.PLAYER ? userPoints : cpuPoints, winner == HitTurn.PLAYER);

        if (userPoints >= GameManager.instance.noOfPointsToWin)
        {
            GameManager.instance.UserSet++;
            GameOver(Player.PLAYER);
        }
        else if (cpuPoints >= GameManager.instance.noOfPointsToWin)
        {
            GameManager.instance.CpuSet++;
            GameOver(Player.AI);
        }
        else
        {
            StartService(2f);
        }
    }

    /// <summary>The match is over: its winner is kept for the result, no serve follows, and the end popup shows it.</summary>
    void GameOver(Player winner)
    {
        GameManager.instance.winningPlayer = winner;
        GameManager.instance.isGameOver = true;
        GuiManager.instance.gameStatePopup.ShowGameOverPopup(winner == Player.PLAYER);
    }

    /// <summary>The next serve after the wait (and any pause); the serve changes sides every two points.</summary>
    public void StartService(float wait)
    {
        StartCoroutine(DoStartService(wait));
    }

    IEnumerator DoStartService(float wait)
    {
        if (wait > 0)
        {
            yield return new WaitForSecondsRealtime(wait);
        }
        // a match paused in the wait serves once the pause is lifted
        while (Time.timeScale == 0)
        {
            yield return null;
        }

        if ((userPoints + cpuPoints) / 2 % 2 == 0)
            TableTennisPlayer.instance.StartService();
        else
            TableTennisAI.instance.StartService();
    }
}
