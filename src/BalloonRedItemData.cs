/*
 * Maps the red-balloon upgrade array onto the base class queries, using upgradeLevel as the index
 * of the current entry. Both currency costs, and the next point and xp values, come from the
 * following entry, which the upgrade pop-up reads before a purchase.
 */
using System;
using UnityEngine;

public class BalloonRedItemData : BaseUpgradeItem {
    public BalloonRedUpgrade[] balloonRedUpgrades;
    public override int GetNumberOfUpdates() {
        return balloonRedUpgrades.Length;
    }

    /// <summary>
    /// point is an int widened to float; upgradeLevel has to lie in 0 to Length - 1 for this read.
    /// </summary>
    public override float GetItemSpecificUpgradeData() {
        return balloonRedUpgrades[upgradeLevel].balloonRedUpgradeConfigs.point;
    }

    public override Price GetNextUpgradePrice() {
        return balloonRedUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return balloonRedUpgrades[upgradeLevel].balloonRedUpgradeConfigs.xp;
    }

    public override int GetMaxUpgradeIndex() {
        return balloonRedUpgrades.Length;
    }

    /// <summary>
    /// The test uses the stored object's runtime type, so asking for a base class or interface as T
    /// falls through to default(T).
    /// </summary>
    public override T GetConfigData<T>() {
        if (typeof(T) == balloonRedUpgrades[upgradeLevel].balloonRedUpgradeConfigs.GetType()) {
            return (T)Convert.ChangeType(balloonRedUpgrades[upgradeLevel].balloonRedUpgradeConfigs, typeof(T));
        }

        return default(T);
    }

    public override float GetNextItemSpecificUpgradeData() {
        return balloonRedUpgrades[upgradeLevel + 1].balloonRedUpgradeConfigs.point;
    }

    public override float GetNextXP() {
        return balloonRedUpgrades[upgradeLevel + 1].balloonRedUpgradeConfigs.xp;
    }
}

[Serializable]
public class BalloonRedUpgrade {
    public Price price;
    public BalloonRedUpgradeConfigs balloonRedUpgradeConfigs;
}

[Serializable]
public class BalloonRedUpgradeConfigs {
    public int point;
    public float xp;
}
