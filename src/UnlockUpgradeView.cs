/*
 * Shows a panel and a separate world object that list a region's unlocked upgrades with their
 * progress, marking the item at unlockedItemIndex. ShowView stores the data before SetItems reads
 * it.
 */
using UnityEngine;

public class UnlockUpgradeView : MonoBehaviour
{
    public GameObject goWorld;
    public BatTogglePoint[] items;
    private UpgradeRegionData upgradeData;
    private int unlockedItemIndex;

    public void ShowView(UpgradeRegionData upgradeData, int unlockedItemIndex)
    {
        this.upgradeData = upgradeData;
        this.unlockedItemIndex = unlockedItemIndex;
        gameObject.SetActive(true);
        goWorld.SetActive(true);
        SetItems();
    }

    public void HideView()
    {
        gameObject.SetActive(false);
        goWorld.SetActive(false);
    }

    private void SetItems()
    {
        // Every slot is hidden first, and SetDetail is called only for unlocked items.
        foreach (BatTogglePoint item in items)
        {
            item.gameObject.SetActive(false);
        }

        // items needs at least as many entries as regionUpgradeItems, since index i addresses both
        // arrays.
        for (int i = 0; i < upgradeData.regionUpgradeItems.Length; i++)
        {
            if (upgradeData.regionUpgradeItems[i].IsUnlocked())
            {
                // The float casts avoid integer division: upgradeLevel 1 out of 4 updates gives
                // (1+1)/4 = 0.5.
                float percent = (float)(upgradeData.regionUpgradeItems[i].upgradeLevel + 1) / (float)upgradeData.regionUpgradeItems[i].GetNumberOfUpdates();
                items[i].SetDetail(upgradeData.regionUpgradeItems[i].upgradeName, percent, i == unlockedItemIndex);
            }
        }
    }

    public void OnClose()
    {
        HideView();
    }
}
