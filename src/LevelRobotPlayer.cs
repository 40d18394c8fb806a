/*
 * Level player subclass that adds nothing to BaseLevelPlayer beyond an empty constructor.
 */
using UnityEngine;

public class LevelRobotPlayer : BaseLevelPlayer
{

    public LevelRobotPlayer()
    {

    }

}
