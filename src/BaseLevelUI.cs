/*
 * Empty base type that the level-specific UI panels derive from.
 */
using UnityEngine;

public class BaseLevelUI : MonoBehaviour
{

}
