/*
 * Drives the super-spin upgrade from a serialized table of prices with float coinMultiplier and
 * xp. The row at upgradeLevel describes the current state and the next row prices and previews the
 * upgrade. GetConfigData hands back lockedConfig instead of the row while too few levels are
 * cleared.
 */
using System;
using UnityEngine;

public class SuperSpinItemData : BaseUpgradeItem {
    public SuperSpinUpgrade[] superSpinUpgrades;

    /// <summary>
    /// Substituted by GetConfigData until cleared levels reach unlockLevel.
    /// </summary>
    public SuperSpinUpgradeConfigs lockedConfig;
    public override int GetNumberOfUpdates() {
        return superSpinUpgrades.Length;
    }

    public override float GetItemSpecificUpgradeData() {
        return superSpinUpgrades[upgradeLevel].superSpinUpgradeConfigs.coinMultiplier;
    }

    /// <summary>
    /// Valid only while a next row exists; at the last level, upgradeLevel + 1 equals Length and
    /// indexes past the array.
    /// </summary>
    public override Price GetNextUpgradePrice() {
        return superSpinUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return superSpinUpgrades[upgradeLevel].superSpinUpgradeConfigs.xp;
    }

    public override int GetMaxUpgradeIndex() {
        return superSpinUpgrades.Length;
    }

    public override T GetConfigData<T>() {
        // A non-matching T skips both branches and yields default(T).
        if (typeof(T) == superSpinUpgrades[upgradeLevel].superSpinUpgradeConfigs.GetType()) {
            if (IsUnlocked())
                return (T)Convert.ChangeType(superSpinUpgrades[upgradeLevel].superSpinUpgradeConfigs, typeof(T));
            else
                return (T)Convert.ChangeType(lockedConfig, typeof(T));
        }

        return default(T);
    }

    public override float GetNextItemSpecificUpgradeData() {
        return superSpinUpgrades[upgradeLevel + 1].superSpinUpgradeConfigs.coinMultiplier;
    }

    public override float GetNextXP() {
        return superSpinUpgrades[upgradeLevel + 1].superSpinUpgradeConfigs.xp;
    }
}

[Serializable]
public class SuperSpinUpgrade {
    public Price price;
    public SuperSpinUpgradeConfigs superSpinUpgradeConfigs;
}

[Serializable]
public class SuperSpinUpgradeConfigs {
    public float coinMultiplier;
    public float xp;

}
