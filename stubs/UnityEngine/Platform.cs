// Stand-in for the Unity engine's platform services: Debug, Application, Screen, Input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public interface ILogger { bool logEnabled { get; set; } }
    public class Logger : ILogger { public bool logEnabled { get; set; } = true; }

    public static class Debug
    {
        /// <summary>Where the game's Debug.Log lines go; null (the default) keeps them quiet.</summary>
        public static TextWriter Echo;
        public static ILogger unityLogger { get; } = new Logger();
        [Obsolete] public static ILogger logger { get { return unityLogger; } }
        public static void Log(object message) { if (unityLogger.logEnabled) Echo?.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("[error] " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("[exception] " + e); }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage
    {
        English = 10, French = 14, German = 15, Indonesian = 20, Italian = 21, Japanese = 22, Korean = 23,
        Portuguese = 28, Russian = 30, Spanish = 34, Turkish = 37, Ukrainian = 38,
        ChineseSimplified = 40, ChineseTraditional = 41, Hindi = 43
    }

    public static class Application
    {
        /// <summary>Where saves go; the start and tests may point it elsewhere.</summary>
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static RuntimePlatform platform = RuntimePlatform.Android;
        /// <summary>The machine's UI language (English where it has no match); tests may set it.</summary>
        public static SystemLanguage systemLanguage = uiLanguage();
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>Every link the game asked to open, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        public static void OpenURL(string url) { OpenedURLs.Add(url); }
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback cb)
        {
            cb("", false, "no advertising id on this device");
            return false;
        }

        // The UI culture or a parent of it by its English name: "Korean", "Chinese (Simplified)".
        static SystemLanguage uiLanguage()
        {
            for (CultureInfo c = CultureInfo.CurrentUICulture; c.Name != ""; c = c.Parent)
                if (Enum.TryParse(new string(c.EnglishName.Where(char.IsLetter).ToArray()), out SystemLanguage l)) return l;
            return SystemLanguage.English;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get; set; } = 320;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3];
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
        public static bool GetMouseButton(int b) { return mouse[b]; }

        /// <summary>Stand-in call: the key goes down for the next frame and up after it.</summary>
        public static void PressKey(KeyCode k) { down.Add(k); }
        /// <summary>Stand-in call: moves the mouse and presses or releases its first button.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            if (pressed && !mouse[0]) mouseDown[0] = true;
            mouse[0] = pressed;
        }
        internal static void endFrame()
        {
            down.Clear();
            mouseDown[0] = false;
        }
        internal static void reset()
        {
            down.Clear();
            Array.Clear(mouse, 0, 3); Array.Clear(mouseDown, 0, 3);
            mousePosition = Vector3.zero;
        }
    }
}
