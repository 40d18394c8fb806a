using System.Collections.Generic;
using System;
using UnityEngine;

public class BoostManager : MonoBehaviour
{
	public static BoostManager Instance;

	public List <BoostInfo> 	boostInfos 			= new List <BoostInfo>();
	public List <BoostType> 	appliedBoosts 		= new List <BoostType>();
	

    private void Awake()
    {
        Instance = this;
    }

    // Beginning of every level.
    public void ResetBoost()
    {
    	// Clears only this level's selection; stored counts are untouched.
    	appliedBoosts.Clear ();
    }

    /// <summary>
    /// Determines whether this instance is boost unlocked the specified type.
    /// </summary>
    /// <returns><c>true</c> if this instance is boost unlocked the specified type; otherwise, <c>false</c>.</returns>
    /// <param name="type">Type.</param>
    public bool IsBoostUnlocked(BoostType type)
    {
        for (int i = 0; i < boostInfos.Count; i++)
        {
            if (boostInfos[i].type == type)
            {
                // The first entry of the type decides. It unlocks once levels cleared reaches
                // unlockLevelNo, so 3 unlocks after the third clear; unknown types stay locked.
                return LevelUnlockManager.instance.noOfLevelCleared >= boostInfos[i].unlockLevelNo;
            }
        }

        return false;
    }

    /// <summary>
    /// Gets the boost unlock level.
    /// </summary>
    /// <returns>The boost unlock level.</returns>
    /// <param name="type">Type.</param>
    public int GetBoostUnlockLevel(BoostType type)
    {
        for (int i = 0; i < boostInfos.Count; i++)
        {
            if (boostInfos[i].type == type)
            {
                return boostInfos[i].unlockLevelNo;
            }
        }

        // -1 marks a type with no entry in boostInfos.
        return -1;
    }
    
    /// <summary>
    /// Gets the name of the boost.
    /// </summary>
    /// <returns>The boost name.</returns>
    /// <param name="type">Type.</param>
    public string GetBoostName(BoostType type)
    {
    	for(int i = 0; i < boostInfos.Count; i++)
    	{
    		if(boostInfos[i].type == type)
    		{
    			return boostInfos[i].name;
    		}
    	}

    	return string.Empty;
    }

    //GET
    public int GetBoostCount(BoostType type)
    {
    	// Counts live in the player data, not in boostInfos.
    	return DataManager.instance.levelPlayerData.GetBoostCount (type);
    }

    //SET
    public void SetBoostCount(BoostType type, int val)
    {
    	DataManager.instance.levelPlayerData.SetBoostCount(type, val);
    }

    //Subtracts "1" from selected boosts' count when service started in level modes (ai, multiplayer).
    public void SubtractAppliedBoosts()
    {
    	// One is taken per list entry, so a type listed twice loses two. No lower bound is applied
    	// here.
    	for(int i = 0; i < appliedBoosts.Count; i++)
    	{
    		SetBoostCount(appliedBoosts[i], GetBoostCount(appliedBoosts[i]) - 1);
    	}
    }
}

[Serializable]
public class BoostInfo
{
	public BoostType	type;
	public string		name;
	public int			unlockLevelNo;
	public int			scToBuy;
	public int			countToAdd;
}
