/*
 * Singleton holding the counts of cleared levels and received tickets, and moving regionsData to
 * the next region. OnPlayerDataRecieved rebuilds the counts from saved progress. OnLevelPlayed
 * updates them for one play.
 */
using UnityEngine;

public class LevelUnlockManager : MonoBehaviour
{
	public static LevelUnlockManager instance;

	public RegionsData regionsData;
	public Region currentRegion;

	public int noOfLevelCleared, noOfTicketsRecieve;

	public string NUMBER_OF_TICKET_PREFS = "NUMBER_OF_TICKETS";
	public string NUMBER_OF_LEVELS_CLEARED_PREFS = "NUMBER_OF_LEVELS_CLEARED";

	void Awake ()
	{
		instance = this;
	}

	void Start ()
	{
	}

	void OnEnable ()
	{
		LoadRegionData ();
	}

	public void LoadRegionData ()
	{
		regionsData.LoadSavedData ();
		LoadCurrentRegion (); 
	}

	public void OnLevelPlayed (Level level)
	{
		// The ticket check must come first, because OnLevelCleared increments
		// currentSubLevelIndex. With ticketOnIndex 0, the first play matches at index 0 and the
		// index then becomes 1.
		CheckIfTicketRecieved (level);
		OnLevelCleared (level);
	}

	public void OnPlayerDataRecieved ()
	{
		regionsData.LoadPlayerProgress ();
		// Each saved progress entry counts as one cleared level.
		noOfLevelCleared = DataManager.instance.levelPlayerData.playerProgress.Count;
		CalculateTickets ();
	}

	public void OnTicketsRecieved ()
	{
		CalculateTickets ();
	}

	void CalculateTickets ()
	{
		noOfTicketsRecieve = regionsData.GetTickets ();
	}

	void CheckIfTicketRecieved (Level level)
	{
		if (level.currentSubLevelIndex == level.ticketOnIndex) {
			noOfTicketsRecieve++;
		}
	}

	void LoadCurrentRegion ()
	{
	}

	void OnLevelCleared (Level level)
	{
		// Only a level's first play adds to the cleared count.
		if (level.currentSubLevelIndex == 0) {
			noOfLevelCleared++;
		}
		level.OnLevelPlayed ();

		if (IsOpenNewRegion (level)) {
			OnRegionCompleted ();
		}
	}

	bool IsOpenNewRegion (Level level)
	{
		if (level.regionIndex == regionsData.currentRegionIndex && IsAllTicketsRecieved (level)) {
			return true;
		}

		return false;
	}

	bool IsAllTicketsRecieved (Level level)
	{
		int required = 0;

		// One ticket is needed per level in regions 0 through the current region. With regions of
		// 10 and 12 levels and current index 1, 22 tickets are needed.
		for (int i = 0; i <= regionsData.currentRegionIndex; i++) {
			required += regionsData.regions [i].levels.Length;
		}

		if (required <= noOfTicketsRecieve) {
			return true;
		}

		return false;
	}

	void OnRegionCompleted ()
	{
		// No upper bound; past the last region GetCurrentRegion gives the last one.
		regionsData.currentRegionIndex++;
	}
}
