// The start: builds the first scene, registers the lobby scene, runs frames and reads typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string scene = args.FirstOrDefault(a => !a.StartsWith("--"));
            var console = new Console_(Console.Out);
            Scenes.Boot(Application.persistentDataPath, scene);
            console.Echo();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!console.Run(line)) break;
            }
            return 0;
        }
    }
}
