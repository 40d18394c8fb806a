using UnityEngine;

/// <summary>
/// What the game's first scene holds: its root objects, made together, given their values from
/// Resources/Scene and woken in this order (GameManager and GuiManager before DataManager, whose
/// Awake reads them; RegionUpgradeManager, whose Start sets its instance, and the server time
/// before the server's answers, which read them).
/// </summary>
public static class GameStart
{
    public static void Start()
    {
        Engine.BeginLoading();
        GameObject[] roots =
        {
            new GameObject("GameManager", typeof(GameManager)),
            new GameObject("GuiManager", typeof(GuiManager)),
            new GameObject("GameAnalyticsManager", typeof(GameAnalyticsManager)),
            new GameObject("DataManager", typeof(DataManager)),
            new GameObject("RegionUpgradeManager", typeof(RegionUpgradeManager)),
            new GameObject("LevelUnlockManager", typeof(LevelUnlockManager)),
            new GameObject("LevelGuider", typeof(LevelGuider)),
            new GameObject("BoostManager", typeof(BoostManager)),
            new GameObject("FacebookManager1", typeof(FacebookManager1)),
            new GameObject("AppWarpManager", typeof(AppWarpManager), typeof(ServerTimeHandler), typeof(AppWarpDatabaseManagerNew),
                typeof(AppWarpGiftManager), typeof(AppWarpLevelManager)),
        };
        Engine.LoadScene("Scene", roots);
    }
}
