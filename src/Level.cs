/*
 * A level asset is an ordered list of sub-levels. currentSubLevelIndex counts plays: it is loaded
 * from saved progress by globalLevelIndex and raised by OnLevelPlayed. The play made at index
 * ticketOnIndex earns the level's ticket.
 */
using UnityEngine;

[System.Serializable]
public class SubLevel
{
	public BaseLevelSO levelSO;
}

public class Level : ScriptableObject
{
	public int ticketOnIndex;

	public SubLevel[] subLevels;

	public int regionIndex;
	public int levelIndex;
	public int currentSubLevelIndex;
	public int globalLevelIndex;

	public void SetIndexs (int regionIndex, int levelIndex)
	{
		this.regionIndex = regionIndex;
		this.levelIndex = levelIndex;
		LoadDataIndex ();
	}

	public void LoadProgressData ()
	{
		LoadProgress ();
	}

	public void OnLevelPlayed ()
	{
		currentSubLevelIndex++;
	}

	public int GetSubLevelIndexForPlay ()
	{
		// Once every sub-level has been played, the index stays on the last one. With 3
		// sub-levels, index 3 replays sub-level 2.
		int subLevelIndex = Mathf.Clamp (currentSubLevelIndex, 0, subLevels.Length - 1);
	
		return subLevelIndex;
	}

	public BaseLevelSO GetLevelForPlay ()
	{
		int subLevelIndex = Mathf.Clamp (currentSubLevelIndex, 0, subLevels.Length - 1);

		return subLevels [subLevelIndex].levelSO;
	}

	public LevelMode GetMode ()
	{
		// The mode always comes from the first sub-level.
		return subLevels [0].levelSO.mode;
	}

	public bool IsAllSubLevelPlayed ()
	{
		if (currentSubLevelIndex >= subLevels.Length) {
			return true;
		}

		return false;
	}

	public bool WillGetTicket ()
	{
		// True exactly when IsTicketGot is false.
		return currentSubLevelIndex <= ticketOnIndex;
	}

	public bool IsTicketGot ()
	{
		return currentSubLevelIndex > ticketOnIndex;
	}

	#region PLAYED_LEVEL

	public int GetPlayedLevelIndex ()
	{
		// The last played sub-level is one behind the current index. An index of 0 clamps to 0.
		return Mathf.Clamp (currentSubLevelIndex - 1, 0, subLevels.Length - 1);
	}

	public BaseLevelSO GetPlayedLevel ()
	{
		return subLevels [GetPlayedLevelIndex ()].levelSO;
	}

	#endregion

	void LoadProgress ()
	{
		// If there is no progress entry for this level, for example Count 5 and globalLevelIndex
		// 5, the level counts as unplayed.
		if (DataManager.instance.levelPlayerData.playerProgress.Count - 1 < globalLevelIndex) {
			currentSubLevelIndex = 0;
			return;
		}

		currentSubLevelIndex = DataManager.instance.levelPlayerData.playerProgress [globalLevelIndex].currentSubLevelIndex;
	}

	void LoadDataIndex ()
	{
	}
}
