/*
 * Supplies the remaining-time reward upgrade, whose item value is a float timeMultiplier per level
 * alongside price and xp. The base class reads the entry at upgradeLevel for the current figures
 * and the following entry for the price and preview of the next step. GetConfigData returns
 * lockedConfig instead of the current entry until the item unlocks.
 */
using System;
using UnityEngine;

public class RemainingTimeRewardItemData : BaseUpgradeItem {
    public RemainingTimeRewardUpgrade[] remainingTimeRewardUpgrades;

    /// <summary>
    /// Used by GetConfigData while LevelUnlockManager reports fewer cleared levels than
    /// unlockLevel.
    /// </summary>
    public RemainingTimeRewardUpgradeConfigs lockedConfig;

    public override int GetNumberOfUpdates() {
        return remainingTimeRewardUpgrades.Length;
    }

    public override float GetItemSpecificUpgradeData() {
        return remainingTimeRewardUpgrades[upgradeLevel].remainingTimeRewardUpgradeConfigs.timeMultiplier;
    }

    public override Price GetNextUpgradePrice() {
        return remainingTimeRewardUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return remainingTimeRewardUpgrades[upgradeLevel].remainingTimeRewardUpgradeConfigs.xp;
    }

    public override int GetMaxUpgradeIndex() {
        return remainingTimeRewardUpgrades.Length;
    }

    public override T GetConfigData<T>() {
        // An exact type match is required; a locked item with a matching T gets lockedConfig, and
        // any other T gets default(T).
        if (typeof(T) == remainingTimeRewardUpgrades[upgradeLevel].remainingTimeRewardUpgradeConfigs.GetType()) {
            if (IsUnlocked())
                return (T)Convert.ChangeType(remainingTimeRewardUpgrades[upgradeLevel].remainingTimeRewardUpgradeConfigs, typeof(T));
            else
                return (T)Convert.ChangeType(lockedConfig, typeof(T));
        }

        return default(T);
    }

    public override float GetNextItemSpecificUpgradeData() {
        return remainingTimeRewardUpgrades[upgradeLevel + 1].remainingTimeRewardUpgradeConfigs.timeMultiplier;
    }

    public override float GetNextXP() {
        return remainingTimeRewardUpgrades[upgradeLevel + 1].remainingTimeRewardUpgradeConfigs.xp;
    }
}

[Serializable]
public class RemainingTimeRewardUpgrade {
    public Price price;
    public RemainingTimeRewardUpgradeConfigs remainingTimeRewardUpgradeConfigs;
}

[Serializable]
public class RemainingTimeRewardUpgradeConfigs {    
    /// <summary>
    /// Returned unchanged as the item-specific value.
    /// </summary>
    public float timeMultiplier;
    public float xp;
}
