/*
 * Holds the player's currencies, energy, level progress, boosts and upgrades, and pushes each
 * changed part to the AppWarp database as a small map keyed by Helper.GetMemberName of the field.
 * Currency setters raise a static change event, then send the value, and lists go out as JSON
 * strings. Once server data arrives, OnPlayerDataFatchedFromServer makes it DataManager's current
 * data and Init copies saved upgrade levels into the region items; UpdateUpgradeData runs the
 * other way before sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Newtonsoft.Json;
using UnityEngine;

[Serializable]
public class LevelPlayerData
{
    /// <summary>
    /// Private, yet stored by both Unity serialization and Json.NET through these attributes; set
    /// it through PC so listeners and the server hear of the change.
    /// </summary>
    [SerializeField]
    [JsonProperty]
    private int pc;

    [SerializeField]
    [JsonProperty]
    private int sc;

    public int energy;

    public string energyTime;

    public string lastLoginDateTime;

    public int rewardDayIndex;

    public List<PlayerLevelProgress> playerProgress = new List<PlayerLevelProgress>();
    public List<PlayerBoostData> boostsData = new List<PlayerBoostData>();
    public List<PlayerUpgradeData> upgradeData = new List<PlayerUpgradeData>();

    public List<string> facebookFriendsId;

    /// <summary>
    /// Every set raises the change event and sends the value online, even when it is unchanged.
    /// The document keeps the fields, so reading a document sets no currency and sends nothing.
    /// </summary>
    [JsonIgnore]
    public int PC {
        get {
            return pc;
        }
        set {
            pc = value;
            RaiseLevelCurrencyChange();
            UpdatePC();
        }
    }

    [JsonIgnore]
    public int SC {
        get {
            return sc;
        }
        set {
            // As in PC, listeners run before the server update is started.
            sc = value;
            RaiseLevelCurrencyChange();
            UpdateSC();
        }
    }

    public delegate void OnLevelCurrencyChange();
    public static event OnLevelCurrencyChange onLevelCurrencyChange;
    /// <summary>
    /// The event is static, so its subscribers hear changes from any instance; with none subscribed
    /// it is null, hence the check.
    /// </summary>
    public static void RaiseLevelCurrencyChange()
    {
        if(onLevelCurrencyChange != null) {
            onLevelCurrencyChange.Invoke();
        }
    }

    /// <summary>
    /// Makes the fetched object DataManager's current data, then applies its upgrade levels to the
    /// region items.
    /// </summary>
    public static void OnPlayerDataFatchedFromServer(LevelPlayerData data)
    {
        DataManager.instance.levelPlayerData = data;
        data.Init();
    }

    /// <summary>
    /// Modes with no region data are skipped, saved levels beyond the item count are dropped, and
    /// items without a saved level keep theirs; e.g. saved [2,1,3] on two items sets 2 and 1.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < upgradeData.Count; i++)
        {
            UpgradeRegionData data = RegionUpgradeManager.instance.GetUpgradeRegionData(upgradeData[i].mode);
            if(data != null)
            {
                for (int j = 0; j < upgradeData[i].upgrades.Count; j++)
                {
                    if(j < data.regionUpgradeItems.Length)
                    {
                        data.regionUpgradeItems[j].upgradeLevel = upgradeData[i].upgrades[j];
                    }
                }
            }
        }
    }

    // UPDATE DATA IN APPWARP

    public void UpdatePC()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add(Helper.GetMemberName<int>(() => pc), PC);
        AppWarpManager.Instance.appWarpDatabaseManager.AddOrUpdateKeysJson(data, null, null);
    }

    public void UpdateSC()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add(Helper.GetMemberName<int>(() => sc), SC);
        AppWarpManager.Instance.appWarpDatabaseManager.AddOrUpdateKeysJson(data, null, null);
    }

    /// <summary>
    /// Both callbacks are passed on, so callers are told of success or failure.
    /// </summary>
    public void UpdateEnergyData(Action<object> onSuccess = null, Action<Exception> OnUpdateFailed = null)
    {
        // Energy and its time string are sent together in one request, and the caller's callbacks
        // report the outcome.
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add(Helper.GetMemberName<int>(() => energy), energy);
        data.Add(Helper.GetMemberName<string>(() => energyTime), energyTime);

        AppWarpManager.Instance.appWarpDatabaseManager.AddOrUpdateKeysJson(data, onSuccess, OnUpdateFailed);

    }

    public void UpdatePlayerProgress()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // The whole list is sent as one JSON string under a single key.
        data.Add(Helper.GetMemberName<List<PlayerLevelProgress>>(() => playerProgress), JsonConvert.SerializeObject(playerProgress));

        AppWarpManager.Instance.appWarpDatabaseManager.AddOrUpdateKeysJson(data, null, null);
    }

    public void OnLevelPlayedCompleted(int levelIndex, int subLevelIndex)
    {
        // When no entry exists at levelIndex, one is appended at the end; with two entries and
        // levelIndex 2 it becomes index 2. Progress is sent in either case.
        if (playerProgress.Count <= levelIndex)
        {
            PlayerLevelProgress progress = new PlayerLevelProgress();
            progress.currentSubLevelIndex = subLevelIndex;
            playerProgress.Add(progress);
        }
        else
        {
            playerProgress[levelIndex].currentSubLevelIndex = subLevelIndex;
        }
        UpdatePlayerProgress();
    }

    #region BOOSTS

    /// <summary>
    /// Returns the first matching entry's count, or 0 for a type with no entry.
    /// </summary>
    public int GetBoostCount(BoostType type)
    {
        for (int i = 0; i < boostsData.Count; i++)
        {
            if(boostsData[i].type == type)
            {
                return boostsData[i].count;
            }
        }
        return 0;
    }

    /// <summary>
    /// Only an existing entry is changed and sent; an unknown type adds nothing and sends nothing.
    /// </summary>
    public void SetBoostCount(BoostType type, int val)
    {
        for (int i = 0; i < boostsData.Count; i++)
        {
            if (boostsData[i].type == type)
            {
                boostsData[i].count = val;
                UpdateBoostData();
                return;
            }
        }
    }

    public void UpdateBoostData()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add(Helper.GetMemberName<List<PlayerBoostData>>(() => boostsData), JsonConvert.SerializeObject(boostsData));
        AppWarpManager.Instance.appWarpDatabaseManager.AddOrUpdateKeysJson(data, null, null);
    }

    #endregion

    #region UPGRADE

    public void UpdateUpgradeData()
    {
        // Replaces the list with a fresh snapshot, one entry per region in array order, whose
        // upgrades follow regionUpgradeItems order so Init can map them back by index.
        upgradeData = new List<PlayerUpgradeData>();
        UpgradeRegionData[] data = RegionUpgradeManager.instance.upgradeDataList.upgradeRegionData;
        for (int i = 0; i < data.Length; i++)
        {
            PlayerUpgradeData playerData = new PlayerUpgradeData();
            playerData.mode = data[i].mode;
            playerData.upgrades = new List<int>();
            for (int j = 0; j < data[i].regionUpgradeItems.Length; j++)
            {
                playerData.upgrades.Add(data[i].regionUpgradeItems[j].upgradeLevel);
            }
            upgradeData.Add(playerData);
        }

        Dictionary<string, object> dataDic = new Dictionary<string, object>();
        dataDic.Add(Helper.GetMemberName<List<PlayerUpgradeData>>(() => upgradeData), JsonConvert.SerializeObject(upgradeData));
        AppWarpManager.Instance.appWarpDatabaseManager.AddOrUpdateKeysJson(dataDic, null, null);
    }

    #endregion
}

[Serializable]
public class PlayerLevelProgress
{
    public int currentSubLevelIndex;
}

[Serializable]
public class PlayerUpgradeData
{
    public LevelMode mode;
    /// <summary>
    /// Index j holds the level of region item j, as Init and UpdateUpgradeData both assume.
    /// </summary>
    public List<int> upgrades = new List<int>();
}

[Serializable]
public class PlayerBoostData
{
    public BoostType type;
    public int count;
}
