using UnityEngine;

/// <summary>
/// A room of the room screen. Its scene is not written: the room's object being shown is its load,
/// which the game reads as GameManager.isSceneLoaded.
/// </summary>
public class Room : MonoBehaviour
{
    void OnEnable()
    {
        GameManager.instance.isSceneLoaded = true;
    }
}
