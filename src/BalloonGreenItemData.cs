/*
 * Answers the base class's per-level queries from a serialized green-balloon table. Reads at
 * upgradeLevel describe what the player has now. Reads at upgradeLevel + 1 give the price and
 * gains of the next step, so they only work while a next entry exists.
 */
using System;
using UnityEngine;

public class BalloonGreenItemData : BaseUpgradeItem {
    public BalloonGreenUpgrade[] balloonGreenUpgrades;

    public override int GetNumberOfUpdates() {
        return balloonGreenUpgrades.Length;
    }

    public override float GetItemSpecificUpgradeData() {
        return balloonGreenUpgrades[upgradeLevel].balloonGreenUpgradeConfigs.point;
    }

    public override Price GetNextUpgradePrice() {
        return balloonGreenUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return balloonGreenUpgrades[upgradeLevel].balloonGreenUpgradeConfigs.xp;
    }

    /// <summary>
    /// Equals the entry count, so with 4 entries IsUpgradable allows buying only while upgradeLevel
    /// is 0, 1 or 2.
    /// </summary>
    public override int GetMaxUpgradeIndex() {
        return balloonGreenUpgrades.Length;
    }

    public override T GetConfigData<T>() {
        if (typeof(T) == balloonGreenUpgrades[upgradeLevel].balloonGreenUpgradeConfigs.GetType()) {
            return (T)Convert.ChangeType(balloonGreenUpgrades[upgradeLevel].balloonGreenUpgradeConfigs, typeof(T));
        }

        return default(T);
    }

    public override float GetNextItemSpecificUpgradeData() {
        return balloonGreenUpgrades[upgradeLevel + 1].balloonGreenUpgradeConfigs.point;
    }

    public override float GetNextXP() {
        return balloonGreenUpgrades[upgradeLevel + 1].balloonGreenUpgradeConfigs.xp;
    }

}

[Serializable]
public class BalloonGreenUpgrade {
    public Price price;
    public BalloonGreenUpgradeConfigs balloonGreenUpgradeConfigs;
}

[Serializable]
public class BalloonGreenUpgradeConfigs {
    /// <summary>
    /// Stored as an int and widened to float by the getters.
    /// </summary>
    public int point;
    public float xp;
}
