/*
 * Plain record of one opponent: numeric ID, display name and numeric country ID, filled by
 * TableTennisData.SetPlayers and GetPlayer.
 */
using UnityEngine;

public class TournamentPlayer  {
	int _playerId;
	string _playerName;
	int _countryCode;
	
	public TournamentPlayer(){}
	
	public int PlayerId
	{
		get{ return _playerId; }
		set{ _playerId = value; }
	}
	
	public string PlayerName
	{
		get{ return _playerName;}
		set{ _playerName = value;}
	}
	
	public int ContryCode
	{
		get{ return _countryCode; }
		set{ _countryCode = value; }
	}
}
