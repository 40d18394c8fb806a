/*
 * Shows one card on the upgrade screen. SetView fills it from a BaseUpgradeItem. A locked item
 * shows the lock panel. An unlocked item shows its next price, or the fully-upgraded panel once it
 * reaches its top level. OnItemClicked opens the upgrade pop-up when the player holds enough of
 * both currencies and otherwise opens the shop; a locked item shows the unlock hint instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeItem : MonoBehaviour 
{
    public Text pricePrimaryCurrency;
    public Text priceSecondaryCurrency;
    public Text itemNameText;
    public Image imageIcon;
    /// <summary>
    /// Setting either price property also writes it to its label; assigning the public backing
    /// fields directly leaves the labels unchanged.
    /// </summary>
    public int PrimaryCurrency
    {
        get { return primaryCurrency; }
        set { primaryCurrency = value; pricePrimaryCurrency.text = value.ToString(); }
    }

    public int SecondaryCurrency
    {
        get { return secondaryCurrency; }
        set { secondaryCurrency = value; priceSecondaryCurrency.text = value.ToString(); }
    }

    public int regionIndex;
    public int itemIndex;

    public GameObject lockedPanel;
    public GameObject fullyUpgradePanel;
    public GameObject pricePanel;

    public GameObject[] stars;
    public GameObject goRecommanded;

    internal BaseUpgradeItem upgradeItem;

    public int primaryCurrency;
    public int secondaryCurrency;

    /// <summary>
    /// Panels are only ever switched on here, so a card filled again keeps any panel shown by an
    /// earlier call.
    /// </summary>
    public void SetView(BaseUpgradeItem upgradeData)
    {
        upgradeItem = upgradeData;

        if (upgradeData.IsUnlocked())
        {
            // The top level is GetMaxUpgradeIndex() - 1. For example, with a max index of 5,
            // levels 0 to 3 show a price and level 4 shows the full panel.
            if (upgradeData.upgradeLevel < upgradeData.GetMaxUpgradeIndex() - 1)
            {
                Price nextUpgradePrice = upgradeData.GetNextUpgradePrice();
                PrimaryCurrency = nextUpgradePrice.pc;
                SecondaryCurrency = nextUpgradePrice.sc;
            }
            else
            {
                fullyUpgradePanel.SetActive(true);
                pricePanel.SetActive(false);
            }
        }
        else
        {
            lockedPanel.SetActive(true);
            pricePanel.SetActive(false);
        }
        itemNameText.text = upgradeData.upgradeName;
        imageIcon.sprite = upgradeData.sprite;

        SetStar(upgradeItem.upgradeLevel);
    }

    /// <summary>
    /// Lights the first star entries. For example, level 2 lights stars 0 and 1, and any level at
    /// or above the array length lights them all.
    /// </summary>
    private void SetStar(int star)
    {
        for (int i = 0; i < stars.Length; i++)
        {
            stars[i].SetActive(i < star);
        }
    }

    public void SetRecommanded(bool isRecommanded)
    {
        goRecommanded.SetActive(isRecommanded);
    }

    public void OnItemClicked()
    {
        if (upgradeItem.IsUnlocked())
        {
            if (upgradeItem.upgradeLevel < upgradeItem.GetMaxUpgradeIndex() - 1)
            {
                // Both currencies must cover the prices last set by SetView; if either falls
                // short, the shop opens on its IAP page.
                if (DataManager.instance.levelPlayerData.PC >= PrimaryCurrency && DataManager.instance.levelPlayerData.SC >= SecondaryCurrency)
                {
                    GuiManager.instance.upgradeScreen.OpenUpgradePopUp(upgradeItem, this);

                }
                else
                {
                    Debug.Log(DataManager.instance.levelPlayerData.PC);
                    Debug.Log(DataManager.instance.levelPlayerData.SC);
                    Debug.Log(PrimaryCurrency);
                    Debug.Log(SecondaryCurrency);
                    GuiManager.instance.levelShopView.ShowView(LevelShopViewType.IAP);
                }
            }
            else
            {
            }
        }
        else
        {
            GuiManager.instance.unlockHintView.ShowView(upgradeItem.unlockLevel);
        }
    }
}
