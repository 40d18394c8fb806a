/*
 * Runs the shared life of a level. InitLevel stores its data asset, switches on the AI player or
 * the return board, gives LevelPlayer its bat, instantiates the level's UI under the gameplay view
 * and prepares the optional countdown. StartLevel and StopLevel are empty hooks for subclasses,
 * and overrides of OnEnable and OnDisable must call base to keep the racket-hit subscription. The
 * countdown stays idle until the first racket hit, then ticks once per real second; at zero it
 * halts the game and offers 30 more seconds or a lost level. DestroyMe tears down the UI instance
 * and the level object together.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BaseLevel : MonoBehaviour
{
    /// <summary>
    /// Set again by InitLevel; subclasses cast it to their own asset type.
    /// </summary>
    public BaseLevelSO levelSO;
    /// <summary>
    /// Instance of levelSO.prefabUI, or null when the asset has no UI prefab; subclasses cast it to
    /// their own UI type.
    /// </summary>
    protected BaseLevelUI currentUI;

    /// <summary>
    /// Set by the first racket hit in a timed level so that later hits start no second countdown
    /// coroutine.
    /// </summary>
    private bool isTimerRunning;
    /// <summary>
    /// While true, the countdown yields frame by frame without ticking.
    /// </summary>
    private bool isTimerPause;
    private int remainingTime;
    /// <summary>
    /// Every write, including each tick and the doubling in TimerSetUp, is pushed to the gameplay
    /// view's timer display.
    /// </summary>
    public int RemainingTime
    {
        get
        {
            return remainingTime;
        }
        set
        {
            remainingTime = value;
            GuiManager.instance.gamePlayLevelView.SetTime(remainingTime);
        }
    }
    
    /// <summary>
    /// Derived levels override these and call base, so this subscription runs alongside their own.
    /// </summary>
    public virtual void OnEnable()
    {
        LevelManager.onLevelBallHitByRacket += LevelManager_onLevelBallHitByRacket;
    }
    public virtual void OnDisable()
    {
        LevelManager.onLevelBallHitByRacket -= LevelManager_onLevelBallHitByRacket;
    }

    /// <summary>
    /// Must run before StartLevel; subclasses call it first, then cast levelSO and currentUI.
    /// </summary>
    public virtual void InitLevel(BaseLevelSO levelSO)
    {
        this.levelSO = levelSO;
        ActivateOpponenetPlayer();
        // Every level type returns with the bat of its mode's speed, spin and control upgrades.
        LevelPlayer.Instance.batConfig = new LevelBatConfig(RegionUpgradeManager.instance.GetUpgradeConfig<BatSpeedUpgradeConfigs>(levelSO.mode).batSpeed, RegionUpgradeManager.instance.GetUpgradeConfig<BatSpinUpgradeConfigs>(levelSO.mode).batSpin, RegionUpgradeManager.instance.GetUpgradeConfig<BatControlUpgradeConfigs>(levelSO.mode).batControl);

        // The UI is parented to the gameplay view and not to this object, so DestroyMe has to
        // remove it separately.
        if (levelSO.prefabUI != null)
        {
            currentUI = Instantiate(levelSO.prefabUI, GuiManager.instance.gamePlayLevelView.transform, false);
        }
        TimerSetUp();
    }

    public virtual void StartLevel()
    {
    }
    public virtual void StopLevel()
    {
    }

    /// <summary>
    /// Hides the timer and destroys the UI instance, which lives outside this object's hierarchy,
    /// before the level itself.
    /// </summary>
    public void DestroyMe()
    {
        GuiManager.instance.gamePlayLevelView.SetActiveTimer(false);
        if (currentUI != null)
            Destroy(currentUI.gameObject);
        Destroy(gameObject);
    }

    /// <summary>
    /// Only gates the start of a tick; a second already being waited out in DoStartTimer still
    /// counts when it ends.
    /// </summary>
    public void PauseTimer(bool isPause)
    {
        isTimerPause = isPause;
    }

    /// <summary>
    /// AI and RETURN_BOARD opponents each leave exactly one of the two objects active; any other
    /// type turns both off.
    /// </summary>
    private void ActivateOpponenetPlayer()
    {
        if (levelSO.opponenetPlayerType == LevelPlayerType.AI)
        {
            LevelAIPlayer.Instance.gameObject.SetActive(true);
            LevelReturnBoard.Instance.gameObject.SetActive(false);
        }
        else if (levelSO.opponenetPlayerType == LevelPlayerType.RETURN_BOARD)
        {
            LevelAIPlayer.Instance.gameObject.SetActive(false);
            LevelReturnBoard.Instance.gameObject.SetActive(true);
        }
        else
        {
            LevelAIPlayer.Instance.gameObject.SetActive(false);
            LevelReturnBoard.Instance.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Only levels whose constraints include TIME show the timer. Their time comes from
    /// levelSO.time and doubles with the DOUBLE_TIME boost, so 60 becomes 120.
    /// </summary>
    private void TimerSetUp()
    {
        if (levelSO.constraints.Contains(LevelConstraints.TIME))
        {
            GuiManager.instance.gamePlayLevelView.SetActiveTimer(true);
            RemainingTime = levelSO.time;
            if (BoostManager.Instance.appliedBoosts.Contains(BoostType.DOUBLE_TIME))
            {
                RemainingTime *= 2;
            }
        }
        else
        {
            GuiManager.instance.gamePlayLevelView.SetActiveTimer(false);
        }
    }
    /// <summary>
    /// Counts real seconds, so Time.timeScale does not slow it, and it checks on every pass whether
    /// the level is already over.
    /// </summary>
    private IEnumerator DoStartTimer()
    {
        while (RemainingTime > 0 && !LevelManager.Instance.isLevelOver)
        {
            if(!isTimerPause)
            {
                yield return new WaitForSecondsRealtime(1f);
                RemainingTime--;
                // Plays the countdown animation for 3, 2, 1 and 0.
                if (RemainingTime > -1 && RemainingTime < 4)
                {
                    GuiManager.instance.gamePlayLevelView.countDownAnimation.StartAnimation(RemainingTime);
                }
            }
            else
            yield return 0;
        }
        // Time ran out while the level was still running: the game is set to speed 0, and the
        // pop-up decides between extending the time and losing.
        if (!LevelManager.Instance.isLevelOver)
        {
            bool showGrabTime = true;
            if (showGrabTime)
            {
                LevelManager.Instance.SetGameSpeed(0);
                GuiManager.instance.gamePlayLevelView.levelPopUpView.ShowViewForTime(OnTimeYes, OnTimeNo);
            }
            else
            {
                LevelManager.Instance.OnLevelOver(false);
            }

        }
    }
    /// <summary>
    /// Resumes speed 1 and restarts the countdown from 30 seconds; isTimerRunning stays true, so a
    /// racket hit starts no duplicate.
    /// </summary>
    private void OnTimeYes()
    {
        LevelManager.Instance.SetGameSpeed(1);
        //give ply an extra chance
        RemainingTime = 30;
        StartCoroutine(DoStartTimer());
    }
    /// <summary>
    /// Resumes speed 1 and ends the level as lost.
    /// </summary>
    private void OnTimeNo()
    {
        LevelManager.Instance.SetGameSpeed(1);
        LevelManager.Instance.OnLevelOver(false);
    }

    #region Level Manager Event Listener

    /// <summary>
    /// The first racket hit by any player starts the countdown in timed levels.
    /// </summary>
    private void LevelManager_onLevelBallHitByRacket(LevelPlayerType player, BallRacketHitType hitType)
    {
        if (!isTimerRunning)
            if (levelSO.constraints.Contains(LevelConstraints.TIME))
            {
                isTimerRunning = true;
                StartCoroutine(DoStartTimer());
            }
    }

    #endregion
}
