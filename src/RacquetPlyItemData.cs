/*
 * Backs the racquet-ply upgrade with a table of prices and float coinMultiplier and xp values. The
 * base class reads the current row through upgradeLevel and the next row for pricing and previews.
 * GetConfigData substitutes lockedConfig until enough levels are cleared.
 */
using System;
using UnityEngine;

public class RacquetPlyItemData : BaseUpgradeItem {
    public RacquetPlyUpgrade[] racquetPlyUpgrades;
    /// <summary>
    /// Handed out by GetConfigData while cleared levels are below unlockLevel.
    /// </summary>
    public RacquetPlyUpgradeConfigs lockedConfig;

    public override int GetNumberOfUpdates() {
        return racquetPlyUpgrades.Length;
    }

    public override float GetItemSpecificUpgradeData() {
        return racquetPlyUpgrades[upgradeLevel].racquetPlyUpgradeConfigs.coinMultiplier;
    }

    public override Price GetNextUpgradePrice() {
        return racquetPlyUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return racquetPlyUpgrades[upgradeLevel].racquetPlyUpgradeConfigs.xp;
    }

    /// <summary>
    /// Matches the table length; IsUpgradable subtracts one so that a next row always exists when
    /// buying.
    /// </summary>
    public override int GetMaxUpgradeIndex() {
        return racquetPlyUpgrades.Length;
    }

    public override T GetConfigData<T>() {
        // If T is not exactly the stored configs type, default(T) comes back even for an unlocked
        // item.
        if (typeof(T) == racquetPlyUpgrades[upgradeLevel].racquetPlyUpgradeConfigs.GetType()) {
            if (IsUnlocked())
                return (T)Convert.ChangeType(racquetPlyUpgrades[upgradeLevel].racquetPlyUpgradeConfigs, typeof(T));
            else
                return (T)Convert.ChangeType(lockedConfig, typeof(T));
        }

        return default(T);
    }

    public override float GetNextItemSpecificUpgradeData() {
        return racquetPlyUpgrades[upgradeLevel + 1].racquetPlyUpgradeConfigs.coinMultiplier;
    }

    public override float GetNextXP() {
        return racquetPlyUpgrades[upgradeLevel + 1].racquetPlyUpgradeConfigs.xp;
    }
}

[Serializable]
public class RacquetPlyUpgrade {
    public Price price;
    public RacquetPlyUpgradeConfigs racquetPlyUpgradeConfigs;
}

[Serializable]
public class RacquetPlyUpgradeConfigs {
    /// <summary>
    /// coinMultiplier is already a float, so the getters return it unchanged.
    /// </summary>
    public float coinMultiplier;
    public float xp;

}
