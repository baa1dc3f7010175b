// Stand-in for the engine's player: loads the first scene ("Main", the boot scene), then runs the frame loop at 30 frames a
// second of real time, the log going to the console, until the application quits or the frame limit (--frames N) is
// reached. With --user NAME --password PASSWORD, the player logs in on the login screen. The other arguments reach the game
// (System.Environment.GetCommandLineArgs()).
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int limit = -1;
            int at = Array.IndexOf(args, "--frames");
            if (at >= 0 && (at + 1 >= args.Length || !int.TryParse(args[at + 1], out limit)))
            {
                Console.Error.WriteLine("usage: Player [--frames N] [--user NAME --password PASSWORD] [game arguments]");
                return 2;
            }

            UnityEngine.SceneManagement.SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Player: scene {0} loaded ({1}).", scene.name, mode);
            Scenes.Install("videos/splash", option(args, "--user"), option(args, "--password"));
            UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.Main);
            var clock = Stopwatch.StartNew();
            int frame = 0;
            while (!EngineLoop.QuitRequested && (limit < 0 || frame < limit))
            {
                EngineLoop.Frame();
                frame++;
                var wait = TimeSpan.FromSeconds(frame * EngineLoop.FrameSeconds) - clock.Elapsed;
                if (wait > TimeSpan.Zero) Thread.Sleep(wait);
            }
            Console.WriteLine(EngineLoop.QuitRequested ? "Player: the application quit after {0} frames." : "Player: stopped at the frame limit ({0}).", frame);
            return 0;
        }

        static string option(string[] args, string name)
        {
            int at = Array.IndexOf(args, name);
            return at >= 0 && at + 1 < args.Length ? args[at + 1] : null;
        }
    }
}
