/*
 * Walks a rally level through a click-through tutorial before play. StartLevel keeps the base
 * guides but not the base serve, moves the ball to the origin and starts a chain of messages,
 * where each click callback opens the next message or waits for the player to move the bat. The
 * movement waits run in DoMoveBat, which hides the hint animation once the bat starts moving and
 * continues the chain after enough travel. The last message serves, and the first scored player
 * return then pauses the game for a completion message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelRallyModeWithTutorial : LevelRallyMode
{
    Vector3 prevBallPos;

    public override void StartLevel()
    {
        base.StartLevel();
        // Stores the ball position before moving the ball to the origin.
        prevBallPos = LevelBall.Instance.transform.position;
        LevelBall.Instance.transform.position = Vector3.zero;
        GuiManager.instance.guideLineMsgView.ShowViewSimpleClick(LevelGuider.Instance.msgs.moveBat, OnMoveBat);
    }
    private void OnMoveBat()
    {
        PracticeModeManager.instance.batRoamingAnimation.SetActive(true);
        StartCoroutine(DoMoveBat(OnBatMoveStarted, OnBatMoved));
    }
    private void OnBatMoveStarted()
    {
        PracticeModeManager.instance.batRoamingAnimation.SetActive(false);
    }
    private void OnBatMoved()
    {
        GuiManager.instance.guideLineMsgView.ShowViewSimpleClick(LevelGuider.Instance.msgs.moveBatFeedback, OnMoveBatFeedback);
    }
    private void OnMoveBatFeedback()
    {
        GuiManager.instance.guideLineMsgView.ShowViewSimpleClick(LevelGuider.Instance.msgs.moveBatProperly, OnMoveBatProperly);
    }
    private void OnMoveBatProperly()
    {
        GuiManager.instance.guideLineMsgView.ShowViewSimpleClick(LevelGuider.Instance.msgs.moveBatAgain, OnMoveBatAgain);
    }
    private void OnMoveBatAgain()
    {
        PracticeModeManager.instance.batRoamingAnimation.SetActive(true);
        StartCoroutine(DoMoveBat(OnBatAgainMoveStarted, OnBatAgainMoved));
    }
    private void OnBatAgainMoveStarted()
    {
        PracticeModeManager.instance.batRoamingAnimation.SetActive(false);
    }
    private void OnBatAgainMoved()
    {
        GuiManager.instance.guideLineMsgView.ShowViewSimpleClick(LevelGuider.Instance.msgs.moveBatAgainFeedback, OnMoveBatAgainFeedback);
    }
    private void OnMoveBatAgainFeedback()
    {
        GuiManager.instance.guideLineMsgView.ShowViewSimpleClick(LevelGuider.Instance.msgs.serveBall, OnServeBall);
    }
    /// <summary>
    /// Serves right away. The service animation is hidden as soon as the bat moves, and nothing
    /// follows.
    /// </summary>
    private void OnServeBall()
    {
        LevelManager.Instance.StartService(LevelPlayerType.PLAYER, 0f);
        PracticeModeManager.instance.ServiceAnimationStraightForLevel.SetActive(true);
        StartCoroutine(DoMoveBat(OnServeBallStarted, null));
    }
    private void OnServeBallStarted()
    {
        PracticeModeManager.instance.ServiceAnimationStraightForLevel.SetActive(false);
    }

    /// <summary>
    /// Sums the player's travel frame by frame, so back-and-forth movement counts. onStarted fires
    /// once when the sum passes 0.1, and onComplete fires once the sum reaches 5; at 0.05 per frame
    /// that is frame 3 and about frame 100. Either callback may be null.
    /// </summary>
    private IEnumerator DoMoveBat(Action onStarted, Action onComplete)
    {
        //wait for move here
        float dis = 0;
        Vector3 lastPos = LevelPlayer.Instance.transform.position;
        bool isOnStartedCalled = false;

        while (dis < 5f)
        {
            dis += Vector3.Distance(LevelPlayer.Instance.transform.position, lastPos);
            if (!isOnStartedCalled && dis > 0.1f)
            {
                isOnStartedCalled = true;
                if (onStarted != null) onStarted();
            }
            lastPos = LevelPlayer.Instance.transform.position;
            yield return 0;
        }
        if (onComplete != null) onComplete();
    }

    private bool isTutorialCompleteShown;
    /// <summary>
    /// Scores through the base first; only the first player return shows the completion message.
    /// </summary>
    public override void LevelManager_onLevelBallHitByRacket(LevelPlayerType player, BallRacketHitType hitType)
    {
        base.LevelManager_onLevelBallHitByRacket(player, hitType);
        if (!isTutorialCompleteShown)
        {
            if (player == LevelPlayerType.PLAYER && hitType == BallRacketHitType.RETURN)
            {
                isTutorialCompleteShown = true;
                StartCoroutine(WaitAndShowTutorialComplete());
            }
        }
    }

    /// <summary>
    /// Waits 0.2 real seconds, which Time.timeScale does not affect, then sets game speed 0 until
    /// the message is clicked.
    /// </summary>
    IEnumerator WaitAndShowTutorialComplete()
    {
        yield return new WaitForSecondsRealtime(0.2f);
        LevelManager.Instance.SetGameSpeed(0);
        GuiManager.instance.guideLineMsgView.ShowViewSimpleClick(LevelGuider.Instance.msgs.tutorialComplete, OnTutorialComplete);
    }
    private void OnTutorialComplete()
    {
        LevelManager.Instance.SetGameSpeed(1);
    }
}
