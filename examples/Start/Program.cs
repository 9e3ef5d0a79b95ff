using System;
using eSavca.EventSystem.Streams;
using eSavca.Observer;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Start
{
    /// <summary>
    /// Plays the engine's part: builds the loading scene, then runs frames until the game has
    /// loaded its main scene or the frame limit passes.
    /// </summary>
    public static class Program
    {
        public const string MainScene = "Main";

        public static int Main(string[] args)
        {
            int maxFrames = args.Length > 0 ? int.Parse(args[0]) : 3000;

            // The loading scene's text shows each start-up step; the host prints them too.
            GameStream<DispatchedType>.AddEventListener(DispatchedType.Global_UI_LoadingInfo,
                e => Console.WriteLine("Loading: " + ((Pack)((StreamEvent)e).Data).Parameters[0]));

            LoadingScene.Build();

            for (int frame = 0; frame < maxFrames; frame++)
            {
                EngineLoop.Frame(1f / 60f);
                if (SceneManager.GetActiveScene().name == MainScene)
                {
                    Console.WriteLine("Start: reached scene " + MainScene + " after " + (frame + 1) + " frames.");
                    return 0;
                }
            }

            Console.WriteLine("Start: " + MainScene + " was not reached in " + maxFrames + " frames.");
            return 1;
        }
    }
}
