using UnityEngine;

/// <summary>
/// What the game's first scene holds: its root objects, made together, given their values from
/// Resources/Scene and woken in this order (GameManager and GuiManager before DataManager, whose
/// Awake reads them).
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
        };
        Engine.LoadScene("Scene", roots);
    }
}
