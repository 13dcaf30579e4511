// The program's entry (the engine's part, not the engine): starts the server stand-in and the game,
// and runs frames until the main scene is shown (or the given number of frames, 3000 by default).
//     dotnet run --project host/GKClient.Host [frames]
using System;
using UnityEngine;

namespace GKClient.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int frames = args.Length > 0 ? int.Parse(args[0]) : 3000;
            Application.logMessageReceived += (message, stack, type) => Console.WriteLine(type + ": " + message);
            using (var server = new GameServer())
            {
                Host.Start(server);
                bool shown = Host.RunUntil(Host.MainSceneShown, frames);
                Console.WriteLine(shown ? "main scene shown" : "main scene not shown after " + frames + " frames");
                return shown ? 0 : 1;
            }
        }
    }
}
