/*
 * Level that runs the shared base start first, then starts service for the player with 0f.
 */
using UnityEngine;

public class Level1 : BaseLevel {
    public Level1()
    {
    }

    public override void StartLevel()
    {
        base.StartLevel();
        LevelManager.Instance.StartService(LevelPlayerType.PLAYER, 0f);
    }

}
