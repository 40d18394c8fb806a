/*
 * Groups the upgrade region data records into one editable asset.
 */
using UnityEngine;

public class UpgradeDataList : ScriptableObject {

    public UpgradeRegionData[] upgradeRegionData;
}
