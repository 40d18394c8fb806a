/*
 * Holds the data a level asset supplies: the mode that selects upgrade configs, level and UI
 * prefabs, target points, opponent type, constraints and time.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseLevelSO : ScriptableObject
{
    public LevelMode mode;
    public BaseLevel prefabLevel;
    public BaseLevelUI prefabUI;
    public DifficultyLevel difficultyLevel;
    public int targetPoint;
    public LevelPlayerType opponenetPlayerType = LevelPlayerType.AI;
    public List<LevelConstraints> constraints = new List<LevelConstraints>();
    public int time = 60;
}
