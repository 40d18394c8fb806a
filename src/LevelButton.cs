/*
 * Component for a level button; it declares no members.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
}
