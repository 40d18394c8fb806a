/*
 * Shows a confirmation pop-up for buying the next level of one upgrade item. SetRegionData fills
 * the texts from the item's current and next entries and stores the next price in the two currency
 * properties. OnUpgradeButtonClicked later charges exactly those stored amounts and passes the
 * item to RegionUpgradeManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradePopUpScreen : MonoBehaviour {

    public static UpgradePopUpScreen instance;

    public Transform transformUpgrade;
    public Text itemName;
    public Text primaryCurrencyText;
    public Text secondaryCurrencyText;
    public Text dataFromText;
    public Text dataToText;
    public Text fromXpText;
    public Text toXpText;
    public Text configTypeText;
    public int regionIndex = 0;
    public int itemIndex = 0;

    public int primaryCurrency;
    public int secondaryCurrency;

    public UpgradeItem upgradeItem;
    public BaseUpgradeItem upgradeData;

    LevelMode mode;

    /// <summary>
    /// The setter keeps primaryCurrency and its label in step, so the price shown is the price
    /// charged.
    /// </summary>
    public int PrimaryCurrency {
        get {
            return primaryCurrency;
        }

        set {
            primaryCurrency = value;
            primaryCurrencyText.text = value.ToString();
        }
    }

    public int SecondaryCurrency {
        get {
            return secondaryCurrency;
        }

        set {
            secondaryCurrency = value;
            secondaryCurrencyText.text = value.ToString();
        }
    }

    public void OnCloseButtonClicked(){
        gameObject.SetActive(false);
    }

    public void SetRegionData(BaseUpgradeItem upgradeData, UpgradeItem upgradeItem, LevelMode mode) {
        this.mode = mode;
        configTypeText.text = upgradeData.configName;
        this.upgradeItem = upgradeItem;
        this.upgradeData = upgradeData;
        itemName.text = upgradeData.upgradeName;
        // This call and the next-value reads below need a next entry, so the pop-up only works for
        // items below their last level.
        Price price = upgradeData.GetNextUpgradePrice();
        PrimaryCurrency = price.pc;
        SecondaryCurrency = price.sc;
        dataFromText.text = upgradeData.GetItemSpecificUpgradeData().ToString();
        fromXpText.text = upgradeData.GetXP().ToString();
        dataToText.text = upgradeData.GetNextItemSpecificUpgradeData().ToString();
        toXpText.text = upgradeData.GetNextXP().ToString();
        gameObject.SetActive(true);
    }

    public void OnUpgradeButtonClicked() {

        // Both balances are checked before either is reduced. For example, PC 500 and SC 10
        // against a price of 300 and 20 fails on SC, logs an error, leaves the pop-up open and
        // charges nothing.
        if(DataManager.instance.levelPlayerData.PC >= PrimaryCurrency && DataManager.instance.levelPlayerData.SC >= SecondaryCurrency) {
            DataManager.instance.levelPlayerData.PC -= PrimaryCurrency;
            DataManager.instance.levelPlayerData.SC -= SecondaryCurrency;
        } else {
            Debug.LogError("Issue here");
            return;
        }

        RegionUpgradeManager.instance.OnItemUpgrade(upgradeData, upgradeItem);
        gameObject.SetActive(false);
    }
}
