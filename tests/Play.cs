// A fresh game in the Player for one test: its own data folder, the Player's commands, and what they printed.
using System;
using System.IO;
using System.Text;
using Player;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public sealed class Play
    {
        readonly StringBuilder log = new StringBuilder();
        public readonly Options Options;

        public Play(bool offline = false, bool debug = false, string data = null)
        {
            Options = new Options { Data = data ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")), Offline = offline, Debug = debug };
            Game.Out = s => log.AppendLine(s);
            Game.Start(Options);
        }

        /// <summary>The same data folder started again, as a player reopening the game.</summary>
        public Play Restart(bool offline = false) => new Play(offline, Options.Debug, Options.Data);

        /// <summary>Runs Player commands and returns what they printed.</summary>
        public string Do(params string[] commands)
        {
            int from = log.Length;
            Game.Run(commands);
            return log.ToString(from, log.Length - from);
        }

        /// <summary>Runs frames, giving background work (the network check's ping thread) real time, until the text is printed.</summary>
        public bool WaitFor(string text, int tries = 100)
        {
            int from = log.Length;
            for (int i = 0; i < tries && !log.ToString(from, log.Length - from).Contains(text); i++)
            {
                System.Threading.Thread.Sleep(20);
                Game.Run(new[] { "wait 0.1" });
            }
            return log.ToString(from, log.Length - from).Contains(text);
        }

        public string Output => log.ToString();
    }
}
