/*
 * Keeps one local profile's name, numeric country ID and tournament state.
 */
using UnityEngine;

public class PlayerProfile  {
	
	string _userProfileName;
	int _countryCode;
	bool _isTournamentRunning;
	Tournament _tournament;
	
	public PlayerProfile (){}
	
	public string UserProfileName
	{
		get{ return _userProfileName;}
		set{ _userProfileName = value;}
	}
	
	public int CountryCode
	{
		get{ return _countryCode;}
		set{ _countryCode = value;}	
	}
	
	public bool IsTournamentRunning
	{
		get{ return _isTournamentRunning;}
		set{ _isTournamentRunning = value;}
	}
	
	public Tournament Tournament
	{
		get{ return _tournament; }
		set{ _tournament = value; }
	}
	
	/// <summary>
	/// Looks up the CODE column in DataManager's country table for the row whose ID equals this
	/// profile's numeric country ID.
	/// </summary>
	public string GetCountryCode()
	{
		return DataManager.instance.getData<string>(DataManager.instance.countryList, "CODE","ID", _countryCode);
	}
}
