/*
 * Reports gameplay milestones to Flurry analytics as named events with string parameters, and
 * keeps a running total of play time across launches. Start loads the stored total from
 * DataManager and, when startSessionFromCode is set, waits for FlurryAnalytics to exist before
 * starting the session. OnApplicationQuit writes the total back. Most event methods stamp their
 * data with the stored total plus Time.time, so reported times keep growing from one launch to the
 * next.
 */
using UnityEngine;
using System.Collections;
using TAG;
using System.Collections.Generic;

public class FlurryManager : MonoBehaviour
{	
	/// <summary>
	/// Assigned in Awake, so if several of these components exist, the last one to wake is the one
	/// reached through this field.
	/// </summary>
	public static FlurryManager instance;
	#region START_END_SESSIONS
	
	/// <summary>
	/// Seconds loaded from prefs; it stays fixed during a run, and Time.time is added to it
	/// wherever a total is needed.
	/// </summary>
	public float gameTime;
	public bool startSessionFromCode = true;
	public string appVersion = "1.0.0";
	public string GAME_TIME_PREFS = "GAME_TIME";
	
	/// <summary>
	/// Parameter key names shared by the event methods; several methods take an argument with the
	/// same name, hence the this. prefix there.
	/// </summary>
	private string region = "Region";
	private string level = "Level";
	private string upgrade = "Upgrade";
	private string time = "Time";
	
	private string currency = "Currency";
	private string amount = "Amount";
	private string item = "Item";
	private string upgradeLevel = "Upgrade Level";
	private string boostType = "Boost Type";
	private string levelMode = "Level Mode";
	private string gameMode = "Game Mode";
	
	private void LoadGameTime()
	{
		gameTime = DataManager.instance.GetFloatPrefData (GAME_TIME_PREFS);
	}
	
	void Awake ()
	{
		instance = this;
	}
	
	void OnApplicationQuit ()
	{
		// Stored total is the loaded value plus the game time of this run, whichever scenes it went
		// through; e.g. 120 stored and 30 played saves 150.
		DataManager.instance.SetFloatPrefData(GAME_TIME_PREFS, gameTime + Time.time);
	}
	
	IEnumerator Start ()
	{
		// Loaded whether or not the session starts here, so the quit adds to the stored total.
		LoadGameTime ();
		if (startSessionFromCode)
		{
			// Polls once per frame, because FlurryAnalytics may not have set its instance yet when
			// this Start runs.
			while(FlurryAnalytics.instance == null)
				yield return 0;
			FlurryAnalytics.instance.StartSession("YOUR_FLURRY_API_KEY", true);
		}
	}
	#endregion
	
	#region ANALYTICS
	/// <summary>
	/// The logging methods call FlurryAnalytics.instance without waiting, so that instance must
	/// already exist.
	/// </summary>
	public void OnRegionCleared(string region)
	{
		// With 200 seconds stored and 45 seconds into this run, Time is sent as "245".
		FlurryAnalytics.instance.LogEventWithParameters("Region Cleared", new Dictionary<string, string>() { {this.region, region}, {time, (gameTime + Time.time).ToString()} }, false);
	}
	
	public void OnLevelCleared(string regionNo, int levelNo)
	{
		FlurryAnalytics.instance.LogEventWithParameters("Level Cleared", new Dictionary<string, string>() { {region, regionNo}, {level, levelNo.ToString()}, {time, (gameTime + Time.time).ToString()} }, false);
	}
	
	public void OnLevelFailed(string region, int levelIndex)
	{
		// Unlike the other level events, no time parameter is sent here.
		FlurryAnalytics.instance.LogEventWithParameters("Level Failed", new Dictionary<string, string>() { {this.region, region}, {level, levelIndex.ToString()} }, false);
	}
	
	public void OnCurrencyUsed(string currency, string forItem, int cost)
	{
		FlurryAnalytics.instance.LogEventWithParameters("Currency Used", new Dictionary<string, string>() { {time, (gameTime + Time.time).ToString()}, { this.currency, currency}, {amount, cost.ToString()}, { item, forItem} }, false);
	}
	
	public void OnUpgrade(string mode, string item, int upgradeLevel)
	{
		FlurryAnalytics.instance.LogEventWithParameters("Item Upgraded", new Dictionary<string, string>() { {levelMode, mode}, { this.item, item}, {this.upgradeLevel, upgradeLevel.ToString()}, {time, (gameTime + Time.time).ToString()} }, false);
	}
	
	public void OnBoostUsed(int levelNo, string boostType)
	{
		FlurryAnalytics.instance.LogEventWithParameters("Boost Used", new Dictionary<string, string>() { {level, levelNo.ToString()}, {this.boostType, boostType}, {time, (gameTime + Time.time).ToString()} }, false);
	}
	
	public void OnAdvertisementWatched(string region, int levelIndex, string forItem)
	{
		FlurryAnalytics.instance.LogEventWithParameters("On Advertisement Watched", new Dictionary<string, string>() { {this.region, region}, {level, levelIndex.ToString()}, {item, forItem}, {time, (gameTime + Time.time).ToString()} }, false);
	}
	
	
	
	public void OnInAppPurchase(string productName, string productId, int quantity, float price, string currency)
	{

	}
	
	public void OnModeSelected(string mode)
	{
		FlurryAnalytics.instance.LogEventWithParameters("Game Mode Selected", new Dictionary<string, string>() { {gameMode, mode} }, false);
	 	
	}
	#endregion
}
