using UnityEngine;

/// <summary>
/// The Wi-Fi match's link to the other player. Wi-Fi play (issue 22) brings it in; until then no Wi-Fi
/// match runs, so no opponent is connected and there is nothing to disconnect.
/// </summary>
public class MultiplayerManager : MonoBehaviour
{
    public static MultiplayerManager Instance;

    public bool IsOpponentConnected()
    {
        return false;
    }

    public void Disconnect()
    {
    }
}
