/*
 * Feeds black-board upgrade data to the base class. Each array entry holds a price plus an integer
 * point and xp. upgradeLevel selects the current entry, the next entry supplies upgrade previews
 * and cost, and lockedConfig replaces the configs returned to callers until the item unlocks.
 */
using System;
using UnityEngine;

public class BlackBoardItemData : BaseUpgradeItem {
    public BlackBoardUpgrade[] blackBoardUpgrades;
    /// <summary>
    /// Returned by GetConfigData instead of the table entry while IsUnlocked is false.
    /// </summary>
    public BlackBoardUpgradeConfigs lockedConfig;
    public override int GetNumberOfUpdates() {
        return blackBoardUpgrades.Length;
    }

    /// <summary>
    /// The int point is returned as float, and upgradeLevel must index an existing entry.
    /// </summary>
    public override float GetItemSpecificUpgradeData() {
        return blackBoardUpgrades[upgradeLevel].blackBoardUpgradeConfigs.point;
    }

    public override Price GetNextUpgradePrice() {
        return blackBoardUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return blackBoardUpgrades[upgradeLevel].blackBoardUpgradeConfigs.xp;
    }

    public override int GetMaxUpgradeIndex() {
        return blackBoardUpgrades.Length;
    }

    public override T GetConfigData<T>() {
        if (typeof(T) == blackBoardUpgrades[upgradeLevel].blackBoardUpgradeConfigs.GetType()) {
            if (IsUnlocked())
                return (T)Convert.ChangeType(blackBoardUpgrades[upgradeLevel].blackBoardUpgradeConfigs, typeof(T));
            else
                return (T)Convert.ChangeType(lockedConfig, typeof(T));
        }

        return default(T);
    }

    /// <summary>
    /// Reads one entry ahead, so it only works while upgradeLevel is below Length - 1.
    /// </summary>
    public override float GetNextItemSpecificUpgradeData() {
        return blackBoardUpgrades[upgradeLevel + 1].blackBoardUpgradeConfigs.point;
    }

    public override float GetNextXP() {
        return blackBoardUpgrades[upgradeLevel + 1].blackBoardUpgradeConfigs.xp;
    }
}


[Serializable]
public class BlackBoardUpgrade {
    public Price price;
    public BlackBoardUpgradeConfigs blackBoardUpgradeConfigs;
}

[Serializable]
public class BlackBoardUpgradeConfigs {
    public int point;
    public float xp;

}
