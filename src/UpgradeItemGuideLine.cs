/*
 * Guides the first upgrade of one item. It fires on the first sub-level of level levelNo, which
 * counts from 1, if the item is still at upgrade level 0 and both currencies cover its next price.
 * It then force-clicks the upgrade button, the item in the list, and the popup's confirm button.
 * IsShown is saved only after the confirm click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeItemGuideLine : GuideLine
{
	public int levelNo;
	public int regionIndex, itemIndex;
	Level level;

	public override bool Show ()
	{
		base.Show ();

		level = GuiManager.instance.gamePlayLevelInfoView.level;
		BaseUpgradeItem upgradeItem = RegionUpgradeManager.instance.upgradeDataList.upgradeRegionData [regionIndex].regionUpgradeItems [itemIndex];

		if (!IsShown && level.globalLevelIndex + 1 == levelNo && level.currentSubLevelIndex == 0 && upgradeItem.upgradeLevel == 0) {
			// Both the PC and the SC balance must cover the next price.
			if (DataManager.instance.levelPlayerData.PC >= upgradeItem.GetNextUpgradePrice ().pc) {
				if (DataManager.instance.levelPlayerData.SC >= upgradeItem.GetNextUpgradePrice ().sc) {
					StartShowing ();
					return true;
				}
			}
		}

		return false;
	}

	void StartShowing ()
	{
		GuiManager.instance.guideLineMsgView.ShowViewForceClickNoMsg (GuiManager.instance.gamePlayLevelInfoView.transformUpgrade, OnUpgradeClick, 120, 320);
	}

	void OnUpgradeClick ()
	{
		GuiManager.instance.gamePlayLevelInfoView.OnUpgrade ();
		StartCoroutine (DoWaitAndShow ());
	}

	IEnumerator DoWaitAndShow ()
	{
		// Waits two frames after opening the upgrade screen, then reads child itemIndex for the
		// next target.
		yield return 0;
		yield return 0;

		GuiManager.instance.guideLineMsgView.ShowViewForceClickNoMsg (GuiManager.instance.upgradeScreen.contentParent.GetChild (itemIndex), OnUpgradeItemClick, 185, 300);
	}

	void OnUpgradeItemClick ()
	{
		// Selecting the item opens the popup whose upgrade button becomes the next target.
		GuiManager.instance.upgradeScreen.contentParent.GetChild (itemIndex).GetComponent<UpgradeItem> ().OnItemClicked ();
		GuiManager.instance.guideLineMsgView.ShowViewForceClickNoMsg (GuiManager.instance.upgradeScreen.popUp.transformUpgrade, OnUpgradeItemConfirmed, 120, 320);
	}

	void OnUpgradeItemConfirmed ()
	{
		GuiManager.instance.upgradeScreen.popUp.OnUpgradeButtonClicked ();
		IsShown = true;
	}
}
