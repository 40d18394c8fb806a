using UnityEngine;

/// <summary>The practice hints: the animations that show the player how to move, serve and return.</summary>
public class PracticeModeManager : MonoBehaviour
{
    public static PracticeModeManager instance;

    public GameObject batRoamingAnimation;
    public GameObject ServiceAnimationStraightForLevel;
    public GameObject returnAnimationForLevel;

    void Awake()
    {
        instance = this;
    }
}
