using System;
using System.Collections.Generic;

/// <summary>
/// The career save of the selected profile: the energy meter, the reward and ad settings, the level
/// reached and the six career levels.
/// </summary>
public class TableTennisCareerData
{
    public delegate void OnEnergyUpdate();
    public static event OnEnergyUpdate onEnergyUpdate;

    public static void DelegateUpdate()
    {
        if (onEnergyUpdate != null)
            onEnergyUpdate();
    }

    public TableTennisCareerData()
    {
    }

    /// <summary>A new career: full energy refilling every hour, the warm-up open and every other level locked.</summary>
    public TableTennisCareerData(bool canInitData)
    {
        UserEnergy = new Energy(100, 60, DateTime.UtcNow);
        RewardAndAddvertising = new RewardAndAddvertising
        {
            FreeRewardGB = 100,
            FreeRewardEnergy = 20,
            ChartBoostPerchantage = 40,
            RevMobPercentage = 30,
            LeadboltPercentage = 30,
            FBInviteReverd = 20,
            FBShareReward = 50
        };
        PlayerLevel = PlayerLevel.WARMUP;
        WarmupLevel = NewLevel(PlayerLevel.WARMUP, true, true);
        LocalLevel = NewLevel(PlayerLevel.LOCAL, false, false);
        StateLevel = NewLevel(PlayerLevel.STATE, false, false);
        InterStateLevel = NewLevel(PlayerLevel.INTERSTATE, false, false);
        ContinentalLevel = NewLevel(PlayerLevel.CONTINENTAL, false, false);
        InternationaLevel = NewLevel(PlayerLevel.INTERNATIONAL, false, false);
    }

    /// <summary>Each of the level's five clubs has 15 different players of the career tables' player names (their ids).</summary>
    static CareerLevel NewLevel(PlayerLevel level, bool isUnlocked, bool isSingleMatchLevel)
    {
        List<object> players = DataManager.instance.playerList;
        List<List<string>> clubPlayers = new List<List<string>>();
        for (int club = 0; club < 5; club++)
        {
            List<string> ids = new List<string>();
            foreach (int row in Utility.GetUniqueNumbers(0, players.Count, 15))
                ids.Add(((Dictionary<string, object>)players[row])["ID"].ToString());
            clubPlayers.Add(ids);
        }
        return new CareerLevel(level, 3, isUnlocked, isSingleMatchLevel, 5, 0, new List<string>(), clubPlayers, new List<List<GameDifficultyConfig>>());
    }

    public Energy UserEnergy { get; set; }
    public RewardAndAddvertising RewardAndAddvertising { get; set; }
    public PlayerLevel PlayerLevel { get; set; }
    public CareerLevel WarmupLevel { get; set; }
    public CareerLevel LocalLevel { get; set; }
    public CareerLevel StateLevel { get; set; }
    public CareerLevel InterStateLevel { get; set; }
    public CareerLevel ContinentalLevel { get; set; }
    public CareerLevel InternationaLevel { get; set; }
}
