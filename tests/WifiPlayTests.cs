using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using com.tag.jaywifidemo;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 22: Wi-Fi play, a game hosted on a hotspot, found and joined (WifiManager, OfflineGameStarter).</summary>
    public class WifiPlayTests : IDisposable
    {
        readonly string lan = Path.Combine(Path.GetTempPath(), "tt-lan-" + Guid.NewGuid().ToString("N"));
        readonly Game game;

        public WifiPlayTests()
        {
            Directory.CreateDirectory(lan);
            Environment.SetEnvironmentVariable("TABLETENNIS_LAN", lan);
            game = new Game();
            GameManager.instance.currentSelectedProfile = new PlayerProfile { UserProfileName = "Ann" };
        }

        public void Dispose() { Environment.SetEnvironmentVariable("TABLETENNIS_LAN", null); }

        /// <summary>The join button (the phone's Wi-Fi may first be turned back on), the first game of the list, and the time it takes to join its hotspot.</summary>
        void Join()
        {
            game.Do("call WifiManager OnJoinHotSpot");
            game.Do("run 3");
            game.Do("call WifiListItem OnConnect");
            game.Do("run 3");
        }

        [Fact]
        public void AGameHostedOnAHotspotIsFoundAndJoinedAndBothNamesAreSent()
        {
            using (Peer host = Peer.Host(lan, "PB-Bob-2"))
            {
                game.Do("call WifiManager OnJoinHotSpot");
                game.Do("run 3");
                string screen = game.Screen();
                Assert.Contains("ssidLabel: \"Bob\"", screen);
                Assert.Contains("textFee: \"" + 2500.ToString("N0") + "\"", screen);
                game.Do("call WifiListItem OnConnect");
                game.Do("run 3");
                host.Accept("ACCEPT");
                game.Do("run 0.1");
                Assert.Equal("NAME Ann", host.Read());
                host.Send("NAME Bob");
                game.Do("run 0.1");
                Assert.True(MultiplayerManager.Instance.IsOpponentConnected());
            }
            Assert.Equal("Ann", GuiManager.instance.gamePlayView.userLabel.text);
            Assert.Equal("Bob", GuiManager.instance.gamePlayView.cpuLabel.text);
            Assert.Equal(2500, MultiplayerManager.Instance.betAmount);
            Assert.Equal(4, MultiplayerManager.Instance.sceneID);
            Assert.DoesNotContain("[WifiListView]", game.Screen());
            Assert.False(GuiManager.instance.loaderPopup.gameObject.activeSelf);
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void AGameIsJoinedAfterTheSceneIsMadeAfresh()
        {
            // closing the room selection makes the game's scene afresh
            game.Do("show SelectionView");
            game.Do("show EnvironmentSelectionView");
            game.Do("run 3.5");
            game.Do("call EnvironmentSelectionView CancelSelection");
            game.Do("run 1");
            GameManager.instance.currentSelectedProfile = new PlayerProfile { UserProfileName = "Ann" };
            using (Peer host = Peer.Host(lan, "PB-Bob-2"))
            {
                Join();
                host.Accept("ACCEPT");
                game.Do("run 0.1");
                Assert.Equal("NAME Ann", host.Read());
            }
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void AHostedGameSendsItsNameAndInitGameWhenAPlayerJoins()
        {
            game.Do("call BetView OnSelectBet 1");
            game.Do("call WifiManager OnCreateHotSpot");
            game.Do("run 3");
            Assert.Contains("textMessage: \"waiting for other user to join...\"", game.Screen());
            Assert.Equal("PB-Ann-1", File.ReadAllText(Directory.GetFiles(lan, "*.hotspot").Single()));
            using (Peer player = Peer.Join(lan))
            {
                game.Do("run 0.1");
                Assert.Equal(new[] { "ACCEPT", "NAME Ann", "INIT" }, new[] { player.Read(), player.Read(), player.Read() });
                player.Send("NAME Bob");
                game.Do("run 0.1");
                Assert.Equal("Bob", GuiManager.instance.gamePlayView.cpuLabel.text);
                Assert.True(MultiplayerManager.Instance.IsOpponentConnected());
            }
            Assert.False(GuiManager.instance.loaderPopup.gameObject.activeSelf);
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void TheHotspotsNameCarriesTheProfilesNameAndTheBet()
        {
            string ssid = SSIDTemplate.GenerateSSID("Alexandra Smithson", 3);
            Assert.Equal("PB-Alexandra Smith-3", ssid);
            SSIDTemplate template = SSIDTemplate.GetSSIDTemplate(ssid);
            Assert.Equal("Alexandra Smith", template.name);
            Assert.Equal(3, template.betId);
            Assert.Equal(2, SSIDTemplate.GetSSIDTemplate("PB-Ann-Lee-2").betId);
            Assert.Null(SSIDTemplate.GetSSIDTemplate("HomeWifi"));
            Assert.Null(SSIDTemplate.GetSSIDTemplate("XY-Ann-1"));
            Assert.Null(SSIDTemplate.GetSSIDTemplate("PB-Ann-x"));
        }

        [Fact]
        public void JoiningAHotspotWithoutAGameOrAFullGameEndsInAMessage()
        {
            Peer.Hotspot(lan, "PB-Bob-0");
            Join();
            game.Do("run 16");
            Assert.Contains("labelMessage: \"Sorry ! \\n No Game Found.\"", game.Screen());

            using (Peer host = Peer.Host(lan, "PB-Bob-0"))
            {
                Join();
                host.Accept("FULL");
                game.Do("run 0.1");
                Assert.Contains("labelMessage: \"Sorry, Game is running.\"", game.Screen());
                Assert.False(MultiplayerManager.Instance.IsOpponentConnected());
            }
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void CancellingTheSearchOrTheHostingStopsItAndResetsTheWifi()
        {
            Peer.Hotspot(lan, "PB-Bob-0");
            Join();
            GuiManager.instance.loaderPopup.OnCancel();
            game.Do("run 20");
            string screen = game.Screen();
            Assert.DoesNotContain("No Game Found", screen);
            Assert.DoesNotContain("[WifiListView]", screen);
            Assert.False(WifiAndroidPlugin.IsConnectToHotspot("PB-Bob-0"));
            Assert.True(WifiAndroidPlugin.IsWifiEnabled());

            game.Do("call WifiManager OnCreateHotSpot");
            game.Do("run 3");
            Assert.Single(Directory.GetFiles(lan, "*.server"));
            GuiManager.instance.loaderPopup.OnCancel();
            game.Do("run 3");
            Assert.Empty(Directory.GetFiles(lan, "*.server"));
            Assert.Equal(new[] { "PB-Bob-0" }, Directory.GetFiles(lan, "*.hotspot").Select(File.ReadAllText));
            Assert.True(WifiAndroidPlugin.IsWifiEnabled());
            Assert.False(GuiManager.instance.loaderPopup.gameObject.activeSelf);
            Assert.Empty(Engine.errors);
        }

        /// <summary>The other game, through the meeting folder and the network's lines.</summary>
        sealed class Peer : IDisposable
        {
            TcpListener listener;
            TcpClient client;
            StreamReader reader;
            StreamWriter writer;

            public static void Hotspot(string lan, string ssid)
            {
                File.WriteAllText(Path.Combine(lan, "other.hotspot"), ssid);
            }

            /// <summary>A game hosted on its hotspot, waiting for its player.</summary>
            public static Peer Host(string lan, string ssid)
            {
                Hotspot(lan, ssid);
                Peer peer = new Peer { listener = new TcpListener(IPAddress.Loopback, 0) };
                peer.listener.Start();
                File.WriteAllText(Path.Combine(lan, "other.server"), ssid + "\n" + peer.listener.LocalEndpoint);
                return peer;
            }

            /// <summary>A player connecting to the game hosted in the meeting folder.</summary>
            public static Peer Join(string lan)
            {
                string[] server = File.ReadAllLines(Directory.GetFiles(lan, "*.server").Single());
                TcpClient client = new TcpClient();
                client.Connect(IPEndPoint.Parse(server[1]));
                Peer peer = new Peer();
                peer.Open(client);
                return peer;
            }

            /// <summary>Answers the game that connected (ACCEPT or FULL).</summary>
            public void Accept(string answer)
            {
                Assert.True(listener.Pending());
                Open(listener.AcceptTcpClient());
                Send(answer);
            }

            void Open(TcpClient connected)
            {
                client = connected;
                client.ReceiveTimeout = 5000;
                reader = new StreamReader(client.GetStream());
                writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
            }

            public void Send(string line) { writer.WriteLine(line); }
            public string Read() { return reader.ReadLine(); }

            public void Dispose()
            {
                if (client != null) client.Dispose();
                if (listener != null) listener.Stop();
            }
        }
    }
}
