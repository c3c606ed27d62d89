// Base of the tests: each test gets a fresh engine and an empty save folder, and builds the program
// through the start's own scene code.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

        /// <summary>Starts the program as `dotnet run --project host` does, up to the lobby (or the named scene).</summary>
        protected void Boot(string scene = null) { Scenes.Boot(SaveDir, scene); }

        /// <summary>What a UI button does (the start's `call`), then half a second of frames.</summary>
        protected static object Call(string obj, string method, params string[] args)
        {
            object r = Console_.Call(obj, method, args);
            EngineLoop.Run(0.5f);
            return r;
        }

        protected static void Wait(float seconds) { EngineLoop.Run(seconds); }

        protected static T Find<T>(string name) where T : Component
        {
            var go = GameObject.Find(name);
            Assert.True(go != null, "no active object " + name);
            return go.GetComponent<T>();
        }

        protected static void NoScriptErrors() { Assert.Empty(EngineLoop.Errors); }

        public virtual void Dispose()
        {
            EngineLoop.Reset();
            StoreStandIn.Reset();
            try { Directory.Delete(SaveDir, true); } catch (IOException) { }
        }
    }
}
