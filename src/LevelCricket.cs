/*
 * A cricket-style level with two ways to score. A player racket return earns coins computed from
 * the region upgrade configs, and a back-side landing inside one of the spawned run areas adds
 * that area's run value. InitLevel must run first, because it loads the SO, the rally UI panel,
 * the upgrade configs and the areas that every handler reads. Reaching targetPoint pays a
 * LevelReward and ends the level as a success, while an AI service win under CANT_BREAK_RALLY
 * pauses the timer and offers a revive.
 */
using UnityEngine;

public class LevelCricket : BaseLevel
{

	int currentPoint;
	public int CurrentPoint
	{
		get { return currentPoint; }
		set
		{
			currentPoint = value;
			GuiManager.instance.gamePlayLevelView.SetCurrent(currentPoint);
		}
	}

	public HitableArea[] areas;
	LevelCricketSO so;

	LevelRallyModeUI ui;

    BatSpeedUpgradeConfigs speedUpgrade;
    BatSpinUpgradeConfigs spinUpgrade;
    BatControlUpgradeConfigs controlUpgrade;

    SuperSpeedUpgradeConfigs superSpeedUpgrade;
    SuperSpinUpgradeConfigs superSpinUpgrade;

    RacquetPlyUpgradeConfigs plyUpgrade;
    RemainingTimeRewardUpgradeConfigs timeRewardUpgrade;

    /// <summary>
    /// Handlers are attached on enable and removed on disable, so a disabled or destroyed level no
    /// longer receives the static LevelManager events.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        LevelManager.onServiceOver += LevelManager_onServiceOver;
        LevelManager.onLevelBallHitWithTable += LevelManager_onLevelBallHitWithTable;
        LevelManager.onLevelBallHitByRacket += LevelManager_onLevelBallHitByRacket;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        LevelManager.onServiceOver -= LevelManager_onServiceOver;
        LevelManager.onLevelBallHitWithTable -= LevelManager_onLevelBallHitWithTable;
        LevelManager.onLevelBallHitByRacket -= LevelManager_onLevelBallHitByRacket;
    }

    public override void InitLevel(BaseLevelSO levelSO)
    {
        base.InitLevel(levelSO);



        so = (LevelCricketSO)levelSO;
        // The cast throws unless the base class created a LevelRallyModeUI panel, and the scoring
        // code below needs its sliders and texts.
        ui = (LevelRallyModeUI)currentUI;
        GuiManager.instance.gamePlayLevelView.SetCurrent(CurrentPoint);
        GuiManager.instance.gamePlayLevelView.SetTarget(so.targetPoint);

        SetUpgradeData();
        SetAreas();
    }

	public override void StartLevel()
	{
		base.StartLevel();

		LevelManager.Instance.StartService (LevelPlayerType.PLAYER);
	}

    /// <summary>
    /// Fetches each upgrade config for the level's mode and gives the player a new LevelBatConfig
    /// built from bat speed, spin and control. Super speed and super spin get Init(10) when their
    /// item is unlocked; when locked they get int.MaxValue and their slider is hidden.
    /// </summary>
    void SetUpgradeData()
    {
        speedUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BatSpeedUpgradeConfigs>(so.mode);
        spinUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BatSpinUpgradeConfigs>(so.mode);
        controlUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<BatControlUpgradeConfigs>(so.mode);


        superSpeedUpgrade = RegionUpgradeManager.instance.GetUpgradeConfig<SuperSpeedUpgradeConfigs>(so.mode);

        if (RegionUpgradeManager.instance.GetUpgradeItem<SuperSpeedItemData>(so.mode).IsUnlocked())
        {
            LevelPlayer.Instance.superSpeed.Init(10);
        }else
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
        LevelPlayer.Instance.batConfig = new LevelBatConfig(speedUpgrade.batSpeed, spinUpgrade.batSpin, controlUpgrade.batControl);
    }

    /// <summary>
    /// Spawns one area per data entry. areas[i] always matches so.data[i], and the table-hit
    /// handler relies on that to read the run value.
    /// </summary>
    void SetAreas()
    {
        areas = new HitableArea[so.data.Length];
        for (int i = 0; i < so.data.Length; i++)
        {
            HitableArea area = Instantiate(so.prefabHitableArea, transform);
            area.transform.position = so.data[i].position;
            area.Init(so.data[i].width,so.data[i].length,so.data[i].color);
            areas[i] = area;
        }
    }

    /// <summary>
    /// Returns the sum of the three minimum points, multiplied by the ply multiplier and by each
    /// active super multiplier (1 when inactive), then rounded. For example, 2+3+5 = 10 with ply
    /// 1.5 and super speed 2 gives 30. It also adds 1 or 2 to each super meter and updates the
    /// sliders and the shot text.
    /// </summary>
    int GetScoreForLastShot()
    {
        int speedScore = speedUpgrade.minSpeedPoint;
        int spinScore = spinUpgrade.minSpinPoint;
        int controlScore = controlUpgrade.minControlPoint;

        LevelPlayer.Instance.superSpeed.Fill(Random.Range(1, 3));
        ui.sliderSuperSpeed.value = LevelPlayer.Instance.superSpeed.GetNormalizeProgress();

        LevelPlayer.Instance.superSpin.Fill(Random.Range(1, 3));
        ui.sliderSuperSpin.value = LevelPlayer.Instance.superSpin.GetNormalizeProgress();

        float plyCoin = plyUpgrade.coinMultiplier;
        float superSpeedCoin = 1;
        float superSpinCoin = 1;

        if (LevelPlayer.Instance.superSpeed.isActive)
        {
            superSpeedCoin = superSpeedUpgrade.coinMultiplier;
            // An active super empties its slider right after the progress value was written.
            ui.sliderSuperSpeed.value = 0;
        }

        if (LevelPlayer.Instance.superSpin.isActive)
        {
            superSpinCoin = superSpinUpgrade.coinMultiplier;
            ui.sliderSuperSpin.value = 0;
        }

        float totalCoins = ((speedScore + spinScore + controlScore) * plyCoin * superSpeedCoin * superSpinCoin);
        int rCoins = Mathf.RoundToInt(totalCoins);

        string textInfo = string.Empty;
        textInfo += "Speed: " + speedScore;
        textInfo += "\nSpin: " + spinScore;
        textInfo += "\nControl: " + controlScore;
        ui.textDetail.text = textInfo;
        ui.textTotalCoins.text = "Coins: "+rCoins;

        if (BoostManager.Instance.appliedBoosts.Contains(BoostType.DOUBLE_POINT))
        {
            // Doubling happens after the first coins text is set, and that text is then replaced
            // with the boosted total.
            rCoins = rCoins * 2;
            ui.textTotalCoins.text = "Coins B: " + rCoins;
        }
        
        return rCoins;
    }

    /// <summary>
    /// The &gt;= check covers overshoot, since a single return can add many points.
    /// </summary>
    void CheckForLevelSuccess()
	{
		if (CurrentPoint >= so.targetPoint) 
		{
			GiveReward ();
			LevelManager.Instance.OnLevelOver (true);
		}
	}

	/// <summary>
	/// Builds the reward from the current points plus, under the TIME constraint, the remaining
	/// time times the upgrade's multiplier. For example, 12.4 s at multiplier 2 rounds to 25, so 40
	/// points give 65. The total is added to the saved PC value.
	/// </summary>
	void GiveReward()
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

	void LevelManager_onServiceOver(LevelPlayerType winnerPlayer)
	{
		// This is fixed at true, so the revive branch depends only on the winner and the
		// CANT_BREAK_RALLY constraint.
		bool isOppBypass =true;

		if (winnerPlayer == LevelPlayerType.AI && so.constraints.Contains(LevelConstraints.CANT_BREAK_RALLY) && isOppBypass)
		{
			// The timer stays paused until the popup is answered. OnTimeYes resumes it and serves
			// again after 0.1 s, and OnTimeNo fails the level.
			LevelManager.Instance.currentLevel.PauseTimer (true);
            GuiManager.instance.gamePlayLevelView.levelPopUpView.ShowViewForRevive(OnTimeYes, OnTimeNo);
        }
        else 
		{
			LevelManager.Instance.StartService (LevelPlayerType.PLAYER, 2);
		}
	}

	void OnTimeYes()
    {
        LevelManager.Instance.currentLevel.PauseTimer(false);
        LevelManager.Instance.StartService(LevelPlayerType.PLAYER, 0.1f);
    }

    void OnTimeNo()
    {
        LevelManager.Instance.OnLevelOver(false);
    }

    void LevelManager_onLevelBallHitWithTable(PlayerSide side, Vector3 contactPoint)
	{
		// Only back-side landings score. The first area containing the point counts and the loop
		// stops, so overlapping areas never add twice.
		if (side == PlayerSide.BACK) 
		{
			for (int i = 0; i < areas.Length; i++) 
			{
				if(areas[i].IsContainPoint(contactPoint))
				{
					CurrentPoint += so.data [i].run;
					areas [i].PlayHitAnimation ();

					// This success path pays the reward too, before ending the level.
					if (CurrentPoint >= so.targetPoint) 
					{
						GiveReward ();
						LevelManager.Instance.OnLevelOver (true);
					}
					break;
				}
			}
		}
	}
	public virtual void LevelManager_onLevelBallHitByRacket(LevelPlayerType player, BallRacketHitType hitType)
    {
        if (player == LevelPlayerType.PLAYER && hitType == BallRacketHitType.RETURN)
        {
            CurrentPoint += GetScoreForLastShot();
            GuiManager.instance.gamePlayLevelView.StartCoinAimation();
            CheckForLevelSuccess();
        }
    }
}
