// The engine's part of the start: builds the scenes (the first scene and the lobby scene with its faux
// scenes) from the scene files in host/Scenes, as opening them in the engine would.
using System;
using System.IO;
using System.Text.Json.Nodes;
using ELNOVO.Global;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Scenes
    {
        public static string Dir = Path.Combine(AppContext.BaseDirectory, "Scenes");
        /// <summary>The faux scenes of the lobby, in DEFINE.SCENE order from NEW_LOBBY.</summary>
        public static readonly string[] FauxScenes = { "NEW_LOBBY", "GAME1", "GAME2", "GAME3", "ACHIEVEMENT", "COLLECTION", "SHOP" };

        public static string Name(DEFINE.SCENE s) { return DEFINE.SCENE_NAME[(int)s]; }

        /// <summary>A fresh engine with saves in the given folder; the scenes registered and the first one opened.</summary>
        public static void Boot(string saveDir, string scene = null)
        {
            EngineLoop.Reset();
            GoogleMobileAds.Api.MobileAds.ResetRecords();   // a new process: a fresh ad SDK
            Application.persistentDataPath = saveDir;
            Directory.CreateDirectory(saveDir);
            // Platform.json: the platform managers, one root that AdmobMgr keeps across scene loads
            SceneManager.Register(Name(DEFINE.SCENE.FIRST), () => { Build("First"); Build("Platform"); });
            SceneManager.Register(Name(DEFINE.SCENE.NEW_LOBBY), BuildLobby);
            // the developer tools' scenes, opened by the start argument KgoEditor or RtmPreview
            foreach (var tool in new[] { "KgoEditor", "RtmPreview" }) SceneManager.Register(tool, () => BuildTool(tool));
            SceneManager.LoadScene(scene ?? Name(DEFINE.SCENE.FIRST));
            // frames run until the first scene hands over to the lobby
            for (int i = 0; i < 600 && scene == null && SceneManager.GetActiveScene().name != Name(DEFINE.SCENE.NEW_LOBBY); i++) EngineLoop.Step();
            EngineLoop.Run(0.5f);
        }

        static JsonNode Load(string file)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(Dir, file + ".json")), null,
                new System.Text.Json.JsonDocumentOptions { CommentHandling = System.Text.Json.JsonCommentHandling.Skip, AllowTrailingCommas = true });
        }

        /// <summary>Builds one scene file's objects into the scene.</summary>
        public static GameObject Build(string file)
        {
            using var doc = System.Text.Json.JsonDocument.Parse(Load(file).ToJsonString());
            return Prefabs.Build(doc.RootElement);
        }

        /// <summary>A tool scene: the platform managers and its file (whose SceneHandler sets the popup manager).</summary>
        static void BuildTool(string file)
        {
            Build("Platform");
            Build(file);
        }

        /// <summary>The lobby scene: Lobby.json holds SceneHandler and the managers; each faux scene is its own file.</summary>
        static void BuildLobby()
        {
            var root = Load("Lobby");
            var children = root["children"] as JsonArray ?? new JsonArray();
            root["children"] = children;
            foreach (var name in FauxScenes)
                if (File.Exists(Path.Combine(Dir, name + ".json"))) children.Add(Load(name));
            using var doc = System.Text.Json.JsonDocument.Parse(root.ToJsonString());
            Prefabs.Build(doc.RootElement);
        }
    }
}
