/*
 * Walks the level map and the two tutorial levels through their guide-line messages, comparing
 * each shown text with the guider's msgs fields. Tap clicks the message and runs a tenth of a
 * second, and each step of a guide waits for such a tap before the next message or forced action
 * appears. Game.WithProgress seeds levels already played, which decides which guide a test meets,
 * and Restart checks that a guide already seen is not shown again. The tutorial tests also read
 * Time.timeScale: it is 0 while a tutorial message holds play and 1.2 once it is dismissed.
 */
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 10: one-time guide lines and the two tutorial levels.</summary>
    public class GuideLineTests
    {
        static string Message() { return GuiManager.instance.guideLineMsgView.textMsg.text; }
        static bool GuideShown() { return GuiManager.instance.guideLineMsgView.gameObject.activeSelf; }
        static LevelGuider Guider() { return LevelGuider.Instance; }

        static void Tap(Game game)
        {
            game.Do("call GuideLineMsgView OnClick");
            // The tenth of a second lets the guide swap its message or close before the next
            // assertion.
            game.Do("run 0.1");
        }

        [Fact]
        public void ForcePlayWelcomesThenForcesLevelOneAndPlayAndShowsOnce()
        {
            Game game = new Game();
            // For a new player the map opens with the welcome and then a prompt to play level 1;
            // the second tap opens level 1-1's info and the third starts it.
            game.Do("call LevelSelectionView ShowView");
            Assert.Equal(Guider().msgs.welcomeMsg, Message());
            Tap(game);
            Assert.Equal(Guider().msgs.playLevel1, Message());
            Tap(game);
            Assert.Contains("textLevelNo: \"LEVEL 1-1\"", game.Screen());
            Tap(game);
            // Six seconds let the level load, after which its serve must have started.
            game.Do("run 6");
            Assert.Same(LevelUnlockManager.instance.regionsData.regions[0].levels[0], LevelManager.Instance.currentLevelData);
            Assert.True(LevelManager.Instance.isServiceStarted);

            // After a restart the map shows no guide, so the first-play guide is kept as done.
            game = game.Restart();
            game.Do("call LevelSelectionView ShowView");
            Assert.False(GuideShown());
        }

        [Fact]
        public void ReplayLevelForcesATapOnALevelPlayedOnce()
        {
            // With one level played the replay guide comes up, and its tap opens the info of level
            // 1-2.
            Game game = Game.WithProgress(1);
            game.Do("call LevelSelectionView ShowView");
            Assert.Equal(Guider().msgs.replayLevel, Message());
            Tap(game);
            Assert.Contains("textLevelNo: \"LEVEL 1-2\"", game.Screen());
        }

        [Fact]
        public void AConstraintIsExplainedOnTheFirstPlayOfItsLevel()
        {
            Game game = Game.WithProgress(1);
            game.Play(1);
            Assert.Equal(Guider().msgs.constraintTime, Message());
            Tap(game);
            Assert.False(GuideShown());
            // Dismissing the time-constraint message records it as shown by setting
            // CONSTRAINT_TIME to 1.
            Assert.Equal(1, PlayerPrefs.GetInt("CONSTRAINT_TIME"));
        }

        [Fact]
        public void AnUpgradeGuideBuysTheFirstLevelOfItsItem()
        {
            Game game = Game.WithProgress(1);
            // 150 PC to start: after the guide buys the first Bat Speed level 50 remain, so that
            // level cost 100.
            DataManager.instance.levelPlayerData.PC = 150;
            game.Do("call LevelSelectionView ShowView");
            Tap(game);
            game.Do("call LevelSelectionButton#1 OnLevelButtonClicked");
            Assert.True(GuideShown());
            Tap(game);
            Assert.Contains("[UpgradeScreen]", game.Screen());
            Tap(game);
            Assert.Contains("popUp/itemName: \"Bat Speed\"", game.Screen());
            Tap(game);
            BaseUpgradeItem speed = RegionUpgradeManager.instance.GetUpgradeRegionData(LevelMode.RALLY_MODE).regionUpgradeItems[0];
            Assert.Equal(1, speed.upgradeLevel);
            Assert.Equal(50, DataManager.instance.levelPlayerData.PC);
            Assert.False(GuideShown());
        }

        [Fact]
        public void ABoostGuideGivesTheUnlockedBoostFreeAndAppliesIt()
        {
            // With three levels played, level 3's info brings up the double-point boost guide.
            Game game = Game.WithProgress(1, 1, 1);
            game.Do("call LevelSelectionView ShowView");
            Tap(game);
            game.Do("call LevelSelectionButton#3 OnLevelButtonClicked");
            Assert.Equal(Guider().msgs.boostDoublePoint, Message());
            Tap(game);
            Assert.Contains("boostItem1/textSc: \"FREE\"", game.Screen());
            Tap(game);
            // The free boost leaves SC at 50 and DOUBLE_POINT at 3 without opening the shop view;
            // the last tap applies the boost and stores BOOST_POINT as 1.
            Assert.Equal(50, DataManager.instance.levelPlayerData.SC);
            Assert.Equal(3, DataManager.instance.levelPlayerData.GetBoostCount(BoostType.DOUBLE_POINT));
            Assert.DoesNotContain("[LevelShopView]", game.Screen());
            Tap(game);
            Assert.Equal(new[] { BoostType.DOUBLE_POINT }, BoostManager.Instance.appliedBoosts.ToArray());
            Assert.Equal(1, PlayerPrefs.GetInt("BOOST_POINT"));
        }

        static Game TutorialsOpen(params int[] more)
        {
            // The nine fixed counts come first and any extra counts follow them, so
            // TutorialsOpen(1) gives ten entries, and its test plays level 10.
            int[] progress = new int[9 + more.Length];
            new[] { 2, 1, 1, 1, 2, 1, 1, 3, 1 }.CopyTo(progress, 0);
            more.CopyTo(progress, 9);
            Game game = Game.WithProgress(progress);
            game.Do("call LevelSelectionView ShowView");
            return game;
        }

        [Fact]
        public void TheTutorialLevelWalksThroughMovingServingAndReturning()
        {
            Game game = TutorialsOpen();
            game.Do("call TicketBoxButton OnTicketBoxClicked");
            game.Do("call TicketHintView OnButtonClicked");
            int serves = 0;
            // onServiceStarted is a static event, so the counter is removed right after the serve
            // tap to keep it from counting serves in later tests.
            LevelManager.OnServiceStarted serve = player => serves++;
            LevelManager.onServiceStarted += serve;
            game.Play(9);
            Assert.Equal(Guider().msgs.moveBat, Message());
            Tap(game);
            Assert.True(PracticeModeManager.instance.batRoamingAnimation.activeSelf);
            // A drag across the screen hides the bat-roaming hint and moves the guide on; the
            // reverse drag later answers moveBatAgain.
            game.Do("drag 100 200 1200 200");
            Assert.False(PracticeModeManager.instance.batRoamingAnimation.activeSelf);
            Assert.Equal(Guider().msgs.moveBatFeedback, Message());
            Tap(game);
            Assert.Equal(Guider().msgs.moveBatProperly, Message());
            Tap(game);
            Assert.Equal(Guider().msgs.moveBatAgain, Message());
            Tap(game);
            game.Do("drag 1200 200 100 200");
            Assert.Equal(Guider().msgs.moveBatAgainFeedback, Message());
            Tap(game);
            Assert.Equal(Guider().msgs.serveBall, Message());
            // No serve starts until the serveBall message is tapped, and that tap brings the count
            // to exactly 1.
            Assert.Equal(0, serves);
            Tap(game);
            LevelManager.onServiceStarted -= serve;
            Assert.Equal(1, serves);
            Assert.True(PracticeModeManager.instance.ServiceAnimationStraightForLevel.activeSelf);
            game.Do("drag 100 200 1200 200");
            Assert.False(PracticeModeManager.instance.ServiceAnimationStraightForLevel.activeSelf);

            // One full rally with a return ends the tutorial: play freezes with timeScale 0 under
            // tutorialComplete and resumes at 1.2 after the tap.
            game.Contacts(Game.PlayerHits, Game.OnPlayerHalf, Game.OnAIHalf, Game.AIHits, Game.OnPlayerHalf, Game.PlayerHits);
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(Guider().msgs.tutorialComplete, Message());
            Tap(game);
            Assert.Equal(1.2f, Time.timeScale, 3);
        }

        [Fact]
        public void TheFastShotTutorialTeachesOnTheBoardsFirstReturn()
        {
            Game game = TutorialsOpen(1);
            game.Play(10);
            // The last contact, a trigger stay on PhysicsMessagePass#0, is the one that stops play
            // for the fast-shot lesson.
            game.Contacts(Game.PlayerHits, Game.OnPlayerHalf, Game.OnAIHalf, "PhysicsMessagePass#0 OnTriggerStay TableTennisBall");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(Guider().msgs.fastShot, Message());
            Tap(game);
            Assert.Equal(Guider().msgs.fastShotTip, Message());
            Tap(game);
            Assert.True(PracticeModeManager.instance.returnAnimationForLevel.activeSelf);
            // The return animation is gone after three seconds, and the guide has moved on to
            // fastShotTipShown.
            game.Do("run 3");
            Assert.False(PracticeModeManager.instance.returnAnimationForLevel.activeSelf);
            Assert.Equal(Guider().msgs.fastShotTipShown, Message());
            Tap(game);
            Assert.Equal(1.2f, Time.timeScale, 3);
        }
    }
}
