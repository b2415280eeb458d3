using System;

namespace Host
{
    public static class Program
    {
        /// <summary>dotnet run --project host [-- N]: builds scene N and plays the typed commands, one a line.</summary>
        public static void Main(string[] args)
        {
            var game = new Interpreter(args.Length > 0 ? int.Parse(args[0]) : 0);
            string line;
            while (!game.Done && (line = Console.ReadLine()) != null) game.Run(line);
        }
    }
}
