/*
 * Holds the shared state of an upgrade asset (current level, cleared-level requirement, display
 * names, sprite) and virtual queries that subclasses answer from their tables. Unlock,
 * affordability and level-up logic sit here and call those overrides.
 */
using System;
using UnityEngine;

public abstract class BaseUpgradeItem : ScriptableObject {

    public int upgradeLevel;
    public int unlockLevel;
    public string upgradeName = System.String.Empty;
    public string configName = System.String.Empty;
    public Sprite sprite;
    
    string prefName;

    public virtual float GetItemSpecificUpgradeData() {
        return 0;
    }

    public virtual float GetNextItemSpecificUpgradeData() {
        return 0; 
    }

    public virtual Price GetNextUpgradePrice() {
        return default(Price);
    }

    public virtual float GetXP() {
        return 0;
    }

    public virtual float GetNextXP() {
        return 0;
    }

    public virtual int GetNumberOfUpdates() {
        return 0;
    }

    public virtual T GetConfigData<T>() {

        return default(T);
    }

    /// <summary>
    /// The level rises before UpdateUpgradeData runs, so that call sees the new value.
    /// </summary>
    public virtual void UpgradeUpgradeIndex() {
        upgradeLevel++;
        DataManager.instance.levelPlayerData.UpdateUpgradeData();
    }

    /// <summary>
    /// Left at upgradeLevel, IsUpgradable stays false for any non-negative level, because
    /// upgradeLevel &lt; upgradeLevel - 1 fails.
    /// </summary>
    public virtual int GetMaxUpgradeIndex() {
        return upgradeLevel;
    }

    public bool IsUnlocked() {
        return LevelUnlockManager.instance.noOfLevelCleared >= unlockLevel;
    }

    public bool IsUpgradable() {
        // Needs the item unlocked, a next entry and both balances at or above its price. For
        // example, 4 entries, level 1 and a price of pc 200 and sc 5, with PC 250 and SC 5, gives
        // true.
        if(IsUnlocked() && upgradeLevel < GetMaxUpgradeIndex() - 1) {
            Price price = GetNextUpgradePrice();

            if(DataManager.instance.levelPlayerData.PC >= price.pc && DataManager.instance.levelPlayerData.SC >= price.sc ) {
                return true;
            }
        }

        return false;
    }
}
