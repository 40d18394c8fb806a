/*
 * Carries the bat-speed upgrade levels and a lockedConfig for use before the item unlocks. Price,
 * xp and minSpeedPoint come from the array at upgradeLevel or the next index. GetConfigData hands
 * out either the current level's configs or lockedConfig, depending on IsUnlocked.
 */
using System;
using UnityEngine;

public class BatSpeedItemData : BaseUpgradeItem {
    public BatSpeedUpgrade[] batSpeedUpgrades;
    public BatSpeedUpgradeConfigs lockedConfig;

    public override int GetNumberOfUpdates() {
        return batSpeedUpgrades.Length;
    }

    public override float GetItemSpecificUpgradeData() {
        return batSpeedUpgrades[upgradeLevel].batSpeedUpgradeConfigs.minSpeedPoint;
    }

    public override Price GetNextUpgradePrice() {
        return batSpeedUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return batSpeedUpgrades[upgradeLevel].batSpeedUpgradeConfigs.xp;
    }

    /// <summary>
    /// With 3 entries, the last step IsUpgradable allows takes the level from 1 to 2.
    /// </summary>
    public override int GetMaxUpgradeIndex() {
        return batSpeedUpgrades.Length;
    }

    public override T GetConfigData<T>() {
        if (typeof(T) == batSpeedUpgrades[upgradeLevel].batSpeedUpgradeConfigs.GetType()) {
            if (IsUnlocked())
                return (T)Convert.ChangeType(batSpeedUpgrades[upgradeLevel].batSpeedUpgradeConfigs, typeof(T));
            else
                return (T)Convert.ChangeType(lockedConfig, typeof(T));
        }

        return default(T);
    }

    public override float GetNextItemSpecificUpgradeData() {
        return batSpeedUpgrades[upgradeLevel + 1].batSpeedUpgradeConfigs.minSpeedPoint;
    }

    public override float GetNextXP() {
        return batSpeedUpgrades[upgradeLevel + 1].batSpeedUpgradeConfigs.xp;
    }
}

[Serializable]
public class BatSpeedUpgrade {
    public Price price;
    public BatSpeedUpgradeConfigs batSpeedUpgradeConfigs;
}

[Serializable]
public class BatSpeedUpgradeConfigs {
    /// <summary>
    /// minSpeedPoint is the figure the getters report; batSpeed is not read by them and is reached
    /// through the config object.
    /// </summary>
    public int minSpeedPoint;
    public int batSpeed;
    public float xp;
}
