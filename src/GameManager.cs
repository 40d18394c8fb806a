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

    [Header("Match")]
    public MatchMode matchMode;
    public DifficultyLevel difficultyLevel;
    public int noOfPointsToWin;
    public TennisPlayers frontPlayer;
    public bool isGameRunning;
    public bool isPlayerTurn;
    public bool isServiceStarted;
    public bool isServiceOver;
    public bool isBallSpinning;
    public float gameSpeed;
    public int UserSet;
    public int CpuSet;
    public Player winningPlayer;
    /// <summary>A career match of a tournament (not of the warm-up's single matches).</summary>
    public bool isTournamentMatch;
    /// <summary>The bat the player has chosen.</summary>
    public int selectedRacket;

    public static event OnPowerShotBarAnimation onPowerShotBarAnimation;
    public delegate void OnPowerShotBarAnimation(float time);

    public static void RaiseOnPowerShotBarAnimation(float time)
    {
        if (onPowerShotBarAnimation != null)
        {
            onPowerShotBarAnimation(time);
        }
    }

    /// <summary>The golden balls have changed.</summary>
    public static event OnGBUpdate onGBUpdate;
    public delegate void OnGBUpdate();

    public static void RaiseOnGBUpdate()
    {
        if (onGBUpdate != null)
        {
            onGBUpdate();
        }
    }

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

    /// <summary>
    /// A new match: no set won, no rally running, the speed of the chosen difficulty (as a level's
    /// difficulty gives it).
    /// </summary>
    public void InitConfig()
    {
        UserSet = 0;
        CpuSet = 0;
        isGameRunning = false;
        isServiceStarted = false;
        isServiceOver = false;
        gameSpeed = difficultyLevel == DifficultyLevel.HARD ? 1.45f : difficultyLevel == DifficultyLevel.MEDIUM ? 1.35f : 1.2f;
        SetGameSpeed(1);
    }

    /// <summary>The fraction scales the difficulty's speed, e.g. 0.25 on EASY gives timeScale 0.3.</summary>
    public void SetGameSpeed(float fraction)
    {
        Time.timeScale = fraction * gameSpeed;
    }

    /// <summary>Whether a message, question or the store is open over the screens, taking their back key.</summary>
    public bool IsAnyPopupActive()
    {
        GuiManager gui = GuiManager.instance;
        return gui.popUpMessagePanel.gameObject.activeSelf || gui.buttonMessagePopup.gameObject.activeSelf
            || gui.confirmationDialog.gameObject.activeSelf || gui.inAppView.gameObject.activeSelf;
    }
}
