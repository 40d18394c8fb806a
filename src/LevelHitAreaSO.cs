/*
 * Hit-area level settings: the target count, the streak rule, the spawn placement, the width and x
 * ranges, the colour and the prefab.
 */
using UnityEngine;

public class LevelHitAreaSO : BaseLevelSO
{
	public int targetHitCount;
	public bool isInRow;

	public Vector3 position;
	public float length;

	public Vector2 minMaxWidth;
	public Vector2 minMaxX;

	public Color c;
	public HitableArea prefabHitableArea;
}
