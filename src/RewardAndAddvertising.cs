/*
 * Plain settings holder for reward amounts and per-network advertising percentages. Each property
 * stores its value unchecked, and every field stays 0 until a caller assigns it.
 */
using UnityEngine;

public class RewardAndAddvertising  {
	
	int _freeRewardGB;
	int _freeRewardEnergy;
	/// <summary>
	/// Percentages are stored as whole ints; nothing here checks that they lie in 0 to 100 or add
	/// up to any total.
	/// </summary>
	int _chartBoostPercentage;
	int _revMobPercentage;
	int _leadboltPercentage;
	int _fbInviteReverd;
	int _fbShareReward;
	
	public RewardAndAddvertising()
	{
	}
	
	public int FreeRewardGB
	{
		get{ return _freeRewardGB; }
		set{_freeRewardGB = value; }
	}
	
	public int FreeRewardEnergy
	{
		get{ return _freeRewardEnergy; }
		set{_freeRewardEnergy = value; }
	}
	
	public int ChartBoostPerchantage
	{
		get{ return _chartBoostPercentage; }
		set{_chartBoostPercentage = value; }
	}
	
	public int RevMobPercentage
	{
		get{ return _revMobPercentage; }
		set{_revMobPercentage = value; }
	}
	
	public int LeadboltPercentage
	{
		get{ return _leadboltPercentage; }
		set{_leadboltPercentage = value; }
	}
	
	public int FBInviteReverd
	{
		get{ return _fbInviteReverd; }
		set{_fbInviteReverd = value; }
	}
	
	public int FBShareReward
	{
		get{ return _fbShareReward; }
		set{_fbShareReward = value; }
	}
}
