/*
 * Drives the shop and boost screens through Game.Do calls and checks both the rendered screen text
 * and the values in DataManager's level data. Helpers build a game with three levels cleared and
 * open the first level's info view, which holds the boost slots. Purchases are checked against SC
 * balances, boost counts and the IAP screen that opens when SC runs short, and Restart confirms
 * that counts and energy were saved. The last test calls BoostManager directly to pin the unlock
 * thresholds.
 */
using System;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 8: boosts, the shop's tabs, SC packs and level energy.</summary>
    public class ShopTests
    {
        /// <summary>Three levels cleared: DOUBLE_POINT (unlocks at 3) is open, DOUBLE_TIME (at 5) locked.</summary>
        static Game ThreeCleared() { return Game.WithProgress(1, 1, 1); }

        /// <summary>
        /// Shows the level list first, then clicks its first level button; the boost slots belong
        /// to the view this opens.
        /// </summary>
        static void OpenLevelInfo(Game game)
        {
            game.Do("call LevelSelectionView ShowView");
            game.Do("call LevelSelectionButton#0 OnLevelButtonClicked");
        }

        [Fact]
        public void BoostSlotsHintOpenTheShopOrToggleApplied()
        {
            Game game = ThreeCleared();
            OpenLevelInfo(game);
            // Slot 1 is DOUBLE_TIME, still locked with three clears, so it only shows the unlock
            // message.
            game.Do("call BoostItemView#1 OnClick");
            Assert.Contains("textMsg: \"complete\\nlevel 5-1\\nto unlock\"", game.Screen());
            // With no DOUBLE_POINT boosts owned, the open slot sends the player to the shop's
            // boost tab.
            game.Do("call BoostItemView#0 OnClick");
            Assert.Contains("[LevelBoostView]", game.Screen());
            game.Do("call LevelShopView OnClose");

            // After two boosts are given and the info view is reopened, the slot shows the count;
            // each click then toggles the boost in appliedBoosts and flips the slot text between
            // the count and a tick.
            DataManager.instance.levelPlayerData.SetBoostCount(BoostType.DOUBLE_POINT, 2);
            OpenLevelInfo(game);
            Assert.Contains("boostDoublePoint/textState: \"2\"", game.Screen());
            game.Do("call BoostItemView#0 OnClick");
            Assert.Contains("boostDoublePoint/textState: \"✓\"", game.Screen());
            Assert.Equal(new[] { BoostType.DOUBLE_POINT }, BoostManager.Instance.appliedBoosts.ToArray());
            game.Do("call BoostItemView#0 OnClick");
            Assert.Empty(BoostManager.Instance.appliedBoosts);
        }

        [Fact]
        public void TheBoostTabSellsUnlockedBoostsForSC()
        {
            Game game = ThreeCleared();
            GuiManager.instance.levelShopView.ShowView(LevelShopViewType.BOOST);
            Assert.Contains("boostItem1/textSc: \"20\"", game.Screen());
            // Worked example: SC starts at 50 and a boost costs 20, so one buy leaves 30 and
            // raises the count from 0 to 3.
            game.Do("call LevelBoostItemView#0 OnClick");
            Assert.Equal(30, DataManager.instance.levelPlayerData.SC);
            Assert.Equal(3, DataManager.instance.levelPlayerData.GetBoostCount(BoostType.DOUBLE_POINT));
            Assert.Contains("boostItem1/textCurrentCount: \"3\"", game.Screen());
            game.Do("call LevelBoostItemView#1 OnClick");
            Assert.Contains("textMsg: \"complete\\nlevel 5-1\\nto unlock\"", game.Screen());
            // The next buy leaves 10 SC and 6 boosts; the third click finds 10 short of 20 and
            // opens the IAP view instead.
            game.Do("call LevelBoostItemView#0 OnClick");
            game.Do("call LevelBoostItemView#0 OnClick");
            Assert.Equal(10, DataManager.instance.levelPlayerData.SC);
            Assert.Contains("[LevelIAPView]", game.Screen());

            game.Restart();
            // The count of 6 survives Restart, so each buy was saved.
            Assert.Equal(6, DataManager.instance.levelPlayerData.GetBoostCount(BoostType.DOUBLE_POINT));
        }

        [Fact]
        public void SCPacksStayUnpaidUnlessTheStorePays()
        {
            Game game = new Game();
            game.Do("run 2");
            game.Do("call LevelSelectionView ShowView");
            // The SC button on the currency bar opens the IAP list; item 1 is the $4.99 pack.
            game.Do("call LevelCurrencyView OnSCClick");
            Assert.Contains("iap2/textRealPrice: \"$4.99\"", game.Screen());
            // Without a paid store purchase the click ends in the failure popup and SC stays at
            // 50.
            game.Do("call LevelIAPItemView#1 OnClick");
            Assert.Contains("textMsg: \"Purchase Fail ! \\n Please Try Again.\"", game.Screen());
            Assert.Equal(50, DataManager.instance.levelPlayerData.SC);

            game.Do("call PopUpView OnClickOK");
            // Once the store is set to pay the next purchase, the same pack adds 600 SC, giving
            // 650, and the currency bar shows the new balance.
            Soomla.Store.SoomlaStore.TestPayNextPurchase();
            game.Do("call LevelIAPItemView#1 OnClick");
            Assert.Contains("textMsg: \"Purchase Successfull.\"", game.Screen());
            Assert.Equal(650, DataManager.instance.levelPlayerData.SC);
            Assert.Contains("currency/textSC: \"650\"", game.Screen());
        }

        [Fact]
        public void TheShopsTabsSwitchAndClose()
        {
            Game game = new Game();
            GuiManager.instance.levelShopView.ShowView(LevelShopViewType.IAP);
            // Each tab button shows its own view and hides the other.
            game.Do("call LevelShopView OnBoost");
            string screen = game.Screen();
            Assert.Contains("[LevelBoostView]", screen);
            Assert.DoesNotContain("[LevelIAPView]", screen);
            game.Do("call LevelShopView OnIap");
            Assert.Contains("[LevelIAPView]", game.Screen());
            game.Do("call LevelShopView OnClose");
            Assert.DoesNotContain("[LevelShopView]", game.Screen());
        }

        [Fact]
        public void EnergyComesBackWhenTheCounterRunsOut()
        {
            Game first = new Game();
            LevelPlayerData data = DataManager.instance.levelPlayerData;
            data.energy = 3;
            // Worked example: the energy stamp is 1795 seconds behind server time, so of the
            // 30-minute counter 5 seconds remain, which the timer shows as 0:04 or 0:05.
            data.energyTime = (AppWarpManager.Instance.serverTime.currentTime - 1795).ToString();
            // UpdateEnergyData must run before Restart for the energy and its stamp to be read
            // back.
            data.UpdateEnergyData();
            Game game = first.Restart();
            game.Do("call LevelSelectionView ShowView");
            Assert.Contains("energy/EnergyText: \"3\"", game.Screen());
            Assert.Matches("energy/timerText: \"0:0[45]\"", game.Screen());
            // Six seconds carry the counter past its end: one energy comes back and the timer
            // starts again at the full 30 minutes.
            game.Do("run 6");
            Assert.Contains("energy/EnergyText: \"4\"", game.Screen());
            Assert.Matches("energy/timerText: \"(30:00|29:5[0-9])\"", game.Screen());
            game.Restart();
            Assert.Equal(4, DataManager.instance.levelPlayerData.energy);
        }

        [Fact]
        public void BoostsUnlockAtTheClearedCountAndCountFromThePlayerData()
        {
            // Two cleared levels are below DOUBLE_POINT's threshold of 3; setting the cleared
            // count directly unlocks it.
            Game.WithProgress(1, 1);
            BoostManager boosts = BoostManager.Instance;
            Assert.False(boosts.IsBoostUnlocked(BoostType.DOUBLE_POINT));
            LevelUnlockManager.instance.noOfLevelCleared = 3;
            Assert.True(boosts.IsBoostUnlocked(BoostType.DOUBLE_POINT));
            Assert.Equal(5, boosts.GetBoostUnlockLevel(BoostType.DOUBLE_TIME));
            // With DOUBLE_TIME's entry removed from boostInfos it stays locked and its unlock
            // level falls back to -1.
            boosts.boostInfos.RemoveAt(1);
            Assert.False(boosts.IsBoostUnlocked(BoostType.DOUBLE_TIME));
            Assert.Equal(-1, boosts.GetBoostUnlockLevel(BoostType.DOUBLE_TIME));
            // GetBoostCount reads the count kept in levelPlayerData.
            DataManager.instance.levelPlayerData.SetBoostCount(BoostType.DOUBLE_TIME, 4);
            Assert.Equal(4, boosts.GetBoostCount(BoostType.DOUBLE_TIME));
        }
    }
}
