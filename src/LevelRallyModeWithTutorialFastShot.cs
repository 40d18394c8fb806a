/*
 * Adds a one-time fast-shot tip to a rally level. The first return by the return board stops the
 * game at speed 0 and opens a message chain that plays the return animation for three real
 * seconds, shows a last message and then restores speed 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelRallyModeWithTutorialFastShot : LevelRallyMode
{
    private bool isTutorialShown;

    private void OnFastShot()
    {
        GuiManager.instance.guideLineMsgView.ShowViewSimpleClick(LevelGuider.Instance.msgs.fastShotTip, OnFastShotTip);
    }
    private void OnFastShotTip()
    {
        StartCoroutine(DoShowHowToFastReturn());
    }
    private IEnumerator DoShowHowToFastReturn()
    {
        PracticeModeManager.instance.returnAnimationForLevel.SetActive(true);
        yield return new WaitForSecondsRealtime(3f);
        PracticeModeManager.instance.returnAnimationForLevel.SetActive(false);
        GuiManager.instance.guideLineMsgView.ShowViewSimpleClick(LevelGuider.Instance.msgs.fastShotTipShown, OnFastShotTipShown);
    }
    private void OnFastShotTipShown()
    {
        LevelManager.Instance.SetGameSpeed(1);
    }

    #region Listeners
    /// <summary>
    /// Scoring runs in the base before the tip check.
    /// </summary>
    public override void LevelManager_onLevelBallHitByRacket(LevelPlayerType player, BallRacketHitType hitType)
    {
        base.LevelManager_onLevelBallHitByRacket(player, hitType);

        if (!isTutorialShown)
        {
            if (player == LevelPlayerType.RETURN_BOARD && hitType == BallRacketHitType.RETURN)
            {
                isTutorialShown = true;
                LevelManager.Instance.SetGameSpeed(0);
                GuiManager.instance.guideLineMsgView.ShowViewSimpleClick(LevelGuider.Instance.msgs.fastShot, OnFastShot);
            }
        }
    }
    #endregion
}
