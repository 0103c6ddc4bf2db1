using System;

namespace Host
{
    // The player: builds the game, loads the first scene and feeds it the commands read from standard input.
    public static class Program
    {
        public static void Main()
        {
            Game.Setup();
            Game.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
                if (!Game.Run(line, Console.Out)) return;
            Game.Run("quit", Console.Out);
        }
    }
}
