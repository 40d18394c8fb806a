/*
 * Plays whole matches and ad callbacks through the Game harness, then checks the end-of-match
 * popup, achievement counters, golden-ball balance and ad counters that result. Match sets the
 * difficulty through the mode view and then the point target, and Win scripts contacts rally by
 * rally until the player's score reaches that target. Rewards are checked as differences from a
 * snapshot of Balls, and Restart shows which of them were saved. Tests that change ad behaviour
 * through environment variables or redirect Debug.output restore them in finally blocks, so later
 * tests start with the defaults.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 18: the match's end popup, the rewarded video and the ads' rewards.</summary>
    public class GameOverPopupTests
    {
        /// <summary>
        /// Read live on every access, so each test snapshots it before an action and asserts the
        /// difference rather than an absolute amount.
        /// </summary>
        static long Balls { get { return DataManager.instance.tableTennisData.TotalPoints; } }
        static GameStatePopup Popup { get { return GuiManager.instance.gameStatePopup; } }
        /// <summary>
        /// Returns the counter's current value; tests read it before the match and check the
        /// increase, e.g. SMASHER_MASTER must grow by exactly 1 after a hard win.
        /// </summary>
        static int Achievement(AchievementType type) { return DataManager.instance.achievementData.GetAchievement(type).Value; }

        /// <summary>A match of the difficulty (0 easy .. 2 hard) to that many points.</summary>
        static Game Match(int difficulty, int points)
        {
            Game game = new Game();
            game.Do("call GameModeViewNew OnDifficulty " + difficulty);
            // The point target is assigned after the difficulty call, so the value passed here is
            // the one that Win and the match read.
            GameManager.instance.noOfPointsToWin = points;
            return game;
        }

        /// <summary>The player wins points on either side's serve until the match is won (and the popup's animation ends).</summary>
        internal static void Win(Game game)
        {
            // The loop ends only once userPoints reaches the target; each pass plays one scripted
            // rally that ends with the ball on the floor after landing on the AI's half.
            while (ScoreControler.instance.userPoints < GameManager.instance.noOfPointsToWin)
            {
                // The contact order depends on who serves: on the player's serve the player hits
                // and the ball bounces on both halves, while on the AI's serve the AI hits, the
                // player returns and the ball lands on the AI's half before the floor.
                if (GameManager.instance.isPlayerTurn)
                    game.Contacts("TableTennisPlayer OnTriggerStay TableTennisBall", "TableTennisBall OnCollisionEnter SidePlayer",
                        "TableTennisBall OnCollisionEnter SideAI", "TableTennisBall OnCollisionEnter Floor");
                else
                    game.Contacts("TableTennisAI OnTriggerStay TableTennisBall", "TableTennisBall OnCollisionEnter SideAI", "TableTennisBall OnCollisionEnter SidePlayer",
                        "TableTennisPlayer OnTriggerStay TableTennisBall", "TableTennisBall OnCollisionEnter SideAI", "TableTennisBall OnCollisionEnter Floor");
                // Two seconds of game time pass between rallies before the score and the serving
                // side are read again.
                game.Do("run 2");
            }
        }

        [Fact]
        public void AWonMatchShowsTheResultAndItsVideoPaysTheRewardOnce()
        {
            // Hard difficulty (2) to two points, the setting whose win is expected to add 1 to
            // SMASHER_MASTER and 5 to EXPERT_KILLER.
            Game game = Match(2, 2);
            int smasher = Achievement(AchievementType.SMASHER_MASTER), expert = Achievement(AchievementType.EXPERT_KILLER);
            Win(game);
            string screen = game.Screen();
            Assert.Contains("gameStatePopup/labelInstruction: \"you <color=green>won</color> the match by 1 - 0\"", screen);
            Assert.Contains("gameStatePopup/labelStateUser: \"player : 1\"", screen);
            Assert.Contains("gameStatePopup/labelStateBot: \"0 : cpu\"", screen);
            // The gameplay view must be hidden while the popup shows, and only the winner's
            // content, together with the quick-match panel, may be active.
            Assert.DoesNotContain("[GamePlayView]", screen);
            Assert.True(Popup.quickWinnerContent.activeSelf && !Popup.quickLossContent.activeSelf && Popup.quickMatchPanel.activeSelf);
            Assert.Equal(smasher + 1, Achievement(AchievementType.SMASHER_MASTER));
            Assert.Equal(expert + 5, Achievement(AchievementType.EXPERT_KILLER));

            long balls = Balls;
            // Play again first offers a rewarded video worth 100 balls; confirming starts it but
            // credits nothing until three seconds of game time have run.
            game.Do("call GameStatePopup OnPlayAgain");
            Assert.Contains("watchAdPanel/watchAdRewardValueText: \"100\"", game.Screen());
            game.Do("call ButtonMessageView OnConfirmClicked");
            Assert.Equal(balls, Balls);
            game.Do("run 3");
            screen = game.Screen();
            Assert.Equal(balls + 100, Balls);
            Assert.Contains("popUpMessagePanel/labelGoldenBalls: \"100\"", screen);
            // After the reward the gameplay view is back, no popup label remains, and the engine
            // logged no errors along the way.
            Assert.Contains("[GamePlayView]", screen);
            Assert.DoesNotContain("gameStatePopup/", screen);
            Assert.Empty(Engine.errors);

            // Restart reloads saved data: the 100 balls and the single SMASHER_MASTER step must
            // still be there and must not be counted a second time.
            game = game.Restart();
            Assert.Equal(balls + 100, Balls);
            Assert.Equal(smasher + 1, Achievement(AchievementType.SMASHER_MASTER));
        }

        [Fact]
        public void ALostMatchShowsTheLoserTextAndBackLeavesTheMatch()
        {
            // Easy difficulty (0) to one point, so the first point the CPU takes ends the match.
            Game game = Match(0, 1);
            int smasher = Achievement(AchievementType.SMASHER_MASTER);
            // Only a player hit landing on the AI's half is scripted; after one second the CPU
            // holds the point, as the bot label 1 : cpu shows.
            game.Contacts("TableTennisPlayer OnTriggerStay TableTennisBall", "TableTennisBall OnCollisionEnter SideAI");
            game.Do("run 1");
            string screen = game.Screen();
            Assert.Contains("gameStatePopup/labelInstruction: \"upgrade your bat and rule the game\"", screen);
            Assert.Contains("gameStatePopup/labelLeadIns: \"<color=red>loser</color>\"", screen);
            Assert.Contains("gameStatePopup/labelStateBot: \"1 : cpu\"", screen);
            Assert.True(Popup.quickLossContent.activeSelf && !Popup.quickWinnerContent.activeSelf);
            // A loss leaves SMASHER_MASTER unchanged.
            Assert.Equal(smasher, Achievement(AchievementType.SMASHER_MASTER));

            // the bat list opened from the popup goes back to it, and the popup takes the back key again
            game.Do("call GameStatePopup OnUpgrade");
            game.Do("run 1");
            // While the bat list is open the popup stays in place with alpha 0; Escape closes the
            // list and brings the alpha back to 1 with the same score still shown.
            Assert.Equal(0f, Popup.thisPanel.alpha);
            Assert.True(GuiManager.instance.batSelectionListPanel.gameObject.activeSelf);
            game.Do("key Escape");
            game.Do("run 1");
            Assert.False(GuiManager.instance.batSelectionListPanel.gameObject.activeSelf);
            Assert.Equal(1f, Popup.thisPanel.alpha);
            Assert.Contains("gameStatePopup/labelStateBot: \"1 : cpu\"", game.Screen());

            // A second Escape, now taken by the popup, leaves the match: the popup is gone and the
            // ball object is deactivated.
            game.Do("key Escape");
            game.Do("run 1");
            Assert.DoesNotContain("gameStatePopup/", game.Screen());
            Assert.False(TableTennisBall.instance.gameObject.activeSelf);
        }

        [Fact]
        public void TheForcedAdComesOnTheEighthCallThenEveryThirdAndTheCountIsSaved()
        {
            Game game = new Game();
            // Calls 1 to 11 in a row: only the 8th and the 11th return true, so the first forced
            // ad comes after eight calls and the next one three calls later.
            for (int i = 1; i <= 11; i++)
                Assert.Equal(i == 8 || i == 11, AdManager1.IsShowForceAd());
            // After a restart the count carries on from what was saved: one more call returns
            // false and leaves ForceAdCounter at 1.
            game.Restart();
            Assert.False(AdManager1.IsShowForceAd());
            Assert.Equal(1, AdManager1.ForceAdCounter);
        }

        [Fact]
        public void AnInterstitialClosedForGoldenBallsPaysHalfBeforeTheLevelMultiplier()
        {
            Game game = new Game();
            // A career profile is created first because the reward reads FreeRewardGB and
            // PlayerLevel from careerData.
            game.Do("call TournamentGui OnCreateProfile Asha 1");
            DataManager.instance.careerData.RewardAndAddvertising.FreeRewardGB = 5;
            DataManager.instance.careerData.PlayerLevel = PlayerLevel.STATE;
            long balls = Balls;
            // adPurpose decides what the closing callback pays; XTRAGB selects golden balls.
            Singleton<AdManager1>.Instance.adPurpose = VideoAdPurpose.XTRAGB;
            game.Do("call AdManager1 onInterstitialClosed");
            game.Do("run 0.1");
            // Worked example: FreeRewardGB 5 is halved to 2 and multiplied by 3 at
            // PlayerLevel.STATE, giving 6; the rewarded video in the next test pays the unhalved 5
            // x 3 = 15.
            Assert.Equal(balls + 6, Balls);
            Assert.Contains("popUpMessagePanel/labelGoldenBalls: \"6\"", game.Screen());
        }

        [Fact]
        public void AVideoAskedWithItsAdTypeIsShownAndPaysAndOneClosedEarlyPaysNothingAndLeavesTheScreenFree()
        {
            Game game = new Game();
            game.Do("call TournamentGui OnCreateProfile Asha 1");
            DataManager.instance.careerData.RewardAndAddvertising.FreeRewardGB = 5;
            DataManager.instance.careerData.PlayerLevel = PlayerLevel.STATE;
            long balls = Balls;
            // The ad type is passed as Appodeal's REWARDED_VIDEO constant; a completed video pays
            // the 5 free balls times 3 at STATE level, which gives 15.
            game.Do("call AdManager1 ShowVideoAD XTRAGB " + AppodealAds.Unity.Api.Appodeal.REWARDED_VIDEO);
            game.Do("run 0.1");
            Assert.Equal(balls + 15, Balls);
            // tempCollider must be off once the ad is done, so the screen is free again.
            Assert.False(Singleton<AdManager1>.Instance.tempCollider.activeSelf);

            // This variable makes the video report an early close; it is cleared in finally so
            // that later tests see completed videos again.
            Environment.SetEnvironmentVariable("APPODEAL_VIDEO_CLOSED_EARLY", "1");
            try
            {
                int energy = DataManager.instance.careerData.UserEnergy.TotalEnergy;
                // An early-closed video for free energy must leave TotalEnergy unchanged and still
                // switch tempCollider off.
                game.Do("call EnergyShop OnGetFreeEnergy");
                game.Do("run 0.1");
                Assert.Equal(energy, DataManager.instance.careerData.UserEnergy.TotalEnergy);
                Assert.False(Singleton<AdManager1>.Instance.tempCollider.activeSelf);
            }
            finally
            {
                Environment.SetEnvironmentVariable("APPODEAL_VIDEO_CLOSED_EARLY", null);
            }
        }

        [Fact]
        public void FreeRewardsWithNoAdShowTheNoAdMessageAndCreditNothing()
        {
            // Debug.output is swapped for a StringWriter only after the match, so the captured log
            // holds just the reward attempt; the original writer is put back in finally.
            TextWriter output = Debug.output;
            StringWriter log = new StringWriter();
            // With no ads reported, confirming the free rewards must show the no-ad message,
            // credit nothing and log an ad_not_shown event.
            Environment.SetEnvironmentVariable("APPODEAL_NO_ADS", "1");
            try
            {
                Game game = Match(0, 1);
                Win(game);
                Debug.output = log;
                long balls = Balls;
                game.Do("call GameStatePopup OnFreeRewards");
                game.Do("call ButtonMessageView OnConfirmClicked");
                game.Do("run 1");
                Assert.Contains("popUpMessagePanel/labelMessage: \"Oops! No Ad available. Try After Sometime.\"", game.Screen());
                Assert.Equal(balls, Balls);
                Assert.Contains("Flurry event : ad_not_shown Status : FlurryEventRecorded", log.ToString());

                // an ad after the match with none to show leaves the screen free
                game.Do("call AdManager1 ShowVideoOrIntertitialAd");
                // Checked right after the call with no game time run, so tempCollider must never
                // have been left on.
                Assert.False(Singleton<AdManager1>.Instance.tempCollider.activeSelf);
            }
            finally
            {
                Environment.SetEnvironmentVariable("APPODEAL_NO_ADS", null);
                Debug.output = output;
            }
        }
    }
}
