/*
 * Command-line entry point. It parses flags and configures the host's static platform state and
 * scenes through Setup. It then feeds standard input, line by line, to Commands until a command
 * returns false, input ends or a quit is requested.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>Registers the scenes and prefabs, loads Loader and plays the commands read from
    /// standard input, one a line.</summary>
    public static class Game
    {
        public static void Setup(string dataDirectory, int seed, bool debug)
        {
            Application.persistentDataPath = dataDirectory;
            Application.platform = RuntimePlatform.Android;
            SystemInfo.supportsAccelerometer = true;
            UnityEngine.Random.InitState(seed);
            LayerMask.layerNames[Build.CarLayer] = "Car";
            Prefabs.Register();
            SceneManager.AddScene("Loader", Menus.Loader);
            SceneManager.AddScene("Main", Menus.MainMenu);
            foreach (var track in new[] { "Monza", "Canyon", "Country" })
                SceneManager.AddScene(track, () => Tracks.Race(track, debug));
            SceneManager.AddScene("Desert", () => Desert.Scene(debug));
            SceneManager.LoadScene("Loader");
            Engine.Step();
        }

        public static int Main(string[] args)
        {
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".racing-game");
            // Without --seed, each run seeds Random from the tick count, so runs differ.
            int seed = Environment.TickCount;
            bool debug = false;
            for (int i = 0; i < args.Length; i++)
            {
                // A flag missing its value, or any unknown argument, falls to the usage message
                // and exit code 2; a non-numeric seed makes int.Parse throw.
                if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
                else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
                else if (args[i] == "--debug") debug = true;
                else
                {
                    Console.Error.WriteLine("usage: Host [--data DIR] [--seed N] [--debug] < commands");
                    return 2;
                }
            }
            // Engine log lines and command output both go to standard output.
            Engine.Logged += Console.WriteLine;
            Setup(data, seed, debug);
            var commands = new Commands(Console.Out);
            string line;
            while (!Application.quitRequested && (line = Console.ReadLine()) != null)
            {
                if (!commands.Execute(line)) break;
            }
            return 0;
        }
    }
}
