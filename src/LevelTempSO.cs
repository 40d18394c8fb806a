/*
 * Adds no fields; LevelTemp.InitLevel requires its level asset to be this type.
 */
using UnityEngine;

public class LevelTempSO : BaseLevelSO
{
}
