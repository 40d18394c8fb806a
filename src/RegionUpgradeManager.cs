/*
 * Gives one shared instance access to the upgrade data. Each lookup scans
 * upgradeDataList.upgradeRegionData for the first entry with the given LevelMode, and logs an
 * error and returns null or default when none matches. The class also decides which upgrades to
 * announce as unlocked after a level. It applies a purchase to the item data, the item's card and
 * the recommended marker.
 */
using UnityEngine;

public class RegionUpgradeManager : MonoBehaviour 
{
    public static RegionUpgradeManager instance;

    public UpgradeDataList upgradeDataList;

    /// <summary>
    /// instance is assigned only here, so other scripts must not read it before this Start has run.
    /// </summary>
    void Start()
    {
        instance = this;
    }
    
    /// <summary>
    /// Only on the first play of a level: every item whose unlockLevel equals the clear count that
    /// this clear reaches, globalLevelIndex + 1, shows an unlock view, so several can appear at once.
    /// </summary>
    public void CheckForUnlockUpgrade()
    {
        Level level = LevelManager.Instance.currentLevelData;
        if (level.GetPlayedLevelIndex() == 0)
        {
            UpgradeRegionData upgradeData = GetUpgradeRegionData(level.GetMode());
            for (int i = 0; i < upgradeData.regionUpgradeItems.Length; i++)
            {
                if (upgradeData.regionUpgradeItems[i].unlockLevel == level.globalLevelIndex + 1)
                {
                    Debug.Log("zzzzzzzzzzzzzzzzzz unlock upgrade : " + upgradeData.regionUpgradeItems[i].upgradeName);
                    GuiManager.instance.unlockUpgradeView.ShowView(upgradeData, i);
                }
            }
        }
    }

    /// <summary>
    /// Hands off to the first matching region's GetConfigs&lt;T&gt;.
    /// </summary>
    public T GetUpgradeConfig<T>(LevelMode mode)
    {
        for (int i = 0; i < upgradeDataList.upgradeRegionData.Length; i++)
        {
            if (upgradeDataList.upgradeRegionData[i].mode == mode)
            {
                return upgradeDataList.upgradeRegionData[i].GetConfigs<T>();
            }
        }

        Debug.LogError("mode not found");
        return default(T);
    }

    /// <summary>
    /// Returns the first item whose runtime type is exactly T, so subclasses of T do not match,
    /// across regions with this mode. ChangeType then runs on a value already known to be of type
    /// T.
    /// </summary>
    public T GetUpgradeItem<T>(LevelMode mode)
    {
        for (int i = 0; i < upgradeDataList.upgradeRegionData.Length; i++)
        {
            if (upgradeDataList.upgradeRegionData[i].mode == mode)
            {
                for (int j = 0; j < upgradeDataList.upgradeRegionData[i].regionUpgradeItems.Length; j++)
                {
                    if (typeof(T) == upgradeDataList.upgradeRegionData[i].regionUpgradeItems[j].GetType())
                    {
                        return (T)System.Convert.ChangeType(upgradeDataList.upgradeRegionData[i].regionUpgradeItems[j], typeof(T));
                    }
                }
            }
        }
        
        Debug.LogError("UpgradeItemData not found");
        return default(T);
    }

    public UpgradeRegionData GetUpgradeRegionData(LevelMode mode)
    {
        for (int i = 0; i < upgradeDataList.upgradeRegionData.Length; i++)
        {
            if (upgradeDataList.upgradeRegionData[i].mode == mode)
            {
                return upgradeDataList.upgradeRegionData[i];
            }
        }

        Debug.LogError("mode not found");
        return null;
    }

    public BaseUpgradeItem GetRecommandedUpgradeItem(LevelMode mode)
    {
        UpgradeRegionData upgradeData = GetUpgradeRegionData(mode);
        
        if (upgradeData != null)
        {
            return upgradeData.GetRecommandedUpgradeItem();
        }
        
        return null;
    }

    /// <summary>
    /// The item's level goes up first so that SetView shows the next price and star count; then the
    /// recommended marker is worked out again for the whole screen.
    /// </summary>
    public void OnItemUpgrade(BaseUpgradeItem upgradeItem, UpgradeItem uiItem)
    {
        upgradeItem.UpgradeUpgradeIndex();
        uiItem.SetView(upgradeItem);

        GuiManager.instance.upgradeScreen.SetRecommandedUpgradeItem();
    }
}
