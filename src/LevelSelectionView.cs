/*
 * Builds a horizontally scrolling level map: one button per level, placed left to right from
 * startPos with gapX spacing and a random vertical offset, followed by a ticket box for the
 * region's tickets. LoadMap rebuilds the map from LevelUnlockManager's region data whenever the
 * view is enabled, seeding Random with seed so the layout repeats. OnDisable destroys the buttons
 * again. OpenNextRegion appends the current region's levels to the existing map instead of
 * rebuilding it. The layout cursor (levelCount, lastRect) and the ticket fields set by
 * CalculateTickets are shared between these steps.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelSelectionView : MonoBehaviour {

    public RectTransform content;
    public LevelSelectionButton prefabButton;
    public float gapX = 150f;
    public TicketBoxButton ticketButton;
    public Transform lineParent;
    public int seed;
    public Vector2 startPos;
    public Vector2 minMaxY;

    public ScrollRect scrollRect;
    public LevelLoadingPopUp levelLoadingPopUp;
    public bool openAllForTesting;

    /// <summary>
    /// Buttons in map order; a button's list index equals its levelCount position, which
    /// AutoScrollToLevel and FindNextTicketLevel rely on.
    /// </summary>
    internal List<LevelSelectionButton> levelButtons = new List<LevelSelectionButton>();

    /// <summary>
    /// Filled by CalculateTickets and read by LoadTicketBoxButton, so CalculateTickets must run
    /// first.
    /// </summary>
    private int noOfRequiredTickets;
    private int nextTicketLevel;
    private int ticketsRecieved;
    /// <summary>
    /// levelCount and lastRect form the layout cursor: the number of buttons placed so far and the
    /// rect the next one is positioned after.
    /// </summary>
    private int levelCount;
    private RectTransform lastRect;
    /// <summary>
    /// The ticket box currently on the map. It is destroyed together with its line before any
    /// rebuild or region append.
    /// </summary>
    private TicketBoxButton ticketBoxButton;

    private void OnEnable()
    {
        RefreshView();
    }

    public int temp;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Y))
        {
            AutoScrollToLevel(temp);
        }
    }

    /// <summary>
    /// Buttons are destroyed here and rebuilt by OnEnable, so the map reflects the unlock data at
    /// the moment it is shown.
    /// </summary>
    private void OnDisable()
    {
        DestroyAllButtons();
    }

    #region -: Methods :-
    /// <summary>
    /// Calls the fetch-success handler directly with true. That handler opens the view, shows the
    /// guide, checks the daily reward and hides the loading popup.
    /// </summary>
    public void ShowView()
    {
        levelLoadingPopUp.gameObject.SetActive(true);
        ShowViewIfDataFetchSuccess(true);
        levelLoadingPopUp.SetText("FETCHING DATA", false);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }

    public void RefreshView()
    {
        if (ticketBoxButton != null)
        {
            Destroy(ticketBoxButton.line.gameObject);
            Destroy(ticketBoxButton.gameObject);
        }
        DestroyAllButtons();
        LoadMap();
    }

    /// <summary>
    /// Continues levelCount and lastRect from the existing map and returns without change when the
    /// region index is past the last region. Only the first new level is unlocked unless
    /// openAllForTesting is set.
    /// </summary>
    public void OpenNextRegion()
    {
        if (ticketBoxButton != null)
        {
            Destroy(ticketBoxButton.line.gameObject);
            Destroy(ticketBoxButton.gameObject);
        }
        RegionsData regionsData = LevelUnlockManager.instance.regionsData;
        int currentRegionIndex = regionsData.currentRegionIndex;
        if (currentRegionIndex >= regionsData.regions.Length)
            return;

        for (int i = 0; i < regionsData.regions[currentRegionIndex].levels.Length; i++)
        {
            LevelSelectionButton levelSelectionButton = Instantiate(prefabButton, content, false);
            levelButtons.Add(levelSelectionButton);
            levelSelectionButton.gameObject.SetActive(true);
            levelSelectionButton.rect.anchoredPosition = levelCount == 0 ? startPos : GetAnchorPosition();
            levelSelectionButton.SetButtonDetail(levelCount, lastRect);
            lastRect = levelSelectionButton.rect;
            levelSelectionButton.gameObject.SetActive(true);
            if (i == 0)
            {
                levelSelectionButton.SetLevelConfig(regionsData.regions[currentRegionIndex].levels[i], true);
            }
            else
            {
                levelSelectionButton.SetLevelConfig(regionsData.regions[currentRegionIndex].levels[i], openAllForTesting ? true : false);
            }
            levelCount++;
        }

        CalculateTickets(regionsData, false);

        LoadTicketBoxButton(levelCount, lastRect, false, regionsData.currentRegionIndex);
        SetContentSizeAndPosition();
    }
    
    /// <summary>
    /// Scrolls to the button before levelIndex, then animates the button at levelIndex, which must
    /// be a valid index.
    /// </summary>
    public void FindNextTicketLevel(int levelIndex)
    {
        AutoScrollToLevel(levelIndex - 1);
        levelButtons[levelIndex].AnimateBat();
    }

    public void AutoScrollToLevel(int levelIndex)
    {
        if (levelIndex > -1 && levelIndex < levelButtons.Count)
        {
            // Example: a button at x 2000 gives posX -1200; a button at x 500 gives 300, which is
            // clamped to 0, so the map never scrolls past its start.
            float posX = Mathf.Min(0, -((RectTransform)levelButtons[levelIndex].transform).anchoredPosition.x + 800);
            content.anchoredPosition = new Vector2(posX, 0);
        }
        else
        {
            Debug.Log("levelIndex not valid");
        }

    }

    private void ShowViewIfSuccess(bool isSuccess)
    {
        if (isSuccess)
        {
            AppWarpManager.Instance.FetchAndCheckData(ShowViewIfDataFetchSuccess);
            levelLoadingPopUp.SetText("FETCHING DATA", false);
        }
        else
        {
            levelLoadingPopUp.SetText("CHECK CONNECTION", true);
        }
    }

    private void ShowViewIfDataFetchSuccess(bool isSuccess)
    {
        if (isSuccess)
        {
            gameObject.SetActive(isSuccess);
            LevelGuider.Instance.Show(GuideLineType.FORCE_PLAY, GuideLineType.REPLAY_LEVEL);
            GuiManager.instance.dailyRewardView.CheckForDailyReward();
            levelLoadingPopUp.gameObject.SetActive(false);
        }
        else
        {
            levelLoadingPopUp.SetText("SOME ERROR. PLEASE TRY AFTER SOMETIME", true);
        }
    }

    private void SetContentSizeAndPosition()
    {
        // Example: a last button at x 800 gives width 2000, while x 300 gives 1500, raised to the
        // 1700 minimum. At least one button must exist.
        float width = levelButtons[levelButtons.Count - 1].rect.anchoredPosition.x + 1200;
        content.sizeDelta = new Vector2(width > 1700 ? width : 1700, 0);
    }

    private void DestroyAllButtons()
    {
        for (int i = 0; i < levelButtons.Count; i++)
        {
            Destroy(levelButtons[i].line.gameObject);
            Destroy(levelButtons[i].gameObject);
        }
        levelButtons.Clear();
    }

    private void LoadMap()
    {
        Debug.Log("LoadMap");
        RegionsData regionsData = LevelUnlockManager.instance.regionsData;

        levelCount = 0;
        lastRect = null;
        int noOfLevelCleared = LevelUnlockManager.instance.noOfLevelCleared;
        
        // Seeding makes GetAnchorPosition produce the same offsets on every rebuild; the previous
        // random state is restored afterwards.
        Random.State oldState = Random.state;
        Random.seed = seed;
        int totalRegions = 0;
        // Clamps to the last region. Example: with 3 regions and currentRegionIndex 3, regions 0
        // to 2 are built.
        int regionLevel = regionsData.currentRegionIndex < regionsData.regions.Length ? regionsData.currentRegionIndex : regionsData.regions.Length - 1;
        if (openAllForTesting)
        {
            regionLevel = regionsData.regions.Length - 1;
        }
        Debug.Log("totalRegions : " + regionLevel);
        bool isNewRegionOpen = this.isNewRegionOpen(regionsData, noOfLevelCleared);
        Debug.Log("isNewRegionOpen : " + isNewRegionOpen);
        for (int i = 0; i <= regionLevel; i++)
        {
            totalRegions = i;
            for (int j = 0; j < regionsData.regions[i].levels.Length; j++)
            {
                // When the new region is open, none of its levels are built; only the ticket box
                // for the finished region follows.
                if (i == regionsData.currentRegionIndex && isNewRegionOpen)
                {
                    break;
                }

                LevelSelectionButton levelSelectionButton = Instantiate(prefabButton, content, false);
                levelButtons.Add(levelSelectionButton);
                levelSelectionButton.gameObject.SetActive(true);
                levelSelectionButton.rect.anchoredPosition = levelCount == 0 ? startPos : GetAnchorPosition();
                levelSelectionButton.SetButtonDetail(levelCount, lastRect);
                lastRect = levelSelectionButton.rect;
                levelSelectionButton.gameObject.SetActive(true);
                if (i == regionsData.currentRegionIndex)
                {
                    // levelCount counts across all regions. Example: with 10 levels in region 0
                    // and noOfLevelCleared 12, buttons 10 to 12 (the first three of region 1) are
                    // unlocked.
                    if (levelCount <= noOfLevelCleared)
                    {
                        levelSelectionButton.SetLevelConfig(regionsData.regions[i].levels[j], true);
                    }
                    else
                    {
                        levelSelectionButton.SetLevelConfig(regionsData.regions[i].levels[j], openAllForTesting ? true : false);
                    }
                }
                else
                    levelSelectionButton.SetLevelConfig(regionsData.regions[i].levels[j], true);
                levelCount++;
            }
        }

        CalculateTickets(regionsData, isNewRegionOpen);

        LoadTicketBoxButton(levelCount, lastRect, isNewRegionOpen, regionsData.currentRegionIndex);

        Random.state = oldState;
        SetContentSizeAndPosition();
    }

    /// <summary>
    /// True only when the current region is not the first, the cleared count equals the total
    /// levels of all earlier regions, and that many tickets were received. Example: earlier regions
    /// of 10 and 8 levels with 18 cleared and 18 tickets gives true.
    /// </summary>
    private bool isNewRegionOpen(RegionsData regionsData, int noOfClearedLevels)
    {
        #region New Logic
        int noOfLevelsInPreviousRegion = 0;
        if (regionsData.currentRegionIndex != 0)
        {
            for (int i = 0; i < regionsData.currentRegionIndex; i++)
            {
                noOfLevelsInPreviousRegion += regionsData.regions[i].levels.Length;
            }
            if (noOfLevelsInPreviousRegion == noOfClearedLevels)
            {
                return IsAllTicketRecieved(noOfLevelsInPreviousRegion);
            }
        }
        #endregion

        return false;
    }

    private bool IsAllTicketRecieved(int noOfLevels)
    {
        if (LevelUnlockManager.instance.noOfTicketsRecieve == noOfLevels)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// When isOpenable is true, the finished previous region is counted, which needs
    /// currentRegionIndex ≥ 1 (isNewRegionOpen ensures this). Otherwise the current region is
    /// counted.
    /// </summary>
    private void CalculateTickets(RegionsData regionsData, bool isOpenable)
    {
        int presentRegion;
        if (isOpenable)
        {
            presentRegion = regionsData.currentRegionIndex - 1;
        }
        else
        {
            presentRegion = regionsData.currentRegionIndex;
        }
        Region region = regionsData.regions[presentRegion];


        noOfRequiredTickets = region.levels.Length;
        ticketsRecieved = 0;

        for (int i = 0; i < region.levels.Length; i++)
        {
            if (region.levels[i].IsTicketGot())
            {
                ticketsRecieved++;
            }
        }

        // nextTicketLevel becomes the global index of the first level without a ticket. When all
        // tickets are held it keeps its earlier value.
        if (ticketsRecieved != noOfRequiredTickets)
        {
            nextTicketLevel = 0;
            for (int i = 0; i < region.levels.Length; i++)
            {
                if (!region.levels[i].IsTicketGot())
                {
                    nextTicketLevel = region.levels[i].globalLevelIndex;
                    break;
                }
            }
        }
    }

    private void LoadTicketBoxButton(int levelCount, RectTransform lastRect, bool isOpenable, int regionIndex)
    {
        TicketBoxButton ticketBox = Instantiate(ticketButton, content, false);
        this.ticketBoxButton = ticketBox;
        ticketBox.gameObject.SetActive(true);
        // Placed like the next level button, or at startPos when no level was placed.
        ticketBox.GetComponent<RectTransform>().anchoredPosition = levelCount == 0 ? startPos : GetAnchorPosition();
        ticketBox.SetData(noOfRequiredTickets, ticketsRecieved, nextTicketLevel, isOpenable, regionIndex);
        ticketBox.FindDirection(lastRect);
    }

    /// <summary>
    /// Example: lastRect at (300, 100), gapX 150, a random offset of -900 and minMaxY (-250, 250)
    /// give y -800, which is below -250. y is then re-rolled into 0 to 250 and x becomes 450.
    /// Requires lastRect to be set.
    /// </summary>
    private Vector2 GetAnchorPosition()
    {
        Vector2 a = lastRect.anchoredPosition;
        a.x += gapX;
        a.y += UnityEngine.Random.Range(-(Screen.height / 2f), Screen.height / 2f);
        if (a.y < minMaxY.x)
        {
            a.y = UnityEngine.Random.Range(0, minMaxY.y);
        }
        else if (a.y > minMaxY.y)
        {
            a.y = UnityEngine.Random.Range(minMaxY.x, 0);
        }
        return a;
    }

    #endregion

    #region -: Events :-
    public void OnBack()
    {
        gameObject.SetActive(false);
    }
    #endregion
}
