/*
 * A point-streak level in which each service the player wins adds one point. When the SO's isInRow
 * flag is set, an AI win resets the count to zero, and other winner types leave it unchanged.
 * Every service end either ends the level at the target or schedules a new player service two
 * seconds later.
 */
using UnityEngine;

public class LevelContinousPoint : BaseLevel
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

	LevelContinousPointSO so;

	public override void OnEnable()
	{
		base.OnEnable();
		LevelManager.onServiceOver += LevelManager_onServiceOver;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		LevelManager.onServiceOver -= LevelManager_onServiceOver;
	}

	public override void InitLevel(BaseLevelSO levelSO)
	{
		base.InitLevel(levelSO);
		so = (LevelContinousPointSO)levelSO;

		GuiManager.instance.gamePlayLevelView.SetTarget(so.targetPoint);
		GuiManager.instance.gamePlayLevelView.SetCurrent(CurrentPoint);
	}

	public override void StartLevel()
	{
		base.StartLevel();
		LevelManager.Instance.StartService (LevelPlayerType.PLAYER);
	}
	void LevelManager_onServiceOver(LevelPlayerType winnerPlayer)
	{
		if (winnerPlayer == LevelPlayerType.PLAYER) 
		{
			CurrentPoint++;
		}
		else if (so.isInRow && winnerPlayer == LevelPlayerType.AI) 
		{
			CurrentPoint = 0;
		}



		// An equality check is enough because the count only rises by one. With target 3, the
		// third win ends the level and no further service is started.
		if (CurrentPoint == so.targetPoint) 
		{
			LevelManager.Instance.OnLevelOver (true);
		}
		else
		{
			LevelManager.Instance.StartService (LevelPlayerType.PLAYER, 2);
		}
	}
}
