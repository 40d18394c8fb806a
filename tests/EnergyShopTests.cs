/*
 * Tests the career energy bar, the energy shop items and the starter pack, with golden balls held
 * in tableTennisData.TotalPoints. WithCareer creates a profile so that a career energy record
 * exists, then sets the balance. Each test drives the shop through "call" commands and checks the
 * balance, the Energy record, the popup text and the values after a Restart. A real-money pack
 * stays unpaid unless SoomlaStore.TestPayNextPurchase is called first. The timer test moves
 * LastUpdateTime and PackageLastActiveTime into the past and runs frames so the energy view
 * reacts.
 */
using System;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 20: the career energy, the energy shop and the starter pack.</summary>
    public class EnergyShopTests
    {
        /// <summary>
        /// These properties read through the singletons on every access, so they follow the new
        /// objects after a Restart instead of holding the old ones.
        /// </summary>
        static Energy Energy { get { return DataManager.instance.careerData.UserEnergy; } }
        static long Balls { get { return DataManager.instance.tableTennisData.TotalPoints; } }
        static PopUpMessagePanel Popup { get { return GuiManager.instance.popUpMessagePanel; } }

        /// <summary>A profile made (so a career), then the golden balls set.</summary>
        static Game WithCareer(long balls)
        {
            Game game = new Game();
            game.Do("call TournamentGui OnCreateProfile Asha 1");
            // The balance is set after the profile call, so the starting balance each test asserts
            // from is exactly the one passed in.
            DataManager.instance.tableTennisData.TotalPoints = balls;
            return game;
        }

        [Fact]
        public void ACareerMatchSpendsEnergyAFullSlotIsBoughtAndSavedAndTheStarterPackIsAnsweredUnpaid()
        {
            Game game = WithCareer(6000);
            game.Do("call TournamentGui CreateNewTournament");
            game.Do("call GuiManager OnGameStateLeave");
            game.Do("show TournamentGui");
            game.Do("run 1");
            string screen = game.Screen();
            // The label shows TotalEnergy divided by 10. One tournament spent a slot, so 90 shows
            // as "9" and the slider fills to 0.9.
            Assert.Contains("energyView/labelTotalEnergy: \"9\"", screen);
            Assert.Contains("energyView/slider: fill 0.9", screen);
            // The countdown shows just under an hour, which is the time left until the spent slot
            // returns.
            Assert.Contains("energyView/timeLabel: \"00:59:", screen);

            game.Do("show EnergyShop");
            game.Do("call EnergyShop OnFullEnergySlot");
            // The full slot cost 5000, taking 6000 down to 1000. The shortfall test shows that
            // 4999 is refused.
            Assert.Equal(1000, Balls);
            Assert.Equal(100, Energy.TotalEnergy);
            // The purchase also counts once toward the TAG_DRINK achievement.
            Assert.Equal(1, DataManager.instance.achievementData.GetAchievement(AchievementType.TAG_DRINK).Value);
            screen = game.Screen();
            Assert.Contains("popUpMessagePanel/labelMessage: \"Success ! Now you have full stamina\"", screen);
            Assert.Contains("energyView/labelTotalEnergy: \"10\"", screen);
            game.Do("run 1");
            // After a second of frames, the shop has closed itself following the success message.
            Assert.False(GuiManager.instance.energyShop.gameObject.activeSelf);

            game = game.Restart();
            Assert.Equal(1000, Balls);
            Assert.Equal(100, Energy.TotalEnergy);
            game.Do("run 1");
            game.Do("call StarterPackView ShowView");
            Assert.Contains("starterPackView/buyText: \"Buy $2.99\"", game.Screen());
            // No test payment is set up, so the purchase comes back unpaid. The balance, the
            // purchase flag, the pack button and the energy all stay as they were.
            game.Do("call StarterPackView OnPackClicked");
            Assert.Equal(1000, Balls);
            Assert.False(DataManager.instance.tableTennisData.HasPurchasedStarterPack);
            Assert.True(GuiManager.instance.mainView.starterPackButton.gameObject.activeSelf);
            Assert.Equal(100, Energy.TotalEnergy);

            // paid by the test's own call: the top bar shows the new count
            game.Do("call StarterPackView OnCloseClicked");
            game.Do("call StarterPackView ShowView");
            // Paying the next purchase lets the pack's reward run: 1000 + 250000 = 251000, which
            // the top bar also shows.
            Soomla.Store.SoomlaStore.TestPayNextPurchase();
            game.Do("call StarterPackView OnPackClicked");
            game.Do("run 0.1");
            Assert.Equal(251000, Balls);
            Assert.Contains("topBarView/coinsLabelMain: \"251000\"", game.Screen());
            // No engine error may have been logged anywhere in the run.
            Assert.Empty(Engine.errors);
        }

        [Fact]
        public void EachItemTakesItsPriceAndChangesTheEnergyAsWritten()
        {
            Game game = WithCareer(0);
            game.Do("show EnergyShop");
            (string item, long price, Func<bool> effect)[] items =
            {
                ("OnFastEnergyUpdate", 15000, () => Energy.SingleEnergyMinutes == 30),
                ("OnBoostEnergyUpdate", 35000, () => Energy.SingleEnergyMinutes == 10),
                ("On2xEnergy", 15000, () => Energy.EnergyMultiplier == 2),
                ("On4xEnergy", 35000, () => Energy.EnergyMultiplier == 4),
                ("OnInfiniteEnergy", 100000, () => Energy.IsPackageActive && Energy.TotalEnergy == 100 && Energy.SingleEnergyMinutes == 0),
            };
            // Each item gets exactly its price as the balance, so a correct charge leaves 0.
            // TotalEnergy is reset to 30 each time so that the infinite package's fill to 100 can
            // be seen.
            foreach (var item in items)
            {
                Energy.TotalEnergy = 30;
                DataManager.instance.tableTennisData.TotalPoints = item.price;
                game.Do("call EnergyShop " + item.item);
                Assert.True(item.effect(), item.item);
                Assert.Equal(0, Balls);
            }
            // Only the last popup can be read here, and it belongs to the infinite energy
            // purchase.
            Assert.Contains("popUpMessagePanel/labelMessage: \"Success ! Now you Have infinite energy for 24 hrs.\"", game.Screen());

            // the free video pays the career's free energy
            Energy.TotalEnergy = 40;
            game.Do("call EnergyShop OnGetFreeEnergy");
            game.Do("run 3");
            // The video reward adds 20: 40 becomes 60 once "run 3" has let it finish.
            Assert.Equal(60, Energy.TotalEnergy);

            game.Restart();
            Assert.Equal(0, Balls);
            Assert.True(Energy.IsPackageActive);
            // 2x was bought before 4x, yet the multiplier is 4 rather than 8, so each multiplier
            // purchase replaces the previous one. The package and the multiplier both survive the
            // restart.
            Assert.Equal(4, Energy.EnergyMultiplier);
            Assert.Equal(60, Energy.TotalEnergy);
        }

        [Fact]
        public void AnItemShortOfGoldenBallsChangesNothingAndOpensTheStoreAndEscapeWaitsForTheMessage()
        {
            // The balance is one ball below the full slot's price.
            Game game = WithCareer(4999);
            Energy.TotalEnergy = 30;
            game.Do("show EnergyShop");
            game.Do("call EnergyShop OnFullEnergySlot");
            game.Do("run 1");
            Assert.Equal(4999, Balls);
            Assert.Equal(30, Energy.TotalEnergy);
            Assert.False(GuiManager.instance.energyShop.gameObject.activeSelf);
            // A short balance changes nothing, closes the shop, and opens the in-app store under
            // an error message.
            Assert.True(GuiManager.instance.inAppView.gameObject.activeSelf);
            Assert.Contains("popUpMessagePanel/labelMessage: \"Oops ! You don't have enough Golden Balls to purchase this item.\"", game.Screen());

            game.Do("show EnergyShop");
            // While the message is still up, Escape leaves the shop open. Only after OnClose does
            // Escape close it.
            game.Do("key Escape");
            game.Do("run 1");
            Assert.True(GuiManager.instance.energyShop.gameObject.activeSelf);
            game.Do("call PopUpMessagePanel OnClose");
            game.Do("key Escape");
            game.Do("run 1");
            Assert.False(GuiManager.instance.energyShop.gameObject.activeSelf);
        }

        [Fact]
        public void TheEnergyViewCountsDownToTheNextSlotAddsItThenAndCountsDownThePackage()
        {
            Game game = WithCareer(0);
            Energy.TotalEnergy = 50;
            // 1000.1 s have passed on a 60-minute slot, leaving 2599.9 s, which is 43 min 19.9 s,
            // hence "00:43:". 50 energy shows as "5".
            Energy.LastUpdateTime = DateTime.UtcNow.AddSeconds(-1000.1);
            game.Do("show TournamentGui");
            string screen = game.Screen();
            Assert.Contains("energyView/timeLabel: \"00:43:", screen);
            Assert.Contains("energyView/labelTotalEnergy: \"5\"", screen);

            // an interval passed: one slot times the multiplier, counted from now
            Energy.EnergyMultiplier = 2;
            Energy.LastUpdateTime = DateTime.UtcNow.AddSeconds(-3601);
            game.Do("run 1.5");
            // 3601 s is past one interval, so one slot of 10 is added, times the multiplier 2: 50
            // + 20 = 70.
            Assert.Equal(70, Energy.TotalEnergy);
            // LastUpdateTime is reset to now rather than moved forward by one interval, so the
            // extra second is not carried over.
            Assert.True((DateTime.UtcNow - Energy.LastUpdateTime).TotalSeconds < 5);

            Energy.IsPackageActive = true;
            // 86400 − 3724.9 seconds ago leaves 3724.9 s of the 24-hour package, which is 1 h 2
            // min 4.9 s, hence "01:02:".
            Energy.PackageLastActiveTime = DateTime.UtcNow.AddSeconds(-(86400 - 3724.9));
            game.Do("run 1.5");
            screen = game.Screen();
            Assert.Contains("energyView/timeLabel: \"01:02:", screen);
            Assert.Contains("energyView/infinityImage: \"INFINITE ENERGY\"", screen);
            // While the package is active, the view shows the infinity text instead of the energy
            // count.
            Assert.DoesNotContain("energyView/labelTotalEnergy", screen);

            // Once more than 86400 s have passed, the package ends on the next frames and the slot
            // interval returns to 60 minutes.
            Energy.PackageLastActiveTime = DateTime.UtcNow.AddSeconds(-86401);
            game.Do("run 1.5");
            Assert.False(Energy.IsPackageActive);
            Assert.Equal(60, Energy.SingleEnergyMinutes);
        }
    }
}
