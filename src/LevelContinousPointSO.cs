/*
 * Level settings that add whether an AI win resets the point streak.
 */
using UnityEngine;

public class LevelContinousPointSO : BaseLevelSO
{
	public bool isInRow = true;
}
