using System.Collections;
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
    public ButtonMessageView buttonMessagePopup;
    public ConfirmationDialog confirmationDialog;
    public GameObject upgradeAvailableMark;

    [Header("Career")]
    public TournamentGui tournamentGui;
    public GameObject batSelectionListPanel;
    /// <summary>The skip of the career match just lost (issue 19, the career, sets and buys it).</summary>
    public InAppPurchaseManager.InAppProducts lastProduct;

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

    [Header("Match")]
    public MainView mainView;
    public GamePlayView gamePlayView;
    /// <summary>The table, ball, strikers, score keeper, camera and racket input a match plays with.</summary>
    public GameObject[] matchGamePlayObjects;
    public Slider userPowerStrengthProgress;
    public Slider cpuPowerStrengthProgress;
    public Text faultInstruction;
    public GameObject setFinishPopup;
    public GameStatePopup gameStatePopup;
    /// <summary>Enabled while the finish can't be left: the popup's back key waits for it.</summary>
    public Collider gameFinishStateCollider;
    public Text playerLable, cpuLable;

    float lastTimeScale;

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

    /// <summary>The difficulty the player chose, stored one-based in the GameMode pref (1 is EASY).</summary>
    public void SetGameMode()
    {
        GameManager.instance.difficultyLevel = (DifficultyLevel)PlayerPrefs.GetInt("GameMode", 0);
    }

    /// <summary>A quick match: the match objects and view are shown, from 0 - 0 with the player's serve.</summary>
    public void OnPlay()
    {
        GameManager.instance.matchMode = MatchMode.QUICK;
        GameManager.instance.InitConfig();
        foreach (GameObject matchObject in matchGamePlayObjects)
        {
            matchObject.SetActive(true);
        }
        gamePlayView.gameObject.SetActive(true);
        ResetScores();
        ScoreControler.instance.StartService(0);
    }

    /// <summary>Both sides' points back to zero, on the score keeper and on the match view.</summary>
    public void ResetScores()
    {
        ScoreControler.instance.userPoints = 0;
        ScoreControler.instance.cpuPoints = 0;
        gamePlayView.targetUserLabel.text = "0";
        gamePlayView.targetCpuLabel.text = "0";
    }

    /// <summary>Stops the match, or lets it go on at the speed it had.</summary>
    public void OnPause()
    {
        if (Time.timeScale != 0)
        {
            lastTimeScale = Time.timeScale;
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = lastTimeScale;
        }
    }

    public void ShowFaultInstruction(string instruction)
    {
        faultInstruction.gameObject.SetActive(true);
        faultInstruction.text = instruction;
        StartCoroutine(HideFaultInstruction(4));
    }

    IEnumerator HideFaultInstruction(float time)
    {
        yield return new WaitForSeconds(time);
        faultInstruction.gameObject.SetActive(false);
    }

    /// <summary>The end popup's play again: the same kind of match from 0 - 0.</summary>
    public void OnGameStatePlayAgain()
    {
        OnPlay();
    }

    /// <summary>The end popup's leave: the match's objects and view go, the menu stays.</summary>
    public void OnGameStateLeave()
    {
        foreach (GameObject matchObject in matchGamePlayObjects)
        {
            matchObject.SetActive(false);
        }
        gamePlayView.gameObject.SetActive(false);
    }

    /// <summary>The career's next match (issue 19, the career, fills it).</summary>
    public void OnTournamentNext()
    {
    }

    /// <summary>The career match skipped with the paid skip (issue 19, the career, fills it).</summary>
    public void OnSkipMission()
    {
    }

    /// <summary>
    /// A fade from one screen to another: the fader covers the screen for the given time, then the first
    /// objects are shown, the second hidden and the top bar's title set; as the fader clears, the third
    /// are shown and the fourth hidden.
    /// </summary>
    public void StartFadeInOutAlpha(float time, GameObject[] activate, GameObject[] deactivate, GameObject[] activateAfter, GameObject[] deactivateAfter, string title)
    {
        StartCoroutine(FadeInOutAlpha(time, activate, deactivate, activateAfter, deactivateAfter, title));
    }

    IEnumerator FadeInOutAlpha(float time, GameObject[] activate, GameObject[] deactivate, GameObject[] activateAfter, GameObject[] deactivateAfter, string title)
    {
        fadeController.TriggerFadeIn();
        yield return new WaitForSeconds(time);
        foreach (GameObject go in activate) go.SetActive(true);
        foreach (GameObject go in deactivate) go.SetActive(false);
        topBarView.labelTitle.text = title;
        fadeController.TriggerFadeOut();
        yield return new WaitForSeconds(fadeController.fadetime);
        foreach (GameObject go in activateAfter) go.SetActive(true);
        foreach (GameObject go in deactivateAfter) go.SetActive(false);
    }
}
