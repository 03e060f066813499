// The host's player: starts the loop and turns typed commands into frames and input.
using System;
using System.Globalization;
using UnityEngine;

namespace Host
{
    public class Player
    {
        public bool hasQuit => quitRequested || Application.isQuitting;

        private bool quitRequested;

        public void start()
        {
            EngineLoop.Init();
            EngineLoop.RunStartupMethods(typeof(ConstantGame).Assembly);
            EngineLoop.Step();
        }

        public void stop()
        {
            EngineLoop.Reset();
        }

        /// <summary>Runs one typed command; returns false when the line was not understood.</summary>
        public bool execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                return true;
            }
            Console.WriteLine("> " + line);
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "wait":
                    EngineLoop.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    return true;
                case "quit":
                    quitRequested = true;
                    return true;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    return false;
            }
        }
    }
}
