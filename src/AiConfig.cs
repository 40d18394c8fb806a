/*
 * Holds tuning data for an AI opponent that can be edited in the inspector: integer and float
 * ranges grouped into speed, service and return settings inside an AiConfig asset.
 * AiConfigReferences is a second asset that gathers named AiConfig packs into separate arrays, one
 * per category, plus a flat array of configs.
 */
using UnityEngine;

[System.Serializable]
public class MinMax
{
    /// <summary>
    /// The Range attributes only limit the inspector sliders. Nothing here keeps minValue at or
    /// below maxValue, so a pair such as 80 and 20 is accepted as is.
    /// </summary>
    [Range(0, 100)]public int minValue;
    [Range(0, 100)]public int maxValue = 100;

    public MinMax()
    {

    }
    public MinMax(int min, int max)
    {
        minValue = min;
        maxValue = max;
    }
}
[System.Serializable]
public class MinMaxFloat
{
    [Range(0, 20f)]public float minValue;
    [Range(0, 20f)]public float maxValue = 20f;

    public MinMaxFloat()
    {

    }
    public MinMaxFloat(float min, float max)
    {
        minValue = min;
        maxValue = max;
    }
}
[System.Serializable]
public class AiService
{
    [Range(0, 100)]public int playerDirection = 50;
}
[System.Serializable]
public class AiReturn
{
    /// <summary>
    /// These defaults apply when a new instance is constructed. When Unity deserializes an
    /// instance, the stored values replace them.
    /// </summary>
    public AiReturn()
    {
        ballInTheNet = new MinMax(0, 20);
        outsideTheTable = new MinMax(20, 50);
        l_leftSide = new MinMax(0, 100);
        c_leftSide = new MinMax(0, 50);
        c_rightSide = new MinMax(50, 100);
        r_rightSide = new MinMax(0, 100);
        // A directHit range of 0 to 0 means both ends are zero.
        directHit = new MinMax(0, 0);
        playerDirection = new MinMax(50, 70);
        randomDirection = new MinMax(70, 100);
        rallyCount = new MinMax(2, 5);
        missSwing = new MinMax(0, 50);
        missPowerShot = new MinMax(0, 50);
    }
    public MinMax ballInTheNet;
    [Space]public MinMax outsideTheTable;
    /// <summary>
    /// The four side ranges are hidden in the inspector, so they keep their constructor or
    /// serialized values and cannot be edited there.
    /// </summary>
    [Header("Left"),HideInInspector] public MinMax l_leftSide;
    [Header("Center"),HideInInspector]public MinMax c_leftSide;
    [HideInInspector]public MinMax c_rightSide;
    [Header("Right"),HideInInspector]public MinMax r_rightSide;
    [Space]public MinMax directHit;
    public MinMax playerDirection;
    public MinMax randomDirection;
    [Space]public MinMax rallyCount;
    [Space,Header("Individual")]public MinMax missSwing;
    public MinMax missPowerShot;
}
[System.Serializable]
public class AiSpeed
{

    [Range(1f, 1.65f)]
    public float gameSpeed = 1.35f;

    /// <summary>
    /// This header text is only a label. The real slider limits come from the MinMaxFloat Range of
    /// 0 to 20.
    /// </summary>
    [Header("Keep Range from [ 2.25, 16 ]")]
    public MinMaxFloat movementSpeed = new MinMaxFloat(3f, 7f);

    [Header("Keep Range from [ 0.5, 0.03 ]")]
    public MinMaxFloat hitSpeed = new MinMaxFloat(0.3f, 0.1f);
}
[CreateAssetMenu]
public class AiConfig : ScriptableObject
{
    public AiSpeed aiSpeed;
    [Space]public AiService aiService;
    [Space]public AiReturn aiReturn;
}
[System.Serializable]
public class AiConfigPack
{
    public string name;
    public AiConfig aiConfiguration;
}
[CreateAssetMenu]
public class AiConfigReferences : ScriptableObject
{
    public AiConfigPack[] quickPlayConfigs;
    public AiConfigPack[] warmUpConfigs;
    public AiConfigPack[] localConfigs;
    public AiConfigPack[] stateConfigs;
    public AiConfigPack[] interStateConfigs;
    public AiConfigPack[] continentalConfigs;
    public AiConfigPack[] internationalConfigs;

    public AiConfig[] allReferences;
}
