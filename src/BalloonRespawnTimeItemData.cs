/*
 * Provides the balloon respawn-time upgrade track, where each serialized entry pairs a price with
 * an integer time and an xp value. The item-specific value reported to the base class and the
 * pop-up is that time. It is read at upgradeLevel for the current step and at upgradeLevel + 1 for
 * the next step.
 */
using System;
using UnityEngine;

public class BalloonRespawnTimeItemData : BaseUpgradeItem {
    public BalloonRespawnTimeUpgrade[] balloonRespawnTimeUpgrades;

    public override int GetNumberOfUpdates() {
        return balloonRespawnTimeUpgrades.Length;
    }

    public override float GetItemSpecificUpgradeData() {
        return balloonRespawnTimeUpgrades[upgradeLevel].balloonRespawnTimeUpgradeConfigs.time;
    }

    public override Price GetNextUpgradePrice() {
        return balloonRespawnTimeUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return balloonRespawnTimeUpgrades[upgradeLevel].balloonRespawnTimeUpgradeConfigs.xp;
    }

    public override int GetMaxUpgradeIndex() {
        return balloonRespawnTimeUpgrades.Length;
    }

    public override T GetConfigData<T>() {
        if (typeof(T) == balloonRespawnTimeUpgrades[upgradeLevel].balloonRespawnTimeUpgradeConfigs.GetType()) {
            return (T)Convert.ChangeType(balloonRespawnTimeUpgrades[upgradeLevel].balloonRespawnTimeUpgradeConfigs, typeof(T));
        }

        return default(T);
    }

    /// <summary>
    /// Like the price getter, this needs a next entry; at the last level upgradeLevel + 1 equals
    /// Length and is out of range.
    /// </summary>
    public override float GetNextItemSpecificUpgradeData() {
        return balloonRespawnTimeUpgrades[upgradeLevel + 1].balloonRespawnTimeUpgradeConfigs.time;
    }

    public override float GetNextXP() {
        return balloonRespawnTimeUpgrades[upgradeLevel + 1].balloonRespawnTimeUpgradeConfigs.xp;
    }
}

[Serializable]
public class BalloonRespawnTimeUpgrade {
    public Price price;
    public BalloonRespawnTimeUpgradeConfigs balloonRespawnTimeUpgradeConfigs;
}

[Serializable]
public class BalloonRespawnTimeUpgradeConfigs {
    /// <summary>
    /// Kept as a whole number and returned as float by the getters.
    /// </summary>
    public int time;
    public float xp;
}
