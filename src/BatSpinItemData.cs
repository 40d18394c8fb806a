/*
 * Exposes the bat-spin upgrade track to the base class, indexing the array by upgradeLevel for
 * current values and by the next index for price and preview values. A lockedConfig replaces the
 * current configs in GetConfigData while too few levels are cleared.
 */
using System;
using UnityEngine;

public class BatSpinItemData : BaseUpgradeItem {
    public BatSpinUpgrade[] batSpinUpgrades;

    public BatSpinUpgradeConfigs lockedConfig;

    public override int GetNumberOfUpdates() {
        return batSpinUpgrades.Length;
    }

    public override float GetItemSpecificUpgradeData() {
        return batSpinUpgrades[upgradeLevel].batSpinUpgradeConfigs.minSpinPoint;
    }

    public override Price GetNextUpgradePrice() {
        return batSpinUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return batSpinUpgrades[upgradeLevel].batSpinUpgradeConfigs.xp;
    }

    public override int GetMaxUpgradeIndex() {
        return batSpinUpgrades.Length;
    }

    public override T GetConfigData<T>() {
        // The locked branch is reached only after the type test passes; asking for any other T
        // returns default(T) whether or not the item is unlocked.
        if (typeof(T) == batSpinUpgrades[upgradeLevel].batSpinUpgradeConfigs.GetType()) {
            if (IsUnlocked())
                return (T)Convert.ChangeType(batSpinUpgrades[upgradeLevel].batSpinUpgradeConfigs, typeof(T));
            else
                return (T)Convert.ChangeType(lockedConfig, typeof(T));
        }

        return default(T);
    }

    public override float GetNextItemSpecificUpgradeData() {
        return batSpinUpgrades[upgradeLevel + 1].batSpinUpgradeConfigs.minSpinPoint;
    }

    public override float GetNextXP() {
        return batSpinUpgrades[upgradeLevel + 1].batSpinUpgradeConfigs.xp;
    }
}

[Serializable]
public class BatSpinUpgrade {
    public Price price;
    public BatSpinUpgradeConfigs batSpinUpgradeConfigs;
}

[Serializable]
public class BatSpinUpgradeConfigs {
    /// <summary>
    /// The current and next minSpinPoint values become the float item value the pop-up displays.
    /// </summary>
    public int minSpinPoint;
    public int batSpin;
    public float xp;
}
