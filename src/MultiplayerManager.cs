using TAG.LocalNetwork.Peer2Peer;
using UnityEngine;

/// <summary>
/// The Wi-Fi match's link to the other player: the joined game's bet (its room's scene and its golden
/// balls), whether the other game is still connected, and its name on the match view.
/// </summary>
public class MultiplayerManager : MonoBehaviour
{
    public static MultiplayerManager Instance;

    public int sceneID;
    public long betAmount;

    void Awake()
    {
        Instance = this;
    }

    public bool IsOpponentConnected()
    {
        return NetworkManager.Instance.isConnected;
    }

    /// <summary>Leaves the Wi-Fi game: the connection closes and the Wi-Fi is reset.</summary>
    public void Disconnect()
    {
        NetworkManager.Instance.DisconnectFromNetwork();
        WifiManager.Instance.ResetWifiHotspot();
    }

    /// <summary>The other game sent its name: the match view shows both players' names.</summary>
    void OnOpponentName(string opponentName)
    {
        GuiManager.instance.gamePlayView.SetWifiPlayersName(GameManager.instance.currentSelectedProfile.UserProfileName, opponentName);
    }
}
