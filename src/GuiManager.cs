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

    [Header("Rooms")]
    public SelectionView selectionPanel;
    public GameObject environmentSelectionListPanel;
    public LockMessageView lockMessageView;

    /// <summary>The top bar's back button.</summary>
    public static event OnTopBack onTopBack;
    public delegate void OnTopBack();

    [Header("Career")]
    public TournamentGui tournamentGui;
    public BatSelectionView batSelectionListPanel;
    public EnergyShop energyShop;
    /// <summary>The skip of the career match just lost: the end popup sets it, the skip panel's button buys it.</summary>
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

    [Header("Wi-Fi")]
    public BetView betView;
    public WifiListView wifiListView;
    public ConnectionView connectionView;

    float lastTimeScale;

    void Awake()
    {
        instance = this;
    }

    /// <summary>The room screen opens on the room the player last chose.</summary>
    void Start()
    {
        environmentSelectionListPanel.GetComponent<EnvironmentSelectionView>().selectedRoomIndex = GetLastActivetedRoomID();
    }

    public static void RaiseOnTopBack()
    {
        if (onTopBack != null)
        {
            onTopBack();
        }
    }

    /// <summary>
    /// Goes from one screen to another over the given time: the first objects are shown and their
    /// alpha rises, the second ones' alpha falls and they are hidden, the third ones are shown at once.
    /// </summary>
    public void StartFadeInOutAlpha(float time, GameObject[] fadeIns, GameObject[] fadeOuts, GameObject[] shows)
    {
        StartCoroutine(FadeInOutAlpha(time, fadeIns, fadeOuts, shows));
    }

    IEnumerator FadeInOutAlpha(float time, GameObject[] fadeIns, GameObject[] fadeOuts, GameObject[] shows)
    {
        SetActive(shows, true);
        SetActive(fadeIns, true);
        for (float t = 0; t < time; t += Time.deltaTime)
        {
            SetAlpha(fadeIns, t / time);
            SetAlpha(fadeOuts, 1 - t / time);
            yield return null;
        }
        SetAlpha(fadeIns, 1);
        SetActive(fadeOuts, false);
        SetAlpha(fadeOuts, 1);
    }

    static void SetActive(GameObject[] objects, bool isActive)
    {
        foreach (GameObject go in objects)
            go.SetActive(isActive);
    }

    static void SetAlpha(GameObject[] objects, float alpha)
    {
        foreach (GameObject go in objects)
        {
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            if (group != null)
                group.alpha = alpha;
        }
    }

    /// <summary>Shows the panel for two seconds.</summary>
    public void ShowRoomSelectedInfo(CanvasGroup panel)
    {
        StartCoroutine(ShowForAWhile(panel, 2f));
    }

    IEnumerator ShowForAWhile(CanvasGroup panel, float time)
    {
        panel.gameObject.SetActive(true);
        yield return new WaitForSeconds(time);
        panel.gameObject.SetActive(false);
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
        return environmentSelectionListPanel.GetComponent<EnvironmentSelectionView>().GetLastActivetedRoomID();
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
        PlayMatch();
    }

    /// <summary>A match of the mode set (a quick or a career one), shown from 0 - 0 with the player's serve.</summary>
    public void PlayMatch()
    {
        GameManager.instance.InitConfig();
        GameManager.instance.ActivateGameplayGenerals(true, true);
        SetActive(matchGamePlayObjects, true);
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
        // a new fault's text stays its full time
        StopCoroutine("HideFaultInstruction");
        StartCoroutine("HideFaultInstruction", 4f);
    }

    IEnumerator HideFaultInstruction(float time)
    {
        yield return new WaitForSeconds(time);
        faultInstruction.gameObject.SetActive(false);
    }

    /// <summary>The end popup's play again: the same kind of match from 0 - 0 (a career match against the same opponent).</summary>
    public void OnGameStatePlayAgain()
    {
        if (GameManager.instance.matchMode == MatchMode.CAREER)
            tournamentGui.LoadTournament();
        else
            OnPlay();
    }

    /// <summary>The end popup's leave: the match's objects and view go, the menu stays.</summary>
    public void OnGameStateLeave()
    {
        SetActive(matchGamePlayObjects, false);
        gamePlayView.gameObject.SetActive(false);
    }

    /// <summary>After a career match: the career's next match, or the career screen.</summary>
    public void OnTournamentNext()
    {
        tournamentGui.NextMatch();
    }

    /// <summary>The energy shop's free energy: the rewarded video, which pays the career's free energy.</summary>
    public void OnGetFreeEnergy()
    {
        Singleton<AdManager1>.Instance.ShowVideoAD(VideoAdPurpose.XTRAENERGY);
    }

    /// <summary>The career match skipped with the paid skip: it counts as won.</summary>
    public void OnSkipMission()
    {
        GameManager.instance.winningPlayer = Player.PLAYER;
    }

    /// <summary>The same fade, with objects hidden at once and the top bar's title set.</summary>
    public void StartFadeInOutAlpha(float time, GameObject[] fadeIns, GameObject[] fadeOuts, GameObject[] shows, GameObject[] hides, string title)
    {
        SetActive(hides, false);
        topBarView.labelTitle.text = title;
        StartFadeInOutAlpha(time, fadeIns, fadeOuts, shows);
    }
}
