/*
 * Describes one career level: its unlock and completion flags, how many matches or tournaments it
 * holds and which one is current, per-entry names, opponent lists and difficulty settings, plus
 * the Tournament objects built for it. The constructor keeps the caller's lists by reference.
 * CreateTournament and CreateTournamentWithFBPlayers put a Tournament into the slot for a club
 * index, taking opponents either from the stored player-name lists or from a supplied friends
 * list.
 */
using UnityEngine;
using System.Collections.Generic;

public class CareerLevel  {
	
	PlayerLevel _careerLevel;
	int _totalSet;
	bool _isTournamentRunning;
	bool _isLevelUnlocked;
	bool _levelStatus;
	bool _isSingleMatchLevel;
	int _totalMatchesOrTournament;
	int _currentMatcheOrTournament;
	List<string> _matchOrTournamentNames;
	List<bool> _matchOrTournamentPlayed;
	List<List<string>> _matchOrTournamentPlayerNames;
	List<Tournament> _tournaments;
	List<List<GameDifficultyConfig>> _gameDifficulties;
	
	public CareerLevel()
	{
	}
	
	public CareerLevel(PlayerLevel level, int _totalSet, bool isLevelUnlocked, bool isSingleMatchLevel, int totalMatchesorTournament,
	                   int currentMatcheorTournament, List<string> matchOrTournamentNames, List<List<string>> matchOrTournamentPlayerNames, 
	                   List<List<GameDifficultyConfig>> gameDifficulties)
	{
		this._careerLevel = level;
		this._totalSet = _totalSet;
		this._isLevelUnlocked = isLevelUnlocked;
		// A new level always starts with LevelStatus false, whatever else is passed in.
		this._levelStatus = false;
		this._isSingleMatchLevel = isSingleMatchLevel;
		this._totalMatchesOrTournament = totalMatchesorTournament;
		this._currentMatcheOrTournament = currentMatcheorTournament;
		this._matchOrTournamentNames = matchOrTournamentNames;
		this._matchOrTournamentPlayerNames = matchOrTournamentPlayerNames;
		// The argument sets only capacity, so the list starts empty and entries must be added
		// before MatchOrTournamentPlayed[i] can be read or set.
		this._matchOrTournamentPlayed = new List<bool>(matchOrTournamentPlayerNames.Count);
		this._tournaments = new List<Tournament>();
		this._gameDifficulties = gameDifficulties;	
	}
	
	public PlayerLevel Level
	{
		get { return _careerLevel;}
		set { _careerLevel = value;}
	}
	
	public int TotalSet
	{
		get { return _totalSet;}
		set { _totalSet = value;}
	}
	
	public bool IsTournamentRunning
	{
		get{return _isTournamentRunning;}
		set{_isTournamentRunning = value;}
	}
	
	public bool IsLevelUnlocked
	{
		get{return _isLevelUnlocked;}
		set{_isLevelUnlocked = value;}	
	}
	
	public bool LevelStatus
	{
		get{return _levelStatus;}
		set{_levelStatus = value;}
	}
	
	public bool IsSingleMatchLevel
	{
		get{return _isSingleMatchLevel;}
		set{_isSingleMatchLevel = value;}
	}
	
	public int TotalMatchesOrTournament
	{
		get{return _totalMatchesOrTournament;}
		set{_totalMatchesOrTournament = value;}
	}
	
	public int CurrentMatcheOrTournament
	{
		get{return _currentMatcheOrTournament;}
		set{_currentMatcheOrTournament = value;}
	}
	
	public List<string> MatchOrTournamentNames
	{
		get{return _matchOrTournamentNames;}
		set{_matchOrTournamentNames = value;}
	}
	
	public List<bool> MatchOrTournamentPlayed
	{
		get{return _matchOrTournamentPlayed;}
		set{_matchOrTournamentPlayed = value;}
	}	
	
	public List<List<string>> MatchOrTournamentPlayerNames
	{
		get{return _matchOrTournamentPlayerNames;}
		set{_matchOrTournamentPlayerNames = value;}
	}
	
	public List<Tournament> Tournaments
	{
		get{return _tournaments;}
		set{_tournaments = value;}
	}
	
	public List<List<GameDifficultyConfig>> GameDifficulties
	{
		get{return _gameDifficulties;}
		set{_gameDifficulties = value;}	
	}
	
	/// <summary>
	/// Builds a Tournament from the stored opponent list at clubIndex and replaces that slot when
	/// it exists, otherwise appends. The append lands at clubIndex only when clubIndex equals
	/// Tournaments.Count: with 2 tournaments, index 2 and index 5 both append as slot 2, and index
	/// 5 also needs a sixth entry in the player-name lists.
	/// </summary>
	public void CreateTournament(int clubIndex)
	{
		if(Tournaments.Count > clubIndex)
		{
			Tournaments[clubIndex] = new Tournament(_matchOrTournamentPlayerNames[clubIndex]);
		}
		else
		{
			Tournaments.Add(new Tournament(_matchOrTournamentPlayerNames[clubIndex]));
		}
	}
	
	/// <summary>
	/// Same replace-or-append rule, but the bracket is filled from the given friend names and photo
	/// links through the Tournament constructor that numbers players from 1.
	/// </summary>
	public void CreateTournamentWithFBPlayers(int clubIndex,List<string> players, List<string>photoLinks)
	{
		if(Tournaments.Count > clubIndex)
		{
			Tournaments[clubIndex] = new Tournament(players,true,photoLinks);
		}
		else
		{
			Tournaments.Add(new Tournament(players,true,photoLinks));
		}
	}
}
