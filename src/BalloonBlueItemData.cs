/*
 * Serves one balloon upgrade track from an array edited on the asset. The entry at upgradeLevel
 * gives the current point and xp, and the entry after it gives the next price and values. The base
 * class runs its unlock, affordability and level-up checks through these overrides.
 */
using System;
using UnityEngine;

public class BalloonBlueItemData : BaseUpgradeItem {
    public BalloonBlueUpgrade[] balloonBlueUpgrades;


    public override int GetNumberOfUpdates() {
        return balloonBlueUpgrades.Length;
    }

    public override float GetItemSpecificUpgradeData() {
        return balloonBlueUpgrades[upgradeLevel].balloonBlueUpgradeConfigs.point;
    }

    /// <summary>
    /// Needs upgradeLevel + 1 to be a valid index; IsUpgradable checks that a next entry exists
    /// before it reads this price.
    /// </summary>
    public override Price GetNextUpgradePrice() {
        return balloonBlueUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return balloonBlueUpgrades[upgradeLevel].balloonBlueUpgradeConfigs.xp;
    }

    public override int GetMaxUpgradeIndex() {
        return balloonBlueUpgrades.Length;
    }

    /// <summary>
    /// Only an exact match with the current entry's runtime type returns its configs; any other T
    /// yields default(T).
    /// </summary>
    public override T GetConfigData<T>() {
        if (typeof(T) == balloonBlueUpgrades[upgradeLevel].balloonBlueUpgradeConfigs.GetType()) {
            return (T)Convert.ChangeType(balloonBlueUpgrades[upgradeLevel].balloonBlueUpgradeConfigs, typeof(T));
        }

        return default(T);
    }

    public override float GetNextItemSpecificUpgradeData() {
        return balloonBlueUpgrades[upgradeLevel + 1].balloonBlueUpgradeConfigs.point;
    }

    public override float GetNextXP() {
        return balloonBlueUpgrades[upgradeLevel + 1].balloonBlueUpgradeConfigs.xp;
    }
}

[Serializable]
public class BalloonBlueUpgrade {
    public Price price;
    public BalloonBlueUpgradeConfigs balloonBlueUpgradeConfigs;
}

[Serializable]
public class BalloonBlueUpgradeConfigs {
    public int point;
    public float xp;
}
