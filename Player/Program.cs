using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    /// <summary>
    /// The host's part of the engine: loads the first scene and runs frames until the program quits,
    /// until the frame limit, or until the scene after the first (or the user's last command) has run a while.
    /// Between frames it does the user's commands that come on the standard input (see Commands).
    /// Arguments: [first scene] [--frames N] [--linger N].
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string firstScene = Scenes.FirstScene;
            int maxFrames = 36000, linger = 300;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--frames") maxFrames = int.Parse(args[++i]);
                else if (args[i] == "--linger") linger = int.Parse(args[++i]);
                else firstScene = args[i];
            }

            UseHostPrograms();
            Scenes.Register();
            int lastLoad = -1;
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                if (scene.name != firstScene) lastLoad = Time.frameCount;
            };
            StandIn.LoadFirstScene(firstScene);
            Commands.ReadInput();
            string line;
            while (!StandIn.QuitRequested && Time.frameCount < maxFrames
                && (lastLoad < 0 || Time.frameCount - lastLoad < linger))
            {
                if (!Commands.Next(out line))
                    StandIn.Frame();
                else if (!Commands.Run(line))
                    break;
                // After the user's last command the game lingers as after the scene's load.
                else if (lastLoad >= 0)
                    lastLoad = Time.frameCount;
            }
            Console.WriteLine("[Player] stopped at frame " + Time.frameCount + (StandIn.QuitRequested ? ", the program quit" : ""));
            StandIn.Shutdown();
            return 0;
        }

        /// <summary>The host OS's programs the game starts (the speech's powershell, shutdown): their stand-ins beside the Player.</summary>
        public static void UseHostPrograms()
        {
            foreach (string name in new[] { "powershell", "shutdown" })
            {
                string dir = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name), path = Environment.GetEnvironmentVariable("PATH");
                if (!path.Contains(dir)) Environment.SetEnvironmentVariable("PATH", dir + System.IO.Path.PathSeparator + path);
            }
        }
    }
}
