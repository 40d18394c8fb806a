/*
 * Asset holding one mode's upgrade items. It offers index-based lookups that pass through to
 * BaseUpgradeItem, a typed config search and a recommended-item choice.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradeRegionData : ScriptableObject
{
	public LevelMode mode;
	public BaseUpgradeItem[] regionUpgradeItems;

	public string GetItemName (int index)
	{
		return regionUpgradeItems [index].upgradeName;
	}

	public Price GetItemPrice (int index)
	{
		return regionUpgradeItems [index].GetNextUpgradePrice ();
	}

	public float GetItemConfigData (int index)
	{
		return regionUpgradeItems [index].GetItemSpecificUpgradeData ();
	}

	public float GetItemXp (int index)
	{
		return regionUpgradeItems [index].GetXP ();
	}

	public T GetConfigs<T> ()
	{
		for (int i = 0; i < regionUpgradeItems.Length; i++) {
			// Returns the first item whose GetConfigData of T is non-null. If none is found, it
			// logs an error and returns default.
			if (regionUpgradeItems [i].GetConfigData<T> () != null) {
				return regionUpgradeItems [i].GetConfigData<T> ();
			}
		}
		Debug.LogError ("item not found");
		return default(T);
	}

	public BaseUpgradeItem GetRecommandedUpgradeItem ()
	{
		List<BaseUpgradeItem> upgradeItems = new List<BaseUpgradeItem> ();
		for (int i = 0; i < regionUpgradeItems.Length; i++) {
			if (regionUpgradeItems [i].IsUpgradable ()) {
				upgradeItems.Add (regionUpgradeItems [i]);
			}
		}
		// Picks the upgradable item with the lowest upgradeLevel, and the strict comparison keeps
		// the earliest on ties. For levels 2, 1, 1 it picks the second item. With no upgradable
		// items it returns null.
		if (upgradeItems.Count > 0) {
			BaseUpgradeItem selectedItem = upgradeItems [0];
			for (int i = 1; i < upgradeItems.Count; i++) {
				if (upgradeItems [i].upgradeLevel < selectedItem.upgradeLevel) {
					selectedItem = upgradeItems [i];
				}
			}
			return selectedItem;
		} else {
			return null;
		}
	}
}
