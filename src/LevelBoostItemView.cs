/*
 * Shows a single boost's shop entry and handles buying it with soft currency (SC). Locked boosts
 * show only the locked panel, and a click on one opens the unlock hint instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelBoostItemView : MonoBehaviour
{
    public BoostInfo boostInfo;

    public GameObject goLocked, goUnlocked;
    public Text textName,textSc,textCount,textCurrentCount;

    public void SetView(BoostInfo boostInfo)
    {
        this.boostInfo = boostInfo;
        textName.text = boostInfo.name;

        // Price, pack size and owned count are filled in only for unlocked boosts.
        if (BoostManager.Instance.IsBoostUnlocked(boostInfo.type))
        {
            textSc.text = boostInfo.scToBuy + "";
            textCount.text = "BUY " + boostInfo.countToAdd;
            textCurrentCount.text = BoostManager.Instance.GetBoostCount(boostInfo.type) + "";
            goLocked.SetActive(false);
            goUnlocked.SetActive(true);
        }
        else
        {
            goLocked.SetActive(true);
            goUnlocked.SetActive(false);
        }
    }

    /// <summary>
    /// Changes only the displayed price; OnClick still compares against and deducts
    /// boostInfo.scToBuy.
    /// </summary>
    public void SetForFree()
    {
        textSc.text = "FREE";
    }

    public void BuyBoost()
    {
        // Adds countToAdd to the current count, then refreshes every item in the boost view so all
        // counts stay in step.
        BoostManager.Instance.SetBoostCount(boostInfo.type, BoostManager.Instance.GetBoostCount(boostInfo.type) + boostInfo.countToAdd);
        GuiManager.instance.levelShopView.levelBoostView.SetView();
    }

    public void OnClick()
    {
        if (BoostManager.Instance.IsBoostUnlocked(boostInfo.type))
        {
            // With enough SC the price is deducted before the boost is granted. Without enough SC
            // nothing is deducted and the IAP shop opens.
            if (DataManager.instance.levelPlayerData.SC >= boostInfo.scToBuy)
            {
                DataManager.instance.levelPlayerData.SC -= boostInfo.scToBuy;
                BuyBoost();
            }
            else
            {
                GuiManager.instance.levelShopView.ShowView(LevelShopViewType.IAP);
            }
        }
        else
        {
            GuiManager.instance.unlockHintView.ShowView(BoostManager.Instance.GetBoostUnlockLevel(boostInfo.type));
        }
    }
}
