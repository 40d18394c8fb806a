/*
 * A plain result record for a finished level, where totalPoints is filled in as points plus
 * timeReward.
 */
using UnityEngine;

[System.Serializable]
public class LevelReward
{
	public int points = 0;
	public int timeReward = 0;
	public int totalPoints = 0;
}
