/*
 * Plays quick matches in the table tennis mode by feeding collision and trigger events as text and
 * reading points from ScoreControler and the screen. Start picks difficulty 0 in the mode popup,
 * which opens an easy match ready for the player's serve. The constants name the contact events in
 * the form the harness's contact command takes: the object, the physics message and the other
 * object. The tests check the serve and volley rules, the end of a set, pausing and the power
 * shot. GameOverPopupTests.Win is borrowed to play a match through to 11.
 */
using UnityEngine;
using Xunit;

namespace TableTennisTests
{
    /// <summary>Issue 17: a quick match from the chosen difficulty to its winner.</summary>
    public class QuickMatchTests
    {
        const string PlayerHits = "TableTennisPlayer OnTriggerStay TableTennisBall";
        const string AIHits = "TableTennisAI OnTriggerStay TableTennisBall";
        const string OnPlayerHalf = "TableTennisBall OnCollisionEnter SidePlayer";
        const string OnAIHalf = "TableTennisBall OnCollisionEnter SideAI";
        const string OffTable = "TableTennisBall OnCollisionEnter Floor";
        /// <summary>
        /// The fault text as it appears in the screen dump.
        /// </summary>
        const string Fault = "faultInstruction: \"Fault, Don't hit the ball directly\"";

        /// <summary>The easy match of the difficulty popup, at the player's first serve.</summary>
        static Game Start()
        {
            Game game = new Game();
            game.Do("call GameModeViewNew OnDifficulty 0");
            return game;
        }

        /// <summary>
        /// Reads the singleton on every access rather than keeping one instance.
        /// </summary>
        static ScoreControler Score { get { return ScoreControler.instance; } }

        [Fact]
        public void AQuickMatchIsPlayedFromTheDifficultyToItsWinner()
        {
            Game game = Start();
            Assert.Equal(DifficultyLevel.EASY, GameManager.instance.difficultyLevel);
            Assert.Equal(1.2f, Time.timeScale, 3);
            Assert.True(GameManager.instance.isServiceStarted && GameManager.instance.isPlayerTurn);
            string screen = game.Screen();
            Assert.Contains("[GamePlayView]", screen);
            Assert.Contains("scorePanel/userScore: \"0\"", screen);

            // A full rally: serve, AI return, then the player's return lands on the AI's half and
            // goes off the table, so the user scores.
            game.Contacts(PlayerHits, OnPlayerHalf, OnAIHalf, AIHits, OnPlayerHalf, PlayerHits, OnAIHalf, OffTable);
            Assert.Contains("scorePanel/userScore: \"1\"", game.Screen());
            game.Do("run 2");
            // The player's return goes off the table without touching the AI's half, so the cpu
            // scores.
            game.Contacts(PlayerHits, OnPlayerHalf, OnAIHalf, AIHits, OnPlayerHalf, PlayerHits, OffTable);
            Assert.Contains("scorePanel/cpuScore: \"1\"", game.Screen());
            game.Do("run 2");
            Assert.True(GameManager.instance.isServiceStarted);
            // After these two points, the serve belongs to the AI.
            Assert.False(GameManager.instance.isPlayerTurn);

            GameOverPopupTests.Win(game);
            Assert.Equal(11, Score.userPoints);
            Assert.Equal("11", GuiManager.instance.gamePlayView.targetUserLabel.text);
            Assert.Equal(Player.PLAYER, GameManager.instance.winningPlayer);
            // The popup label shows the set count for the winner.
            Assert.Contains("gameStatePopup/labelStateUser: \"player : 1\"", game.Screen());
        }

        [Fact]
        public void TheServiceBouncesOnTheServersHalfThenOnTheReceivers()
        {
            Game game = Start();
            // The serve misses the server's own half, which is a fault, so the cpu scores.
            game.Contacts(PlayerHits, OnAIHalf);
            Assert.Equal(1, Score.cpuPoints);
            Assert.Contains(Fault, game.Screen());

            game.Do("run 4");
            // The AI hits the serve before it bounces on its half, which is a fault against the
            // AI, so the user scores.
            game.Contacts(PlayerHits, OnPlayerHalf, AIHits);
            Assert.Equal(1, Score.userPoints);
            Assert.Contains(Fault, game.Screen());

            game.Do("run 2");
            // The AI serves correctly, with one bounce on each half, and the player does not
            // return it, so the cpu reaches 2.
            game.Contacts(AIHits, OnAIHalf, OnPlayerHalf, OffTable);
            Assert.Equal(2, Score.cpuPoints);
        }

        [Fact]
        public void AVolleyIsAFaultUnlessThePlayerReachesItOutsideTheTable()
        {
            Game game = Start();
            // The player hits the AI's return before it bounces, which is a volley fault.
            game.Contacts(PlayerHits, OnPlayerHalf, OnAIHalf, AIHits, PlayerHits);
            Assert.Equal(1, Score.cpuPoints);
            Assert.Contains(Fault, game.Screen());

            game.Do("run 2");
            game.Do("drag 640 300 1280 300");
            // A drag to the right edge of the screen moves the player past x 3.2, outside the
            // table.
            Assert.True(TableTennisPlayer.instance.transform.position.x > 3.2f);
            game.Contacts(PlayerHits, OnPlayerHalf, OnAIHalf, AIHits, PlayerHits);
            Assert.Equal(1, Score.userPoints);
            // The same volley from there scores for the user and shows "Outside" instead of the
            // fault.
            Assert.Contains("faultInstruction: \"Outside\"", game.Screen());
        }

        [Fact]
        public void ReachingThePointsToWinWinsTheSetAndEndsTheMatch()
        {
            Game game = Start();
            // The points to win are lowered after the start, so two faults end the set.
            GameManager.instance.noOfPointsToWin = 2;
            game.Contacts(PlayerHits, OnAIHalf);
            game.Do("run 2");
            // One point is not yet game over.
            Assert.False(GameManager.instance.isGameOver);
            game.Contacts(PlayerHits, OnAIHalf);
            Assert.Contains("gameStatePopup/labelStateBot: \"1 : cpu\"", game.Screen());
            Assert.Equal(Player.AI, GameManager.instance.winningPlayer);
            Assert.True(GameManager.instance.isGameOver);

            game.Do("run 3");
            Assert.False(GameManager.instance.isServiceStarted);
            game.Do("key Escape");
            // After game over, Escape must not pause the game.
            Assert.NotEqual(0f, Time.timeScale);
        }

        [Fact]
        public void PauseStopsTheMatchAndASecondPauseResumesIt()
        {
            Game game = Start();
            game.Do("call GamePlayView OnPause");
            Assert.Equal(0f, Time.timeScale);
            float x = TableTennisPlayer.instance.transform.position.x;
            game.Do("drag 640 300 1000 300");
            // While paused, drags must not move the player.
            Assert.Equal(x, TableTennisPlayer.instance.transform.position.x);
            game.Do("call GamePlayView OnApplicationPause True");
            // An application pause keeps the game paused rather than switching the pause off.
            Assert.Equal(0f, Time.timeScale);

            game.Do("call GamePlayView OnPause");
            // OnPause works as a toggle, and so does Escape.
            Assert.Equal(1.2f, Time.timeScale, 3);
            game.Do("key Escape");
            Assert.Equal(0f, Time.timeScale);
            game.Do("key Escape");
            Assert.Equal(1.2f, Time.timeScale, 3);
            game.Do("call GamePlayView OnApplicationPause True");
            Assert.Equal(0f, Time.timeScale);

            // paused in the wait before the next serve: the serve waits for the resume
            game.Do("call GamePlayView OnPause");
            // The point starts the wait before the next serve, and the next call pauses during
            // that wait.
            game.Contacts(PlayerHits, OnAIHalf);
            game.Do("call GamePlayView OnPause");
            game.Do("run 3");
            // Three seconds pass while paused, and the game must still be stopped.
            Assert.Equal(0f, Time.timeScale);
            Assert.False(GameManager.instance.isGameRunning);
            game.Do("call GamePlayView OnPause");
            game.Do("run 0.1");
            Assert.Equal(1.2f, Time.timeScale, 3);
            // A tenth of a second after the resume, the game is running again.
            Assert.True(GameManager.instance.isGameRunning);
        }

        [Fact]
        public void AFullPowerMeterMakesThePlayersNextReturnAPowerShot()
        {
            Game game = Start();
            game.Contacts(PlayerHits, OnPlayerHalf, OnAIHalf, AIHits, OnPlayerHalf);
            game.Do("call PowerShotView SetProgress 100");
            // The full meter shows as a fill of 1 after 0.3 seconds.
            game.Do("run 0.3");
            Assert.Contains("powerShotView/imageFill: fill 1", game.Screen());

            game.Contacts(PlayerHits);
            Assert.True(TableTennisPlayer.instance.isPowerShotActived);
            // The power shot slows time to 0.3 while the ball travels.
            Assert.Equal(0.3f, Time.timeScale, 3);
            game.Contacts(OnAIHalf);
            // When the ball lands on the AI's half, the normal 1.2 time scale returns, and the
            // "POWER SHOT" text shows a second later.
            Assert.Equal(1.2f, Time.timeScale, 3);
            game.Do("run 1");
            Assert.Contains(": \"POWER SHOT\"", game.Screen());
        }
    }
}
