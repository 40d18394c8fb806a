/*
 * Cricket level settings: one RunAreaData per spawned area, giving its placement, size, colour and
 * the runs it awards.
 */
using UnityEngine;

public class LevelCricketSO : BaseLevelSO
{
    public RunAreaData[] data;
    public HitableArea prefabHitableArea;
}

[System.Serializable]
public class RunAreaData
{
    public Vector3 position;
	public float width;
    public float length;
    public Color color;
    public int run;
}
