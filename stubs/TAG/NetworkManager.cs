// Stands in for the studio's local-network library (TAG.LocalNetwork.Peer2Peer NetworkManager): only
// what the match view calls. No Wi-Fi game runs here, so there is no peer to send to.
using UnityEngine;

namespace TAG.LocalNetwork.Peer2Peer
{
    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Instance;

        /// <summary>Sends the player's country flag to the peer of the network game; without one, nothing goes.</summary>
        public void SendMyFlag(int CountryCode) { }
    }
}
