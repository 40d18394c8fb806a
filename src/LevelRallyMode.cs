/*
 * Runs a rally level in which the player trades shots with an opponent, usually the return board,
 * until the score reaches the target. InitLevel casts its asset and UI, shows target and score,
 * and through SetUpgradeData loads the mode's configs, disables locked super meters and sets the
 * bat. Player returns and board returns both add points, doubled by the DOUBLE_POINT boost, and
 * each is followed by the win check that pays the reward. A service won by the board in a
 * CANT_BREAK_RALLY level pauses the timer and offers a revive; any other service end serves again.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelRallyMode : BaseLevel
{
    private int currentPoint;
    /// <summary>
    /// Each change updates the gameplay view's current score.
    /// </summary>
    public int CurrentPoint
    {
        get
        {
            return currentPoint;
        }
        set
        {
            currentPoint = value;
            GuiManager.instance.gamePlayLevelView.SetCurrent(currentPoint);
        }
    }

    LevelRallyModeSO so;
    LevelRallyModeUI ui;
    private BatSpeedUpgradeConfigs speedUpgrade;
    private BatSpinUpgradeConfigs spinUpgrade;
    private BatControlUpgradeConfigs controlUpgrade;
    private SuperSpeedUpgradeConfigs superSpeedUpgrade;
    private SuperSpinUpgradeConfigs superSpinUpgrade;
    private RacquetPlyUpgradeConfigs plyUpgrade;
    private RemainingTimeRewardUpgradeConfigs timeRewardUpgrade;
    private BlackBoardUpgradeConfigs blackBoardUpgrade;
    private RedBoardUpgradeConfigs redBoardUpgrade;

    public override void OnEnable()
    {
        base.OnEnable();
        LevelManager.onLevelBallHitByRacket += LevelManager_onLevelBallHitByRacket;
        LevelManager.onServiceOver += LevelManager_onServiceOver;
    }
    public override void OnDisable()
    {
        base.OnDisable();
        LevelManager.onLevelBallHitByRacket -= LevelManager_onLevelBallHitByRacket;
        LevelManager.onServiceOver -= LevelManager_onServiceOver;
    }

    /// <summary>
    /// Needs a LevelRallyModeSO asset and a LevelRallyModeUI. SetUpgradeData uses ui, so it must
    /// follow the cast.
    /// </summary>
    public override void InitLevel(BaseLevelSO levelSO)
    {
        base.InitLevel(levelSO);
        so = (LevelRallyModeSO)levelSO;
        ui = (LevelRallyModeUI)currentUI;
        GuiManager.instance.gamePlayLevelView.SetTarget(so.targetPoint);
        GuiManager.instance.gamePlayLevelView.SetCurrent(CurrentPoint);
        SetUpgradeData();
    }
    public override void StartLevel()
    {
        base.StartLevel();
        LevelGuider.Instance.Show(new GuideLineType[] { GuideLineType.CONSTRAINT_TIME, GuideLineType.CONSTRAINT_RALLY });
        // The tutorial serves after its messages instead.
        if (!(this is LevelRallyModeWithTutorial))
            LevelManager.Instance.StartService(LevelPlayerType.PLAYER, 0f);
    }

    /// <summary>
    /// A locked super item is initialised with int.MaxValue instead of 10, and its slider is
    /// hidden. The bat is set from the same speed, spin and control configs that
    /// BaseLevel.InitLevel used.
    /// </summary>
    private void SetUpgradeData()
    {
        speedUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BatSpeedUpgradeConfigs>(so.mode);
        spinUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BatSpinUpgradeConfigs>(so.mode);
        controlUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BatControlUpgradeConfigs>(so.mode);
        superSpeedUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<SuperSpeedUpgradeConfigs>(so.mode);
        if (RegionUpgradeManager.instance.GetUpgradeItem<SuperSpeedItemData>(so.mode).IsUnlocked())
        {
            LevelPlayer.Instance.superSpeed.Init(10);
        }
        else
        {
            LevelPlayer.Instance.superSpeed.Init(int.MaxValue);
            ui.SetActiveSuperSpeedSlider(false);
        }
        superSpinUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<SuperSpinUpgradeConfigs>(so.mode);
        if (RegionUpgradeManager.instance.GetUpgradeItem<SuperSpinItemData>(so.mode).IsUnlocked())
        {
            LevelPlayer.Instance.superSpin.Init(10);
        }
        else
        {
            LevelPlayer.Instance.superSpin.Init(int.MaxValue);
            ui.SetActiveSuperSpinSlider(false);
        }
        plyUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<RacquetPlyUpgradeConfigs>(so.mode);
        timeRewardUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<RemainingTimeRewardUpgradeConfigs>(so.mode);
        blackBoardUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BlackBoardUpgradeConfigs>(so.mode);
        redBoardUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<RedBoardUpgradeConfigs>(so.mode);

        LevelPlayer.Instance.batConfig = new LevelBatConfig(speedUpgrade.batSpeed, spinUpgrade.batSpin, controlUpgrade.batControl);
    }

    /// <summary>
    /// Same base formula as LevelBalloon, plus the DOUBLE_POINT boost applied after rounding: 30
    /// becomes 60, shown as Coins B. Each call also fills both super meters by 1 or 2.
    /// </summary>
    private int GetScoreForLastShot()
    {
        int speedPoint = speedUpgrade.minSpeedPoint;
        int spinPoint = spinUpgrade.minSpinPoint;
        int conrolPoint = controlUpgrade.minControlPoint;
        LevelPlayer.Instance.superSpeed.Fill(UnityEngine.Random.Range(1, 3));
        ui.sliderSuperSpeed.value = LevelPlayer.Instance.superSpeed.GetNormalizeProgress();
        LevelPlayer.Instance.superSpin.Fill(UnityEngine.Random.Range(1, 3));
        ui.sliderSuperSpin.value = LevelPlayer.Instance.superSpin.GetNormalizeProgress();
        float ply = plyUpgrade.coinMultiplier;
        float sSpeedMult = 1;
        float sSpinMult = 1;
        if (LevelPlayer.Instance.superSpeed.isActive)
        {
            sSpeedMult = superSpeedUpgrade.coinMultiplier;
            ui.sliderSuperSpeed.value = 0;
        }
        if (LevelPlayer.Instance.superSpin.isActive)
        {
            sSpinMult = superSpinUpgrade.coinMultiplier;
            ui.sliderSuperSpin.value = 0;
        }
        float totalCoin = (speedPoint + spinPoint + conrolPoint) * ply * sSpeedMult * sSpinMult;
        int roundedTotalCoin = Mathf.RoundToInt(totalCoin);
        string textDetail = string.Empty;
        textDetail += "Speed: " + speedPoint;
        textDetail += "\nSpin: " + spinPoint;
        textDetail += "\nControl: " + conrolPoint;
        ui.textDetail.text = textDetail;
        ui.textTotalCoins.text = "Coins: " + roundedTotalCoin;

        if (BoostManager.Instance.appliedBoosts.Contains(BoostType.DOUBLE_POINT))
        {
            roundedTotalCoin *= 2;
            ui.textTotalCoins.text = "Coins B: " + roundedTotalCoin;
        }
        return roundedTotalCoin;
    }
    /// <summary>
    /// The board type comes from LevelReturnBoard's last hit, and anything other than BLACK scores
    /// as red. DOUBLE_POINT doubles this too.
    /// </summary>
    private int GetScoreForBoardHit()
    {
        int point = 0;
        if (LevelReturnBoard.Instance.lastHitBoardType == BoardType.BLACK)
        {
            point = blackBoardUpgrade.point;
            ui.textDetail.text = "Board Black";
        }
        else
        {
            point = redBoardUpgrade.point;
            ui.textDetail.text = "Board Red";
        }
        ui.textTotalCoins.text = "Boards Coins: " + point;
        if (BoostManager.Instance.appliedBoosts.Contains(BoostType.DOUBLE_POINT))
        {
            point *= 2;
            ui.textTotalCoins.text = "Boards Coins B: " + point;
        }
        return point;
    }
    /// <summary>
    /// The reward is set first, so LevelManager holds it when the level is reported won.
    /// </summary>
    private void CheckForLevelSuccess()
    {
        if (CurrentPoint >= so.targetPoint)
        {
            GiveReward();
            LevelManager.Instance.OnLevelOver(true);
        }
    }
    /// <summary>
    /// The time bonus applies only in timed levels: 20 seconds at multiplier 1.5 adds 30. The total
    /// goes to levelPlayerData.PC.
    /// </summary>
    private void GiveReward()
    {
        LevelReward levelReward = new LevelReward();
        levelReward.points = CurrentPoint;
        if (so.constraints.Contains(LevelConstraints.TIME))
        {
            levelReward.timeReward = Mathf.RoundToInt(RemainingTime * timeRewardUpgrade.timeMultiplier);
        }
        levelReward.totalPoints = levelReward.points + levelReward.timeReward;
        DataManager.instance.levelPlayerData.PC += levelReward.totalPoints;
        LevelManager.Instance.levelReward = levelReward;
    }

    #region Level Manager Event Listener
    /// <summary>
    /// Only a service lost to the return board under CANT_BREAK_RALLY stops play; the timer of the
    /// current level pauses while the revive pop-up is shown.
    /// </summary>
    private void LevelManager_onServiceOver(LevelPlayerType winnerPlayer)
    {
        if (winnerPlayer == LevelPlayerType.RETURN_BOARD && so.constraints.Contains(LevelConstraints.CANT_BREAK_RALLY))
        {
            bool playerMissAfterSomeRallyHits = true;
            if (playerMissAfterSomeRallyHits)
            {
                LevelManager.Instance.currentLevel.PauseTimer(true);
                GuiManager.instance.gamePlayLevelView.levelPopUpView.ShowViewForRevive(OnTimeYes, OnTimeNo);
            }
            else
            {
                LevelManager.Instance.StartService(LevelPlayerType.PLAYER, 2);
            }
        }
        else
        {
            LevelManager.Instance.StartService(LevelPlayerType.PLAYER, 2);
        }
    }

    /// <summary>
    /// On revive, the timer resumes and the player serves after 0.1.
    /// </summary>
    private void OnTimeYes()
    {
        LevelManager.Instance.currentLevel.PauseTimer(false);
        LevelManager.Instance.StartService(LevelPlayerType.PLAYER, 0.1f);
    }
    /// <summary>
    /// A declined revive ends the level as lost.
    /// </summary>
    private void OnTimeNo()
    {
        LevelManager.Instance.OnLevelOver(false);
    }


    /// <summary>
    /// The player's returns and the return board's returns both count toward the player's score.
    /// The method is public virtual so tutorial subclasses can extend it, and overrides should call
    /// it to keep scoring.
    /// </summary>
    public virtual void LevelManager_onLevelBallHitByRacket(LevelPlayerType player, BallRacketHitType hitType)
    {
        if (player == LevelPlayerType.PLAYER)
        {
            if (hitType == BallRacketHitType.RETURN)
            {
                CurrentPoint += GetScoreForLastShot();
                GuiManager.instance.gamePlayLevelView.StartCoinAimation();
                CheckForLevelSuccess();
            }
        }
        else if (player == LevelPlayerType.RETURN_BOARD)
        {
            if (hitType == BallRacketHitType.RETURN)
            {
                CurrentPoint += GetScoreForBoardHit();
                CheckForLevelSuccess();
            }
        }
    }
    #endregion
}
