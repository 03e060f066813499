// The start: a console program that plays the Unity player's part. It runs the player loop at a fixed step
// and reads typed commands, one a line, from --script FILE or standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string script = null;
            string scene = Scenes.FIRST;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data":
                        Application.persistentDataPath = args[++i];
                        break;
                    case "--script":
                        script = args[++i];
                        break;
                    case "--scene":
                        scene = args[++i];
                        break;
                    case "--seed":
                        UnityEngine.Random.InitState(int.Parse(args[++i], CultureInfo.InvariantCulture));
                        break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            Player player = new Player();
            player.start(scene);
            TextReader input = script != null ? new StreamReader(script) : Console.In;
            string line;
            while (!player.hasQuit && (line = input.ReadLine()) != null)
            {
                player.execute(line);
            }
            player.stop();
            return 0;
        }
    }
}
