// Stand-in for the Unity engine's platform services: Debug, Application, Screen, Input.
using System;
using System.Collections.Generic;
using System.IO;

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
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { if (unityLogger.logEnabled) Echo?.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Log(message); }
        public static void LogError(object message) { Console.Error.WriteLine("[error] " + message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("[exception] " + e); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void DrawRay(Vector3 a, Vector3 b, Color c) { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }

    public static class Application
    {
        /// <summary>Where saves go; the start and tests may point it elsewhere.</summary>
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int targetFrameRate { get; set; } = -1;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version { get { return "1.0"; } }
        public static bool runInBackground { get; set; }
        /// <summary>Every link the game asked to open, in order.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        public static void OpenURL(string url) { OpenedURLs.Add(url); }
        public static void Quit() { QuitRequested = true; }
        public static bool QuitRequested;
        public delegate void AdvertisingIdentifierCallback(string advertisingId, bool trackingEnabled, string errorMsg);
        public static bool RequestAdvertisingIdentifierAsync(AdvertisingIdentifierCallback cb)
        {
            cb("", false, "no advertising id on this device");
            return false;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get; set; } = 320;
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly bool[] mouse = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        public static bool GetKey(KeyCode k) { return held.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return up.Contains(k); }
        public static bool GetMouseButtonDown(int b) { return mouseDown[b]; }
        public static bool GetMouseButton(int b) { return mouse[b]; }
        public static bool GetMouseButtonUp(int b) { return mouseUp[b]; }
        public static int touchCount { get { return 0; } }
        public static bool anyKeyDown { get { return down.Count > 0 || mouseDown[0]; } }

        /// <summary>Stand-in call: the key goes down for the next frame and up after it.</summary>
        public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); pendingRelease.Add(k); }
        static readonly HashSet<KeyCode> pendingRelease = new HashSet<KeyCode>();
        /// <summary>Stand-in call: moves the mouse and presses or releases its first button.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            mousePosition = position;
            if (pressed && !mouse[0]) mouseDown[0] = true;
            if (!pressed && mouse[0]) mouseUp[0] = true;
            mouse[0] = pressed;
        }
        internal static void endFrame()
        {
            down.Clear(); up.Clear();
            foreach (var k in pendingRelease) { held.Remove(k); up.Add(k); }
            pendingRelease.Clear();
            mouseDown[0] = mouseUp[0] = false;
        }
        internal static void reset()
        {
            down.Clear(); held.Clear(); up.Clear(); pendingRelease.Clear();
            Array.Clear(mouse, 0, 3); Array.Clear(mouseDown, 0, 3); Array.Clear(mouseUp, 0, 3);
            mousePosition = Vector3.zero;
        }
    }
}
