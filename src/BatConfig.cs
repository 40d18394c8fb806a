using UnityEngine;

/// <summary>Marks a bat of the bat list; the bat's values are in BatsData.</summary>
public class BatConfig : MonoBehaviour
{
}
