/*
 * Runs a balloon level. Points come from the player's racket returns and from balloons the ball
 * hits, and reaching the target pays out and ends the level as won. InitLevel loads the mode's
 * upgrade configs, sets both super meters up with 10 and generates balloons through
 * balloonHandler. StartLevel serves for the player, and every finished service serves again.
 * Return scores use the bat upgrades' minimum points, the ply multiplier and any active super
 * multipliers, while balloon scores depend on the balloon colour.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelBalloon : BaseLevel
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

    public BalloonHandler balloonHandler;
    private LevelBalloonSO so;
    private LevelRallyModeUI ui;

    private BalloonRedUpgradeConfigs redUpgrade;
    private BalloonGreenUpgradeConfigs greenUpgrade;
    private BalloonBlueUpgradeConfigs blueUpgrade;
    private BatSpeedUpgradeConfigs speedUpgrade;
    private BatSpinUpgradeConfigs spinUpgrade;
    private BatControlUpgradeConfigs controlUpgrade;
    private SuperSpeedUpgradeConfigs superSpeedUpgrade;
    private SuperSpinUpgradeConfigs superSpinUpgrade;
    private RacquetPlyUpgradeConfigs plyUpgrade;
    private RemainingTimeRewardUpgradeConfigs timeRewardUpgrade;
    public BalloonRespawnTimeUpgradeConfigs respawnTimeUpgrade;

    public override void OnEnable()
    {
        base.OnEnable();
        LevelManager.onLevelBallHitByRacket += LevelManager_onLevelBallHitByRacket;
        LevelManager.onServiceOver += LevelManager_onServiceOver;
        LevelManager.onLevelBallHitWithObject += LevelManager_onLevelBallHitWithObject;
    }
    public override void OnDisable()
    {
        base.OnDisable();
        LevelManager.onLevelBallHitByRacket -= LevelManager_onLevelBallHitByRacket;
        LevelManager.onServiceOver -= LevelManager_onServiceOver;
        LevelManager.onLevelBallHitWithObject -= LevelManager_onLevelBallHitWithObject;
    }

    /// <summary>
    /// The asset must be a LevelBalloonSO and currentUI a LevelRallyModeUI, otherwise the casts
    /// throw.
    /// </summary>
    public override void InitLevel(BaseLevelSO levelSO)
    {
        base.InitLevel(levelSO);
        so = (LevelBalloonSO)levelSO;
        ui = (LevelRallyModeUI)currentUI;
        GuiManager.instance.gamePlayLevelView.SetTarget(so.targetPoint);
        GuiManager.instance.gamePlayLevelView.SetCurrent(CurrentPoint);

        // Must run before any hit is scored, since the score methods read these configs.
        SetUpgradeData();

        LevelPlayer.Instance.superSpeed.Init(10);
        LevelPlayer.Instance.superSpin.Init(10);

        balloonHandler.Generate();
    }
    public override void StartLevel()
    {
        base.StartLevel();
        LevelManager.Instance.StartService(LevelPlayerType.PLAYER, 0f);
    }

    /// <summary>
    /// Reads the configs for the level's mode; the bat itself was already configured in
    /// BaseLevel.InitLevel.
    /// </summary>
    private void SetUpgradeData()
    {
        redUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BalloonRedUpgradeConfigs>(so.mode);
        greenUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BalloonGreenUpgradeConfigs>(so.mode);
        blueUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BalloonBlueUpgradeConfigs>(so.mode);
        speedUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BatSpeedUpgradeConfigs>(so.mode);
        spinUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BatSpinUpgradeConfigs>(so.mode);
        controlUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BatControlUpgradeConfigs>(so.mode);
        superSpeedUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<SuperSpeedUpgradeConfigs>(so.mode);
        superSpinUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<SuperSpinUpgradeConfigs>(so.mode);
        plyUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<RacquetPlyUpgradeConfigs>(so.mode);
        timeRewardUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<RemainingTimeRewardUpgradeConfigs>(so.mode);
        respawnTimeUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BalloonRespawnTimeUpgradeConfigs>(so.mode);
    }

    /// <summary>
    /// Also fills each super meter by 1 or 2, since Random.Range with ints excludes 3. The score is
    /// (speed + spin + control) times ply and any active super multipliers, rounded: 5+3+2 with ply
    /// 1.5 and super speed 2 gives 30. An active meter's slider is shown as 0.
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
        return roundedTotalCoin;
    }

    /// <summary>
    /// Unknown balloon types score 0; the hit is also shown on the UI.
    /// </summary>
    private int GetBalloonPoint(BalloonObject hittingObject)
    {
        int coins = 0;
        switch (hittingObject.type)
        {
            case BalloonType.RED:
                coins = redUpgrade.point;
                break;
            case BalloonType.GREEN:
                coins = greenUpgrade.point;
                break;
            case BalloonType.BLUE:
                coins = blueUpgrade.point;
                break;
            default:
                break;
        }
        string textDetail = string.Empty;
        textDetail += "Balloon: " + hittingObject.type;
        ui.textDetail.text = textDetail;
        ui.textTotalCoins.text = "Hit Coins: " + coins;
        return (coins);
    }

    /// <summary>
    /// The reward is set before the level is reported won, so LevelManager already holds it.
    /// </summary>
    private void CheckForWin()
    {
        if (CurrentPoint >= so.targetPoint)
        {
            GiveReward();
            LevelManager.Instance.OnLevelOver(true);
        }
    }

    /// <summary>
    /// The time bonus applies only to timed levels: 20 seconds left with multiplier 1.5 gives 30,
    /// which is added to the points, and the total is credited to levelPlayerData.PC.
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
    /// Only the player's returns score; this runs alongside BaseLevel's own handler for the same
    /// event.
    /// </summary>
    private void LevelManager_onLevelBallHitByRacket(LevelPlayerType player, BallRacketHitType hitType)
    {
        if (player == LevelPlayerType.PLAYER)
            if (hitType == BallRacketHitType.RETURN)
            {
                CurrentPoint += GetScoreForLastShot();
                CheckForWin();
            }
    }
    /// <summary>
    /// Every finished service, whoever won it, leads to a new player service.
    /// </summary>
    private void LevelManager_onServiceOver(LevelPlayerType winnerPlayer)
    {
        LevelManager.Instance.StartService(LevelPlayerType.PLAYER, 2);
    }
    #endregion

    #region Balloon Event Listener
    /// <summary>
    /// Every object reported here must be a BalloonObject, or the cast throws. Points and the win
    /// check come first, then OnHit lets the balloon react.
    /// </summary>
    private void LevelManager_onLevelBallHitWithObject(HitableObject hittingObject)
    {
        var hittingBalloon = (BalloonObject)hittingObject;
        CurrentPoint += GetBalloonPoint(hittingBalloon);
        CheckForWin();
        // ask handler to call back
        hittingObject.OnHit();
    }
    #endregion

}
