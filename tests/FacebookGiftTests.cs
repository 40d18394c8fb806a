/*
 * Tests linking a device player to a Facebook account, energy gifts between two friends, and
 * invite rewards. Each test instance points APP42_SERVER_FILE at its own temporary JSON file,
 * which the game uses as its server store. As sets the device and Facebook identity the game reads
 * from environment variables, and Dispose clears them. Two games share one server file by
 * switching identity with As before each Restart, so one test can play both sides of a gift. Store
 * reads the file back to check what the server holds, and writing "down" into the file makes
 * requests fail.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 11: the Facebook link, friends asking each other for energy, and invites.</summary>
    public class FacebookGiftTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, and the Guid gives each instance its
        /// own file, so tests never see each other's server data.
        /// </summary>
        readonly string server = Path.Combine(Path.GetTempPath(), "tt-server-" + Guid.NewGuid().ToString("N") + ".json");

        /// <summary>
        /// The variable is set in the constructor, before any Game starts, so every game in the
        /// test uses this file.
        /// </summary>
        public FacebookGiftTests() { Environment.SetEnvironmentVariable("APP42_SERVER_FILE", server); }

        public void Dispose()
        {
            // Setting each variable to null removes it, so later tests do not inherit an identity
            // or a server file.
            foreach (string name in new[] { "APP42_SERVER_FILE", "TABLETENNIS_DEVICE_ID", "FACEBOOK_USER_ID", "FACEBOOK_USER_NAME", "FACEBOOK_FRIENDS" })
                Environment.SetEnvironmentVariable(name, null);
        }

        /// <summary>This machine's settings for one player: the device and the Facebook account.</summary>
        static void As(string device, string facebookId, string name, string friends)
        {
            Environment.SetEnvironmentVariable("TABLETENNIS_DEVICE_ID", device);
            Environment.SetEnvironmentVariable("FACEBOOK_USER_ID", facebookId);
            Environment.SetEnvironmentVariable("FACEBOOK_USER_NAME", name);
            Environment.SetEnvironmentVariable("FACEBOOK_FRIENDS", friends);
        }

        JObject Store() { return JObject.Parse(File.ReadAllText(server)); }

        /// <summary>A device player who links Facebook from the gift view.</summary>
        static Game Linked(string device, string facebookId, string name, string friends)
        {
            // The game starts as a device-only player. The Facebook identity is set only
            // afterward, so OnLoginToFacebook performs a link rather than the start logging in
            // through Facebook.
            As(device, null, null, null);
            Game game = new Game();
            As(device, facebookId, name, friends);
            game.Do("call GiftView OnLoginToFacebook");
            // This gives the server's answers to the link time to arrive before the game is
            // returned.
            game.Do("run 0.2");
            return game;
        }

        [Fact]
        public void LinkingMovesTheDevicePlayerToItsFacebookUser()
        {
            As("deviceA", null, null, null);
            Game game = new Game();
            // The document id is captured before linking, so the test can check that the same
            // document follows the player to the Facebook user.
            string document = AppWarpManager.Instance.appWarpDatabaseManager.documentId;
            DataManager.instance.levelPlayerData.SC = 77;
            game.Do("show GiftView");
            Assert.Contains("facebookLogin: \"LOGIN WITH FACEBOOK\"", game.Screen());

            As("deviceA", "fbA", "Asha Rao", "fbB");
            game.Do("call GiftView OnLoginToFacebook");
            game.Do("run 0.2");
            JObject users = (JObject)Store()["users"];
            // After linking, the server user is keyed by the Facebook id and keeps the document id
            // in the profile's lastName. The device user is removed, and the password is not the
            // plain id.
            Assert.Equal(document, (string)users["fbA"]["profile"]["lastName"]);
            Assert.Equal("Asha Rao", (string)users["fbA"]["profile"]["firstName"]);
            Assert.NotEqual("fbA", (string)users["fbA"]["password"]);
            Assert.Null(users["deviceA"]);
            Assert.Equal(1, DataManager.instance.GetIntPrefData("IS_FB_LOGGEDIN"));

            game.Restart();
            // The restart logs in through the stored Facebook flag and loads the same document
            // with SC 77.
            Assert.Equal(document, AppWarpManager.Instance.appWarpDatabaseManager.documentId);
            Assert.Equal(77, DataManager.instance.levelPlayerData.SC);
            Assert.True(AppWarpManager.Instance.appWarpDatabaseManager.isDataLoaded);
        }

        [Fact]
        public void ALinkedPlayerOnASecondDeviceGetsTheirOwnDocument()
        {
            Linked("deviceA", "fbA", "Asha", "");
            string document = AppWarpManager.Instance.appWarpDatabaseManager.documentId;
            DataManager.instance.levelPlayerData.PC = 120;

            // A second device with the same Facebook id ends on the document that deviceA linked,
            // and its map shows the PC of 120.
            Game game = Linked("deviceB", "fbA", "Asha", "");
            Assert.Equal(document, AppWarpManager.Instance.appWarpDatabaseManager.documentId);
            Assert.Equal(1, DataManager.instance.GetIntPrefData("IS_FB_LOGGEDIN"));
            game.Do("call LevelSelectionView ShowView");
            Assert.Contains("textPC: \"120\"", game.Screen());
        }

        [Fact]
        public void FriendsAskForEnergyAcceptAndClaim()
        {
            Game a = Linked("deviceA", "fbA", "Asha", "fbB");
            DataManager.instance.levelPlayerData.SC = 77;
            DataManager.instance.levelPlayerData.energy = 4;
            // The energy of 4 is stored here, which makes the later claim's 4 + 1 = 5 checkable.
            DataManager.instance.levelPlayerData.UpdateEnergyData();
            Game b = Linked("deviceB", "fbB", "Ben", "fbA");
            string documentB = AppWarpManager.Instance.appWarpDatabaseManager.documentId;

            // Switching identity before Restart makes the same data folder start again as Asha.
            As("deviceA", "fbA", "Asha", "fbB");
            a = a.Restart();
            a.Do("show GiftView");
            Assert.Contains("FacebookFriendGift(Clone)/playerName: \"Ben\"", a.Screen());
            a.Do("call FacebookFriendGift AddFriend");
            a.Do("call GiftView OnSendButtonClicked");
            // Sending records Ben's id in Asha's pending list, and after a second of frames his
            // entry leaves the view.
            Assert.Contains("fbB", DataManager.instance.levelPlayerData.facebookFriendsId);
            a.Do("run 1");
            Assert.DoesNotContain("FacebookFriendGift(Clone)", a.Screen());

            As("deviceB", "fbB", "Ben", "fbA");
            b = b.Restart();
            b.Do("show GiftView");
            b.Do("call GiftView OnSendGiftToFriend");
            Assert.Contains("GiftRequestFriend(Clone)/playerName: \"Asha\"", b.Screen());
            b.Do("call GiftRequestFriend OnAcceptGiftRequest");
            b.Do("run 0.2");
            // The server store is read directly, so the accepted request is checked as saved
            // there, not only in Ben's memory.
            JObject documents = (JObject)Store()["storage"]["TEST"]["Levels"];
            Assert.Equal(50, (int)documents[documentB]["sc"]);
            Assert.Empty((JArray)documents[documentB]["facebookFriendsId"]);

            As("deviceA", "fbA", "Asha", "fbB");
            a = a.Restart();
            // Asha's pending list is empty after her restart, following Ben's accept.
            Assert.Empty(DataManager.instance.levelPlayerData.facebookFriendsId);
            a.Do("show GiftView");
            a.Do("call GiftView OnReceivedGiftFromFriends");
            Assert.Contains("GiftResponseFriend(Clone)/playerName: \"Ben\"", a.Screen());
            a.Do("call GiftResponseFriend OnClaimGift");
            Assert.Equal(5, DataManager.instance.levelPlayerData.energy);
            // The claim adds one energy, 4 to 5, and sets energyTime to "-1".
            Assert.Equal("-1", DataManager.instance.levelPlayerData.energyTime);
            a.Do("run 1");
            Assert.Contains("message: \"No REceived Gifts\"", a.Screen());
            a.Restart();
            Assert.Equal(5, DataManager.instance.levelPlayerData.energy);
            // SC is still 77, so the claim changed only the energy.
            Assert.Equal(77, DataManager.instance.levelPlayerData.SC);
        }

        [Fact]
        public void WhatTheServerFailsToAnswerCanBeAskedAgainAndGivesTheEnergyOnce()
        {
            Game game = Linked("deviceA", "fbA", "Asha", "fbB");
            DataManager.instance.levelPlayerData.energy = 3;
            DataManager.instance.SetStringPrefData("fbB", "1000");  // fbB was asked and has given
            // The view is kept by reference so its loading panel can be checked directly.
            GiftView view = (GiftView)TableTennisHost.Host.Find("GiftView");
            string store = File.ReadAllText(server);

            // the server is down: the friends do not come and the panel is free again
            File.WriteAllText(server, "down");
            game.Do("show GiftView");
            game.Do("run 0.2");
            // A failed friends request must still free the loading panel. Otherwise the view would
            // stay blocked.
            Assert.False(view.loadingPanel.activeSelf);
            File.WriteAllText(server, store);
            game.Do("call GiftView OnReceivedGiftFromFriends");
            game.Do("run 0.2");
            Assert.Contains("GiftResponseFriend(Clone)/playerName: \"fbB\"", game.Screen());

            File.WriteAllText(server, "down");
            game.Do("call GiftResponseFriend OnClaimGift");
            game.Do("run 0.2");
            // A claim the server does not take leaves the energy at 3, so the same claim can be
            // made again.
            Assert.Equal(3, DataManager.instance.levelPlayerData.energy);
            File.WriteAllText(server, store);
            game.Do("call GiftResponseFriend OnClaimGift");
            game.Do("run 0.2");
            Assert.Equal(4, DataManager.instance.levelPlayerData.energy);
            // The retry gives exactly one energy, both in memory and in the server's copy of the
            // document.
            Assert.Equal(4, (int)Store()["storage"]["TEST"]["Levels"][AppWarpManager.Instance.appWarpDatabaseManager.documentId]["energy"]);
        }

        [Fact]
        public void InvitesPayTwentyGoldenBallsAFriend()
        {
            As("deviceA", "fbA", "Asha", "f1,f2,f3");
            Game game = new Game();
            game.Do("key Space");
            // The first invite pays nothing and leaves the achievement at 0.
            game.Do("call FacebookManager1 InviteFriends");
            Assert.Equal(500, DataManager.instance.tableTennisData.TotalPoints);
            Assert.Equal(0, DataManager.instance.achievementData.GetAchievement(AchievementType.INVITE_FRIENDS).Value);
            game.Do("call FacebookManager1 InviteFriends");
            // The second invite pays 20 for each of the three ids in FACEBOOK_FRIENDS: 500 + 60 =
            // 560. The achievement counts the same three.
            Assert.Equal(560, DataManager.instance.tableTennisData.TotalPoints);
            Assert.Equal(3, DataManager.instance.achievementData.GetAchievement(AchievementType.INVITE_FRIENDS).Value);
            game.Restart();
            // The paid balance survives a restart.
            Assert.Equal(560, DataManager.instance.tableTennisData.TotalPoints);
        }
    }
}
