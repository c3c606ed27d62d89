// Stand-in for Unity's scene manager: a scene is the builder the start registered under its name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        readonly string sceneName;
        internal Scene(string n) { sceneName = n; }
        public string name { get { return sceneName; } }
        public bool isLoaded { get { return sceneName != null && SceneManager.loaded.Contains(sceneName); } }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<string> loaded = new List<string>();
        static readonly List<(AsyncOperation op, Action run)> pending = new List<(AsyncOperation, Action)>();
        internal static string activeSceneName;
        /// <summary>Scene names by build index, for LoadScene(int).</summary>
        public static readonly List<string> BuildOrder = new List<string>();

        /// <summary>Stand-in call: the start registers the code that builds a scene under its name.</summary>
        public static void Register(string name, Action build)
        {
            builders[name] = build;
            if (!BuildOrder.Contains(name)) BuildOrder.Add(name);
        }

        public static int sceneCount { get { return loaded.Count; } }
        public static Scene GetActiveScene() { return new Scene(activeSceneName); }
        public static Scene GetSceneByName(string name) { return new Scene(loaded.Contains(name) ? name : null); }
        public static bool SetActiveScene(Scene s) { if (!s.isLoaded) return false; activeSceneName = s.name; return true; }

        public static void LoadScene(int index) { LoadScene(BuildOrder[index], LoadSceneMode.Single); }
        public static void LoadScene(string name) { LoadScene(name, LoadSceneMode.Single); }
        public static void LoadScene(string name, LoadSceneMode mode)
        {
            if (!builders.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not in the build");
            if (mode == LoadSceneMode.Single)
            {
                foreach (var go in EngineLoop.Roots()) if (!go.keepOnLoad) EngineLoop.DestroyNow(go);
                loaded.Clear();
            }
            loaded.Add(name);
            string before = activeSceneName;
            activeSceneName = name;
            build();
            if (mode == LoadSceneMode.Additive && before != null) activeSceneName = before;
        }

        public static AsyncOperation LoadSceneAsync(string name) { return LoadSceneAsync(name, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode)
        {
            var op = new AsyncOperation { progress = 0.9f };
            pending.Add((op, () => LoadScene(name, mode)));
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string name)
        {
            var op = new AsyncOperation();
            pending.Add((op, () =>
            {
                foreach (var go in EngineLoop.Roots()) if (go.sceneName == name) EngineLoop.DestroyNow(go);
                loaded.Remove(name);
                if (activeSceneName == name) activeSceneName = loaded.LastOrDefault();
            }));
            return op;
        }

        /// <summary>Loads run at the next frame once their activation is allowed.</summary>
        internal static void processAsync()
        {
            foreach (var p in pending.ToArray())
            {
                if (!p.op.allowSceneActivation) continue;
                pending.Remove(p);
                p.run();
                p.op.finish();
            }
        }

        internal static void reset() { loaded.Clear(); pending.Clear(); activeSceneName = null; }
    }
}
