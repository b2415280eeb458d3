using System;
using System.IO;
using System.Text.RegularExpressions;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Drives the game as a player does: the host's interpreter with typed lines, its output read back.</summary>
    public class Play
    {
        public Interpreter Game;
        readonly StringWriter output = new StringWriter();

        /// <summary>Each play starts with a fixed seed, and with no save unless it goes on from an earlier run.</summary>
        public Play(int scene, int seed = 1, bool fresh = true)
        {
            if (fresh) File.Delete(UnityEngine.PlayerPrefs.File);
            UnityEngine.Random.InitState(seed);
            Game = Capture(() => new Interpreter(scene));
        }

        /// <summary>Runs the lines and returns what they printed.</summary>
        public string Run(params string[] lines) => Capture(() =>
        {
            foreach (var line in lines) Game.Run(line);
            return output.ToString();
        });

        T Capture<T>(Func<T> act)
        {
            output.GetStringBuilder().Clear();
            var old = Console.Out;
            Console.SetOut(output);
            try { return act(); } finally { Console.SetOut(old); }
        }

        /// <summary>The inventory's slots as "show" prints them.</summary>
        public string Items => Read("Inventory", @"Item=\[([^\]]*)\]");

        /// <summary>The first group of the pattern in what "show NAME" prints.</summary>
        public string Read(string name, string pattern)
        {
            var m = Regex.Match(Run("show " + name), pattern);
            Assert.True(m.Success, $"no {pattern} in {name}");
            return m.Groups[1].Value;
        }
    }
}
