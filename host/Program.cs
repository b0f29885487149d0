/*
 * Parses an optional --seed N, boots the session with that seed, then for each non-blank input
 * line echoes it after "> " and prints whatever Session.Execute returns, until input ends or the
 * engine asks to quit, and finally shuts the engine down.
 */
using System;
using UnityEngine;

namespace Host
{
    // Starts the game and plays it from standard input, one command a line; quits at the end of input.
    public static class Program
    {
        public static int Main(string[] args)
        {
            int? seed = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--seed" && i + 1 < args.Length)
                {
                    int value;
                    // The ++i consumes the value so the loop never reads it as an option; a
                    // non-numeric value exits with code 2 before anything boots, while a trailing
                    // --seed with no value is ignored.
                    if (!int.TryParse(args[++i], out value))
                    {
                        Console.Error.WriteLine("usage: --seed N (N a whole number)");
                        return 2;
                    }
                    seed = value;
                }
            }
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Session.Boot(seed);
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                string output = Session.Execute(line);
                if (output.Length > 0)
                {
                    Console.Write(output);
                }
            }
            EngineHost.Quit();
            return 0;
        }
    }
}
