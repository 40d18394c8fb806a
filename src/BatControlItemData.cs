/*
 * Supplies the bat-control upgrade track, plus a separate lockedConfig that stands in for the
 * table while the item is locked. The numeric getters read the table and report minControlPoint as
 * the item value. Only GetConfigData switches to lockedConfig.
 */
using System;
using UnityEngine;

public class BatControlItemData : BaseUpgradeItem {
    public BatControlUpgrade[] batControlUpgrades;

    /// <summary>
    /// Served by GetConfigData until LevelUnlockManager reports at least unlockLevel levels
    /// cleared.
    /// </summary>
    public BatControlUpgradeConfigs lockedConfig;

    public override int GetNumberOfUpdates() {
        return batControlUpgrades.Length;
    }

    public override float GetItemSpecificUpgradeData() {
        return batControlUpgrades[upgradeLevel].batControlUpgradeConfigs.minControlPoint;
    }

    public override Price GetNextUpgradePrice() {
        return batControlUpgrades[upgradeLevel + 1].price;
    }

    public override float GetXP() {
        return batControlUpgrades[upgradeLevel].batControlUpgradeConfigs.xp;
    }

    public override int GetMaxUpgradeIndex() {
        return batControlUpgrades.Length;
    }

    public override T GetConfigData<T>() {
        if (typeof(T) == batControlUpgrades[upgradeLevel].batControlUpgradeConfigs.GetType()) {
            // The entry at upgradeLevel is still read for the type test, so it must exist even
            // while locked. For example, unlockLevel 4 with 3 levels cleared returns lockedConfig.
            if(IsUnlocked())
                return (T)Convert.ChangeType(batControlUpgrades[upgradeLevel].batControlUpgradeConfigs, typeof(T));
            else
                return (T)Convert.ChangeType(lockedConfig, typeof(T));
        }

        return default(T);
    }

    public override float GetNextItemSpecificUpgradeData() {
        return batControlUpgrades[upgradeLevel + 1].batControlUpgradeConfigs.minControlPoint;
    }

    public override float GetNextXP() {
        return batControlUpgrades[upgradeLevel + 1].batControlUpgradeConfigs.xp;
    }
}

[Serializable]
public class BatControlUpgrade {
    public Price price;
    public BatControlUpgradeConfigs batControlUpgradeConfigs;
}

[Serializable]
public class BatControlUpgradeConfigs {
    public int minControlPoint;
    public int batControl;
    public float xp;
}
