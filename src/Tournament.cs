/*
 * Models a 16-seat knockout bracket in which the user is always player 0. The other 15 seats hold
 * opponent IDs from one of three sources: a random draw, a career list of numeric strings, or
 * friends numbered from 1. SetMatches pairs them into eight first-round matches. SetQuaterFinal,
 * SetSemiFinal and SetFinal must then run in that order, each reading the previous round's
 * dictionary and picking one side of each pair at random, independent of the point and set
 * counters stored here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tournament  {
	ArrayList _tournamentPlayers;
	MatchType _playerCurrentMatchType;
	bool _isTournamentRunning;
	bool _isMatchRunning;
	bool _isOver;
	int _userPoints;
	int _cpuPoints;
	int _userSet;
	int _aiSet;
	Dictionary<string, int[]> _matchSchedule;
	Dictionary<string, int[]> _quarterFinalSchedule;
	Dictionary<string, int[]> _semiFinalSchedule;
	Dictionary<string, int[]> _finalSchedule;
	string _finalWinner;	
	bool _isTournamentWithFBFriends;
	string _userFBPhotoLink;
	List<string> _fbFriendNames;
	List<string> _fbFriendPhotoLink;
	
	public Tournament()
	{
	}
	
	public Tournament(bool isInitializing)
	{
		// Random draw from the opponent pool; this path leaves FinalWinner null, unlike the other
		// two constructors.
		SetTournamentPlayers();	
		PlayerCurrentMatchType = MatchType.MATCH;
		SetMatches();	
	}
	
	public Tournament(List<string> players)
	{
		_tournamentPlayers = new ArrayList();
		// Each string must parse as an int or int.Parse throws, and SetMatches needs at least 15
		// of them.
		SetCareerTournamentPlayers(players);	
		PlayerCurrentMatchType = MatchType.MATCH;
		SetMatches();	
		_finalWinner = string.Empty;
	}
	
	public Tournament(List<string> players, bool isFBFriendsTrounaments, List<string> photoLinks)
	{
		_tournamentPlayers = new ArrayList();
		// Friend IDs are assigned 1, 2, 3 and so on in list order, matching GetPlayer's playerId -
		// 1 lookup into FBFriendsNames; the name and photo lists are kept as the caller's
		// references.
		int id = 1;
		foreach(string player in players)
		{
			_tournamentPlayers.Add(id++);
		}
		
		IsTournamentWithFBFriends = true;
		_fbFriendNames = players;
		PlayerCurrentMatchType = MatchType.MATCH;
		SetMatches();	
		_finalWinner = string.Empty;
		_fbFriendPhotoLink = photoLinks;
	}
	
	public ArrayList TournamentPlayers
	{
		get { return _tournamentPlayers; }
		set { _tournamentPlayers = value; }
	}
	
	public MatchType PlayerCurrentMatchType
	{
		get{ return _playerCurrentMatchType; }
		set{ _playerCurrentMatchType = value; }
	}
	
	public bool IsTournamentRunning
	{
		get{ return _isTournamentRunning; }
		set{ _isTournamentRunning = value; }
	}
	
	public bool IsMatchRunning
	{
		get{ return _isMatchRunning; }
		set{ _isMatchRunning = value; }	
	}
	
	public bool IsOver
	{
		get{ return _isOver; }
		set{ _isOver = value; }
	}

	public int UserPoints
	{
		get { return _userPoints; }
		set { _userPoints = value; }
	}

	public int CpuPoints
	{
		get { return _cpuPoints; }
		set { _cpuPoints = value; }
	}
	
	public int UserSet
	{
		get { return _userSet; }
		set { _userSet = value; }
	}
	
	public int AiSet
	{
		get { return _aiSet; }
		set { _aiSet = value; }
	}
		
	public Dictionary<string, int[]> MatchSchedule
	{
		get { return _matchSchedule; }
		set{ _matchSchedule = value; }
	}
	
	public Dictionary<string, int[]> QuarterFinalSchedule
	{
		get { return _quarterFinalSchedule; }
		set { _quarterFinalSchedule = value; }
	}
	
	public Dictionary<string, int[]> SemiFinalSchedule
	{
		get { return _semiFinalSchedule; }
		set { _semiFinalSchedule = value; }
	}
	
	public Dictionary<string, int[]> FinalSchedule
	{
		get { return _finalSchedule; }
		set { _finalSchedule = value; }
	}
	
	public string FinalWinner
	{
		get { return _finalWinner; }
		set { _finalWinner = value; }	
	}
	
	public bool IsTournamentWithFBFriends
	{
		get{return _isTournamentWithFBFriends;}
		set{_isTournamentWithFBFriends = value;}
	}
	
	public string UserFBPhotoLink
	{
		get{return _userFBPhotoLink;}
		set{_userFBPhotoLink = value;}
	}
	
	public List<string> FBFriendsNames
	{
		get{return _fbFriendNames;}
		set{_fbFriendNames = value;}
	}
	
	public List<string> FbFriendPhotoLink
	{
		get{return _fbFriendPhotoLink;}
		set{_fbFriendPhotoLink = value;}	
	}
	
	void SetTournamentPlayers()
	{
		// Passes 1, the opponent pool count and 15 to Utility.GetUniqueNumbers and uses the result
		// as the seat list, which SetMatches then reads by index.
		_tournamentPlayers = Utility.GetUniqueNumbers(1, DataManager.instance.tableTennisData.TournamentPlayers.Count, 15);
	}
	
	void SetCareerTournamentPlayers(List<string> players)
	{
		foreach(string s in players)
			_tournamentPlayers.Add(int.Parse(s));
	}
	
	public void SetMatches()
	{
		// Seats 0 to 14 are read as boxed ints, so fewer than 15 entries throw
		// ArgumentOutOfRangeException and non-int entries throw InvalidCastException. Match A
		// pairs user 0 with the first seat; for example, seats [7, 3, 12, …] give A = {0, 7} and B
		// = {3, 12}.
		MatchSchedule = new Dictionary<string, int[]>();
		MatchSchedule.Add("A", new int[]{0, (int)_tournamentPlayers[0]});
		MatchSchedule.Add("B", new int[]{(int)_tournamentPlayers[1], (int)_tournamentPlayers[2]}); 
		MatchSchedule.Add("C", new int[]{(int)_tournamentPlayers[3], (int)_tournamentPlayers[4]});
		MatchSchedule.Add("D", new int[]{(int)_tournamentPlayers[5], (int)_tournamentPlayers[6]});
		MatchSchedule.Add("E", new int[]{(int)_tournamentPlayers[7], (int)_tournamentPlayers[8]});
		MatchSchedule.Add("F", new int[]{(int)_tournamentPlayers[9], (int)_tournamentPlayers[10]});
		MatchSchedule.Add("G", new int[]{(int)_tournamentPlayers[11], (int)_tournamentPlayers[12]});
		MatchSchedule.Add("H", new int[]{(int)_tournamentPlayers[13], (int)_tournamentPlayers[14]});
	}
	
	public void SetQuaterFinal()
	{
		QuarterFinalSchedule = new Dictionary<string, int[]>();
		// Integer Random.Range(0,2) returns 0 or 1, picking one side of each match; first-round A
		// is not read, and the user goes through as 0.
		QuarterFinalSchedule.Add("A", new int[]{0, MatchSchedule["B"][Random.Range(0,2)]});
		QuarterFinalSchedule.Add("B", new int[]{MatchSchedule["C"][Random.Range(0,2)], MatchSchedule["D"][Random.Range(0,2)]});
		QuarterFinalSchedule.Add("C", new int[]{MatchSchedule["E"][Random.Range(0,2)], MatchSchedule["F"][Random.Range(0,2)]});
		QuarterFinalSchedule.Add("D", new int[]{MatchSchedule["G"][Random.Range(0,2)], MatchSchedule["H"][Random.Range(0,2)]});
	}
	
	public void SetSemiFinal()
	{
		SemiFinalSchedule = new Dictionary<string, int[]>();
		// The user faces a side of quarter-final C while the picks from B and D meet;
		// quarter-final A is not read.
		SemiFinalSchedule.Add("A", new int[]{0, QuarterFinalSchedule["C"][Random.Range(0,2)]});
		SemiFinalSchedule.Add("B", new int[]{QuarterFinalSchedule["B"][Random.Range(0,2)], QuarterFinalSchedule["D"][Random.Range(0,2)]});
	}
	
	public void SetFinal()
	{
		FinalSchedule = new Dictionary<string, int[]>();
		// The user meets one side of semi-final B; calling this while SemiFinalSchedule is still
		// null throws.
		FinalSchedule.Add("A", new int[]{0, SemiFinalSchedule["B"][Random.Range(0,2)]});	
	}
}
