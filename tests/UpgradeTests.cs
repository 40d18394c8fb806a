/*
 * Exercises the per-mode upgrade system: the upgrade list opened from a level's info view, the
 * purchase popup, the save to a local App42 storage file and the effect of an upgrade in play.
 * OpenUpgrades sets the PC balance before any view opens, so prices and the recommended flag are
 * judged against it. Later tests call RegionUpgradeManager directly, fetching rally items through
 * Rally and changing their upgradeLevel in place to move between states.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 7: the upgrade screen, buying an upgrade, and its effect in play.</summary>
    public class UpgradeTests
    {
        /// <summary>
        /// The rally mode's upgrade data, the mode whose items the first level's upgrade screen
        /// lists.
        /// </summary>
        static UpgradeRegionData Rally() { return RegionUpgradeManager.instance.GetUpgradeRegionData(LevelMode.RALLY_MODE); }

        /// <summary>
        /// Sets PC first, then opens in turn the level list, the first level's info view and its
        /// upgrade screen.
        /// </summary>
        static Game OpenUpgrades(int pc)
        {
            Game game = new Game();
            DataManager.instance.levelPlayerData.PC = pc;
            game.Do("call LevelSelectionView ShowView");
            game.Do("call LevelSelectionButton#0 OnLevelButtonClicked");
            game.Do("call GamePlayLevelInfoView OnUpgrade");
            return game;
        }

        [Fact]
        public void TheUpgradeScreenListsTheModesItems()
        {
            Game game = OpenUpgrades(150);
            // One UpgradeItem row appears for each rally upgrade item.
            UpgradeItem[] rows = UnityEngine.Object.FindObjectsOfType<UpgradeItem>();
            Assert.Equal(Rally().regionUpgradeItems.Length, rows.Length);
            Assert.Equal("Bat Speed", rows[0].itemNameText.text);
            // Bat Speed costs 100 at level 0, so with 150 PC it is the recommended row; row 1 is
            // not, and row 3 is still locked.
            Assert.Equal("100", rows[0].pricePrimaryCurrency.text);
            Assert.True(rows[0].goRecommanded.activeSelf);
            Assert.False(rows[1].goRecommanded.activeSelf);
            Assert.True(rows[3].lockedPanel.activeSelf);
            Assert.Contains("recommended: \"RECOMMENDED\"", game.Screen());
        }

        [Fact]
        public void ClickingARowOpensWhatItsStateAllows()
        {
            Game game = OpenUpgrades(150);
            // A locked row only shows its unlock message.
            game.Do("call UpgradeItem#3 OnItemClicked");
            Assert.Contains("textMsg: \"complete\\nlevel 3-1\\nto unlock\"", game.Screen());
            // An affordable unlocked row opens the popup with the value before and after the next
            // level and its price.
            game.Do("call UpgradeItem#0 OnItemClicked");
            string screen = game.Screen();
            Assert.Contains("popUp/itemName: \"Bat Speed\"", screen);
            Assert.Contains("popUp/dataFromText: \"2\"", screen);
            Assert.Contains("popUp/dataToText: \"3\"", screen);
            Assert.Contains("popUp/primaryCurrencyText: \"100\"", screen);
            game.Do("call UpgradePopUpScreen OnCloseButtonClicked");

            // With 50 PC, row 1 opens the IAP view and no popup.
            DataManager.instance.levelPlayerData.PC = 50;
            game.Do("call UpgradeItem#1 OnItemClicked");
            Assert.Contains("[LevelIAPView]", game.Screen());
            Assert.False(GuiManager.instance.upgradeScreen.popUp.gameObject.activeSelf);

            // At upgradeLevel 3 the reopened screen shows the row fully upgraded, and clicking it
            // opens nothing.
            Rally().regionUpgradeItems[2].upgradeLevel = 3;
            game.Do("call GamePlayLevelInfoView OnUpgrade");
            UpgradeItem full = UnityEngine.Object.FindObjectsOfType<UpgradeItem>()[2];
            Assert.True(full.fullyUpgradePanel.activeSelf);
            game.Do("call UpgradeItem#2 OnItemClicked");
            Assert.False(GuiManager.instance.upgradeScreen.popUp.gameObject.activeSelf);
        }

        [Fact]
        public void BuyingAnUpgradeChargesRaisesSavesAndCountsInPlay()
        {
            Game game = OpenUpgrades(150);
            game.Do("call UpgradeItem#0 OnItemClicked");
            // Worked example: 150 PC minus the 100 price leaves 50, the level rises from 0 to 1,
            // the first star lights and the next price is 200.
            game.Do("call UpgradePopUpScreen OnUpgradeButtonClicked");
            Assert.Equal(50, DataManager.instance.levelPlayerData.PC);
            Assert.Equal(1, Rally().regionUpgradeItems[0].upgradeLevel);
            UpgradeItem row = UnityEngine.Object.FindObjectsOfType<UpgradeItem>()[0];
            Assert.True(row.stars[0].activeSelf);
            Assert.Equal("200", row.pricePrimaryCurrency.text);
            // With 50 PC left, no row is marked recommended.
            Assert.DoesNotContain("RECOMMENDED", game.Screen());
            string id = AppWarpManager.Instance.appWarpDatabaseManager.documentId;
            // The purchase lands in App42Server.json in the data folder, under the TEST storage,
            // the Levels collection and this player's document id; the first upgrade of the first
            // entry must read 1.
            JObject document = (JObject)JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(game.dataFolder, "App42Server.json")))["storage"]["TEST"]["Levels"][id];
            Assert.Equal(1, (int)document["upgradeData"][0]["upgrades"][0]);

            game.Do("call UpgradeScreen OnClose");
            // After the upgrade screen closes, the level info no longer shows its can-upgrade
            // marker.
            Assert.False(GuiManager.instance.gamePlayLevelInfoView.goCanUpgrade.activeSelf);

            game = game.Restart();
            Assert.Equal(1, Rally().regionUpgradeItems[0].upgradeLevel);
            game.Play(0);
            game.ServeAndReturn();
            // After Restart the level is read back; one served and returned ball in level 0 then
            // leaves the score text at 6/10.
            Assert.Equal("6/10", GuiManager.instance.gamePlayLevelView.textScore[0].text);
        }

        [Fact]
        public void TheFirstClearOfALevelShowsTheUpgradeItUnlocks()
        {
            Game game = new Game();
            game.Play(0);
            game.ServeAndReturn();
            // The player's hits clear the level for the first time, and one more run step brings
            // up the unlock view.
            game.Contacts(Game.PlayerHits);
            game.Do("run 1");
            Assert.Contains("[UnlockUpgradeView]", game.Screen());
            BatTogglePoint[] items = GuiManager.instance.unlockUpgradeView.items;
            // Entry 6 is Time Reward, the rally item with unlock level 1; its bat does not rotate,
            // while entry 0's does.
            Assert.Equal("Time Reward", items[6].label.text);
            Assert.False(items[6].bat.GetComponent<RotationAnimation>().enabled);
            Assert.True(items[0].bat.GetComponent<RotationAnimation>().enabled);
        }

        [Fact]
        public void UnlockAndUpgradeRulesFollowTheClearsTheLevelAndThePrice()
        {
            new Game();
            BaseUpgradeItem timeReward = Rally().regionUpgradeItems[6];
            // Time Reward unlocks after one clear; its multiplier stays 1 until it is both at
            // level 1 and unlocked, then becomes 1.5.
            Assert.Equal(1, timeReward.unlockLevel);
            Assert.False(timeReward.IsUnlocked());
            Assert.Equal(1f, RegionUpgradeManager.instance.GetUpgradeConfig<RemainingTimeRewardUpgradeConfigs>(LevelMode.RALLY_MODE).timeMultiplier);
            timeReward.upgradeLevel = 1;
            Assert.Equal(1f, RegionUpgradeManager.instance.GetUpgradeConfig<RemainingTimeRewardUpgradeConfigs>(LevelMode.RALLY_MODE).timeMultiplier);
            LevelUnlockManager.instance.noOfLevelCleared = 1;
            Assert.True(timeReward.IsUnlocked());
            Assert.Equal(1.5f, RegionUpgradeManager.instance.GetUpgradeConfig<RemainingTimeRewardUpgradeConfigs>(LevelMode.RALLY_MODE).timeMultiplier);

            LevelPlayerData data = DataManager.instance.levelPlayerData;
            data.PC = 200;
            data.SC = 4;
            // With 200 PC, upgrading needs at least 5 SC, and at level 3 the item is no longer
            // upgradable.
            Assert.False(timeReward.IsUpgradable());
            data.SC = 5;
            Assert.True(timeReward.IsUpgradable());
            timeReward.upgradeLevel = 3;
            Assert.False(timeReward.IsUpgradable());

            data.PC = 100;
            // With 100 PC the recommendation is Bat Speed at 100; at level 1 its price is 200, so
            // item 1 is recommended next, and with 0 PC there is none.
            Assert.Same(Rally().regionUpgradeItems[0], RegionUpgradeManager.instance.GetRecommandedUpgradeItem(LevelMode.RALLY_MODE));
            Rally().regionUpgradeItems[0].upgradeLevel = 1;
            Assert.Same(Rally().regionUpgradeItems[1], RegionUpgradeManager.instance.GetRecommandedUpgradeItem(LevelMode.RALLY_MODE));
            data.PC = 0;
            Assert.Null(RegionUpgradeManager.instance.GetRecommandedUpgradeItem(LevelMode.RALLY_MODE));

            // Configs and items are looked up by type within a mode and come back null where that
            // mode lacks them.
            Assert.Equal(3, RegionUpgradeManager.instance.GetUpgradeConfig<BlackBoardUpgradeConfigs>(LevelMode.RALLY_MODE).point);
            Assert.Null(RegionUpgradeManager.instance.GetUpgradeConfig<BlackBoardUpgradeConfigs>(LevelMode.CRICKET));
            Assert.NotNull(RegionUpgradeManager.instance.GetUpgradeItem<BalloonRedItemData>(LevelMode.BALLOON));
            Assert.Null(RegionUpgradeManager.instance.GetUpgradeItem<BalloonRedItemData>(LevelMode.RALLY_MODE));
        }
    }
}
