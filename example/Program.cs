// Starts the game on the engine stand-in and plays it from typed commands, one a line:
//   click NAME | press X Y | release | wait S | screen     (screen pixels, origin bottom left)
// Optional arguments WIDTH HEIGHT set the screen size (1080 1920 by default).
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length == 2) UnityEngine.Screen.SetResolution(int.Parse(args[0]), int.Parse(args[1]), true);
        Game.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            if (Console.IsInputRedirected) Console.WriteLine("> " + line.Trim());
            float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
            switch (words[0])
            {
                case "click" when words.Length == 2: Game.Click(words[1]); break;
                case "press" when words.Length == 3: EngineHost.Press(Number(1), Number(2)); break;
                case "release": EngineHost.Release(); break;
                case "wait" when words.Length == 2: EngineHost.Run(Number(1)); break;
                case "screen": Console.Write(Game.Screen()); break;
                default: Console.WriteLine("commands: click NAME | press X Y | release | wait SECONDS | screen"); break;
            }
        }
    }
}
