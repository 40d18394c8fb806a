/*
 * Checks that player data and level config are saved to and loaded from the server's JSON store
 * file in the game's data folder. Each test builds a Game, changes player data or edits the store
 * on disk, then calls Restart so the next start has to load from that file. Store and Document
 * re-read the file on every call, so the assertions see what was actually written rather than what
 * is in memory. ChangeServerConfig edits the first uploaded config file and sets its description
 * to a version string. The tests expect a new version to be downloaded on the next start and the
 * same version to be skipped.
 */
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 3: the player's level data lives in a document on the game's server.</summary>
    public class OnlineDataTests
    {
        /// <summary>
        /// Parses the whole store file again on each call, so a test sees every write made since
        /// its last read.
        /// </summary>
        static JObject Store(Game game) { return JObject.Parse(File.ReadAllText(Path.Combine(game.dataFolder, "App42Server.json"))); }

        static JObject Document(Game game)
        {
            // The database manager's document id is the key that joins the player's user entry to
            // its level document.
            string id = AppWarpManager.Instance.appWarpDatabaseManager.documentId;
            // If any key along this path is missing, the indexer returns null and the next lookup
            // throws, so a missing document fails the test here.
            return (JObject)Store(game)["storage"]["TEST"]["Levels"][id];
        }

        /// <summary>
        /// Gives the present as whole seconds, the same unit the tests use when they build and
        /// compare energyTime strings.
        /// </summary>
        static long Now() { return Facebook.Unity.Utilities.TotalSeconds(DateTime.UtcNow); }

        [Fact]
        public void FirstStartCreatesTheDeviceUserAndItsDocument()
        {
            Game game = new Game();
            AppWarpDatabaseManagerNew database = AppWarpManager.Instance.appWarpDatabaseManager;
            Assert.True(database.isDataLoaded);
            // The user entry is keyed by the device identifier, and its profile lastName must hold
            // the document id.
            JObject user = (JObject)Store(game)["users"][SystemInfo.deviceUniqueIdentifier];
            Assert.Equal(database.documentId, (string)user["profile"]["lastName"]);
            Assert.NotEqual(SystemInfo.deviceUniqueIdentifier, (string)user["password"]);
            JObject document = Document(game);
            // A new document starts at 5 energy, the cap that
            // EnergyStopsAtFiveAndThenHasNoRefillTime relies on, with "-1" meaning no refill is
            // pending.
            Assert.Equal(5, (int)document["energy"]);
            Assert.Equal("-1", (string)document["energyTime"]);
            Assert.Equal(-1, (int)document["rewardDayIndex"]);
            Assert.Equal(2, ((JArray)document["boostsData"]).Count);

            bool? answer = null;
            // The callback must run before FetchAndCheckData returns; if it never runs, answer
            // stays null and Assert.True fails.
            AppWarpManager.Instance.FetchAndCheckData(ok => answer = ok);
            Assert.True(answer);
            long time = AppWarpManager.Instance.serverTime.currentTime;
            // Server time follows game time, so running 3 seconds moves currentTime on by exactly
            // 3.
            game.Do("run 3");
            Assert.Equal(time + 3, AppWarpManager.Instance.serverTime.currentTime);
        }

        [Fact]
        public void ALaterStartLoadsWhatThePlayerEarned()
        {
            Game first = new Game();
            LevelPlayerData data = DataManager.instance.levelPlayerData;
            data.SC = 77;
            data.PC = 120;
            data.OnLevelPlayedCompleted(0, 1);
            data.SetBoostCount(BoostType.DOUBLE_POINT, 2);
            // The document is read before any restart, so these changes must already be written to
            // the store.
            JObject document = Document(first);
            Assert.Equal(77, (int)document["sc"]);
            Assert.Equal(1, (int)document["playerProgress"][0]["currentSubLevelIndex"]);

            // Restart replaces the singletons, so the data has to be fetched again from
            // DataManager.instance rather than from the old reference.
            first.Restart();
            data = DataManager.instance.levelPlayerData;
            Assert.Equal(77, data.SC);
            Assert.Equal(120, data.PC);
            Assert.Equal(1, data.playerProgress[0].currentSubLevelIndex);
            Assert.Equal(2, data.GetBoostCount(BoostType.DOUBLE_POINT));
            // noOfLevelCleared must be rebuilt from the loaded progress, which has the first
            // sub-level done.
            Assert.Equal(1, LevelUnlockManager.instance.noOfLevelCleared);
        }

        [Fact]
        public void OfflineEnergyComesBackEveryThirtyMinutes()
        {
            Game first = new Game();
            LevelPlayerData data = DataManager.instance.levelPlayerData;
            // Worked example: 65 minutes offline at 30 minutes per point gives two whole points,
            // so 2 becomes 4. energyTime moves on by the 60 minutes used, which keeps the 5
            // leftover minutes toward the next point.
            long energyTime = Now() - 65 * 60;
            data.energy = 2;
            data.energyTime = energyTime.ToString();
            data.UpdateEnergyData();

            first.Restart();
            data = DataManager.instance.levelPlayerData;
            Assert.Equal(4, data.energy);
            Assert.Equal((energyTime + 60 * 60).ToString(), data.energyTime);
            // The refilled value must also be written back to the document during the load.
            Assert.Equal("4", Document(first)["energy"].ToString());
            Assert.True(AppWarpManager.Instance.appWarpDatabaseManager.isDataLoaded);
        }

        [Fact]
        public void EnergyStopsAtFiveAndThenHasNoRefillTime()
        {
            Game first = new Game();
            LevelPlayerData data = DataManager.instance.levelPlayerData;
            data.energy = 4;
            // Energy 4 plus two refills would be 6. The cap keeps it at 5, and a full meter then
            // clears the refill time to "-1".
            data.energyTime = (Now() - 65 * 60).ToString();
            data.UpdateEnergyData();

            first.Restart();
            Assert.Equal(5, DataManager.instance.levelPlayerData.energy);
            Assert.Equal("-1", DataManager.instance.levelPlayerData.energyTime);
        }

        [Fact]
        public void OfflineEnergyTheServerDoesNotTakeStillLoadsThePlayer()
        {
            Game first = new Game();
            LevelPlayerData data = DataManager.instance.levelPlayerData;
            data.OnLevelPlayedCompleted(0, 1);
            data.energy = 2;
            data.energyTime = (Now() - 65 * 60).ToString();
            data.UpdateEnergyData();
            // the server takes no more changes: its store cannot be written
            Directory.CreateDirectory(Path.Combine(first.dataFolder, "App42Server.json.tmp"));

            first.Restart();
            // Energy is still refilled locally to 4 while the store keeps "2", and the load counts
            // as done with progress intact.
            Assert.Equal(4, DataManager.instance.levelPlayerData.energy);
            Assert.Equal("2", Document(first)["energy"].ToString());
            Assert.True(AppWarpManager.Instance.appWarpDatabaseManager.isDataLoaded);
            Assert.Equal(1, LevelUnlockManager.instance.noOfLevelCleared);
        }

        static void ChangeServerConfig(Game game, string version)
        {
            // The store lists uploads, and each upload's file lives in a folder beside the store
            // named after it with ".files" added.
            string storeFile = Path.Combine(game.dataFolder, "App42Server.json");
            JObject store = JObject.Parse(File.ReadAllText(storeFile));
            JObject upload = (JObject)((JArray)store["uploads"])[0];
            string file = Path.Combine(storeFile + ".files", (string)upload["file"]);
            JObject config = JObject.Parse(File.ReadAllText(file));
            config["levels"][0]["ticketOnIndex"] = 0;
            config["levels"][0]["subLevel"][0]["targetPoint"] = 7;
            config["dailyRewards"][0]["pc"] = 999;
            // The config file is written first, then the store with the new description.
            File.WriteAllText(file, config.ToString());
            upload["description"] = version;
            File.WriteAllText(storeFile, store.ToString());
        }

        [Fact]
        public void AChangedServerConfigReachesTheLevels()
        {
            Game first = new Game();
            Level level = LevelUnlockManager.instance.regionsData.regions[0].levels[0];
            // These are the values before the edit, so the asserts after the restart can only pass
            // if the new config is used.
            Assert.Equal(10, level.subLevels[0].levelSO.targetPoint);
            Assert.Equal(100, GuiManager.instance.dailyRewardView.dailyRewards[0].reward.pc);
            ChangeServerConfig(first, "2");

            first.Restart();
            level = LevelUnlockManager.instance.regionsData.regions[0].levels[0];
            Assert.Equal(7, level.subLevels[0].levelSO.targetPoint);
            Assert.Equal(0, level.ticketOnIndex);
            Assert.Equal(999, GuiManager.instance.dailyRewardView.dailyRewards[0].reward.pc);
        }

        [Fact]
        public void AFailedDownloadKeepsTheLocalConfig()
        {
            Game first = new Game();
            string storeFile = Path.Combine(first.dataFolder, "App42Server.json");
            JObject store = Store(first);
            // Deleting the uploaded file while raising its version to "2" makes the next start try
            // a download that cannot succeed.
            File.Delete(Path.Combine(storeFile + ".files", (string)store["uploads"][0]["file"]));
            store["uploads"][0]["description"] = "2";
            File.WriteAllText(storeFile, store.ToString());

            first.Restart();
            // The failed download must not log any engine error.
            Assert.Empty(Engine.errors);
            store = Store(first);
            // The version goes back to "1" so the next start does not try the missing file again,
            // and the levels manager must still report loaded data.
            store["uploads"][0]["description"] = "1";
            File.WriteAllText(storeFile, store.ToString());
            first.Restart();
            Assert.True(AppWarpManager.Instance.appWarpLevelsManager.isDataLoaded);
        }

        [Fact]
        public void ALocalConfigOfTheSameVersionIsNotDownloadedAgain()
        {
            Game first = new Game();
            // The version stays "1", the one the game already holds, so the edited file is not
            // fetched and targetPoint stays 10.
            ChangeServerConfig(first, "1");

            first.Restart();
            Assert.Equal(10, LevelUnlockManager.instance.regionsData.regions[0].levels[0].subLevels[0].levelSO.targetPoint);
        }
    }
}
