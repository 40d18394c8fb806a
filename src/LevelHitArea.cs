/*
 * A target-practice level with one area that the ball must land in on the back side. Each hit adds
 * to the count, plays an animation, and 0.25 s later moves the area to a new random width and x.
 * Reaching targetHitCount ends the level as a success, and with isInRow a back-side miss resets
 * the count. Every service end schedules a new player service in 2 s.
 */
using UnityEngine;
using System.Collections;

public class LevelHitArea : BaseLevel
{
	int currentHitCount;
	public int CurrentHitCount
	{
		get { return currentHitCount; }
		set
		{
			currentHitCount = value;
			GuiManager.instance.gamePlayLevelView.SetCurrent(currentHitCount);
		}
	}

	public HitableArea hitableArea;
	LevelHitAreaSO so;

	public override void OnEnable()
	{
		base.OnEnable();
		LevelManager.onServiceOver += LevelManager_onServiceOver;
		LevelManager.onLevelBallHitWithTable += LevelManager_onLevelBallHitWithTable;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		LevelManager.onServiceOver -= LevelManager_onServiceOver;
		LevelManager.onLevelBallHitWithTable -= LevelManager_onLevelBallHitWithTable;
	}

	public override void InitLevel(BaseLevelSO levelSO)
	{
		base.InitLevel(levelSO);
		so = (LevelHitAreaSO)levelSO;

		GuiManager.instance.gamePlayLevelView.SetCurrent(CurrentHitCount);
		GuiManager.instance.gamePlayLevelView.SetTarget(so.targetHitCount);
		SetArea();
	}

	public override void StartLevel()
	{
		base.StartLevel();
		LevelManager.Instance.StartService (LevelPlayerType.PLAYER);
	}

	void SetArea()
	{
		hitableArea = Instantiate (so.prefabHitableArea, transform);
		hitableArea.transform.position = so.position;
		// The area starts at the minimum width and is resized and moved at once by
		// RandomReposition.
		hitableArea.Init(so.minMaxWidth.x,so.length,so.c);

		RandomReposition ();
	}

	void RandomReposition()
	{
		float width = Random.Range (so.minMaxWidth.x, so.minMaxWidth.y);
		float x = Random.Range (so.minMaxX.x, so.minMaxX.y);
		// This keeps the whole area inside minMaxX. With a range of -2 to 2 and width 1, x is
		// clamped to between -1.5 and 1.5.
		x = Mathf.Clamp (x, so.minMaxX.x + width * 0.5f, so.minMaxX.y - width * 0.5f);
		hitableArea.SetWidth (width);
		hitableArea.SetPositionX (x);
	}

	IEnumerator WaitAndRandomReposition()
	{
		// The wait uses scaled time, so it stretches or shrinks with Time.timeScale.
		yield return new WaitForSeconds (0.25f);
		RandomReposition ();
	}

	void LevelManager_onServiceOver(LevelPlayerType winnerPlayer)
	{
		LevelManager.Instance.StartService (LevelPlayerType.PLAYER, 2);
	}

	void LevelManager_onLevelBallHitWithTable(PlayerSide side, Vector3 contactPoint)
	{
		if (side == PlayerSide.BACK) 
		{
			if (hitableArea.IsContainPoint(contactPoint)) 
			{
				CurrentHitCount++;
				hitableArea.PlayHitAnimation ();

				StartCoroutine (WaitAndRandomReposition ());
				if (CurrentHitCount >= so.targetHitCount) 
				{
					LevelManager.Instance.OnLevelOver (true);
				}
			} 
			else if (so.isInRow) 
			{
				CurrentHitCount = 0;
			}
		}
	}
}
