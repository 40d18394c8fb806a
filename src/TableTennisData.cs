/*
 * Holds the game's saved player data: point total, racket and room unlock arrays, bat upgrades,
 * tutorial and purchase flags, the country list, a fixed pool of opponents and the local profiles.
 * The bool constructor seeds a new save and reads the country table from DataManager. Assigning
 * TotalPoints drives the GUI coin display and the upgrade check, whereas SetGB and UpdatePoints
 * change the total silently. GetPlayer resolves an opponent ID differently for quick, career and
 * friends tournaments.
 */
using UnityEngine;
using System.Collections.Generic;

public class TableTennisData  {

    #region variables
	public bool isNewUser;
	/// <summary>
	/// Initialized here, so it is true under both constructors; the parameterless one leaves every
	/// other field at its type default.
	/// </summary>
	bool _isFirstMatch = true;
	bool _hasPurchasedStarterPack;
	int _addCounter;
	int _powerShotGuideCounter;
	bool _isInAppPurchased;
	BatUpgrade[] _batUpgrades;
	bool _isPracticeCompleted;
	bool _hasProfileCreated;
    
	int _selectedBatID;
	// Shop
	bool[] _racketLockStatus;
	bool[] _roomLockStatus;
	long _totalPoints;
	string _selectedProfile;
	List<Country> _countries;
	List<TournamentPlayer> _tournamentPlayers;
	List<PlayerProfile> _playerProfiles;
    #endregion

    #region contructors
    /// <summary>
    /// Leaves the lists, arrays and selected profile null and the points at 0, so the list-based
    /// lookups throw until these are assigned.
    /// </summary>
    public TableTennisData()
	{
	}
	
	public TableTennisData(bool canInitData)
	{
		// Goes through the TotalPoints setter, so if GuiManager exists the coin display updates
		// and the upgrade check runs during construction.
		TotalPoints = 500;
		BatUpgrades = new BatUpgrade[0];
		// Nine racket slots and four room slots; only the first entry of each starts false.
		RacketLockStatus = new bool[]{false, true, true, true, true, true, true, true, true };
		RoomLockStatus = new bool[]{false, true, true, true};
		
		// Needs DataManager.instance and its countryList to be set, otherwise construction throws.
		SetCountries();
		SetPlayers();
		SetProfiles();
		
		_hasPurchasedStarterPack = false;	
		isNewUser = true;
	}
	#endregion

    #region properties
    public bool HasPurchasedStarterPack
	{
		get{return _hasPurchasedStarterPack;}
		set{_hasPurchasedStarterPack = value;}	
	}

    public int AddCounter
    {
        get { return _addCounter; }
        set { _addCounter = value; }
    }

    public int PowerShotGuideCounter
	{
		get{return _powerShotGuideCounter;}
		set{_powerShotGuideCounter = value;}
	}
	
	public bool IsInAppPurchased
	{
		get{return _isInAppPurchased;}
		set{_isInAppPurchased = value;}	
	}
	
	public BatUpgrade[] BatUpgrades
	{
		get{return _batUpgrades;}
		set{_batUpgrades = value;}	
	}
	
	public bool IsPracticeCompleted
	{
		get { return _isPracticeCompleted; }
		set { _isPracticeCompleted = value; }
	}

    public bool HasProfileCreated
    {
        get { return _hasProfileCreated; }
        set { _hasProfileCreated = value; }
    }

    public bool IsFirstMatch
	{
		get{ return _isFirstMatch; }
		set{ _isFirstMatch = value; }
	}
	
	public int SelectedBatID
	{
		get{ return _selectedBatID;}
		set{ _selectedBatID = value;}
	}
	
	public bool[] RacketLockStatus
	{
		get { return _racketLockStatus; }
		set { _racketLockStatus = value; }
	}
	
	public bool[] RoomLockStatus
	{
		get { return _roomLockStatus; }
		set{ _roomLockStatus = value; }
	}
	
	public long TotalPoints
	{
		get { return _totalPoints;}
		// With the GUI present, a changed value animates the coin counter from the old total to
		// the new one, and an unchanged value is written straight into the five labels. isUpdate
		// is read before the field is overwritten, so 500 to 650 passes true to CheckForUpgrade,
		// while 650 to 650 or any drop passes false.
		set
		{
		    if (GuiManager.instance)
		    {
		        if (_totalPoints != value)
		        {
		            GuiManager.instance.topBarView.AnimateGoldCoins(1.5f, _totalPoints, value);
		        }
		        else
		        {
		            GuiManager.instance.topBarView.coinsLabelMain.text = string.Empty + value;
		            GuiManager.instance.topBarView.coinsLabelScoreDisplay.text = string.Empty + value;
		            GuiManager.instance.topBarView.coinsLabelShop.text = string.Empty + value;
		            GuiManager.instance.gameStateLabel.text = string.Empty + value;
		            GuiManager.instance.topBarView.careerContentUILabel.text = string.Empty + value;
		        }
		    }

		    bool isUpdate = value > _totalPoints;
			_totalPoints = value;
		    if (GuiManager.instance && DataManager.instance)
		    {
                GuiManager.instance.CheckForUpgrade(isUpdate);
		    }
		}
	}
	
	public string SelectedProfile
	{
		get{ return _selectedProfile;}
		set{_selectedProfile = value;}	
	}
	
	public List<Country> Countries
	{
		get { return _countries;}
		set{ _countries = value;}
	}
	
	public List<TournamentPlayer> TournamentPlayers
	{
		get {return _tournamentPlayers; }
		set {_tournamentPlayers = value; }	
	}
	
	public List<PlayerProfile> PlayerProfiles
	{
		get { return _playerProfiles; }
		set { _playerProfiles = value; }
	}
    #endregion

    #region updatesFunc
	/// <summary>
	/// Adds straight to the field and bypasses the TotalPoints setter, so no label refresh or
	/// upgrade check happens; a negative amount subtracts.
	/// </summary>
	public void SetGB(int gb)
	{
		_totalPoints += gb;
	}

    /*
	 * Update currency coins
	 */
	public void UpdatePoints(int gb)
	{
		// Same silent add as SetGB; to refresh the display, assign TotalPoints instead.
		_totalPoints += gb;
	}
	
	/*
	 * to get the selected player profile
	 */
	public PlayerProfile GetSelectionProfile()
	{
		// Compares names case-insensitively via ToLower and returns the first match, or null when
		// none matches; a null SelectedProfile or profile name throws.
		PlayerProfile profile = null;
		
		foreach(PlayerProfile p in _playerProfiles)
		{
			if(p.UserProfileName.ToLower().Equals(_selectedProfile.ToLower()))
			{
				profile = p;
				break;	
			}
		}
		
		return profile;
	}
	
	/*
	 * To get selected profile index
	 */
	public int GetSelectionProfileIndex()
	{
		// Returns the first matching position, or the list count when nothing matches. For
		// example, three profiles with no match give 3, which is not a valid index, so check the
		// result against PlayerProfiles.Count.
		int i = 0;
		
		foreach(PlayerProfile p in _playerProfiles)
		{
			if(p.UserProfileName.ToLower().Equals(_selectedProfile.ToLower()))
			{
				return i;	
			}
			
			i++;
		}
		
		return i;
	}
	
	public TournamentPlayer GetPlayer(int playerId, bool isCareerMode = false, Tournament tournament = null)
	{
		// Quick play searches the fixed opponent pool by ID and returns the stored object, or null
		// if no ID matches.
		if(!isCareerMode)
		{
			foreach(TournamentPlayer p in _tournamentPlayers)
			{
				if(p.PlayerId == playerId)
				{
					return p;	
				}
			}
		}
		else
		{
			// Career mode builds a fresh player on each call. Outside a friends tournament, the
			// name and country come from the row with this ID in DataManager's player table.
			if(tournament == null || !tournament.IsTournamentWithFBFriends)
			{
				string name = DataManager.instance.getData<string>(DataManager.instance.playerList,"NAME","ID", playerId);
                int countryId = DataManager.instance.getData<int>(DataManager.instance.playerList, "COUNTRY_ID", "ID", playerId);
				
				TournamentPlayer player = new TournamentPlayer();
				player.PlayerId = playerId;
				player.PlayerName = name;
				player.ContryCode = countryId; 
				return player;
			}
			else
			{
				// Friends tournaments number players from 1, so ID 1 maps to FBFriendsNames[0];
				// every friend gets the current profile's country.
				string name = tournament.FBFriendsNames[playerId - 1];
				int countryId = GameManager.instance.currentSelectedProfile.CountryCode;
				
				TournamentPlayer player = new TournamentPlayer();
				player.PlayerId = playerId;
				player.PlayerName = name;
				player.ContryCode = countryId; 
				return player;
			}
		}
		
		
		return null;
	}
    #endregion

    #region setterFunc

    /*
	 * Set countries from csv file
	 */
	void SetCountries()
	{
		_countries = new List<Country>();
		
		// Each row must be a Dictionary<string, object> whose ID is a boxed int. Any other row
		// type makes dict null and the indexer throws, and a non-int ID fails the cast.
		foreach(object o in DataManager.instance.countryList)
		{
			Dictionary<string, object> dict = o as Dictionary<string,object>;
			
			Country c = new Country();
			c.CountryCode = (int)dict["ID"];
			c.CountryName = dict["NAME"].ToString();
			c.Code = dict["CODE"].ToString();
			_countries.Add(c);
		}
	}
	
	/*
	 * Set all tournament players
	 */
	void SetPlayers()
	{
		// IDs run 1 to 28 in list order. Tournament passes 1 and this list's Count to
		// Utility.GetUniqueNumbers, and GetPlayer finds entries by ID, so a new entry should take
		// the next ID.
		_tournamentPlayers = new List<TournamentPlayer>() ; 
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 1, PlayerName = "Orin", ContryCode = 1});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 2, PlayerName = "Tavo", ContryCode = 1});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 3, PlayerName = "Brenn", ContryCode = 2});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 4, PlayerName = "Caius", ContryCode = 3});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 5, PlayerName = "Dorian", ContryCode =  4});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 6, PlayerName = "Emrys", ContryCode = 5});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 7, PlayerName = "Fenwick", ContryCode = 6});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 8, PlayerName = "Galen", ContryCode = 7});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 9, PlayerName = "Hollis", ContryCode = 8});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 10, PlayerName = "Idris", ContryCode = 9});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 11, PlayerName = "Jarrah", ContryCode = 10});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 12, PlayerName = "Kestrel", ContryCode = 11});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 13, PlayerName = "Lorcan", ContryCode = 12});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 14, PlayerName = "Maddox", ContryCode = 13});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 15, PlayerName = "Nevin", ContryCode = 14});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 16, PlayerName = "Osric", ContryCode = 15});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 17, PlayerName = "Perrin", ContryCode = 16});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 18, PlayerName = "Lorcan", ContryCode = 15});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 19, PlayerName = "Quill", ContryCode = 18});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 20, PlayerName = "Rowan", ContryCode = 11});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 21, PlayerName = "Soren", ContryCode = 12});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 22, PlayerName = "Thane", ContryCode = 4});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 23, PlayerName = "Ulric", ContryCode = 6});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 24, PlayerName = "Vale", ContryCode = 3});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 25, PlayerName = "Wystan", ContryCode = 20});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 26, PlayerName = "Xander", ContryCode = 19});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 27, PlayerName = "Yorick", ContryCode = 12});
		_tournamentPlayers.Add(new TournamentPlayer() { PlayerId = 28, PlayerName = "Zeno", ContryCode = 8});
	}
	
	/*
	 * Setup profiles
	 */
	void SetProfiles()
	{
		// Starts with no profiles, so GetSelectionProfile returns null and
		// GetSelectionProfileIndex returns 0.
		_playerProfiles = new List<PlayerProfile>();
	}
    #endregion
}
