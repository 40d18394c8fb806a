using UnityEngine;

/// <summary>
/// What the game's first scene holds: its root objects, made together, given their values from
/// Resources/Scene and woken in this order (GameManager and GuiManager before DataManager, whose
/// Awake reads them; DataManager before the players, whose OnEnable reads the bats;
/// RegionUpgradeManager, whose Start sets its instance, and the server time before the server's
/// answers, which read them). The match's objects start hidden and come before the level's, whose
/// ball shares their tag.
/// </summary>
public static class GameStart
{
    public static void Start()
    {
        Engine.BeginLoading();
        GameObject levelGamePlay = new GameObject("LevelGamePlay");
        levelGamePlay.SetActive(false);
        GameObject[] roots =
        {
            new GameObject("GameManager", typeof(GameManager)),
            new GameObject("GuiManager", typeof(GuiManager)),
            new GameObject("GameAnalyticsManager", typeof(GameAnalyticsManager)),
            new GameObject("AnalyticsManager", typeof(AnalyticsManager)),
            new GameObject("AdManager1", typeof(AdManager1)),
            new GameObject("SoundManager", typeof(SoundManager)),
            new GameObject("DataManager", typeof(DataManager)),
            new GameObject("RegionUpgradeManager", typeof(RegionUpgradeManager)),
            new GameObject("LevelUnlockManager", typeof(LevelUnlockManager)),
            new GameObject("LevelGuider", typeof(LevelGuider)),
            new GameObject("BoostManager", typeof(BoostManager)),
            new GameObject("LevelManager", typeof(LevelManager)),
            new GameObject("PracticeModeManager", typeof(PracticeModeManager)),
            new GameObject("TableTennisBall", typeof(TableTennisBall), typeof(Rigidbody), typeof(SphereCollider)),
            new GameObject("TableTennisPlayer", typeof(TableTennisPlayer), typeof(BoxCollider)),
            new GameObject("TableTennisAI", typeof(TableTennisAI), typeof(BoxCollider)),
            new GameObject("ScoreControler", typeof(ScoreControler)),
            new GameObject("MainCamera", typeof(MainCamera), typeof(Camera)),
            new GameObject("DragDetector", typeof(DragDetector), typeof(DragRecognizer), typeof(FingerMotionDetector), typeof(TapRecognizer)),
            levelGamePlay,
            new GameObject("DragDetectorLevel", typeof(DragDetectorLevel), typeof(DragRecognizer), typeof(FingerMotionDetector), typeof(TapRecognizer)),
            new GameObject("LevelBall", typeof(LevelBall), typeof(Rigidbody), typeof(SphereCollider), typeof(MeshRenderer)),
            new GameObject("LevelCamera", typeof(LevelCamera), typeof(Camera)),
            new GameObject("LevelPlayer", typeof(LevelPlayer), typeof(BoxCollider)),
            new GameObject("LevelAIPlayer", typeof(LevelAIPlayer), typeof(BoxCollider)),
            new GameObject("LevelReturnBoard", typeof(LevelReturnBoard)),
            new GameObject("InAppPurchaseManager", typeof(InAppPurchaseManager)),
            new GameObject("PromotionManager", typeof(PromotionManager)),
            new GameObject("WifiManager", typeof(WifiManager)),
            new GameObject("OfflineGameStarter", typeof(OfflineGameStarter)),
            new GameObject("MultiplayerManager", typeof(MultiplayerManager)),
            new GameObject("NetworkViewManager", typeof(NetworkViewManager)),
            new GameObject("NetworkManager", typeof(TAG.LocalNetwork.Peer2Peer.NetworkManager)),
            new GameObject("FlurryAnalytics", typeof(TAG.FlurryAnalytics)),
            new GameObject("FlurryManager", typeof(FlurryManager)),
            new GameObject("FacebookManager1", typeof(FacebookManager1)),
            new GameObject("AppWarpManager", typeof(AppWarpManager), typeof(ServerTimeHandler), typeof(AppWarpDatabaseManagerNew),
                typeof(AppWarpGiftManager), typeof(AppWarpLevelManager)),
        };
        Engine.LoadScene("Scene", roots);
    }
}
