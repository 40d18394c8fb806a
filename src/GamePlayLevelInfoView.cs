/*
 * Fills the pre-level panel for a chosen level with its number, star and ticket progress, boosts,
 * constraints and an upgrade hint, then lets the player play, upgrade or close. ShowView stores
 * the level and whether it came from the main menu, asks the guider for its upgrade and boost
 * hints, fetches the level data through GetLevelForPlay, and runs each Set step before showing
 * itself. The stored flag is passed on by OnPlay and makes OnClose return to the main menu when
 * the panel was not opened from there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePlayLevelInfoView : MonoBehaviour
{
    public Text textLevelNo;

    public Transform transformUpgrade;
    public Transform transformPlay;
    [Header("LevelProgress")]
    public Image imageLevelProgressFill;
    public GameObject[] goStars;
    public GameObject[] goTickets;
    [Header("Boosts")]
    public List<BoostItemView> boostItems;

    [Header("LevelConstraints")]
    public GameObject goConstraintsPoint;
    public Text textConstraintsPoint;
    public GameObject goConstraintsTime;
    public GameObject goConstraintsCantBreakRally;

    public GameObject goCanUpgrade;

    public Level level;
    /// <summary>
    /// Level data from GetLevelForPlay; SetLevelConstraints reads it, so ShowView fetches it first.
    /// </summary>
    BaseLevelSO baseLevelSO;
    private bool isFromMainMenu;
    public void ShowView(Level level, bool isFromMainMenu)
    {
        this.level = level;
        this.isFromMainMenu = isFromMainMenu;
        LevelGuider.Instance.Show(new GuideLineType[] { GuideLineType.UPGRADE_SPEED, GuideLineType.UPGRADE_SPIN, GuideLineType.UPGRADE_CONTROL, GuideLineType.BOOST_POINT, GuideLineType.BOOST_TIME });
        baseLevelSO = level.GetLevelForPlay();
        SetLevelProgress();
        SetBoosts();
        SetLevelConstraints();
        SetCanUpgrade();
        gameObject.SetActive(true);
    }

    public void HideView()
    {
        gameObject.SetActive(false);
    }

    void SetLevelProgress()
    {
        // Shown one-based: globalLevelIndex 2 with sub-level index 0 reads "LEVEL 3-1".
        textLevelNo.text = "LEVEL " + (level.globalLevelIndex + 1) + "-" + (level.GetSubLevelIndexForPlay() + 1);
        // The current sub-level index doubles as the star count; only the first three stars are
        // touched, e.g. 2 lights stars 0 and 1.
        var l_star = level.currentSubLevelIndex;
        for (int i = 0; i < 3; i++)
        {
            if (i < l_star)
            {
                goStars[i].SetActive(true);
            }
            else
            {
                goStars[i].SetActive(false);
            }
        }
        CloseAllTickets();
        // A ticket shows only while the stars reached do not pass it, e.g. ticketOnIndex 1 shows
        // at 0 or 1 stars and hides from 2 on; ticketOnIndex indexes goTickets directly.
        if (l_star <= level.ticketOnIndex)
            goTickets[level.ticketOnIndex].SetActive(true);
        HandleLevelProgressFill(l_star);
    }

    void HandleLevelProgressFill(int subLevelIndex)
    {
        // 0 stars is empty, 1 is half, 2 or more is full.
        if (subLevelIndex == 0)
        {
            imageLevelProgressFill.fillAmount = 0;
        }
        else if (subLevelIndex == 1)
        {
            imageLevelProgressFill.fillAmount = 0.5f;
        }
        else
        {
            imageLevelProgressFill.fillAmount = 1f;
        }
    }
    private void CloseAllTickets()
    {
        // Clears only the first three entries, so goTickets needs at least three.
        for (int i = 0; i < 3; i++)
        {
            goTickets[i].SetActive(false);
        }
    }

    void SetLevelConstraints()
    {
        goConstraintsPoint.SetActive(false);
        goConstraintsTime.SetActive(false);
        goConstraintsCantBreakRally.SetActive(false);

        if (baseLevelSO.constraints.Contains(LevelConstraints.POINT))
        {
            textConstraintsPoint.text = baseLevelSO.targetPoint.ToString();
            goConstraintsPoint.SetActive(true);
        }

        if (baseLevelSO.constraints.Contains(LevelConstraints.TIME))
        {
            goConstraintsTime.SetActive(true);
        }

        if (baseLevelSO.constraints.Contains(LevelConstraints.CANT_BREAK_RALLY))
        {
            goConstraintsCantBreakRally.SetActive(true);
        }
    }

    internal void SetBoosts()
    {
        // ResetBoost runs before the items read unlock and count state.
        BoostManager.Instance.ResetBoost();
        for (int i = 0; i < boostItems.Count; i++)
        {
            boostItems[i].SetView();
        }
    }

    void SetActiveStars(int star)
    {
        for (int i = 0; i < goStars.Length; i++)
        {
            if (i < star)
            {
                goStars[i].SetActive(true);
            }
            else
            {
                goStars[i].SetActive(false);
            }
        }
    }

    public void SetActiveTickets(int index)
    {
        for (int i = 0; i < goTickets.Length; i++)
        {
            if (i == index)
            {
                goTickets[i].SetActive(true);
            }
            else
            {
                goTickets[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the first item of that type, or null when none matches.
    /// </summary>
    public BoostItemView GetBoostItem(BoostType type)
    {
        for (int i = 0; i < boostItems.Count; i++)
        {
            if (boostItems[i].type == type)
            {
                return boostItems[i];
            }
        }
        return null;
    }

    internal void SetCanUpgrade()
    {
        // Any recommended upgrade for this level's mode shows the hint; null hides it.
        var item = RegionUpgradeManager.instance.GetRecommandedUpgradeItem(level.GetMode());
        if (item != null)
        {
            goCanUpgrade.SetActive(true);
        }
        else
        {
            goCanUpgrade.SetActive(false);
        }
    }

    // Button Press
    public void OnUpgrade()
    {
        GuiManager.instance.upgradeScreen.ShowView(level.GetMode());
    }

    public void OnPlay()
    {
        LevelManager.Instance.PlayLevel(level, isFromMainMenu);
        GuiManager.instance.levelSelectionView.HideView();
        gameObject.SetActive(false);
        SoundManager.instance.PlaySpecialButtonClick();
    }

    public void OnClose()
    {
        // Closing from outside the main menu goes back there first.
        if (!isFromMainMenu)
        {
            LevelManager.Instance.GoToMainMenu();
        }
        HideView();
    }
}
