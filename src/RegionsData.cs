/*
 * Asset holding all regions and the current region index.
 */
using UnityEngine;

public class RegionsData : ScriptableObject
{
	public Region[] regions;
	public int currentRegionIndex;
	int levelCount;

	public string REGION_INDEX_PREFS = "CURRENT_REGION_INDEX";

	public void LoadPlayerProgress ()
	{
		// Global indexes are set before progress loads, because each level looks up its progress
		// by globalLevelIndex. The region index is then worked out from that progress.
		SetGlobalLevelIndex ();
		LoadProgressData ();
		LoadCurrentRegionIndexNow ();
	}

	public void LoadSavedData ()
	{
		LoadCurrentRegionIndex ();
	}

	/// <summary>
	/// With every region complete the index equals regions.Length, and the last region is given.
	/// </summary>
	public Region GetCurrentRegion ()
	{
		return regions [currentRegionIndex < regions.Length ? currentRegionIndex : regions.Length - 1];
	}

	public int GetTickets ()
	{
		int ticketsCount = 0;

		for (int i = 0; i < regions.Length; i++) {
			ticketsCount += regions [i].GetTicketsCount ();
		}

		return ticketsCount;
	}

	/// <summary>
	/// Only numbers each region and its levels; it doesn't set currentRegionIndex.
	/// </summary>
	void LoadCurrentRegionIndex ()
	{
		for (int i = 0; i < regions.Length; i++) {
			regions [i].SetRegionIndex (i);
		}
	}

	void LoadProgressData ()
	{
		for (int i = 0; i < regions.Length; i++) {
			regions [i].LoadLevelsData (i);
		}
	}

	void LoadCurrentRegionIndexNow ()
	{
		currentRegionIndex = 0;

		// Counts the leading regions whose tickets are all received and stops at the first that is
		// incomplete. With regions 0 and 1 complete and region 2 not, the result is 2. With no
		// progress, it stays 0.
		if (DataManager.instance.levelPlayerData.playerProgress.Count != 0) {
			for (int i = 0; i < regions.Length; i++) {
				if (regions [i].IsAllTicketsRecieved ()) {
					currentRegionIndex++;
				} else {
					break;
				}
			}
		}

		Debug.Log ("LoadCurrentRegionIndexNow called");
		Debug.Log ("LoadCurrentRegionIndexNow playerProgress count is " + DataManager.instance.levelPlayerData.playerProgress.Count);
		Debug.Log ("LoadCurrentRegionIndexNow currentRegionIndex is " + currentRegionIndex);
	}

	void SetGlobalLevelIndex ()
	{
		// Numbering continues across regions: with a first region of 10 levels, the next region's
		// first level gets 10.
		levelCount = 0;

		for (int i = 0; i < regions.Length; i++) {
			Region region = regions [i];
			for (int j = 0; j < region.levels.Length; j++) {
				region.levels [j].globalLevelIndex = levelCount;
				levelCount++;
			}
		}
	}
}
