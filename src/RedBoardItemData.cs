/*
 * Serves the red-board upgrade levels, each a price with an integer point and xp. upgradeLevel
 * indexes the current level and upgradeLevel + 1 the one offered next. While the item is locked,
 * GetConfigData yields lockedConfig in place of the current level's configs.
 */
using System;
using UnityEngine;

public class RedBoardItemData : BaseUpgradeItem {
    public RedBoardUpgrade[] redBoardUpgrades;
    public RedBoardUpgradeConfigs lockedConfig;

    public override int GetNumberOfUpdates() {
        return redBoardUpgrades.Length;
    }

    public override float GetItemSpecificUpgradeData() {
        return redBoardUpgrades[upgradeLevel].redBoardUpgradeConfigs.point;
    }

    /// <summary>
    /// Needs upgradeLevel + 1 below Length; with 5 entries the last readable next price is at index
    /// 4, reached from level 3.
    /// </summary>
    public override Price GetNextUpgradePrice() {
        return redBoardUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return redBoardUpgrades[upgradeLevel].redBoardUpgradeConfigs.xp;
    }

    public override int GetMaxUpgradeIndex() {
        return redBoardUpgrades.Length;
    }

    public override T GetConfigData<T>() {
        if (typeof(T) == redBoardUpgrades[upgradeLevel].redBoardUpgradeConfigs.GetType()) {
            // The current entry is read for the type test before the lock check, so it must exist
            // either way.
            if (IsUnlocked())
                return (T)Convert.ChangeType(redBoardUpgrades[upgradeLevel].redBoardUpgradeConfigs, typeof(T));
            else
                return (T)Convert.ChangeType(lockedConfig, typeof(T));
        }

        return default(T);
    }

    public override float GetNextItemSpecificUpgradeData() {
        return redBoardUpgrades[upgradeLevel + 1].redBoardUpgradeConfigs.point;
    }

    public override float GetNextXP() {
        return redBoardUpgrades[upgradeLevel + 1].redBoardUpgradeConfigs.xp;
    }
}


[Serializable]
public class RedBoardUpgrade {
    public Price price;
    public RedBoardUpgradeConfigs redBoardUpgradeConfigs;
}

[Serializable]
public class RedBoardUpgradeConfigs {
    public int point;
    public float xp;
}
