// Stand-in for Unity's legacy networking types (NetworkPlayer, NetworkConnectionError, BitStream,
// NetworkMessageInfo). The messages that carry them (OnPlayerConnected, OnFailedToConnect ...) come
// from the local-network library's replacement (stubs/TAG).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A player connected to this game's server.</summary>
    public struct NetworkPlayer { }

    public enum NetworkConnectionError { ConnectionFailed = 15, TooManyConnectedPlayers = 18 }

    /// <summary>A network view's state: values written are read back in the same order.</summary>
    public class BitStream
    {
        readonly Queue<Vector3> values = new Queue<Vector3>();
        public bool isWriting;
        public void Serialize(ref Vector3 value) { if (isWriting) values.Enqueue(value); else value = values.Dequeue(); }
    }

    public struct NetworkMessageInfo { }
}
