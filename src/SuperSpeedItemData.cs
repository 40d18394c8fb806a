/*
 * Exposes the super-speed upgrade table, with a float coinMultiplier and xp per level next to its
 * price. Current values come from upgradeLevel and next-step values and cost from upgradeLevel +
 * 1. GetConfigData falls back to lockedConfig while the item is locked.
 */
using System;
using UnityEngine;

public class SuperSpeedItemData : BaseUpgradeItem {
    public SuperSpeedUpgrade[] superSpeedUpgrades;
    public SuperSpeedUpgradeConfigs lockedConfig;

    public override int GetNumberOfUpdates() {
        return superSpeedUpgrades.Length;
    }

    public override float GetItemSpecificUpgradeData() {
        // SuperSpeedUpgradeConfigs here is the entry's field, which shares its type's name; C#
        // resolves the member access to the field.
        return superSpeedUpgrades[upgradeLevel].SuperSpeedUpgradeConfigs.coinMultiplier;
    }

    public override Price GetNextUpgradePrice() {
        return superSpeedUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return superSpeedUpgrades[upgradeLevel].SuperSpeedUpgradeConfigs.xp;
    }

    /// <summary>
    /// Same as the table length, so IsUpgradable stops offering a purchase once upgradeLevel
    /// reaches Length - 1.
    /// </summary>
    public override int GetMaxUpgradeIndex() {
        return superSpeedUpgrades.Length;
    }

    public override T GetConfigData<T>() {
        if (typeof(T) == superSpeedUpgrades[upgradeLevel].SuperSpeedUpgradeConfigs.GetType()) {
            // The current row must exist for the type test even when the locked branch is taken.
            if (IsUnlocked())
                return (T)Convert.ChangeType(superSpeedUpgrades[upgradeLevel].SuperSpeedUpgradeConfigs, typeof(T));
            else
                return (T)Convert.ChangeType(lockedConfig, typeof(T));
        }

        return default(T);
    }

    public override float GetNextItemSpecificUpgradeData() {
        return superSpeedUpgrades[upgradeLevel + 1].SuperSpeedUpgradeConfigs.coinMultiplier;
    }

    public override float GetNextXP() {
        return superSpeedUpgrades[upgradeLevel + 1].SuperSpeedUpgradeConfigs.xp;
    }
}

[Serializable]
public class SuperSpeedUpgrade {
    public Price price;
    public SuperSpeedUpgradeConfigs SuperSpeedUpgradeConfigs;
}

[Serializable]
public class SuperSpeedUpgradeConfigs {
    public float coinMultiplier;
    public float xp;

}
