/*
 * Runs a level with only BaseLevel's behaviour plus serving: the player serves when the level
 * starts and again after every finished service, with no scoring or win check.
 */
using UnityEngine;

public class LevelTemp : BaseLevel
{
    LevelTempSO so;

    #region MonoBehaviour
    public override void OnEnable()
    {
        base.OnEnable();
        LevelManager.onServiceOver += LevelManager_onServiceOver;
    }
    public override void OnDisable()
    {
        base.OnDisable();
        LevelManager.onServiceOver -= LevelManager_onServiceOver;
    }
    #endregion

    public override void InitLevel(BaseLevelSO levelSO)
    {
        base.InitLevel(levelSO);
        // Requires a LevelTempSO asset; the cast throws for any other type.
        so = (LevelTempSO)levelSO;
    }
    public override void StartLevel()
    {
        base.StartLevel();
        LevelManager.Instance.StartService(LevelPlayerType.PLAYER, 0f);
    }

    #region Level Manager Event Listener
    private void LevelManager_onServiceOver(LevelPlayerType winnerPlayer)
    {
        LevelManager.Instance.StartService(LevelPlayerType.PLAYER, 2);
    }
    #endregion
}
