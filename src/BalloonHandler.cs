/*
 * Builds a grid of randomly chosen balloon prefabs under each transform in parents, with totalRow
 * by totalCol balloons per parent, and records every balloon in one shared two-dimensional array.
 * Generate() clears and refills every parent in turn, and each block of totalCol columns in the
 * array belongs to one parent.
 */
using UnityEngine;

public class BalloonHandler : MonoBehaviour
{
    public LevelBalloon levelBalloon;
    public Transform[] parents;
    public BalloonObject[] prefabBalloonObjects;

    int totalRow = 5;
    int totalCol = 4;

    BalloonObject[,] balloonGrid;

    public void Generate()
    {
        // The column count is multiplied by parents.Length, so parent i owns grid columns
        // totalCol*i through totalCol*i+totalCol-1. With 2 parents the array is 5 by 8.
        balloonGrid = new BalloonObject[totalRow,totalCol*parents.Length];

        for (int i = 0; i < parents.Length; i++)
        {
            Generate(i);
        }
    }

    void Generate(int i)
    {
        Transform parent = parents[i];
        DestroyChilds(parent);

        float spacing = 0.875f;
        // This centres the block on its parent. With 4 columns startX is -1.75+0.4375 = -1.3125,
        // so the balloons sit at x -1.3125, -0.4375, 0.4375 and 1.3125, and rows run from -1.75 to
        // 1.75.
        float startX = -(totalCol * 0.5f) * spacing + spacing * 0.5f;
        float startY = -(totalRow * 0.5f) * spacing + spacing * 0.5f;

        for (int row = 0; row < totalRow; row++)
        {
            for (int col = 0; col < totalCol; col++)
            {
                BalloonObject balloon = Instantiate(GetBalloonObjectToGenerate(), parent);
                balloon.transform.localRotation = Quaternion.identity;
                balloon.transform.localPosition = new Vector3(startX + col * spacing,startY + row * spacing);
                // Init receives the column local to this parent, not the grid column used in
                // balloonGrid.
                balloon.Init(row, col, this, true, levelBalloon.respawnTimeUpgrade.time);

                balloonGrid[row, totalCol*i + col] = balloon;
            }
        }
    }

    BalloonObject GetBalloonObjectToGenerate()
    {
        // The int overload of Random.Range excludes 3, so only prefab indices 0 to 2 are ever
        // picked and the array needs at least three entries.
        return prefabBalloonObjects[Random.Range(0, 3)];
    }

    void DestroyChilds(Transform t)
    {
        for (int i = t.childCount-1; i >= 0; i--)
        {
            Destroy(t.GetChild(i).gameObject);
        }
    }
}
