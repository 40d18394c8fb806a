/*
 * Checks that golden balls from the in-app store arrive only through a purchase the store pays for
 * while its view is open, and that the credit and the rate flag survive a restart. WithStore runs
 * one second first so the store's prices are listed before the view is read.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 16: the golden-ball store (InAppView).</summary>
    public class GoldenBallStoreTests
    {
        static long Balls { get { return DataManager.instance.tableTennisData.TotalPoints; } }

        /// <summary>A game whose store has listed its prices (a second after the start).</summary>
        static Game WithStore()
        {
            Game game = new Game();
            game.Do("run 1");
            return game;
        }

        [Fact]
        public void APackIsCreditedAndSavedOnlyWhenTheStorePays()
        {
            Game game = WithStore();
            long balls = Balls;
            game.Do("call TopBarView OnShop");
            string screen = game.Screen();
            Assert.Contains("inAppView/gb2500/labelGB: \"$2.99\"", screen);
            Assert.Contains("inAppView/rateUS: \"RATE US\"", screen);

            // Without SoomlaStore.TestPayNextPurchase the click is not paid and the balance stays
            // put; once the payment is armed, the same click adds the 2,500 pack.
            game.Do("call PurchaseButton#1 OnClick");
            Assert.Equal(balls, Balls);
            SoomlaStore.TestPayNextPurchase();
            game.Do("call PurchaseButton#1 OnClick");
            Assert.Equal(balls + 2500, Balls);
            Assert.Contains("popUpMessagePanel/labelMessage: \"Purchase Successfull.\"", game.Screen());
            game.Do("call InAppView OnClose");
            game.Do("run 1");
            Assert.DoesNotContain("[InAppView]", game.Screen());

            // IsRated is set before the restart, and the RATE US entry must then be hidden when
            // the view is shown again.
            PlayerPrefs.SetInt("IsRated", 1);
            game = game.Restart();
            game.Do("show InAppView");
            Assert.Equal(balls + 2500, Balls);
            Assert.DoesNotContain("RATE US", game.Screen());
        }

        [Fact]
        public void NothingIsCreditedWhileTheStoreIsClosed()
        {
            Game game = WithStore();
            long balls = Balls;
            game.Do("show InAppView");
            game.Do("call InAppView OnClose");
            game.Do("run 1");
            // The payment is armed only after the view is closed, so the direct PurchaseProduct
            // call has no open store to credit and the balance must stay the same.
            SoomlaStore.TestPayNextPurchase();
            Singleton<InAppPurchaseManager>.Instance.PurchaseProduct(InAppPurchaseManager.InAppProducts.GoldenBall1000);
            Assert.Equal(balls, Balls);
        }
    }
}
