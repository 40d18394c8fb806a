/*
 * Rally settings: the number of player hits needed, ten unless set otherwise.
 */
using UnityEngine;

public class LevelRallySO : BaseLevelSO
{
	public int targetRally = 10;
}
