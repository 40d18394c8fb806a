using UnityEngine;

/// <summary>The strikers of a Wi-Fi match; PlayerSide is the side of the table this device plays.</summary>
public class NetworkPlayers : MonoBehaviour
{
    public static NetworkPlayers Instance;

    public PlayerSide PlayerSide;

    void Awake()
    {
        Instance = this;
    }
}
