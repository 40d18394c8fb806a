/*
 * Builds the upgrade list for one level mode. It clears the content parent, clones the UpgradeItem
 * template once per region item and marks the item that RegionUpgradeManager recommends. ShowView
 * stores the mode that the recommendation pass and the pop-up later use, so it has to run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeScreen : MonoBehaviour {

    public Transform contentParent;
    public UpgradeItem upgradeItem;
    public UpgradeRegionData upgradeRegionData;
    public UpgradePopUpScreen popUp;

    List<UpgradeItem> items = new List<UpgradeItem>();
    LevelMode mode;

    void LoadUpgradeItems(LevelMode mode) {
        ClearContent();
        items.Clear();
        upgradeRegionData = RegionUpgradeManager.instance.GetUpgradeRegionData(mode);
        
        for(int i =0; i < upgradeRegionData.regionUpgradeItems.Length; i++) {
            // Each row is a fresh clone of the upgradeItem template, kept in items for the
            // recommendation pass.
            UpgradeItem upgradeItemTemp = Instantiate(upgradeItem);
            upgradeItemTemp.SetView(upgradeRegionData.regionUpgradeItems[i]);
            upgradeItemTemp.transform.SetParent(contentParent, false);
            upgradeItemTemp.gameObject.SetActive(true);
            items.Add(upgradeItemTemp);
        }
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount stays fixed and the index walk
    /// reaches every child.
    /// </summary>
    void ClearContent() {
        for(int i =0; i < contentParent.childCount; i++) {
            Destroy(contentParent.GetChild(i).gameObject);
        }
    }

    public void ShowView(LevelMode mode) {
        this.mode = mode;
        LoadUpgradeItems(mode);
        SetRecommandedUpgradeItem();
        gameObject.SetActive(true);
    }

    public void HideView() {
        gameObject.SetActive(false);
    }

    internal void SetRecommandedUpgradeItem() {
        BaseUpgradeItem item = RegionUpgradeManager.instance.GetRecommandedUpgradeItem(mode);
        for(int i =0; i < items.Count; i++) {
            // Compares references with the recommended asset; only matching rows get true and
            // every other row gets false.
            if(item == items[i].upgradeItem) {
                items[i].SetRecommanded(true);
            } else {
                items[i].SetRecommanded(false);
            }
        }
    }

    public void OpenUpgradePopUp(BaseUpgradeItem baseUpgradeItem, UpgradeItem upgradeItem) {
        popUp.gameObject.SetActive(true);
        popUp.SetRegionData(baseUpgradeItem, upgradeItem, mode);
    }

    public void OnClose() {
        GuiManager.instance.gamePlayLevelInfoView.SetCanUpgrade();
        HideView();
    }


}
