using UnityEngine;

/// <summary>The practice hints: the animations that show the player how to move, serve and return.</summary>
public class PracticeModeManager : MonoBehaviour
{
    public static PracticeModeManager instance;

    public GameObject batRoamingAnimation;
    public GameObject ServiceAnimationStraightForLevel;
    public GameObject returnAnimationForLevel;

    [Header("Practice")]
    public GameObject serviceAnimation;
    /// <summary>The strokes one drag of the drag practice must make to pass it.</summary>
    const int DragPracticeStrokes = 3;
    public bool isDragPracticeOver;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A drag of the drag practice ended with that many strokes: enough of them end the practice and
    /// bring the serve's hint, else the roaming bat shows again.
    /// </summary>
    public void OnDragOver(float time, int strokes)
    {
        isDragPracticeOver = strokes >= DragPracticeStrokes;
        batRoamingAnimation.SetActive(!isDragPracticeOver);
        serviceAnimation.SetActive(isDragPracticeOver);
    }

    /// <summary>A drag after the drag practice: the serve's hint gives way to the player's serve.</summary>
    public void DragStart()
    {
        serviceAnimation.SetActive(false);
    }
}
