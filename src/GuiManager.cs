using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screens of the scene: every view, panel and label that the game reaches through
/// GuiManager.instance.
/// </summary>
public class GuiManager : MonoBehaviour
{
    public static GuiManager instance;

    [Header("Common")]
    public GameObject mainPanel;
    public TopBarView topBarView;
    public Text gameStateLabel;
    public FadeController fadeController;
    public PopUpMessagePanel popUpMessagePanel;
    public LevelLoadingPopUp loaderPopup;
    public PopUpView popUpView;
    public InAppView inAppView;
    public GameObject upgradeAvailableMark;

    [Header("Career")]
    public TournamentGui tournamentGui;
    public GameObject batSelectionListPanel;

    [Header("Level mode")]
    public GameObject levelGamePlayObject;
    public LevelSelectionView levelSelectionView;
    public GamePlayLevelInfoView gamePlayLevelInfoView;
    public TicketHintView ticketHintView;
    public GamePlayLevelView gamePlayLevelView;
    public LevelSuccessView levelSuccessView;
    public LevelFailedView levelFailedView;
    public LevelShopView levelShopView;
    public UnlockHintView unlockHintView;
    public UnlockUpgradeView unlockUpgradeView;
    public UpgradeScreen upgradeScreen;
    public DailyRewardView dailyRewardView;
    public GuideLineMsgView guideLineMsgView;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows the upgrade mark while the golden balls cover the next upgrade of an unlocked bat.
    /// The coins change while the saved data is still being made, so it waits for that data.
    /// </summary>
    public void CheckForUpgrade(bool isIncrease)
    {
        TableTennisData data = DataManager.instance.tableTennisData;
        if (data == null || data.BatUpgrades == null)
            return;
        BatData[] bats = DataManager.instance.batsData.bats;
        bool canUpgrade = false;
        for (int i = 0; i < data.BatUpgrades.Length && i < bats.Length; i++)
        {
            if (!data.BatUpgrades[i].IsUnlock)
                continue;
            canUpgrade |= CanAfford(bats[i].power, data.BatUpgrades[i].PowerUpgradeLevel, data.TotalPoints)
                || CanAfford(bats[i].spin, data.BatUpgrades[i].SpinUpgradeLevel, data.TotalPoints)
                || CanAfford(bats[i].control, data.BatUpgrades[i].ControlUpgradeLevel, data.TotalPoints);
        }
        upgradeAvailableMark.SetActive(canUpgrade);
    }

    static bool CanAfford(RacketParameter parameter, int level, long coins)
    {
        return parameter != null && level < parameter.upgrades.Length && parameter.upgrades[level].price <= coins;
    }

    /// <summary>The room the player last chose, as the room screen saves it.</summary>
    public int GetLastActivetedRoomID()
    {
        return PlayerPrefs.GetInt("SelectedRoomID", 0);
    }

    public void SetActiveLevelGamePlayObject(bool isActive)
    {
        levelGamePlayObject.SetActive(isActive);
    }
}
