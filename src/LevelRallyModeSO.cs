/*
 * Adds no fields; LevelRallyMode.InitLevel requires its level asset to be this type, including for
 * the tutorial subclasses.
 */
using UnityEngine;

public class LevelRallyModeSO : BaseLevelSO
{
}
