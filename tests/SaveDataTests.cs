/*
 * Checks that DataManager's start writes default save files into the game's data folder, and that
 * values saved through its Write methods come back after Game.Restart. Each test builds a Game and
 * then reads DataManager.instance, so assertions always see the singleton from the latest start.
 * The last two tests query the loaded country and player tables through getData and the
 * player-name helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 2: DataManager's start loads the career tables and the saves, writing defaults on a first start.</summary>
    public class SaveDataTests
    {
        [Fact]
        public void FirstStartWritesTheSavesAndASecondStartReadsThem()
        {
            Game first = new Game();
            // All four save files must exist right after the first start, before any Write call;
            // the file name doubles as the failure message.
            foreach (string file in new[] { "TableTennis3D.txt", "CareerStatistics.txt", "TableTennis3DCareerUniqueData.txt", "TableTennis3DAchievements.txt" })
                Assert.True(File.Exists(Path.Combine(first.dataFolder, file)), file);
            // 500 points and 24 achievements are what a first start holds by default.
            Assert.Equal(500, DataManager.instance.tableTennisData.TotalPoints);
            Assert.Equal(24, DataManager.instance.achievementData.Achievements.Count);
            // The screen is checked only after two run steps and must show the default points as a
            // quoted value.
            first.Do("run 2");
            Assert.Contains("\"500\"", first.Screen());

            // These changes live only in memory until WriteData runs; Restart has to follow both
            // Write calls for them to be read back.
            DataManager.instance.tableTennisData.TotalPoints = 1234;
            DataManager.instance.tableTennisData.IsInAppPurchased = true;
            DataManager.instance.WriteData();
            DataManager.instance.achievementData.UpdateAchievementValues(AchievementType.INVITE_FRIENDS, 3);
            // Achievements are saved by their own write, separate from WriteData.
            DataManager.instance.WriteAchievementsData();

            Game second = first.Restart();
            Assert.Equal(1234, DataManager.instance.tableTennisData.TotalPoints);
            Assert.True(DataManager.instance.tableTennisData.IsInAppPurchased);
            Assert.Equal(3, DataManager.instance.achievementData.GetAchievement(AchievementType.INVITE_FRIENDS).Value);
            // The career reward table is loaded again on the second start: 300 for a warmup match
            // at index 0.
            Assert.Equal(300, DataManager.instance.careerStatistics.GetRewardGB(PlayerLevel.WARMUP, MatchType.MATCH, 0));
            second.Do("run 2");
            Assert.Contains("\"1234\"", second.Screen());
        }

        [Fact]
        public void AProfilesCareerSaveRefillsEnergyForTheWholeIntervalsPassed()
        {
            Game first = new Game();
            TableTennisData data = DataManager.instance.tableTennisData;
            data.PlayerProfiles.Add(new PlayerProfile { UserProfileName = "Asha", CountryCode = 1 });
            // The selection is stored in lower case, yet the restarted game selects "Asha", so the
            // profile lookup ignores case.
            data.SelectedProfile = "asha";
            DataManager.instance.WriteData();

            Game second = first.Restart();
            Assert.Equal("Asha", GameManager.instance.currentSelectedProfile.UserProfileName);
            Energy energy = DataManager.instance.careerData.UserEnergy;
            Assert.Equal(100, energy.TotalEnergy);
            // Worked example: 30 energy stamped 150 minutes ago becomes 50, and the stamp moves
            // forward only 120 minutes, so the 30 leftover minutes still count toward the next
            // refill.
            DateTime before = DateTime.UtcNow.AddMinutes(-150);
            energy.TotalEnergy = 30;
            energy.LastUpdateTime = before;
            DataManager.instance.WriteCareerData();

            second.Restart();
            energy = DataManager.instance.careerData.UserEnergy;
            Assert.Equal(50, energy.TotalEnergy);
            Assert.Equal(before.AddMinutes(120), energy.LastUpdateTime);
        }

        [Fact]
        public void GetDataAnswersSingleMultipleAndNotMatchingRows()
        {
            new Game();
            DataManager data = DataManager.instance;
            Assert.Equal("Japan", data.getData<string>(data.countryList, "NAME", "CODE", "JP"));
            // getData returns the chosen column of the row whose key column matches; with the list
            // flag it gathers the column from every matching row instead.
            Assert.Equal(2, data.getData<int>(data.countryList, "CONTINENT_ID", "ID", 4));
            Assert.Equal(new List<string> { "Lukas", "Felix" }, data.getData<List<string>>(data.playerList, "NAME", "COUNTRY_ID", 4, true));
            Assert.Equal(new List<string> { "4", "5", "6" }, data.getData<List<string>>(data.countryList, "ID", "CONTINENT_ID", 1, true, true));
            // A key no row matches gives null rather than an exception.
            Assert.Null(data.getData<string>(data.countryList, "NAME", "CODE", "XX"));
        }

        [Fact]
        public void ACountryWithoutNamesTakesItsContinentsCountriesUpToId25()
        {
            new Game();
            // Country 5 has its own name list; country 3 takes the names of the other countries of
            // its continent with IDs up to 25, here four names.
            Assert.Equal(new List<string> { "Erik" }, DataManager.instance.GetPlayersName(5));
            Assert.Equal(new List<string> { "Arjun", "Kabir", "Haruto", "Sora" }, DataManager.instance.GetPlayersName(3));
            // The random pick must come from the same list GetPlayersName returns.
            Assert.Contains(DataManager.instance.GetRandomPlayerName(3), DataManager.instance.GetPlayersName(3));
        }
    }
}
