/*
 * Sends gameplay and screen-usage events to Flurry analytics from one scene object that other code
 * reaches through the static Instance. Start sets up the Flurry agent. Each public Track method
 * then builds a string-to-string parameter dictionary, from enum-to-text helpers or literal
 * constants, and passes it to one of two private TrackEvent overloads that log the event and echo
 * its status to the Unity console. Career events and the player-journey event share the stored
 * playerLevel, tournamentNo, matchType and difficultyLevel fields, so the call that sets them must
 * come before the calls that read them.
 */
using UnityEngine;

using FlurrySDK;

using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour {

	/// <summary>
	/// Assigned in Awake, so a later Awake on another instance replaces it, and callers should not
	/// use it before the owning object has woken.
	/// </summary>
	public static AnalyticsManager Instance;
	public Flurry flurry;

	private readonly string FLURRY_API_KEY = "YOUR_FLURRY_API_KEY";

	/// <summary>
	/// Shared career context: written by TrackCareerGameStart and the career overload of
	/// SetPlayerJourneyData, and read by the later career Track methods and TrackPlayerJourney.
	/// </summary>
	PlayerLevel playerLevel;
	int tournamentNo;
	MatchType matchType;

	/// <summary>
	/// NONE marks the journey as a career match, and any other value marks it as a quick-play
	/// match; TrackPlayerJourney branches on it.
	/// </summary>
	DifficultyLevel difficultyLevel;

	// Use this for initialization
	void Awake () {

		Instance = this;
	}


	/// <summary>
	/// Runs after every Awake in the scene, so Instance is already set when the agent is built
	/// here. Crash reporting, verbose logging and location reporting are turned on.
	/// </summary>
	void Start()
	{
		new Flurry.Builder()
			.WithCrashReporting(true)
				.WithLogEnabled(true)
				.WithLogLevel(Flurry.LogLevel.VERBOSE)
				.Build(FLURRY_API_KEY);

		Debug.Log("AgentVersion: " + Flurry.GetAgentVersion());
		Debug.Log("ReleaseVersion: " + Flurry.GetReleaseVersion());
		Flurry.SetReportLocation(true);
	}



	/// <summary>
	/// NONE is dropped without logging anything, so no quick-play event is ever sent without a
	/// difficulty parameter.
	/// </summary>
	public void TrackQuickPlayGameStart(DifficultyLevel difficultyLevel)
	{
		if(difficultyLevel == DifficultyLevel.NONE)
		{
			return;
		}

		TrackEvent (AnalyticsConstants.QUICKPLAY_GAME_START, GetDifficulty (difficultyLevel));
	}

	public void TrackQuickPlayGameWon(DifficultyLevel difficultyLevel, int points)
	{
		if(difficultyLevel == DifficultyLevel.NONE)
		{
			return;
		}
		Dictionary<string, string> param = GetDifficulty (difficultyLevel);
		// Dictionary.Add throws on a duplicate key, so POINTS must stay distinct from the
		// DIFFICULTY key added by GetDifficulty.
		param.Add (AnalyticsConstants.POINTS, points.ToString());

		TrackEvent (AnalyticsConstants.QUICKPLAY_GAME_WON, param);
	}

	public void TrackQuickPlayGameLost(DifficultyLevel difficultyLevel, int points)
	{
		if(difficultyLevel == DifficultyLevel.NONE)
		{
			return;
		}
		Dictionary<string, string> param = GetDifficulty (difficultyLevel);
		param.Add (AnalyticsConstants.POINTS, points.ToString());
		TrackEvent (AnalyticsConstants.QUICKPLAY_GAME_LOST, param);
	}
	
	public void TrackQuickPlayGameAbandoned(DifficultyLevel difficultyLevel)
	{
		if(difficultyLevel == DifficultyLevel.NONE)
		{
			return;
		}
		TrackEvent (AnalyticsConstants.QUICKPLAY_GAME_ABANDONED, GetDifficulty (difficultyLevel));
	}


	/// <summary>
	/// Stores its arguments so that the Won, Lost and Abandoned calls for the same match can
	/// rebuild the same parameters without taking them again. The match number is sent as
	/// (int)matchType + 1, so an enum value of 0 is reported as match 1.
	/// </summary>
	public void TrackCareerGameStart(PlayerLevel playerLevel, int tournamentNo, MatchType matchType)
	{
		this.playerLevel = playerLevel;
		this.tournamentNo = tournamentNo;
		this.matchType = matchType;

		TrackEvent (AnalyticsConstants.CAREER_GAME_START, GetCareerStatus (playerLevel, tournamentNo, (int)matchType+1));
	}
	
	/// <summary>
	/// Reads the context stored by the last TrackCareerGameStart or career SetPlayerJourneyData
	/// call, so it reports that match, not one passed in here.
	/// </summary>
	public void TrackCareerGameWon(int points)
	{
		Dictionary<string, string> param = GetCareerStatus (playerLevel, tournamentNo, (int)matchType+1);
		param.Add (AnalyticsConstants.POINTS, points.ToString());

		TrackEvent (AnalyticsConstants.CAREER_GAME_WON, param);
	}
	
	public void TrackCareerGameLost(int points)
	{
		Dictionary<string, string> param = GetCareerStatus (playerLevel, tournamentNo, (int)matchType+1);
		param.Add (AnalyticsConstants.POINTS, points.ToString());

		TrackEvent (AnalyticsConstants.CAREER_GAME_LOST, param);
	}

	public void TrackCareerGameAbandoned()
	{
		TrackEvent (AnalyticsConstants.CAREER_GAME_ABANDONED, GetCareerStatus (playerLevel, tournamentNo, (int)matchType+1));
	}

	public void TrackHeadToHeadGameStart()
	{
		TrackEvent (AnalyticsConstants.HEAD_TO_HEAD_GAME_START);
	}

	public void TrackHeadToHeadGameAbandoned()
	{
		TrackEvent (AnalyticsConstants.HEAD_TO_HEAD_GAME_ABANDONED);
	}

	public void TrackHeadToHeadGameEnd()
	{
		TrackEvent (AnalyticsConstants.HEAD_TO_HEAD_GAME_END);
	}

	/// <summary>
	/// Host attempts also carry the price as a "Price" parameter, which join attempts do not.
	/// </summary>
	public void TrackWifiHostAttempt(int price)
	{
		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add (AnalyticsConstants.ATTEMPT, AnalyticsConstants.HOST);
		param.Add ("Price", price.ToString ());

		TrackEvent (AnalyticsConstants.WIFI_ATTEMPT, param);
	}

	public void TrackWifiJoinAttempt()
	{
		Dictionary<string, string> param = new Dictionary<string, string> ();
		param.Add (AnalyticsConstants.ATTEMPT, AnalyticsConstants.JOIN);
	
		TrackEvent (AnalyticsConstants.WIFI_ATTEMPT, param);
	}

	public void TrackWifiMultiplayerGameStart()
	{
		TrackEvent (AnalyticsConstants.WIFI_GAME_START);
	}

	public void TrackWifiMultiplayerGameEnd()
	{
		TrackEvent (AnalyticsConstants.WIFI_GAME_END);
	}

	/// <summary>
	/// A reason of 0 maps to GOLD and 1 to ENERGY. Any other value adds no REASON key, but the
	/// event is still sent with the screen name.
	/// </summary>
	public void TrackWatchAd(int reason, string screenName)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();

		switch(reason)
		{
		case 0:
			param.Add(AnalyticsConstants.REASON, AnalyticsConstants.GOLD);
			break;
		case 1:
			param.Add(AnalyticsConstants.REASON, AnalyticsConstants.ENERGY);
			break;
		}

		param.Add (AnalyticsConstants.SCREEN, screenName);

		TrackEvent (AnalyticsConstants.WATCH_AD_FOR, param);
	}

	public void TrackAdNotShown()
	{
		TrackEvent (AnalyticsConstants.AD_NOT_SHOWN);
	}

	/// <summary>
	/// An action of 0 reports START, and 1 to 3 report STEP_COMPLETED with the step digit appended,
	/// for example 2 gives STEP_COMPLETED + "2". Other values send the event with an empty
	/// dictionary.
	/// </summary>
	public void TrackFirstTutorial(int action)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();

		switch(action)
		{
		case 0:
			param.Add(AnalyticsConstants.ACTION, AnalyticsConstants.START);
			break;
		case 1:
			param.Add(AnalyticsConstants.ACTION, AnalyticsConstants.STEP_COMPLETED + "1");
			break;
		case 2:
			param.Add(AnalyticsConstants.ACTION, AnalyticsConstants.STEP_COMPLETED + "2");
			break;
		case 3:
			param.Add(AnalyticsConstants.ACTION, AnalyticsConstants.STEP_COMPLETED + "3");
			break;
		}

		TrackEvent (AnalyticsConstants.FIRST_TUTORIAL, param);
	}

	/// <summary>
	/// Only END adds RESULT and POINTS. The default points value of -1 is sent as "-1" if END is
	/// passed without a score.
	/// </summary>
	public void TrackFirstMatch(MatchStatus status, bool hasWin = false, int points = -1)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();

		switch(status)
		{
		case MatchStatus.START:
			param.Add(AnalyticsConstants.STATUS, AnalyticsConstants.MATCH_START);
			break;
		case MatchStatus.ABANDONED:
			param.Add(AnalyticsConstants.STATUS, AnalyticsConstants.MATCH_ABANDONED);
			break;
		case MatchStatus.END:
			param.Add(AnalyticsConstants.STATUS, AnalyticsConstants.MATCH_END);
			break;
		}

		if(status == MatchStatus.END)
		{
			if(hasWin)
			{
				param.Add(AnalyticsConstants.RESULT, AnalyticsConstants.WIN);
			}
			else
			{
				param.Add(AnalyticsConstants.RESULT, AnalyticsConstants.LOSE);
			}
			param.Add(AnalyticsConstants.POINTS, points.ToString());
		}

		TrackEvent (AnalyticsConstants.FIRST_MATCH, param);
	}

	public void TrackReplayTutorial()
	{
		TrackEvent (AnalyticsConstants.TUTORIAL_REPLAYED);
	}

	public void TrackRateUsOpened()
	{
		TrackEvent (AnalyticsConstants.RATE_US_OPENED);
	}
	
	public void TrackCreditsOpened()
	{
		TrackEvent (AnalyticsConstants.CREDITS_OPENED);
	}
	
	public void TrackInviteOpened()
	{
		TrackEvent (AnalyticsConstants.INVITE_OPENED);
	}
	
	public void TrackAchievementsOpened()
	{
		TrackEvent (AnalyticsConstants.ACHIEVEMENTS_OPENED);
	}

	public void TrackUpgradeOpened()
	{
		TrackEvent (AnalyticsConstants.UPGRADE_OPENED);
	}
	
	public void TrackAdWatchedForDoubleReward()
	{
		TrackEvent (AnalyticsConstants.AD_WATCH_DOUBLE_REWARD);
	}
	
	public void TrackCareerCompleted()
	{
		TrackEvent (AnalyticsConstants.CAREER_COMPLETED);
	}
	
	public void TrackFbPosting()
	{
		TrackEvent (AnalyticsConstants.FB_POST);
	}
	
	public void TrackWinWithPowerShot()
	{
		TrackEvent (AnalyticsConstants.WIN_WITH_POWER_SHOT);
	}
	
	public void TrackStarterPackOpened()
	{
		TrackEvent (AnalyticsConstants.STARTER_PACK_OPENED);
	}




	//Player Journey


	public void SetPlayerJourneyData(PlayerLevel playerLevel, int tournamentNo, MatchType matchType)
	{
		this.playerLevel = playerLevel;
		this.tournamentNo = tournamentNo;
		this.matchType = matchType;
		difficultyLevel = DifficultyLevel.NONE;
	}

	/// <summary>
	/// Leaves the career fields untouched. Only the difficulty decides which branch
	/// TrackPlayerJourney takes, so a call to this overload after the career overload switches the
	/// journey to quick-play.
	/// </summary>
	public void SetPlayerJourneyData(DifficultyLevel difficultyLevel)
	{
		this.difficultyLevel = difficultyLevel;
	}

	/// <summary>
	/// Sends one parameter whose key is MATCH_NO followed by DataManager.instance.matchNumber. If
	/// matchNumber is 3, for example, the key is MATCH_NO + "3", so each match in the journey
	/// reports under its own key, with the match name as the value.
	/// </summary>
	public void TrackPlayerJourney(int points)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		string matchName = string.Empty;

		if(difficultyLevel == DifficultyLevel.NONE)
		{
			// The same + 1 offset as the career events, so the journey name matches the MATCH_NO
			// value sent by GetCareerStatus for the same match.
			matchName = GetMatchName (playerLevel, tournamentNo, (int)matchType+1);
		}
		else
		{
			matchName = GetMatchName (difficultyLevel);
		}

		param.Add (AnalyticsConstants.MATCH_NO + DataManager.instance.matchNumber, matchName);
		TrackEvent (AnalyticsConstants.PLAYER_JOURNEY, param);

	}



	/// <summary>
	/// Both overloads print the status returned by Flurry.LogEvent to the console, which is the
	/// only place a failed recording shows up.
	/// </summary>
	private void TrackEvent(string eventName)
	{
		Flurry.EventRecordStatus status = Flurry.LogEvent(eventName);
		Debug.Log ("Flurry event : " + eventName + " Status : " + status);
	}

	private void TrackEvent(string eventName, Dictionary<string, string> param)
	{
		Flurry.EventRecordStatus status = Flurry.LogEvent(eventName, param);
		Debug.Log ("Flurry event : " + eventName + " Status : " + status);
	}

	/// <summary>
	/// Maps EASY, MEDIUM and HARD to BEGINNER, INTERMEDIATE and EXPERT under DIFFICULTY. Any other
	/// value, NONE included, returns an empty dictionary, which callers then add to.
	/// </summary>
	private Dictionary<string, string> GetDifficulty(DifficultyLevel difficultyLevel)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();

		switch(difficultyLevel)
		{
		case DifficultyLevel.EASY:
			param.Add(AnalyticsConstants.DIFFICULTY, AnalyticsConstants.BEGINNER);
			break;
		case DifficultyLevel.MEDIUM:
			param.Add(AnalyticsConstants.DIFFICULTY, AnalyticsConstants.INTERMEDIATE);
			break;
		case DifficultyLevel.HARD:
			param.Add(AnalyticsConstants.DIFFICULTY, AnalyticsConstants.EXPERT);
			break;
		}

		return param;
	}

	/// <summary>
	/// Adds three keys for each level: the level name, the tournament as the level's tournament
	/// prefix plus tournamentNo, and the match as that tournament text plus the level's match infix
	/// plus matchNo. With tournamentNo 2 and matchNo 3 at WARMUP, for example, MATCH_NO is
	/// WARM_UP_TOURNAMENT + "2" + WARM_UP_TOURNAMENT_MATCH + "3". An unlisted level gives an empty
	/// dictionary.
	/// </summary>
	private Dictionary<string, string> GetCareerStatus(PlayerLevel playerLevel, int tournamentNo, int matchNo)
	{
        

        Dictionary<string, string> param = new Dictionary<string, string>();

		switch(playerLevel)
		{
		case PlayerLevel.WARMUP:
			param.Add(AnalyticsConstants.CAREER_LEVEL, AnalyticsConstants.WARM_UP);
			param.Add(AnalyticsConstants.TOURNAMENT_NO, AnalyticsConstants.WARM_UP_TOURNAMENT + tournamentNo);
			param.Add(AnalyticsConstants.MATCH_NO, AnalyticsConstants.WARM_UP_TOURNAMENT + tournamentNo + AnalyticsConstants.WARM_UP_TOURNAMENT_MATCH + matchNo);
			break;
		case PlayerLevel.LOCAL:
			param.Add(AnalyticsConstants.CAREER_LEVEL, AnalyticsConstants.LOCAL);
			param.Add(AnalyticsConstants.TOURNAMENT_NO, AnalyticsConstants.LOCAL_TOURNAMENT + tournamentNo);
			param.Add(AnalyticsConstants.MATCH_NO, AnalyticsConstants.LOCAL_TOURNAMENT + tournamentNo + AnalyticsConstants.LOCAL_TOURNAMENT_MATCH + matchNo);
			break;
		case PlayerLevel.STATE:
			param.Add(AnalyticsConstants.CAREER_LEVEL, AnalyticsConstants.STATE);
			param.Add(AnalyticsConstants.TOURNAMENT_NO, AnalyticsConstants.STATE_TOURNAMENT + tournamentNo);
			param.Add(AnalyticsConstants.MATCH_NO, AnalyticsConstants.STATE_TOURNAMENT + tournamentNo + AnalyticsConstants.STATE_TOURNAMENT_MATCH + matchNo);
			break;
		case PlayerLevel.INTERSTATE:
			param.Add(AnalyticsConstants.CAREER_LEVEL, AnalyticsConstants.INTERSTATE);
			param.Add(AnalyticsConstants.TOURNAMENT_NO, AnalyticsConstants.INTERSTATE_TOURNAMENT + tournamentNo);
			param.Add(AnalyticsConstants.MATCH_NO, AnalyticsConstants.INTERSTATE_TOURNAMENT + tournamentNo + AnalyticsConstants.INTERSTATE_TOURNAMENT_MATCH + matchNo);
			break;
		case PlayerLevel.CONTINENTAL:
			param.Add(AnalyticsConstants.CAREER_LEVEL, AnalyticsConstants.CONTINENTAL);
			param.Add(AnalyticsConstants.TOURNAMENT_NO, AnalyticsConstants.CONTINENTAL_TOURNAMENT + tournamentNo);
			param.Add(AnalyticsConstants.MATCH_NO, AnalyticsConstants.CONTINENTAL_TOURNAMENT + tournamentNo + AnalyticsConstants.CONTINENTAL_TOURNAMENT_MATCH + matchNo);
			break;
		case PlayerLevel.INTERNATIONAL:
			param.Add(AnalyticsConstants.CAREER_LEVEL, AnalyticsConstants.INTERNATIONAL);
			param.Add(AnalyticsConstants.TOURNAMENT_NO, AnalyticsConstants.INTERNATIONAL_TOURNAMENT + tournamentNo);
			param.Add(AnalyticsConstants.MATCH_NO, AnalyticsConstants.INTERNATIONAL_TOURNAMENT + tournamentNo + AnalyticsConstants.INTERNATIONAL_TOURNAMENT_MATCH + matchNo);
			break;
		}

		return param;
	}



	/// <summary>
	/// An unlisted difficulty returns the empty string. TrackPlayerJourney never passes NONE here
	/// because it sends NONE down the career branch.
	/// </summary>
	private string GetMatchName(DifficultyLevel difficultyLevel)
	{
		string matchName = string.Empty;

		switch(difficultyLevel)
		{
		case DifficultyLevel.EASY:
			matchName = "quick_beginner";
			break;
		case DifficultyLevel.MEDIUM:
			matchName = "quick_intermediate";;
			break;
		case DifficultyLevel.HARD:
			matchName = "quick_expert";
			break;
		}

		return matchName;
	}

	/// <summary>
	/// Builds the same string that GetCareerStatus stores under MATCH_NO, so journey events and
	/// career events use the same name for a match. An unlisted level returns the empty string.
	/// </summary>
	private string GetMatchName(PlayerLevel playerLevel, int tournamentNo, int matchNo)
	{
		string matchName = string.Empty;

		switch(playerLevel)
		{
		case PlayerLevel.WARMUP:
			matchName = AnalyticsConstants.WARM_UP_TOURNAMENT + tournamentNo + AnalyticsConstants.WARM_UP_TOURNAMENT_MATCH + matchNo;
			break;
		case PlayerLevel.LOCAL:
			matchName = AnalyticsConstants.LOCAL_TOURNAMENT + tournamentNo + AnalyticsConstants.LOCAL_TOURNAMENT_MATCH + matchNo;
			break;
		case PlayerLevel.STATE:
			matchName = AnalyticsConstants.STATE_TOURNAMENT + tournamentNo + AnalyticsConstants.STATE_TOURNAMENT_MATCH + matchNo;
			break;
		case PlayerLevel.INTERSTATE:
			matchName = AnalyticsConstants.INTERSTATE_TOURNAMENT + tournamentNo + AnalyticsConstants.INTERSTATE_TOURNAMENT_MATCH + matchNo;
			break;
		case PlayerLevel.CONTINENTAL:
			matchName = AnalyticsConstants.CONTINENTAL_TOURNAMENT + tournamentNo + AnalyticsConstants.CONTINENTAL_TOURNAMENT_MATCH + matchNo;
			break;
		case PlayerLevel.INTERNATIONAL:
			matchName = AnalyticsConstants.INTERNATIONAL_TOURNAMENT + tournamentNo + AnalyticsConstants.INTERNATIONAL_TOURNAMENT_MATCH + matchNo;
			break;
		}	

		return matchName;
	}



}
