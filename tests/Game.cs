using System;
using System.IO;
using TableTennisHost;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TableTennisTests
{
    /// <summary>The game as the host runs it, on a data folder of its own.</summary>
    public sealed class Game
    {
        public readonly string dataFolder;
        public readonly StringWriter screen = new StringWriter();
        public readonly Host host;

        public Game(string dataFolder = null)
        {
            this.dataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "tt-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.dataFolder);
            Environment.SetEnvironmentVariable("TABLETENNIS_DATA", this.dataFolder);
            host = new Host(screen);
            host.Start();
            // the server's answers to the start's login and loads come on the next frames
            host.Execute("run 0.2");
        }

        /// <summary>Starts the game again on the same data folder.</summary>
        public Game Restart() { return new Game(dataFolder); }

        public void Do(string command) { host.Execute(command); }

        /// <summary>A game whose first levels have been played that many sub-levels each.</summary>
        public static Game WithProgress(params int[] subLevelsPlayed)
        {
            Game game = new Game();
            if (subLevelsPlayed.Length == 0) return game;
            for (int i = 0; i < subLevelsPlayed.Length; i++)
                DataManager.instance.levelPlayerData.OnLevelPlayedCompleted(i, subLevelsPlayed[i]);
            return game.Restart();
        }

        /// <summary>From the map: the level's info, Play, and the fade until the serve.</summary>
        public void Play(int button)
        {
            Do("call LevelSelectionView ShowView");
            Do("call LevelSelectionButton#" + button + " OnLevelButtonClicked");
            Do("call GamePlayLevelInfoView OnPlay");
            Do("run 6");
        }

        public const string PlayerHits = "LevelPlayer OnTriggerStay TableTennisBall";
        public const string AIHits = "LevelAIPlayer OnTriggerStay TableTennisBall";
        public const string OnPlayerHalf = "LevelBall OnCollisionEnter SidePlayer";
        public const string OnAIHalf = "LevelBall OnCollisionEnter SideAI";

        /// <summary>Each contact comes after the ball's flight.</summary>
        public void Contacts(params string[] contacts)
        {
            foreach (string contact in contacts)
            {
                Do("contact " + contact);
                Do("run 0.3");
            }
        }

        /// <summary>The player serves, the AI and the player return once each, and the AI returns again.</summary>
        public void ServeAndReturn()
        {
            Contacts(PlayerHits, OnPlayerHalf, OnAIHalf, AIHits, OnPlayerHalf, PlayerHits, OnAIHalf, AIHits, OnPlayerHalf);
        }

        public string Screen()
        {
            screen.GetStringBuilder().Clear();
            host.Screen();
            return screen.ToString();
        }
    }
}
