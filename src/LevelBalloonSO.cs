/*
 * Adds no fields; LevelBalloon.InitLevel requires its level asset to be this type.
 */
using UnityEngine;

public class LevelBalloonSO : BaseLevelSO
{

}
