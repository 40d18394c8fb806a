/*
 * A scene-wide singleton that loads, starts and ends levels and holds the static gameplay events
 * that the level types subscribe to. PlayLevel uses up the applied boosts, fades, instantiates the
 * level prefab from the chosen SO and calls its InitLevel. StartLevel then clears isLevelOver,
 * sets the game speed from the difficulty, shows the gameplay view and calls the level's
 * StartLevel. Levels drive play through StartService and finish through OnLevelOver, which acts
 * once per level and opens the success or failed view half a second later.
 */
using UnityEngine;
using System.Collections;

public class LevelManager : MonoBehaviour
{

	/// <summary>
	/// Set in Awake. RaiseOnServiceOver and the level types reach the manager through it, so it
	/// must be set before any service ends.
	/// </summary>
	public static LevelManager Instance;

	[Header("Var Service")]
	public bool isGameRunning = true;

	public bool isServiceStarted = true;
	/// <summary>
	/// Starts true, so OnLevelOver is ignored until StartLevel clears it.
	/// </summary>
	public bool isLevelOver = true;


	[Header("Level")]
	public Level currentLevelData;
	public BaseLevel currentLevel;

	[Header("Var AI")]
	public bool isPlayerTurn;
	public BallHitType lastBallHitType;

	public bool isServiceOver;

	public LevelPlayerType serviceTurn;

	[Header("Var Game")]
	public float gameSpeed;
	public DifficultyLevel difficultyLevel;
	public bool isLevelPause;
	public LevelReward levelReward;

	[Header("Testing")]
	public bool isTesting;
	public BaseLevelSO testLevelSO;

	/// <summary>
	/// Each Raise helper calls its event only when it has subscribers, so raising with no level
	/// listening does nothing.
	/// </summary>
	public static event OnServiceStartedPre onServiceStartedPre;
	public delegate void OnServiceStartedPre();

	public static void RaiseOnServiceStartedPre()
	{
		if (onServiceStartedPre != null)
		{
			onServiceStartedPre();
		}
	}

	public static event OnServiceStarted onServiceStarted;
	public delegate void OnServiceStarted(LevelPlayerType serverPlayer);

	public static void RaiseOnServiceStarted(LevelPlayerType serverPlayer)
	{
		if (onServiceStarted != null)
		{
			onServiceStarted(serverPlayer);
		}
	}
	public static event OnLevelBallHitByRacket onLevelBallHitByRacket;
	public delegate void OnLevelBallHitByRacket(LevelPlayerType player, BallRacketHitType hitType);

	public static void RaiseOnLevelBallHitByRacket(LevelPlayerType player, BallRacketHitType hitType)
	{
		if (onLevelBallHitByRacket != null)
		{
			onLevelBallHitByRacket(player,hitType);
		}
	}

	public static event OnLevelBallHitWithObject onLevelBallHitWithObject;
	public delegate void OnLevelBallHitWithObject(HitableObject hittingObject);

	public static void RaiseOnLevelBallHitWithObject(HitableObject hittingObject)
	{
		if (onLevelBallHitWithObject != null)
		{
			onLevelBallHitWithObject(hittingObject);
		}
	}

	public static event OnLevelBallHitWithTable onLevelBallHitWithTable;
	public delegate void OnLevelBallHitWithTable(PlayerSide side, Vector3 contactPoint);

	public static void RaiseOnLevelBallHitWithTable(PlayerSide side, Vector3 contactPoint)
	{
		if (onLevelBallHitWithTable != null)
		{
			onLevelBallHitWithTable(side, contactPoint);
		}
	}

	public static event OnServiceOver onServiceOver;
	public delegate void OnServiceOver(LevelPlayerType winnerPlayer);

	public static void RaiseOnServiceOver(LevelPlayerType winnerPlayer)
	{
		// The game is marked as stopped before subscribers run, so they already see isGameRunning
		// false. Applause and cheers play after the handlers, and only for a player win.
		Instance.isGameRunning = false;

		if (onServiceOver != null)
		{
			onServiceOver(winnerPlayer);
		}

		if (winnerPlayer == LevelPlayerType.PLAYER) 
		{
			SoundManager.instance.PlayApplause ();
			SoundManager.instance.PlayCheers ();
		}
	}

	void Awake()
	{
		Instance = this;
	}

	public void PlayLevel(Level level, bool isFromMainMenu)
	{
		currentLevelData = level;


		BoostManager.Instance.SubtractAppliedBoosts();
		InitLevelGame(isFromMainMenu);
	}

	public void OnLevelOver(bool isSuccess)
	{
		// Repeated calls within one level are ignored until StartLevel resets the flag.
		if (isLevelOver)
			return;

		isLevelOver = true;

		if (isSuccess)
		{
			LevelUnlockManager.instance.OnLevelPlayed(currentLevelData);
			RegionUpgradeManager.instance.CheckForUnlockUpgrade();
			DataManager.instance.levelPlayerData.OnLevelPlayedCompleted(currentLevelData.globalLevelIndex,currentLevelData.currentSubLevelIndex);
		}
		else
		{
			// A failed level costs one energy. When the count drops to exactly 4, the current
			// server time is saved as energyTime before the energy data is updated.
			DataManager.instance.levelPlayerData.energy--;

			if (DataManager.instance.levelPlayerData.energy == 4)
			{
				DataManager.instance.levelPlayerData.energyTime = AppWarpManager.Instance.serverTime.currentTime.ToString();
			}
			DataManager.instance.levelPlayerData.UpdateEnergyData();
		}

		StartCoroutine(DoLevelOver(isSuccess));
	}

	IEnumerator DoLevelOver(bool isSuccess)
	{
		// A real-time wait, so the delay holds whatever Time.timeScale is.
		yield return new WaitForSecondsRealtime(0.5f);

		if (isSuccess)
		{
			GuiManager.instance.levelSuccessView.ShowView();
		}
		else
		{
			GuiManager.instance.levelFailedView.ShowView();
		}
	}

	public void GoToMainMenu()
	{
		// Setting isLevelOver first makes any later OnLevelOver call do nothing while the menu
		// transition runs.
		isLevelOver = true;
		isGameRunning = false;

		StartCoroutine(DoGoToMainMenu(2f));
	}

	public void StartService(LevelPlayerType player,float wait = 0)
	{
		// Returns at once; the service itself starts in DoStartService after wait real seconds.
		StartCoroutine(DoStartService(player, wait));
	}

	public void SetGameSpeed(float fraction)
	{
		// Difficulty scales the requested fraction. On MEDIUM, SetGameSpeed(1) gives a timeScale
		// of 1.35 and 0.5 gives 0.675.
		Time.timeScale = fraction * gameSpeed;
	}

	void InitLevel()
	{
		DestroyLevel();

		// isTesting skips the level data and plays testLevelSO directly.
		BaseLevelSO levelSO = (isTesting == true) ? testLevelSO : currentLevelData.GetLevelForPlay();
		currentLevel = Instantiate(levelSO.prefabLevel, transform);
		currentLevel.InitLevel(levelSO);
	}

	void StartLevel()
	{
		isLevelOver = false;
		InitConfig();
		GuiManager.instance.gamePlayLevelView.ShowView();
		currentLevel.StartLevel();
		SoundManager.instance.PlayGamePlayMusic ();
	}

	void DestroyLevel()
	{
		if (currentLevel != null)
		{
			currentLevel.DestroyMe();
		}
	}

	void InitLevelGame(bool isFromMainMenu)
	{
		GuiManager.instance.SetActiveLevelGamePlayObject(true);
		GuiManager.instance.topBarView.ReverseAnimation(0);
		StartCoroutine(DoInitLevelGame(2f,isFromMainMenu));
	}

	void InitConfig()
	{
		GameManager.instance.ActivateGameplayGenerals(true, true);
		// The player's BoxCollider is enabled only when swipe input is off.
		LevelPlayer.Instance.transform.GetComponent<BoxCollider>().enabled = !GameManager.instance.isSwipeOn;

		InitGameSpeed(currentLevel.levelSO.difficultyLevel);
		SetGameSpeed(1);
	}

	void InitGameSpeed(DifficultyLevel difficultyLevel)
	{
		this.difficultyLevel = difficultyLevel;
		switch (difficultyLevel)
		{
			// NONE leaves gameSpeed at whatever value it already had.
			case DifficultyLevel.NONE:
				break;
			case DifficultyLevel.EASY:
				gameSpeed = 1.2f;
				break;
			case DifficultyLevel.MEDIUM:
				gameSpeed = 1.35f;
				break;
			case DifficultyLevel.HARD:
				gameSpeed = 1.45f;
				break;
			default:
				break;
		}
	}

	IEnumerator DoInitLevelGame(float waitTime , bool isFromMainMenu)
	{
		// The fades, waits, main panel change and scene load happen only when coming from the main
		// menu. Otherwise the level is built and started in the same frame.
		if (isFromMainMenu)
		{
			GuiManager.instance.fadeController.TriggerFadeIn();
			yield return new WaitForSeconds(waitTime);
			GuiManager.instance.mainPanel.SetActive(false);
		}

		InitLevel();

		if (isFromMainMenu)
		{
			Application.LoadLevelAsync(GuiManager.instance.GetLastActivetedRoomID() + 2);
		}

		
		if (isFromMainMenu)
		{
			yield return new WaitForSeconds(waitTime);
			GuiManager.instance.fadeController.TriggerFadeOut();
			yield return new WaitForSeconds(waitTime / 1.5f);
		}


		StartLevel();
	}

	/// <summary>
	/// Raises the pre-service event at once with serviceTurn already set, waits in real time if
	/// asked, then raises the start event and tells the matching player's singleton to serve. NONE
	/// and unknown types only raise the events.
	/// </summary>
	IEnumerator DoStartService(LevelPlayerType player, float wait)
	{
		serviceTurn = player;
		RaiseOnServiceStartedPre();

		if (wait > 0)
		{
			yield return new WaitForSecondsRealtime(wait);
		}



		RaiseOnServiceStarted(player);

		switch (player)
		{
			case LevelPlayerType.NONE:
				break;
			case LevelPlayerType.PLAYER:
				LevelPlayer.Instance.StartService();
				break;
			case LevelPlayerType.AI:
				LevelAIPlayer.Instance.StartService();
				break;
			case LevelPlayerType.RETURN_BOARD:
				LevelReturnBoard.Instance.StartService();
				break;
			default:
				break;
		}
	}

	IEnumerator DoGoToMainMenu(float waitTime)
	{
		GuiManager.instance.fadeController.TriggerFadeIn();
		yield return new WaitForSeconds(waitTime);
		GuiManager.instance.SetActiveLevelGamePlayObject(false);
		GuiManager.instance.gamePlayLevelView.HideView();
		GuiManager.instance.mainPanel.SetActive(true);
		GuiManager.instance.levelSelectionView.ShowView();
		// Two frames pass after the menu views are switched on before the level is destroyed.
		yield return 0;
		yield return 0;
		DestroyLevel();
		Application.LoadLevelAsync(1);
		yield return new WaitForSeconds(waitTime);
		GuiManager.instance.fadeController.TriggerFadeOut();
		yield return new WaitForSeconds(waitTime / 1.5f);
		GuiManager.instance.topBarView.gameObject.SetActive(true);
	}
}
