/*
 * A region asset owns an ordered set of levels. SetRegionIndex gives each level its region and
 * position, and LoadLevelsData loads each level's progress. Ticket counts include only levels
 * whose IsTicketGot is true.
 */
using UnityEngine;

public class Region : ScriptableObject
{
	public int currentLevelIndex;
	public Level[] levels;
	public int regionIndex;

	public Level GetCurrentLevel ()
	{
		return levels [currentLevelIndex];
	}

	public void SetRegionIndex (int index)
	{
		regionIndex = index;
		LoadDataIndex ();
	}

	public void LoadLevelsData (int regionIndex)
	{
		LoadProgressData ();
	}

	public bool IsAllTicketsRecieved ()
	{
		int ticketsCount = 0;

		for (int i = 0; i < levels.Length; i++) {
			if (levels [i].IsTicketGot ()) {
				ticketsCount++;
			}
		}

		// Every level must hold its ticket; an empty region passes, since 0 equals 0.
		if (ticketsCount == levels.Length) {
			return true;
		}

		return false;
	}

	public int GetTicketsCount ()
	{
		int ticketsCount = 0;

		for (int i = 0; i < levels.Length; i++) {
			if (levels [i].IsTicketGot ()) {
				ticketsCount++;
			}
		}

		return ticketsCount;
	}

	void LoadDataIndex ()
	{
		for (int i = 0; i < levels.Length; i++) {
			levels [i].SetIndexs (regionIndex, i);
		}
	}

	void LoadProgressData ()
	{
		for (int i = 0; i < levels.Length; i++) {
			levels [i].LoadProgressData ();
		}
	}
}
