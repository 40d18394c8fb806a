/*
 * Serializable record of one bat's progress: an unlock flag, the chosen sticker index, spin, power
 * and control upgrade levels, and a per-sticker lock array. [SerializeField] lets Unity save the
 * private fields, and the properties read and write them with no range checks, so levels and IDs
 * accept any int.
 */
using UnityEngine;

[System.Serializable]
public class BatUpgrade  {
	[SerializeField]
	bool _isUnlock;
	[SerializeField]
	int _selectedBatStickerID;
	[SerializeField]
	int _spinUpgradeLevel;
	[SerializeField]
	int _powerUpgradeLevel;
	[SerializeField]
	int _controlUpgradeLevel;
	[SerializeField]
	bool[] _stickersLockStatus;
	
	public BatUpgrade(){}
	
	public bool IsUnlock
	{
		get{ return _isUnlock; }
		set{ _isUnlock = value; }
	}
	
	public int SelectedBatStickerID
	{
		get{ return _selectedBatStickerID;}
		set{ _selectedBatStickerID = value;}
	}
	
	public int SpinUpgradeLevel
	{
		get{ return _spinUpgradeLevel; }
		set{ _spinUpgradeLevel = value; }
	}
	
	public int PowerUpgradeLevel
	{
		get{ return _powerUpgradeLevel; }
		set{ _powerUpgradeLevel = value; }	
	}
	
	public int ControlUpgradeLevel
	{
		get{ return _controlUpgradeLevel; }
		set{ _controlUpgradeLevel = value; }	
	}
	
	public bool[] StickersLockStatus
	{
		get{ return _stickersLockStatus; }
		set{ _stickersLockStatus = value; }	
	}
	
}
