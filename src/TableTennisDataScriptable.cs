/*
 * Defines serializable bat catalogue types and an asset that holds bat upgrade state. SetData
 * copies the upgrades saved in DataManager into the asset and then calls CheckForUpdate. When the
 * asset has more entries than the saved data, CheckForUpdate clamps the copied levels, may set the
 * practice flags, hands the asset's array back to DataManager and saves.
 */
using UnityEngine;
[System.Serializable]
public class UpgradeParameter
{
    public int value;
    public PurchaseType purchaseType;
    public int price;
}

[System.Serializable]
public class RacketParameter
{
    public int minValue;
    public int maxValue;
    public UpgradeParameter[] upgrades;
}
[System.Serializable]
public class AvailableSticker
{
    public Texture texture;
    public PurchaseType purchaseType;
    public int price;
}
[System.Serializable]
public class BatData
{
    public string batName;
    public int batId;
    public PurchaseType unlockType;
    public int unlockPrice;
    public Material material;
    public RacketParameter spin;
    public RacketParameter power;
    public RacketParameter control;
    public AvailableSticker[] stickers;

}
[CreateAssetMenu]
public class BatsData : ScriptableObject
{
    public BatData[] bats;
}
[CreateAssetMenu]
public class TableTennisDataScriptable : ScriptableObject
{
    public BatUpgrade[] batUpgrades;
    public bool[] roomLockStatus;
    public long totalPoints = 500;

    /// <summary>
    /// The asset's array must be at least as long as the saved one, or indexing throws. For
    /// example, with 3 saved entries and 5 asset entries, indexes 0 to 2 are overwritten and
    /// indexes 3 and 4 keep their asset values.
    /// </summary>
    public void SetData()
    {
        for(int i = 0; i < DataManager.instance.tableTennisData.BatUpgrades.Length;i++)
        {
            batUpgrades[i] = DataManager.instance.tableTennisData.BatUpgrades[i];
        }
        CheckForUpdate();
    }

    public void CheckForUpdate()
    {
        // If the saved array is as long as the asset's or longer, nothing changes and nothing is
        // written.
        if (batUpgrades.Length>DataManager.instance.tableTennisData.BatUpgrades.Length)
        {
            // Only the indexes that came from saved data are clamped to 0 to 4. A level of 6
            // becomes 4 and a level of -1 becomes 0.
            for (int i = 0; i < DataManager.instance.tableTennisData.BatUpgrades.Length; i++)
            {
               batUpgrades[i].ControlUpgradeLevel = Mathf.Clamp(batUpgrades[i].ControlUpgradeLevel , 0 , 4);
               batUpgrades[i].SpinUpgradeLevel = Mathf.Clamp(batUpgrades[i].SpinUpgradeLevel, 0, 4);
                batUpgrades[i].PowerUpgradeLevel = Mathf.Clamp(batUpgrades[i].PowerUpgradeLevel, 0, 4);
            }

            if (DataManager.instance.tableTennisData.BatUpgrades.Length==3)
            {
                DataManager.instance.tableTennisData.IsPracticeCompleted = true;
                DataManager.instance.tableTennisData.IsFirstMatch = false;
            }
            // This assigns the array reference itself, so afterwards DataManager and this asset
            // share one array.
            DataManager.instance.tableTennisData.BatUpgrades = batUpgrades;
            DataManager.instance.WriteData();
        }
    }
}
