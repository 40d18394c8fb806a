/*
 * Loads and saves the game's persistent state (general data, career progress, career statistics,
 * per-career unique-game data and achievements) as JSON strings stored encrypted under
 * Application.persistentDataPath, and offers PlayerPrefs helpers and lookups over static career
 * tables. Awake sets the static instance, parses the career tables from a text asset, then reads
 * each save file. When a read throws, the method writes a default or current object instead, so
 * the file exists next time. ReadData must run before ReadCareerData, because ReadCareerData
 * returns early unless ReadData has set GameManager's selected profile, and energy regeneration
 * needs the career data already loaded. TableTennisCareer is a separate plain holder of career
 * settings.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using JsonFx.Json;
using System.Xml.Serialization;
using UnityEngine;
using Tag.TT.Data;

public class DataManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it is null until this component has woken; other classes and this class's
    /// own methods reach the loaded data through it.
    /// </summary>
    public static DataManager instance;

    public string REGION_UPGRADES_PROGRESS_PLAYER_PREFS_NAME = "RegionUpgradePref";

    [Header("Data")]
    public BatsData batsData;
    public TableTennisDataScriptable tableTennisDataScriptable;
    public int matchNumber;
	[Space]
	public TextAsset careerTextAsset;
	public LevelPlayerData levelPlayerData;
	public CareerUniqueGamesData careerUniqueGamesData;
	internal TableTennisData tableTennisData;
	internal TableTennisCareerData careerData;
	internal CareerStatistics careerStatistics;
	internal AchievementsData achievementData;

	private string fileName = "TableTennis3D.txt";
	private string careerFileName = "TableTennis3DCareer.txt";
    private string careerUniqueDataFileName = "TableTennis3DCareerUniqueData.txt";
    private string achievementFileName = "TableTennis3DAchievements.txt";
    private string path = "/DataBase/";

	private string pass = "SAVE_FILE_PASSWORD_PLACEHOLDER";

	/// <summary>
	/// Each list holds one JSON table from careerTextAsset, and every element is a
	/// Dictionary&lt;string, object&gt; row that getData matches by field name.
	/// </summary>
	internal List<object> countryList;
	internal List<object> playerList;
	internal List<object> continents;
	internal List<object> randomClubs;
	internal List<object> country_Clubs;
	internal List<object> continetal_Clubs;

    /// <summary>
    /// Gives null rather than an empty string when the key was never saved, so callers can tell "no
    /// progress yet" apart from stored data.
    /// </summary>
    public string RegionUpgradesData {
        get { 
            if (PlayerPrefs.HasKey(REGION_UPGRADES_PROGRESS_PLAYER_PREFS_NAME))
                return PlayerPrefs.GetString(REGION_UPGRADES_PROGRESS_PLAYER_PREFS_NAME); 
            else
                return null;
        }
        set { PlayerPrefs.SetString(REGION_UPGRADES_PROGRESS_PLAYER_PREFS_NAME, value); }
    }

    public float GetFloatPrefData(string prefName)
    {
        if(PlayerPrefs.HasKey(prefName))
            return PlayerPrefs.GetFloat(prefName);
        return 0.0f;
    }

    public void SetFloatPrefData(string prefName, float value)
    {
        PlayerPrefs.SetFloat(prefName, value);
    }

    public int GetIntPrefData(string prefName)
    {
        if (PlayerPrefs.HasKey(prefName))
            return PlayerPrefs.GetInt(prefName);
        return 0;
    }

    public void SetIntPrefData(string prefName, int value)
    {
        PlayerPrefs.SetInt(prefName, value);
    }

    /// <summary>
    /// Unlike the numeric getters, which fall back to zero, a missing key yields the string "-1".
    /// </summary>
    public string GetStringPrefData(string prefName)
    {
        if (PlayerPrefs.HasKey(prefName))
            return PlayerPrefs.GetString(prefName);
        return "-1";
    }

    public void SetStringPrefData(string prefName, string value)
    {
        PlayerPrefs.SetString(prefName, value);
    }

    /// <summary>
    /// The order matters: static tables come first, ReadData sets the selected profile that
    /// ReadCareerData checks, and UpdateEnergy needs careerData from ReadCareerData.
    /// </summary>
    void Awake () {
		instance = this;

        InitializeStaticData();
		
		ReadCareerStatistics();
        ReadCareerUniqueData();

		ReadData();
		ReadCareerData();

		UpdateEnergy();

        ReadAchievementData();
	}
    /// <summary>
    /// Grants energy for each whole SingleEnergyMinutes interval since LastUpdateTime. For example,
    /// 95 minutes elapsed with a 30-minute interval gives multiplyCount 3, which adds 3 × 10 ×
    /// EnergyMultiplier and moves LastUpdateTime forward by 90 minutes. The leftover 5 minutes
    /// count toward the next interval.
    /// </summary>
    private void UpdateEnergy() {
        if(careerData != null) {
            TimeSpan deltaTime = DateTime.UtcNow - careerData.UserEnergy.LastUpdateTime;
            int multiplyCount = (int)(deltaTime.TotalMinutes / careerData.UserEnergy.SingleEnergyMinutes);
     
            // Nothing is added or saved when less than one full interval has passed.
            if(multiplyCount * 10 > 0) {
                careerData.UserEnergy.TotalEnergy += (multiplyCount * 10 * instance.careerData.UserEnergy.EnergyMultiplier);

                careerData.UserEnergy.LastUpdateTime = careerData.UserEnergy.LastUpdateTime.AddMinutes(multiplyCount * careerData.UserEnergy.SingleEnergyMinutes);
                WriteCareerData();
            }
        }
    }
    //----Serializing and Deserializing Static Data
    private void InitializeStaticData() {
		// Each named table is cast with "as object[]", so a key whose value is not a JSON array
		// gives null, and the List constructor then throws.
		Dictionary<string, object> careerTables = JsonReader.Deserialize<Dictionary<string, object>>(careerTextAsset.text);
		countryList = new List<object> (careerTables ["Countries"] as object[]);
		playerList = new List<object> (careerTables ["Country_PlayerNames"] as object[]);
		continents = new List<object> (careerTables ["Continents"] as object[]);
		randomClubs = new List<object> (careerTables ["Random_Clubs"] as object[]);
		country_Clubs = new List<object> (careerTables ["Country_Clubs"] as object[]);
		continetal_Clubs = new List<object> (careerTables ["Continental_Clubs"] as object[]);
	}

	string getRalativePath()
	{
		return Application.persistentDataPath + "/" + fileName;
	}
	string getRalativePathCareerStatistics()
	{
		return Application.persistentDataPath + "/CareerStatistics.txt";
	}
	string getRalativePathCareer()
	{
		return Application.persistentDataPath + "/" + careerFileName;
	}
    string getRalativePathCareerUniqueData() {
        return Application.persistentDataPath + "/" + careerUniqueDataFileName;
    }
    /// <summary>
    /// Drops the last five characters of dataPath, then the last path segment, then appends
    /// /Documents. For example, "/a/b/MyApp.app/Data" becomes "/a/b/MyApp.app", then "/a/b", then
    /// "/a/b/Documents".
    /// </summary>
    string GetiPhoneDocumentsPath()

	{

		string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);

		path = path.Substring(0, path.LastIndexOf('/'));

		return path + "/Documents";

	}
   	//----Reading and Updating CareerStatistics Data
  
	private void ReadData() {
		string data = string.Empty;
		try{
			// The encryption options and password travel as query parameters appended to the file
			// path; the same suffix is used by every load and save here.
			data = ES2.Load <string> (getRalativePath() + "?encrypt=true&password=" + pass);
		}        catch (Exception e) {
            PlayerPrefs.SetInt("IsSyncked", 0);
			WriteData();
            if(GameAnalyticsManager.Instance != null)
            {
                GameAnalyticsManager.Instance.TrackBatUsed(GameAnalyticsManager.BatNameTrack.Smasher);
            }
            tableTennisData.TotalPoints = tableTennisData.TotalPoints;
            return;
		}
		tableTennisData = JsonReader.Deserialize<TableTennisData> (data);

		tableTennisDataScriptable.SetData ();

		// Restores the saved profile into GameManager, or clears it; ReadCareerData depends on
		// this value.
		if (tableTennisData.SelectedProfile != null) {
			GameManager.instance.currentSelectedProfile = tableTennisData.GetSelectionProfile ();
		} else
			GameManager.instance.currentSelectedProfile = null;

        tableTennisData.TotalPoints = tableTennisData.TotalPoints;
    }
	private void ReadCareerStatistics()
	{
		string data = string.Empty;
		try{
			data = ES2.Load <string> (getRalativePathCareerStatistics() + "?encrypt=true&password=" + pass);
			careerStatistics = JsonReader.Deserialize<CareerStatistics> (data);
		}        catch (Exception e) {
			// A load or parse failure saves the existing statistics, or a new default when none
			// were loaded, so the file exists afterwards.
			path = getRalativePathCareerStatistics();
			if(careerStatistics == null)
				careerStatistics = new CareerStatistics (true);
			string jsonData = JsonWriter.Serialize (careerStatistics);
			ES2.Save(jsonData, path + "?encrypt=true&password=" + pass);
		}
	}
    private void ReadCareerUniqueData() {
        string data = string.Empty;
        try {
            data = ES2.Load<string>(getRalativePathCareerUniqueData() + "?encrypt=true&password=" + pass);
            // Read with JsonUtility but written with JsonWriter. If the load fails, the object
            // assigned in the inspector is saved as the starting data.
            careerUniqueGamesData = JsonUtility.FromJson<CareerUniqueGamesData>(data);
        }
        catch (Exception e) {
            path = getRalativePathCareerUniqueData();
            string jsonData = JsonWriter.Serialize(careerUniqueGamesData);
            ES2.Save(jsonData, path + "?encrypt=true&password=" + pass);
        }
    }
    private void ReadCareerData() {
		// With no selected profile, career data stays unread and careerData stays null, which also
		// makes UpdateEnergy do nothing.
		if (GameManager.instance.currentSelectedProfile == null)
			return;
		
		string data = string.Empty;
		try{
			data = ES2.Load <string> (getRalativePathCareer() + "?encrypt=true&password=" + pass);
		}        catch (Exception e) {
			// A missing or unreadable career file is replaced by saving a default; careerData is
			// then that default, not the deserialized file.
			WriteCareerData();
			return;
		}
		careerData = JsonReader.Deserialize<TableTennisCareerData> (data);
	}
    
	/// <summary>
	/// Scans rows and compares the stringified whereParameterField value with whereParameterValue.
	/// Single mode returns the first matching returnField converted to T. Multiple mode collects
	/// every matching value as a string, or every non-matching one when isNotMatchCondition is set,
	/// and T must be List&lt;string&gt;. With no match in single mode, Convert.ChangeType(null, T)
	/// gives null for reference types and throws for value types such as int.
	/// </summary>
	public T getData<T>(List<object> listTable, string returnField, string whereParameterField, object whereParameterValue, bool isReturnMultipleValues = false, bool isNotMatchCondition = false)
	{
		List<string> result = isReturnMultipleValues ? new List<string>() : null;
		foreach (var o in listTable) {
			Dictionary<string, object> table = o as Dictionary<string, object>;
			if (!isReturnMultipleValues) {
				if (table [whereParameterField].ToString ().Equals (whereParameterValue.ToString ())) {
					return (T)Convert.ChangeType (table [returnField], typeof(T));
				}
			} else {
				if (!isNotMatchCondition) {
					if (table [whereParameterField].ToString ().Equals (whereParameterValue.ToString ())) {
						result.Add (table [returnField].ToString ());
					}
				} else {
					if (!table [whereParameterField].ToString ().Equals (whereParameterValue.ToString ())) {
						result.Add (table [returnField].ToString ());
					}
				}
			}
		}
        if (!isReturnMultipleValues)
            return (T)Convert.ChangeType(null, typeof(T));
        else
			return (T)Convert.ChangeType(result, typeof(T));
	}

    public string GetRandomPlayerName(int countryID)
    {
        List<string> customPlayerNames = GetPlayersName(countryID);
        // Random.Range with int arguments excludes the upper bound, so any name can be picked; an
        // empty list makes the indexer throw.
        return customPlayerNames[UnityEngine.Random.Range(0, customPlayerNames.Count)];
    }

    public List<string> GetPlayersName(int countryID)
    {
        List<string> customPlayerNames = instance.getData<List<string>>(playerList, "NAME", "COUNTRY_ID", countryID, true);
        // When the country has no names of its own, names are borrowed from the countries on the
        // same continent, but only from those whose ID is 25 or lower. For example, country 40 on
        // continent 2 with member countries 3, 12 and 40 gathers names from 3 and 12.
        if(customPlayerNames.Count == 0)
        {
            int continentID = getData<int>(countryList, "CONTINENT_ID", "ID", countryID);
            List<int> countryIDs = new List<int>();
            List<string> countryIDsInString = this.getData<List<string>>(countryList, "ID", "CONTINENT_ID", continentID, true);
            countryIDs = countryIDsInString.Select(int.Parse).ToList();
            
            foreach(var countryID_ in countryIDs)
            {
                if(countryID_ <= 25)
                    customPlayerNames.AddRange(instance.getData<List<string>>(instance.playerList, "NAME", "COUNTRY_ID", countryID_, true));  
            }
        }
        return customPlayerNames;
    }
    
    /// <summary>
    /// Creates default data on first use and calls SetData only in that case. WriteDataInApp and
    /// WriteDataTemp do the same save but skip SetData and the TotalPoints assignment.
    /// </summary>
    public void WriteData() {
		path = getRalativePath ();

		if (tableTennisData == null) {
			tableTennisData = new TableTennisData (true);
			tableTennisDataScriptable.SetData ();
		}
		
		string data = JsonWriter.Serialize (tableTennisData);
        ES2.Save (data, path + "?encrypt=true&password=" + pass);
        tableTennisData.TotalPoints = tableTennisData.TotalPoints;
	}
    public void WriteDataInApp() {
        path = getRalativePath();

        if (tableTennisData == null) {
            tableTennisData = new TableTennisData(true);
        }

        string data = JsonWriter.Serialize(tableTennisData);
        ES2.Save(data, path + "?encrypt=true&password=" + pass);
    }
    public void WriteDataTemp() {
        path = getRalativePath();

        if (tableTennisData == null) {
            tableTennisData = new TableTennisData(true);
        }

        string data = JsonWriter.Serialize(tableTennisData);
        ES2.Save(data, path + "?encrypt=true&password=" + pass);
    }

    public void WriteCareerData() {

		// With no selected profile while the GUI exists, the profile-creation screen is opened and
		// nothing is saved. If GuiManager is absent, the save goes ahead.
		if (GameManager.instance.currentSelectedProfile == null && GuiManager.instance != null)
        {
            GuiManager.instance.tournamentGui.OnNewProfileCreate();
		    return;
        }

		path = getRalativePathCareer ();

		// A default career record is created and DelegateUpdate is called before the first save.
		if (careerData == null) {
			careerData = new TableTennisCareerData (true);
			TableTennisCareerData.DelegateUpdate ();
		}

		string data = JsonWriter.Serialize (careerData);
		ES2.Save (data, path + "?encrypt=true&password=" + pass);
	}

    public void WriteCareerUniqueData() {

        // Saving is skipped silently when no profile is selected and the GUI exists.
        if (GameManager.instance.currentSelectedProfile == null && GuiManager.instance != null)
            return;

        path = getRalativePathCareerUniqueData();

        string data = JsonWriter.Serialize(careerUniqueGamesData);
        ES2.Save(data, path + "?encrypt=true&password=" + pass);
    }

    /// <summary>
    /// Maps each level to its matching careerData field; any other value gives null. Needs
    /// careerData to be loaded.
    /// </summary>
    public CareerLevel GetCareerLevel (PlayerLevel _mapLevel) {
		if (_mapLevel == PlayerLevel.WARMUP) {
			return careerData.WarmupLevel;
		} else if (_mapLevel == PlayerLevel.LOCAL) {
			return careerData.LocalLevel;
		} else if (_mapLevel == PlayerLevel.STATE) {
			return careerData.StateLevel;
		} else if (_mapLevel == PlayerLevel.INTERSTATE) {
			return careerData.InterStateLevel;
		} else if (_mapLevel == PlayerLevel.CONTINENTAL) {
			return careerData.ContinentalLevel;
		} else if (_mapLevel == PlayerLevel.INTERNATIONAL) {
			return careerData.InternationaLevel;
		}
		return null;
	}

	/// <summary>
	/// Stores the level in the slot chosen by its own Level value and always saves, even when the
	/// value matches none of the slots.
	/// </summary>
	public void UpdateCareerLevel (CareerLevel level) {
		if (level.Level == PlayerLevel.WARMUP) {
			careerData.WarmupLevel = level;
		} else if (level.Level == PlayerLevel.LOCAL) {
			careerData.LocalLevel = level;
		} else if (level.Level == PlayerLevel.STATE) {
			careerData.StateLevel = level;
		} else if (level.Level == PlayerLevel.INTERSTATE) {
			careerData.InterStateLevel = level;
		} else if (level.Level == PlayerLevel.CONTINENTAL) {
			careerData.ContinentalLevel = level;
		} else if (level.Level == PlayerLevel.INTERNATIONAL) {
			careerData.InternationaLevel = level;
		} 
		WriteCareerData ();
	}

    /// <summary>
    /// Each call costs 10 energy, the same unit UpdateEnergy grants per interval, unless a package
    /// is active; the change is saved at once.
    /// </summary>
    public void DecreaseEnergy()
    {
        if(careerData.UserEnergy.IsPackageActive)
        {
            return;
        }
        instance.careerData.UserEnergy.TotalEnergy -= 10;
        instance.WriteCareerData();
	}
    #region AchievementData

    /// <summary>
    /// A missing or unreadable achievements file is replaced by a default through
    /// WriteAchievementsData.
    /// </summary>
    private void ReadAchievementData()
    {
        string data = string.Empty;
        try
        {
            data = ES2.Load<string>(getRalativePathAchievements() + "?encrypt=true&password=" + pass);
        }
        catch (Exception e)
        {
            WriteAchievementsData();
            return;
        }
        achievementData = JsonReader.Deserialize<AchievementsData>(data);
    }

    public void WriteAchievementsData()
    {
        path = getRalativePathAchievements();

        if (achievementData == null)
        {
            achievementData = new AchievementsData(true);
        }

        string data = JsonWriter.Serialize(achievementData);
        ES2.Save(data, path + "?encrypt=true&password=" + pass);
    }

    string getRalativePathAchievements()
    {
        return Application.persistentDataPath + "/" + achievementFileName;
    }

    #endregion
}

/// <summary>
/// A plain mutable holder of career settings: level, warm-up match count, club counts and the
/// chosen club names. It has no logic beyond its properties.
/// </summary>
public class TableTennisCareer
{
    PlayerLevel _playerLevel;

    int _warmUpMatches;
    int _totalClub;
    int _currentPlayingClub;
    List<string> _selectedClubNames;

    public TableTennisCareer()
    {

    }

    public PlayerLevel PlayerLevel
    {
        get { return _playerLevel; }
        set { _playerLevel = value; }
    }

    public int WarmUpMatches
    {
        get { return _warmUpMatches; }
        set { _warmUpMatches = value; }
    }

    public int TotalClubs
    {
        get { return _totalClub; }
        set { _totalClub = value; }
    }

    public int CurrentPlayingClub
    {
        get { return _currentPlayingClub; }
        set { _currentPlayingClub = value; }
    }

    public List<string> SelectedClubNames
    {
        get { return _selectedClubNames; }
        set { _selectedClubNames = value; }
    }
}
