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
        }

        /// <summary>Starts the game again on the same data folder.</summary>
        public Game Restart() { return new Game(dataFolder); }

        public void Do(string command) { host.Execute(command); }

        public string Screen()
        {
            screen.GetStringBuilder().Clear();
            host.Screen();
            return screen.ToString();
        }
    }
}
