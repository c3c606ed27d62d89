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
            // the game's time server: a local NTP responder
            using var ntp = NtpStandIn.Start(0);
            ELNOVO.Manager.TimeMgr.sNtpServer = "127.0.0.1";
            ELNOVO.Manager.TimeMgr.iNtpPort = ntp.Port;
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
