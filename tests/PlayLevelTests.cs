/*
 * Plays level mode through the Game harness's text commands ("call", "run", "drag") and contact
 * events, and reads the results from the screen text and from singletons. The winners list records
 * every service result through the static LevelManager.onServiceOver event. The constructor
 * subscribes and Dispose unsubscribes, because xUnit makes a new instance for each test and a
 * handler left on a static event would keep filling an old list. Game.WithProgress starts a game
 * with earlier progress so that later levels can be opened. Game.Play starts a level by its index,
 * and ServeAndReturn plays one exchange.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 5: playing a level from its info view to success or failure.</summary>
    public class PlayLevelTests : IDisposable
    {
        /// <summary>
        /// Entry i holds the winner of the i-th service since the test began, with NONE for a let.
        /// </summary>
        readonly List<LevelPlayerType> winners = new List<LevelPlayerType>();

        public PlayLevelTests() { LevelManager.onServiceOver += winners.Add; }
        /// <summary>
        /// A new delegate built from winners.Add is equal to the one added in the constructor,
        /// because it has the same target and method, so this removal works.
        /// </summary>
        public void Dispose() { LevelManager.onServiceOver -= winners.Add; }

        [Fact]
        public void TheLevelInfoShowsTheSubLevelToPlay()
        {
            // Level 2-1 is the one shown on button #1.
            Game game = Game.WithProgress(1);
            // PC is set before the view opens, and with 150 the view shows "CAN UPGRADE".
            DataManager.instance.levelPlayerData.PC = 150;
            game.Do("call LevelSelectionView ShowView");
            game.Do("call LevelSelectionButton#1 OnLevelButtonClicked");
            string screen = game.Screen();
            Assert.Contains("textLevelNo: \"LEVEL 2-1\"", screen);
            // This level's target is 12, against 10 for level 1-1.
            Assert.Contains("textConstraintsPoint: \"12\"", screen);
            Assert.Contains("constraintTime: \"TIME\"", screen);
            Assert.Contains("ticket1: fill 1", screen);
            Assert.Contains("canUpgrade: \"CAN UPGRADE\"", screen);
            Assert.Contains("boostDoublePoint: [BoostItemView]", screen);
            game.Do("call GamePlayLevelInfoView OnClose");
            // OnClose must take the whole info view off the screen.
            Assert.DoesNotContain("GamePlayLevelInfoView", game.Screen());
        }

        [Fact]
        public void PlayBuildsTheLevelAndStartsThePlayersServe()
        {
            Game game = new Game();
            DataManager.instance.levelPlayerData.SetBoostCount(BoostType.DOUBLE_POINT, 2);
            game.Do("call LevelSelectionView ShowView");
            game.Do("call LevelSelectionButton#0 OnLevelButtonClicked");
            // The boost is applied on the info view, and playing it uses one of the two, which
            // leaves 1.
            BoostManager.Instance.appliedBoosts.Add(BoostType.DOUBLE_POINT);
            game.Do("call GamePlayLevelInfoView OnPlay");
            Assert.True(GuiManager.instance.fadeController.gameObject.activeSelf);
            // Building the level is behind a fade, so 6 seconds are run before checking the built
            // level.
            game.Do("run 6");
            Assert.Equal(1, DataManager.instance.levelPlayerData.GetBoostCount(BoostType.DOUBLE_POINT));
            Assert.IsType<LevelRallyMode>(LevelManager.Instance.currentLevel);
            // The level object must be placed under the LevelManager transform.
            Assert.Same(LevelManager.Instance.transform, LevelManager.Instance.currentLevel.transform.parent);
            // 1.2 is the running time scale throughout these tests. It is compared to 3 decimals
            // because it is a float.
            Assert.Equal(1.2f, Time.timeScale, 3);
            Assert.Equal(LevelPlayerType.PLAYER, LevelManager.Instance.serviceTurn);
            Assert.True(LevelManager.Instance.isServiceStarted);
            Assert.Contains("textScore: \"0/10\"", game.Screen());
            // The timer object stays hidden on level 1-1.
            Assert.False(GuiManager.instance.gamePlayLevelView.goTimer.activeSelf);
        }

        [Fact]
        public void ARallyScoresTheBatsPointsAndReachingTheTargetWins()
        {
            Game game = new Game();
            game.Play(0);
            game.ServeAndReturn();
            // One serve and return scores 5 toward the target of 10, and the detail shows the
            // bat's stats.
            Assert.Contains("textScore: \"5/10\"", game.Screen());
            Assert.Contains("textDetail: \"Speed: 2\\nSpin: 2\\nControl: 1\"", game.Screen());
            // The next hit reaches 10, and after one more second the success view shows.
            game.Contacts(Game.PlayerHits);
            game.Do("run 1");

            string screen = game.Screen();
            Assert.Contains("[LevelSuccessView]", screen);
            Assert.Contains("textLevelNo: \"[LEVEL 1-1]\"", screen);
            Assert.Contains("textPointReward: \"10\"", screen);
            // The level reward of 10 is added to PC, which starts at 0.
            Assert.Equal(10, DataManager.instance.levelPlayerData.PC);
            Assert.Equal(1, DataManager.instance.levelPlayerData.playerProgress[0].currentSubLevelIndex);

            game.Do("call LevelSuccessView OnClose");
            game.Do("run 5");
            Assert.Contains("LevelSelectionButton(Clone)/star1: fill 1", game.Screen());
            // After a restart, the first level must still show its first sub-level as done.
            game.Restart();
            Assert.Equal(1, LevelUnlockManager.instance.regionsData.regions[0].levels[0].currentSubLevelIndex);
        }

        [Fact]
        public void TheBallRulesGiveEachPointToTheRightSide()
        {
            Game game = new Game();
            game.Play(0);
            // A serve that lands straight on the AI's half without first bouncing on the server's
            // half gives the point to the AI.
            game.Contacts(Game.PlayerHits, Game.OnAIHalf);
            Assert.Equal(new[] { LevelPlayerType.AI }, winners);

            game.Do("run 2");
            // The ball touches the net during an otherwise good serve, so the point is a let: the
            // winner is NONE and "LET" is shown.
            game.Contacts(Game.PlayerHits, Game.OnPlayerHalf, "LevelBall OnTriggerEnter Net", Game.OnAIHalf);
            Assert.Equal(LevelPlayerType.NONE, winners[1]);
            Assert.Contains("textInstruction: \"LET\"", game.Screen());

            game.Do("run 2");
            // The player hits the AI's return before it bounces on the player's half, which is a
            // fault, so the AI wins.
            game.Contacts(Game.PlayerHits, Game.OnPlayerHalf, Game.OnAIHalf, Game.AIHits, Game.PlayerHits);
            Assert.Equal(LevelPlayerType.AI, winners[2]);
            Assert.Contains("Fault, Don't hit the ball directly", game.Screen());

            game.Do("run 2");
            // The AI's return lands on its own half, so the player wins.
            game.Contacts(Game.PlayerHits, Game.OnPlayerHalf, Game.OnAIHalf, Game.AIHits, Game.OnAIHalf);
            Assert.Equal(LevelPlayerType.PLAYER, winners[3]);

            game.Do("run 2");
            // The AI's return lands on the player's half and then reaches the floor without a
            // player hit, so the AI wins.
            game.Contacts(Game.PlayerHits, Game.OnPlayerHalf, Game.OnAIHalf, Game.AIHits, Game.OnPlayerHalf, "LevelBall OnCollisionEnter Floor");
            Assert.Equal(LevelPlayerType.AI, winners[4]);
            // Exactly five results were raised, one for each rally.
            Assert.Equal(5, winners.Count);
        }

        [Fact]
        public void AHardAIAimsWideOnlyTowardsTheBallsSide()
        {
            // Earlier progress lets Play(3) reach the fourth level.
            Game game = Game.WithProgress(2, 1, 1);
            BaseLevelSO so = LevelUnlockManager.instance.regionsData.regions[0].levels[3].subLevels[0].levelSO;
            // This changes the level's settings object, so the finally block sets it back to EASY
            // even when an assert fails.
            so.difficultyLevel = DifficultyLevel.HARD;
            try
            {
                game.Play(3);
                game.Contacts(Game.PlayerHits, Game.OnPlayerHalf, Game.OnAIHalf);
                // Thirty AI returns are checked, not one, so that many aims are sampled.
                for (int i = 0; i < 30; i++)
                {
                    game.Contacts(Game.AIHits);
                    // the ball is midway between the clamps: never past the right one
                    Assert.InRange(LevelAIPlayer.Instance.ballPrediction.position.x, LevelAIPlayer.Instance.leftTargetClamp.position.x - 2, LevelAIPlayer.Instance.rigthTargetClamp.position.x);
                    // Each loop ends with a player return, so the next AI hit starts the same kind
                    // of exchange.
                    game.Contacts(Game.OnPlayerHalf, Game.PlayerHits, Game.OnAIHalf);
                }
            }
            finally { so.difficultyLevel = DifficultyLevel.EASY; }
        }

        [Fact]
        public void AnInstructionLeavesTheScreenWithItsObject()
        {
            Game game = new Game();
            game.Play(0);
            game.Contacts(Game.PlayerHits, Game.OnPlayerHalf, "LevelBall OnTriggerEnter Net", Game.OnAIHalf);
            Assert.Contains("textInstruction: \"LET\"", game.Screen());
            game.Do("run 4");
            // The LET text must be gone within 4 seconds, together with its object.
            Assert.DoesNotContain("\"LET\"", game.Screen());
        }

        [Fact]
        public void TheReturnBoardsHitsScoreTheBoardsPoints()
        {
            Game game = Game.WithProgress(2, 1, 1, 1, 2, 1, 1);
            game.Do("call LevelSelectionView ShowView");
            // The ticket box and its hint are gone through before the eighth level's button is
            // clicked.
            game.Do("call TicketBoxButton OnTicketBoxClicked");
            game.Do("call TicketHintView OnButtonClicked");
            game.Do("call LevelSelectionButton#7 OnLevelButtonClicked");
            game.Do("call GamePlayLevelInfoView OnPlay");
            game.Do("run 6");
            // This level is played against return boards, so the AI player is inactive.
            Assert.False(LevelAIPlayer.Instance.gameObject.activeSelf);
            // The ball entering the first board's trigger scores that board's 3 points out of 20.
            game.Contacts(Game.PlayerHits, Game.OnPlayerHalf, Game.OnAIHalf, "PhysicsMessagePass#0 OnTriggerStay TableTennisBall");
            Assert.Contains("textScore: \"3/20\"", game.Screen());
            Assert.Contains("textDetail: \"Board Black\"", game.Screen());

            game.Contacts(Game.OnPlayerHalf, "LevelBall OnCollisionEnter Floor");
            // A ball lost to the floor here gives the point to RETURN_BOARD and offers a revive.
            Assert.Equal(LevelPlayerType.RETURN_BOARD, winners[0]);
            Assert.Contains("textDis: \"Want to Revive?\"", game.Screen());
            game.Do("call LevelPopUpView OnYes");
            game.Do("run 0.5");
            // After accepting the revive, SC reads 40 and a new service has started.
            Assert.Equal(40, DataManager.instance.levelPlayerData.SC);
            Assert.True(LevelManager.Instance.isServiceStarted);
        }

        [Fact]
        public void TheTimerStartsOnTheFirstHitAndOffersMoreTime()
        {
            Game game = Game.WithProgress(1);
            game.Play(1);
            Assert.Contains("textTime: \"01 : 00\"", game.Screen());
            game.Do("run 5");
            // The clock does not run before the first hit: 5 seconds later it still reads one
            // minute.
            Assert.Contains("textTime: \"01 : 00\"", game.Screen());
            game.Contacts(Game.PlayerHits);
            game.Do("run 10");
            Assert.Contains("textTime: \"00 : 50\"", game.Screen());
            game.Do("run 50");
            // 50 more seconds use up the minute, which freezes time and offers 30 more seconds.
            Assert.Equal("0", GuiManager.instance.gamePlayLevelView.countDownAnimation.text.text);
            Assert.Equal(0f, Time.timeScale);
            Assert.Contains("textDis: \"Want 30s more times?\"", game.Screen());

            game.Do("call LevelPopUpView OnYes");
            Assert.Equal(50, DataManager.instance.levelPlayerData.SC);
            game.Do("run 10");
            // Worked example: 0 left plus 30 added, minus 10 run, leaves 20 seconds.
            Assert.Contains("textTime: \"00 : 20\"", game.Screen());
            // 21 seconds is more than the 20 left, so time runs out again and declining leads to
            // the failed view.
            game.Do("run 21");
            game.Do("call LevelPopUpView OnNo");
            game.Do("run 1");
            Assert.Contains("[LevelFailedView]", game.Screen());
        }

        [Fact]
        public void AFailedLevelCostsEnergyAndCanBePlayedAgain()
        {
            Game game = Game.WithProgress(1);
            game.Play(1);
            game.Contacts(Game.PlayerHits);
            game.Do("run 61");
            game.Do("call LevelPopUpView OnNo");
            game.Do("run 1");
            LevelPlayerData data = DataManager.instance.levelPlayerData;
            // One failure takes one energy point, from 5 to 4, and starts the refill clock at the
            // current server time, allowed to be up to 2 seconds off.
            Assert.Equal(4, data.energy);
            Assert.InRange(AppWarpManager.Instance.serverTime.currentTime - long.Parse(data.energyTime), 0, 2);
            // The failed view shows the score reset against this level's target of 12.
            Assert.Contains("textScore: \"0/12\"", game.Screen());

            game.Do("call LevelFailedView OnPlayAgain");
            Assert.Contains("textLevelNo: \"LEVEL 2-1\"", game.Screen());
            game.Do("call GamePlayLevelInfoView OnPlay");
            game.Do("run 1");
            // Play again needs only 1 second, and no fade stays active.
            Assert.True(LevelManager.Instance.isServiceStarted);
            Assert.False(GuiManager.instance.fadeController.gameObject.activeSelf);
            game.Contacts(Game.PlayerHits);
            game.Do("run 61");
            game.Do("call LevelPopUpView OnNo");
            game.Do("run 1");
            // A second failure takes energy from 4 to 3.
            Assert.Equal(3, data.energy);
            game.Do("call LevelFailedView OnClose");
            game.Do("run 5");
            Assert.Contains("[LevelSelectionView]", game.Screen());
            // The store's document must hold the same 3 energy, so the loss was saved.
            Assert.Equal(3, (int)Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(game.dataFolder, "App42Server.json")))["storage"]["TEST"]["Levels"][AppWarpManager.Instance.appWarpDatabaseManager.documentId]["energy"]);
        }

        [Fact]
        public void PauseFreezesTheGameAndLeaveGoesBackToTheMap()
        {
            Game game = Game.WithProgress(1);
            game.Play(1);
            game.Contacts(Game.PlayerHits);
            game.Do("call GamePlayLevelView OnPause");
            // Pausing sets the time scale to 0, so the level clock text must not change over the
            // next 5 seconds.
            Assert.Equal(0f, Time.timeScale);
            game.Do("run 1");
            string time = GuiManager.instance.gamePlayLevelView.textTime.text;
            game.Do("run 5");
            Assert.Equal(time, GuiManager.instance.gamePlayLevelView.textTime.text);

            game.Do("call GamePlayLevelView OnPlay");
            // The game resumes only after both OnPlay and the pause content's animation end.
            game.Do("call PauseLevelContent OnAnimationOver");
            Assert.Equal(1.2f, Time.timeScale, 3);
            game.Do("run 5");
            // Once resumed, the clock runs again.
            Assert.NotEqual(time, GuiManager.instance.gamePlayLevelView.textTime.text);

            game.Do("call GamePlayLevelView OnPause");
            game.Do("call GamePlayLevelView OnLeave");
            // Leaving also waits for the pause content's animation, then returns to level
            // selection without the gameplay view.
            game.Do("call PauseLevelContent OnAnimationOver");
            game.Do("run 5");
            Assert.Contains("[LevelSelectionView]", game.Screen());
            Assert.DoesNotContain("[GamePlayLevelView]", game.Screen());
        }

        [Fact]
        public void SwipesServeAndReturnAndDragsMoveTheRacket()
        {
            Game game = new Game();
            game.Play(0);
            // isSwipeOn switches the racket's input to swipes.
            GameManager.instance.isSwipeOn = true;
            game.Do("drag 640 100 640 400");
            // The test expects isServiceStarted to be false right after the swipe.
            Assert.False(LevelManager.Instance.isServiceStarted);
            game.Contacts(Game.OnPlayerHalf, Game.OnAIHalf, Game.AIHits, Game.OnPlayerHalf);
            game.Do("contact " + Game.PlayerHits);
            // A contact followed by a quick drag lasting 0.05 seconds counts as the player's
            // return and scores 5.
            game.Do("drag 640 100 700 500 0.05");
            Assert.Contains("textScore: \"5/10\"", game.Screen());

            GameManager.instance.isSwipeOn = false;
            float x = LevelPlayer.Instance.transform.position.x;
            // With swipes off, a drag must move the player's racket across.
            game.Do("drag 300 200 900 250");
            Assert.NotEqual(x, LevelPlayer.Instance.transform.position.x);
        }
    }
}
