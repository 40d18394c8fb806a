using System.Collections.Generic;
using UnityEngine;

/// <summary>The career screens: a career needs a profile, made on the new-profile panel.</summary>
public class TournamentGui : MonoBehaviour
{
    public GameObject newProfilePanel;
    /// <summary>The career level being played: the level the career has reached, set when its match starts.</summary>
    public CareerLevel careerLevel;

    /// <summary>The career is reached: without a profile there is no career, and WriteCareerData opens the new-profile panel.</summary>
    void OnEnable()
    {
        if (DataManager.instance.careerData == null)
            DataManager.instance.WriteCareerData();
    }

    public void OnNewProfileCreate()
    {
        gameObject.SetActive(true);
        newProfilePanel.SetActive(true);
    }

    /// <summary>
    /// The new-profile panel's create button: the profile (its name and country id) is made and
    /// selected, and saved; no profile was selected, so WriteCareerData makes the new career and saves it.
    /// </summary>
    public void OnCreateProfile(string profileName, int countryCode)
    {
        PlayerProfile profile = new PlayerProfile { UserProfileName = profileName, CountryCode = countryCode };
        TableTennisData data = DataManager.instance.tableTennisData;
        data.PlayerProfiles.Add(profile);
        data.SelectedProfile = profileName;
        data.HasProfileCreated = true;
        GameManager.instance.currentSelectedProfile = profile;
        DataManager.instance.WriteData();
        DataManager.instance.WriteCareerData();
        newProfilePanel.SetActive(false);
    }

    /// <summary>Saves the career's tournament as it stands.</summary>
    public void UpdateCareerTournamentData()
    {
        DataManager.instance.WriteCareerData();
    }

    /// <summary>
    /// A new tournament for the club the career's level has reached (a warm-up match is a tournament
    /// of which only the first match is played), saved, and the player's first match started.
    /// </summary>
    public void CreateNewTournament()
    {
        careerLevel = DataManager.instance.GetCareerLevel(DataManager.instance.careerData.PlayerLevel);
        careerLevel.CreateTournament(careerLevel.CurrentMatcheOrTournament);
        careerLevel.IsTournamentRunning = true;
        DataManager.instance.UpdateCareerLevel(careerLevel);
        StartMatch();
    }

    /// <summary>The running tournament goes on: the player's current match starts again.</summary>
    public void LoadTournament()
    {
        careerLevel = DataManager.instance.GetCareerLevel(DataManager.instance.careerData.PlayerLevel);
        StartMatch();
    }

    /// <summary>
    /// After a career match (GuiManager.OnTournamentNext): a won match moves the player to the next
    /// round and starts it; a won final or warm-up match counts for the level (the warm-up's next
    /// match follows), a lost match ends the tournament. Saved; without a next match the career
    /// screen comes back.
    /// </summary>
    public void NextMatch()
    {
        Tournament tournament = careerLevel.Tournaments[careerLevel.CurrentMatcheOrTournament];
        bool isWon = GameManager.instance.winningPlayer == Player.PLAYER;
        if (isWon && !careerLevel.IsSingleMatchLevel && tournament.PlayerCurrentMatchType != MatchType.FINAL)
        {
            NextRound(tournament);
            DataManager.instance.UpdateCareerLevel(careerLevel);
            StartMatch();
            return;
        }
        tournament.IsOver = true;
        careerLevel.IsTournamentRunning = false;
        if (isWon)
        {
            tournament.FinalWinner = GameManager.instance.currentSelectedProfile.UserProfileName;
            CountForLevel();
        }
        DataManager.instance.UpdateCareerLevel(careerLevel);
        if (isWon && careerLevel.IsSingleMatchLevel && !careerLevel.LevelStatus)
        {
            CreateNewTournament();
            return;
        }
        GuiManager.instance.OnGameStateLeave();
        gameObject.SetActive(true);
    }

    /// <summary>The round after the one won: the quarter-final, the semi-final, then the final.</summary>
    static void NextRound(Tournament tournament)
    {
        switch (tournament.PlayerCurrentMatchType)
        {
            case MatchType.MATCH:
                tournament.SetQuaterFinal();
                break;
            case MatchType.QUATERFINAL:
                tournament.SetSemiFinal();
                break;
            case MatchType.SEMIFINAL:
                tournament.SetFinal();
                break;
        }
        tournament.PlayerCurrentMatchType++;
    }

    /// <summary>
    /// The won tournament (or warm-up match) is played: once all of the level's are, the level is
    /// done and the next level is unlocked and reached.
    /// </summary>
    void CountForLevel()
    {
        careerLevel.MatchOrTournamentPlayed.Add(true);
        careerLevel.CurrentMatcheOrTournament++;
        if (careerLevel.CurrentMatcheOrTournament < careerLevel.TotalMatchesOrTournament)
            return;
        careerLevel.LevelStatus = true;
        // the international level is the last
        CareerLevel next = DataManager.instance.GetCareerLevel(careerLevel.Level + 1);
        if (next == null)
            return;
        next.IsLevelUnlocked = true;
        DataManager.instance.careerData.PlayerLevel = next.Level;
    }

    /// <summary>
    /// The player's match in the current round of the level's tournament, in CAREER mode against the
    /// schedule's opponent at the level's difficulty; it spends career energy.
    /// </summary>
    void StartMatch()
    {
        Tournament tournament = careerLevel.Tournaments[careerLevel.CurrentMatcheOrTournament];
        int opponent = Schedule(tournament)["A"][1];
        GuiManager.instance.cpuLable.text = DataManager.instance.tableTennisData.GetPlayer(opponent, true, tournament).PlayerName;
        GameManager.instance.isTournamentMatch = !careerLevel.IsSingleMatchLevel;
        // two levels a difficulty: the warm-up and local easy, state and interstate medium, the others hard
        GameManager.instance.difficultyLevel = (DifficultyLevel)(1 + (int)careerLevel.Level / 2);
        GameManager.instance.matchMode = MatchMode.CAREER;
        DataManager.instance.DecreaseEnergy();
        gameObject.SetActive(false);
        GuiManager.instance.PlayMatch();
    }

    /// <summary>The schedule of the round the player is in; the player is the first of its match A.</summary>
    static Dictionary<string, int[]> Schedule(Tournament tournament)
    {
        switch (tournament.PlayerCurrentMatchType)
        {
            case MatchType.QUATERFINAL:
                return tournament.QuarterFinalSchedule;
            case MatchType.SEMIFINAL:
                return tournament.SemiFinalSchedule;
            case MatchType.FINAL:
                return tournament.FinalSchedule;
            default:
                return tournament.MatchSchedule;
        }
    }
}
