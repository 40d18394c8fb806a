/*
 * Covers the friends' leaderboard, a promotion tile built from saved data, and the saved play-time
 * total. The board test feeds LoadBorad a friend list and the player, then reads the rows back
 * from Screen by their path prefix. The promotion test writes an image file and a PlayerPrefs
 * entry, then restarts so the game builds the tile at startup. The play-time test relies on
 * Engine.Quit to store GAME_TIME. Host.Find returns the live component, so fields not shown on
 * screen can be checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TableTennisHost;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 23: the friends' leaderboard, the saved promotions and the level-mode play time.</summary>
    public class LeaderboardPromotionTests
    {
        static FacebookFriend Friend(string firstName, string lastName, string score)
        {
            return new FacebookFriend { firstName = firstName, lastName = lastName, score = score, profilePictureLink = "https://photos/" + firstName };
        }

        [Fact]
        public void TheBoardRanksThePlayerAmongFriendsByScore()
        {
            Game game = new Game();
            LeaderboardView board = (LeaderboardView)Host.Find("LeaderboardView");
            FacebookUser player = new FacebookUser { firstName = "Asha", lastName = "Rao", score = "450", profilePictureLink = "https://photos/Asha" };
            board.LoadBorad(new List<FacebookFriend> { Friend("Ben", "Das", "90"), Friend("Cara", "Ng", "1200"), Friend("Dev", "Roy", "300") }, player);
            game.Do("run 0.1");
            const string rowPath = "GuiManager/leaderboardView/content/";
            // Keeps only the board's row lines and cuts the shared prefix and any trailing
            // carriage return, so the rows compare exactly.
            string[] rows = game.Screen().Split('\n').Where(l => l.StartsWith(rowPath)).Select(l => l.Substring(rowPath.Length).TrimEnd('\r')).ToArray();
            // Scores are ranked as numbers, not text: 1200, 450, 300, 90, where a text order would
            // put "90" first; the player's row takes its place by score among the friends.
            Assert.Equal(new[] { "1/rank: \"1\"", "1/name: \"Cara Ng\"", "1/score: \"1200\"", "2/rank: \"2\"", "2/name: \"Asha Rao\"", "2/score: \"450\"",
                "3/rank: \"3\"", "3/name: \"Dev Roy\"", "3/score: \"300\"", "4/rank: \"4\"", "4/name: \"Ben Das\"", "4/score: \"90\"" }, rows);
            // The second row is the player's, and its picture must have loaded into a texture.
            Assert.NotNull(board.content.GetChild(1).GetComponent<LeaderBordItem>().photo.mainTexture);

            // With no friends only the player's row remains; showing the store over the board and
            // pressing Escape leaves that row in place, and only after the store closes does
            // Escape close the board.
            board.LoadBorad(new List<FacebookFriend>(), player);
            game.Do("show InAppView");
            game.Do("key Escape");
            string screen = game.Screen();
            Assert.Contains("leaderboardView/content/1/name: \"Asha Rao\"", screen);
            Assert.DoesNotContain("content/2/", screen);
            game.Do("call InAppView OnClose");
            game.Do("run 1");
            game.Do("key Escape");
            Assert.DoesNotContain("[LeaderboardView]", game.Screen());
        }

        [Fact]
        public void ASavedPromotionBuildsItsTileThatOpensItsAddress()
        {
            Game game = new Game();
            // Without saved promotion data, six seconds of running must create no tile and log no
            // errors.
            game.Do("run 6");
            Assert.Empty(Engine.errors);
            Assert.DoesNotContain("[PromotionItemView]", game.Screen());

            Directory.CreateDirectory(Path.Combine(game.dataFolder, "PromotionImage"));
            // a PNG's signature and the start of its header: 4 x 2 pixels
            File.WriteAllBytes(Path.Combine(game.dataFolder, "PromotionImage", "racing.png"),
                new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 4, 0, 0, 0, 2 });
            // Colour components are on a 0 to 255 scale: 255, 0, 51 map to 1, 0, 0.2, the border
            // and particle start colours expected below.
            PlayerPrefs.SetString("PromotionData", "[{\"appUrl\":\"market://details?id=racing\",\"imgPath\":\"racing.png\",\"index\":0,\"color\":{\"r\":255,\"g\":0,\"b\":51}}]");
            game = game.Restart();
            Assert.Contains("PromotionManager/panel/PromotionItem(Clone): [PromotionItemView]", game.Screen());
            PromotionItemView tile = (PromotionItemView)Host.Find("PromotionItemView");
            Assert.Equal(4, tile.imagePromotion.sprite.texture.width);
            Assert.Equal(2, tile.imagePromotion.sprite.texture.height);
            Assert.Equal(new Color(1f, 0f, 0.2f), tile.imageBorder.color);
            Assert.Equal(new Color(1f, 0f, 0.2f), tile.fx.items[0].ps.startColor);
            game.Do("call PromotionItemView OnClick");
            // Clicking the tile opens the saved appUrl, which is the last entry in
            // Application.openedUrls.
            Assert.Equal("market://details?id=racing", Application.openedUrls.Last());
        }

        [Fact]
        public void PlayTimeIsSavedOnQuitAndAddsUpOverRuns()
        {
            Game game = new Game();
            game.Do("run 10");
            // GAME_TIME is stored on quit, so ten seconds of play must save a value between 10 and
            // 10.5.
            Engine.Quit();
            float first = PlayerPrefs.GetFloat("GAME_TIME");
            Assert.InRange(first, 10f, 10.5f);
            // A second run of five seconds adds to the saved value rather than replacing it.
            game.Restart().Do("run 5");
            Engine.Quit();
            Assert.InRange(PlayerPrefs.GetFloat("GAME_TIME"), first + 5f, first + 5.5f);
        }
    }
}
