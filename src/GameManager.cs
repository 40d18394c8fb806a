using UnityEngine;

/// <summary>
/// The game's settings and shared gameplay places: the selected profile, the input and effect
/// switches, where the players stand at the start of a point.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public PlayerProfile currentSelectedProfile;

    public bool isSwipeOn;
    public bool isTaped;
    public bool isSpecialEffectsOn = true;
    public bool isGameOver;
    /// <summary>Whether the room being shown has loaded (set false while one loads).</summary>
    public bool isSceneLoaded;

    public Transform initPositionAI;
    public Transform initPositionUser;

    /// <summary>The table, net, ball and camera that every match and level plays with.</summary>
    public GameObject[] gameplayGenerals;

    void Awake()
    {
        instance = this;
    }

    /// <summary>How far the target lies from the origin along the origin's own direction: positive in front.</summary>
    public float GetDotValue(Transform origin, Transform target, Vector3 direction)
    {
        return Vector3.Dot(origin.TransformDirection(direction), target.position - origin.position);
    }

    /// <summary>Shows or hides the shared gameplay objects; a new game is not over.</summary>
    public void ActivateGameplayGenerals(bool isActive, bool isNewGame)
    {
        foreach (GameObject general in gameplayGenerals)
            general.SetActive(isActive);
        if (isNewGame)
            isGameOver = false;
    }
}
