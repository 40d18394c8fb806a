/*
 * Tests the daily reward offer that appears when the level map is shown, driving the game through
 * text commands and reading the rendered screen. LastClaimed edits the saved reward state to a
 * claim some days before the server's time, saves it, and restarts on the same data folder, so
 * each case begins from stored data. AssertToday checks that exactly one day is highlighted.
 * Claims are checked through the currency they pay, the stored day index, persistence across
 * restarts, and a failed save when the store file is unreadable.
 */
using System;
using System.Globalization;
using System.IO;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 9: a reward a day over a 7-day cycle, offered when the map opens.</summary>
    public class DailyRewardTests
    {
        /// <summary>A game whose last claim was that many days before the server's day, at that day index.</summary>
        static Game LastClaimed(int daysAgo, int rewardDayIndex)
        {
            // The first game loads the DataManager singleton, whose record is edited below, saved,
            // and then reloaded by Restart.
            Game first = new Game();
            LevelPlayerData data = DataManager.instance.levelPlayerData;
            data.rewardDayIndex = rewardDayIndex;
            // The gap is measured from the server's time rather than the local clock, so whole
            // days are counted the way the game counts them.
            data.lastLoginDateTime = AppWarpManager.Instance.serverTime.currentDateTime.AddDays(-daysAgo).ToString();
            // Without this save, the restarted game would load the record unchanged and offer the
            // ordinary first-day reward.
            AppWarpManager.Instance.appWarpDatabaseManager.UpdatePlayerData(null, null);
            Game game = first.Restart();
            game.Do("call LevelSelectionView ShowView");
            return game;
        }

        static void AssertToday(Game game, int day)
        {
            string screen = game.Screen();
            Assert.Contains("[DailyRewardView]", screen);
            Assert.Contains("day" + day + "/todayImage: fill 1", screen);
            // Split returns one piece more than the number of matches, so this asserts that only
            // one day carries a todayImage.
            Assert.Equal(1, screen.Split("todayImage").Length - 1);
        }

        [Fact]
        public void ANewPlayerClaimsDayOneAndTheSameDayOffersNothingMore()
        {
            Game game = new Game();
            game.Do("call LevelSelectionView ShowView");
            AssertToday(game, 1);
            Assert.Contains("day7/textPC: \"500\"", game.Screen());
            game.Do("call DailyRewardView OnClaim");
            Assert.DoesNotContain("[DailyRewardView]", game.Screen());
            LevelPlayerData data = DataManager.instance.levelPlayerData;
            Assert.Equal(100, data.PC);
            Assert.Equal(1, data.rewardDayIndex);
            // Only the dates are compared, because the claim time and the time read here differ by
            // seconds.
            Assert.Equal(AppWarpManager.Instance.serverTime.currentDateTime.Date, DateTime.Parse(data.lastLoginDateTime).Date);

            game = game.Restart();
            Assert.Equal(100, DataManager.instance.levelPlayerData.PC);
            game.Do("call LevelSelectionView ShowView");
            Assert.DoesNotContain("[DailyRewardView]", game.Screen());
        }

        [Fact]
        public void AClaimTheServerDoesNotTakeGivesNothingAndCanBeMadeAgain()
        {
            Game game = new Game();
            game.Do("call LevelSelectionView ShowView");
            string storeFile = Path.Combine(game.dataFolder, "App42Server.json");
            string store = File.ReadAllText(storeFile);
            // A non-JSON body makes the store unreadable, so the claim's save fails; "run 0.2"
            // lets the failed answer arrive.
            File.WriteAllText(storeFile, "down");
            game.Do("call DailyRewardView OnClaim");
            game.Do("run 0.2");
            AssertToday(game, 1);
            Assert.Equal(0, DataManager.instance.levelPlayerData.PC);
            // With the index still at -1 and day 1 still offered, the failed claim paid nothing
            // and left the player able to claim again.
            Assert.Equal(-1, DataManager.instance.levelPlayerData.rewardDayIndex);

            // With the original text restored, the retry succeeds. After Restart, PC is 100 rather
            // than 200, so the reward was stored once.
            File.WriteAllText(storeFile, store);
            game.Do("call DailyRewardView OnClaim");
            game.Do("run 0.2");
            Assert.Equal(100, DataManager.instance.levelPlayerData.PC);
            game.Restart();
            Assert.Equal(100, DataManager.instance.levelPlayerData.PC);
            Assert.Equal(1, DataManager.instance.levelPlayerData.rewardDayIndex);
        }

        [Fact]
        public void AClaimADayLaterGivesTheNextDay()
        {
            Game game = LastClaimed(1, 1);
            AssertToday(game, 2);
            game.Do("call DailyRewardView OnClaim");
            Assert.Equal(150, DataManager.instance.levelPlayerData.PC);
            // Both totals start from a new player's zero PC, so day 2 pays 150 PC along with the
            // SC checked here.
            Assert.Equal(55, DataManager.instance.levelPlayerData.SC);
            Assert.Equal(2, DataManager.instance.levelPlayerData.rewardDayIndex);
        }

        [Fact]
        public void TwoDaysOrMoreStartAgainAtDayOne()
        {
            // The last claim was two days ago at index 4, so the streak is broken: day 1 is
            // offered and claiming it stores index 1 again.
            Game game = LastClaimed(2, 4);
            AssertToday(game, 1);
            game.Do("call DailyRewardView OnClaim");
            Assert.Equal(1, DataManager.instance.levelPlayerData.rewardDayIndex);
        }

        [Fact]
        public void AfterTheSeventhDayTheCycleStartsAgain()
        {
            Game game = LastClaimed(1, 6);
            AssertToday(game, 7);
            game.Do("call DailyRewardView OnClaim");
            Assert.Equal(500, DataManager.instance.levelPlayerData.PC);
            // The stored index is the claimed day modulo 7: day 1 stores 1, and day 7 stores 0.
            // The offered day is index + 1, so index 0 offers day 1 again.
            Assert.Equal(0, DataManager.instance.levelPlayerData.rewardDayIndex);

            game = LastClaimed(1, 0);
            AssertToday(game, 1);
        }
    }
}
