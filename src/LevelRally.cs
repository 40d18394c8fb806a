/*
 * A rally level in which each player racket hit raises the count, capped at targetRally, and
 * reaching the target ends the level as a success. Any service end resets the count to zero and
 * schedules a new player service in 2 s.
 */
using UnityEngine;

public class LevelRally : BaseLevel
{
	int currentRally;
	public int CurrentRally
	{
		get { return currentRally; }
		set
		{
			currentRally = value;
			GuiManager.instance.gamePlayLevelView.SetCurrent(currentRally);
		}
	}

	LevelRallySO so;

	public override void OnEnable()
	{
		base.OnEnable();
		LevelManager.onServiceStarted += LevelManager_onServiceStarted;
		LevelManager.onLevelBallHitByRacket += LevelManager_onLevelBallHitByRacket;
		LevelManager.onServiceOver += LevelManager_onServiceOver;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		LevelManager.onServiceStarted -= LevelManager_onServiceStarted;
		LevelManager.onLevelBallHitByRacket -= LevelManager_onLevelBallHitByRacket;
		LevelManager.onServiceOver -= LevelManager_onServiceOver;
	}

	public override void InitLevel(BaseLevelSO levelSO)
	{
		base.InitLevel(levelSO);
		so = (LevelRallySO)levelSO;

		GuiManager.instance.gamePlayLevelView.SetTarget(so.targetRally);
		GuiManager.instance.gamePlayLevelView.SetCurrent(CurrentRally);
	}

	public override void StartLevel()
	{
		base.StartLevel();
		LevelManager.Instance.StartService (LevelPlayerType.PLAYER);
	}

	void LevelManager_onServiceStarted(LevelPlayerType serverPlayer)
	{
		
	}

	void LevelManager_onLevelBallHitByRacket(LevelPlayerType player, BallRacketHitType hitType)
	{
		if (player == LevelPlayerType.PLAYER) 
		{
			// The clamp keeps the shown count from passing the target. The check below also runs
			// for AI hits, but the count is unchanged then.
			CurrentRally = Mathf.Clamp (CurrentRally + 1, 0, so.targetRally);
		}

		if (CurrentRally >= so.targetRally) 
		{
			LevelManager.Instance.OnLevelOver (true);
		}
	}
	void LevelManager_onServiceOver(LevelPlayerType winnerPlayer)
	{
		// A rally must be completed within one service, so every service end starts again from
		// zero.
		CurrentRally = 0;
		LevelManager.Instance.StartService (LevelPlayerType.PLAYER, 2);
	}
}
