/*
 * Stores energy state: the current total, minutes per unit, a multiplier, the last update time and
 * a timed package flag. Only TotalEnergy has logic; every other property stores its value exactly
 * as given.
 */
using UnityEngine;
using System;

public class Energy  {
	
	DateTime _packageLastActiveTime;
	int _packageActiveTimeInHrs;
	bool _isPackageActive;
	int _totalEnergy;
	int _energyMultiplier;
	int _singleEnergyMinutes;
	DateTime _lastUpdateTime;
	
	public Energy()
	{
	}
	
	public Energy(int _totalEnergy, int _singleEnergyMinutes, DateTime _lastUpdateTime)
	{
		this._totalEnergy = _totalEnergy;
		this._singleEnergyMinutes = _singleEnergyMinutes;
		this._lastUpdateTime = _lastUpdateTime;
		_energyMultiplier = 1;
		_isPackageActive = false;
	}
	
	public DateTime PackageLastActiveTime
	{
		get{return _packageLastActiveTime;}
		set{_packageLastActiveTime = value;}	
	}
	
	public int PackageActiveTimeInHrs
	{
		get{return _packageActiveTimeInHrs;}
		set{_packageActiveTimeInHrs = value;}	
	}
	
	public bool IsPackageActive
	{
		get{return _isPackageActive;}
		set{_isPackageActive = value;}
	}
	
	public int TotalEnergy
	{
		get{return _totalEnergy;}
		// The old value is checked before clamping. Dropping from exactly 100 restarts the clock
		// at UTC now and saves career data. The new value is then clamped to 0–100, and
		// TableTennisCareerData.DelegateUpdate runs on every set. For example, 100 to 95 stamps
		// the time and saves, while 80 to 150 stores 100.
		set
		{	
			if(_totalEnergy == 100  && value < 100)
			{
				_lastUpdateTime = System.DateTime.UtcNow;
				DataManager.instance.WriteCareerData();
			}
			
			_totalEnergy = Mathf.Clamp(value,0,100);
			
			TableTennisCareerData.DelegateUpdate();
				
		}		
	}
	
	public int EnergyMultiplier
	{
		get{return _energyMultiplier;}
		set{_energyMultiplier = value;}
	}
	
	public int SingleEnergyMinutes
	{
		get{return _singleEnergyMinutes;}
		set{_singleEnergyMinutes = value;}	
	}
	
	public DateTime LastUpdateTime
	{
		get{return _lastUpdateTime;}
		set{_lastUpdateTime = value;}
	}
}
