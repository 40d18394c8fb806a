// Replacement for the studio's local-network library (TAG.LocalNetwork.Peer2Peer: NetworkManager and
// Server), with only what the game calls. The games on this machine meet in one folder (the
// TABLETENNIS_LAN setting, shared with the Wi-Fi plugin's stand-in): a hosted game writes a file
// there with its name and its TCP address on the loopback address; a refresh reads those files; a
// connection is a TCP connection. The games speak in lines: the host answers a connection with ACCEPT,
// or FULL once it has its player, then either side sends NAME <name>, FLAG <country> and INIT.
// Everything reaches the game in a frame, on the main thread, never inside the call: a found server
// through onServerFound, and the legacy network messages (OnServerInitialized, OnPlayerConnected,
// OnConnectedToServer, OnFailedToConnect) and a received name (OnOpponentName) on every behaviour, as
// Unity's legacy networking sends its messages.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using com.tag.jaywifidemo;
using UnityEngine;

namespace TAG.LocalNetwork.Peer2Peer
{
    /// <summary>A game hosted on the local network: its name and where to connect to it.</summary>
    public class Server
    {
        public string name;
        public string address;
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager Instance;

        public delegate void OnServerFound(Server server);
        public static event OnServerFound onServerFound;

        /// <summary>While set, a refresh reports the servers it finds.</summary>
        public bool isNewServerFound;

        /// <summary>Whether the other game is connected: the host's player, or the host that let this game in.</summary>
        public bool isConnected { get; private set; }

        TcpListener listener;
        string serverFile;
        Socket peer;
        readonly List<byte> received = new List<byte>();

        void Awake() { Instance = this; }
        void OnApplicationQuit() { DisconnectFromNetwork(); }
        void OnDestroy() { DisconnectFromNetwork(); }

        /// <summary>Hosts a game of that name; OnServerInitialized follows.</summary>
        public void InitializeServer(string name)
        {
            DisconnectFromNetwork();
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            serverFile = Path.Combine(LocalArea.Folder, Guid.NewGuid().ToString("N") + ".server");
            File.WriteAllText(serverFile, name + "\n" + listener.LocalEndpoint);
            Engine.Later(0f, () => Raise("OnServerInitialized", null));
        }

        /// <summary>Looks for the games hosted on this machine: onServerFound gets each of them on the next frame.</summary>
        public void RefreshServers()
        {
            isNewServerFound = true;
            Engine.Later(0f, () =>
            {
                foreach (string file in Directory.GetFiles(LocalArea.Folder, "*.server").Where(f => f != serverFile))
                {
                    string[] lines = File.ReadAllLines(file);
                    if (isNewServerFound && onServerFound != null && lines.Length == 2)
                        onServerFound(new Server { name = lines[0], address = lines[1] });
                }
            });
        }

        /// <summary>Connects to a server's address; OnConnectedToServer or OnFailedToConnect follows.</summary>
        public void ConnectToServer(string address)
        {
            DisconnectFromNetwork();
            peer = new Socket(SocketType.Stream, ProtocolType.Tcp);
            try { peer.Connect(IPEndPoint.Parse(address)); }
            catch (SocketException)
            {
                Close();
                Engine.Later(0f, () => Raise("OnFailedToConnect", NetworkConnectionError.ConnectionFailed));
            }
        }

        /// <summary>Stops the search, the hosting and the connection.</summary>
        public void DisconnectFromNetwork()
        {
            isNewServerFound = false;
            if (listener != null)
            {
                listener.Stop();
                File.Delete(serverFile);
                listener = null;
                serverFile = null;
            }
            Close();
        }

        public void SendMyName(string name) { Send("NAME " + name); }
        public void SendMyFlag(int CountryCode) { Send("FLAG " + CountryCode); }
        public void InitGame() { Send("INIT"); }

        void Update()
        {
            if (listener != null && listener.Pending())
            {
                Socket player = listener.AcceptSocket();
                if (peer != null)
                {
                    Send(player, "FULL");
                    player.Close();
                }
                else
                {
                    peer = player;
                    isConnected = true;
                    Send("ACCEPT");
                    Raise("OnPlayerConnected", new NetworkPlayer());
                }
            }
            while (peer != null && peer.Poll(0, SelectMode.SelectRead))
            {
                byte[] buffer = new byte[Math.Max(1, peer.Available)];
                int count;
                try { count = peer.Receive(buffer); } catch (SocketException) { count = 0; }
                if (count == 0) { Close(); return; }
                received.AddRange(buffer.Take(count));
                int end;
                while (peer != null && (end = received.IndexOf((byte)'\n')) >= 0)
                {
                    string line = Encoding.UTF8.GetString(received.GetRange(0, end).ToArray());
                    received.RemoveRange(0, end + 1);
                    Receive(line);
                }
            }
        }

        // FLAG and INIT arrive too: nothing in the game takes them
        void Receive(string line)
        {
            string[] parts = line.Split(new[] { ' ' }, 2);
            if (parts[0] == "ACCEPT")
            {
                isConnected = true;
                Raise("OnConnectedToServer", null);
            }
            else if (parts[0] == "FULL")
            {
                Close();
                Raise("OnFailedToConnect", NetworkConnectionError.TooManyConnectedPlayers);
            }
            else if (parts[0] == "NAME" && parts.Length > 1)
                Raise("OnOpponentName", parts[1]);
        }

        void Send(string line)
        {
            if (isConnected) Send(peer, line);
        }

        static void Send(Socket socket, string line)
        {
            try { socket.Send(Encoding.UTF8.GetBytes(line + "\n")); } catch (SocketException) { }
        }

        void Close()
        {
            if (peer != null) peer.Close();
            peer = null;
            isConnected = false;
            received.Clear();
        }

        /// <summary>A message to every behaviour of the active objects.</summary>
        static void Raise(string message, object value)
        {
            foreach (GameObject go in Engine.AllObjects().ToArray())
                go.SendMessage(message, value);
        }
    }
}
