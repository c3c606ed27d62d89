// Classes from an older version of the game. Nothing in the running program reaches them, so each test
// builds their objects as the engine would (JSON scenes and prefabs) and runs frames.
using System.IO;
using System.Linq;
using System.Reflection;
using Data;
using ELNOVO.Global;
using ELNOVO.Manager;
using Lobby;
using Lobby.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Drives classes from an older layout of the game through the test engine. Their scenes and
    /// prefabs are built from JSON, frames are stepped with Wait, and the resulting state is
    /// asserted. OpenLoader points persistent storage at the test save folder and registers a
    /// builder for each scene name. Loading the loader scene then creates the Global and Loader
    /// objects, and their code moves on to the lobby named in SceneControl. Spawns counts generated
    /// clones among the engine's root objects before and after a wait, so each generator test
    /// measures only what was created during that wait.
    /// </summary>
    public class OldVersionTests : GameTest
    {
        /// <summary>
        /// The four scene names given to SceneControl are exactly the ones OpenLoader registers, so
        /// every load these tests trigger through SceneControl reaches a registered builder.
        /// </summary>
        const string Global = @"{""name"":""Global"",""components"":{""SoundMgr"":{},
            ""Global.SceneControl"":{""lobbyScene"":""OldLobby"",""selectScene"":""OldSelect"",""gameScene"":""OldGame"",""resultScene"":""OldResult""}}}";
        const string Loader = @"{""name"":""Loader"",""components"":{""Loader.LoaderSceneControl"":{}}}";
        /// <summary>
        /// Lobby fields hold child names or paths that the prefab builder resolves to the children
        /// below. Sound gets a ToggleButton, Left and Right get a PillarControl, and each M entry's
        /// T child is the Text that tProgress points at. gMode and tProgress line up by index with
        /// GLOBAL.iGameLevel.
        /// </summary>
        const string Lobby = @"{""name"":""LobbyControl"",""components"":{""Lobby.LobbyControl"":{""soundButtonObject"":""Sound"",
            ""leftPillar"":""Left"",""rightPillar"":""Right"",""gMode"":[""M0"",""M1"",""M2""],""tProgress"":[""M0/T"",""M1/T"",""M2/T""],""bgmKey"":""lobby""}},
            ""children"":[{""name"":""Sound"",""components"":{""ToggleButton"":{}}},{""name"":""Left"",""components"":{""PillarControl"":{}}},
            {""name"":""Right"",""components"":{""PillarControl"":{}}},{""name"":""M0"",""children"":[{""name"":""T"",""components"":{""Text"":{}}}]},
            {""name"":""M1"",""children"":[{""name"":""T"",""components"":{""Text"":{}}}]},{""name"":""M2"",""children"":[{""name"":""T"",""components"":{""Text"":{}}}]}]}";

        /// <summary>
        /// Parses the JSON and passes its root element to Prefabs.Build, which returns the root
        /// GameObject it built.
        /// </summary>
        static GameObject Scene(string json) { return Prefabs.Build(System.Text.Json.JsonDocument.Parse(json).RootElement); }

        /// <summary>A fresh engine with the old loader, lobby, select and game scenes; the loader opened.</summary>
        void OpenLoader()
        {
            // Reset runs before any registration, so each test starts from an empty engine.
            EngineLoop.Reset();
            Application.persistentDataPath = SaveDir;
            // The save folder must exist before anything writes to it, for example the ES2.Save in
            // the loader test.
            Directory.CreateDirectory(SaveDir);
            // Within one load, Global is built before Loader.
            SceneManager.Register("OldLoader", () => { Scene(Global); Scene(Loader); });
            SceneManager.Register("OldLobby", () => Scene(Lobby));
            // Select, game and result build nothing, because the tests only check which scene is
            // active or loaded.
            SceneManager.Register("OldSelect", () => { });
            SceneManager.Register("OldGame", () => { });
            SceneManager.Register("OldResult", () => { });
            // The lines above only register builders. This load is what builds the loader's
            // objects, and their code runs once the test waits.
            SceneManager.LoadScene("OldLoader");
        }

        /// <summary>
        /// Item prefab with a Rigidbody2D, whose velocity the tests read, plus the item's movement
        /// component.
        /// </summary>
        const string Item = @"{""name"":""Item"",""components"":{""Rigidbody2D"":{},""Game.ItemMovement"":{}}}";

        /// <summary>
        /// Only instantiated copies carry the "(Clone)" suffix, so the template prefab named "Item"
        /// is never counted.
        /// </summary>
        static GameObject[] Items() { return EngineLoop.Roots().Where(g => g.name == "Item(Clone)").ToArray(); }

        /// <summary>The generator built into the scene as an engine would, with an item prefab; the items it spawns in the given seconds.</summary>
        static int Spawns(float seconds)
        {
            // The item prefab is assigned before any frame runs, so the generator has something to
            // create from its first spawn on.
            var gen = Scene(@"{""name"":""Gen"",""components"":{""ItemGenerator"":{}}}").GetComponent<ItemGenerator>();
            gen.itemsToGenerate = new[] { Prefabs.FromJson(Item) };
            // Items already present, for example from an earlier Spawns call, are subtracted out
            // of the result.
            int before = Items().Length;
            Wait(seconds);
            return Items().Length - before;
        }

        /// <summary>
        /// Turns the engine logger back on before the base cleanup, so a test that silenced logging
        /// does not silence the next one.
        /// </summary>
        public override void Dispose() { Debug.unityLogger.logEnabled = true; base.Dispose(); }

        [Fact]
        public void LoaderLoadsSettingsAndCountsThenOpensLobby()
        {
            OpenLoader();
            // Saved after the loader scene is loaded but before any frame runs, so the settings
            // applied during the wait are these. The later check on sfxActive being false shows
            // they came through.
            ES2.Save(new SoundSettings { bgmActive = true, sfxActive = false }, "soundSettings.cfg");
            // The count is read before the wait, and one second of frames must raise the saved
            // count by exactly one.
            int launches = SavedData.Instance.executionCount;
            Wait(1);
            Assert.False(SoundMgr.Inst.settings.sfxActive);
            Assert.Equal(launches + 1, ES2.Load<SavedData>("savedData.sav").executionCount);
            Assert.Equal("OldLobby", SceneManager.GetActiveScene().name);
            // Global outlives the switch to the lobby, while Loader is gone after it.
            Assert.NotNull(GameObject.Find("Global"));
            Assert.Null(GameObject.Find("Loader"));
            NoScriptErrors();
        }

        [Fact]
        public void OldLobbyShowsProgressPlaysBgmAndSceneControlTogglesItsButton()
        {
            // Set before the loader opens, so the lobby built afterwards shows mode 0's panel,
            // hides mode 1's, and writes "2/" plus mode 0's maximum level as progress.
            GLOBAL.iGameLevel = new[] { 2, 0, 0 };
            OpenLoader();
            Wait(1);
            var lobby = Find<LobbyControl>("LobbyControl");
            Assert.True(lobby.gMode[0].activeSelf);
            Assert.False(lobby.gMode[1].activeSelf);
            Assert.Equal("2/" + DEFINE.MAX_LEVEL[0], lobby.tProgress[0].text);
            Assert.True(SoundMgr.Inst.bgmAudio.isPlaying);
            Assert.True(lobby.soundButtonObject.onObject.activeSelf);
            Assert.False(lobby.soundButtonObject.offObject.activeSelf);
            // no game is playing and one scene is loaded: the pillars hold the touched direction
            Assert.Equal(lobby.leftPillar.lowerVelocity, lobby.leftPillar.pillarRigidbody.velocity);

            // An additive load of select hides the lobby's sound button and makes select the
            // active scene.
            Assert.True(global::Global.SceneControl.load("OldSelect", LoadSceneMode.Additive));
            Wait(1);
            Assert.False(lobby.soundButtonObject.gameObject.activeSelf);
            Assert.Equal("OldSelect", SceneManager.GetActiveScene().name);
            // Going from select to the game makes the game active, unloads select and shows the
            // sound button again.
            Assert.True(global::Global.SceneControl.lobbyToGame());
            Wait(1);
            Assert.True(lobby.soundButtonObject.gameObject.activeSelf);
            Assert.Equal("OldGame", SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName("OldSelect").isLoaded);
            // from the result back to select: select, unloaded on the way in, is loaded again
            Assert.True(global::Global.SceneControl.load("OldResult", LoadSceneMode.Additive));
            Wait(1);
            Assert.True(global::Global.SceneControl.reloadSelect());
            Wait(1);
            Assert.Equal("OldSelect", SceneManager.GetActiveScene().name);
            Assert.False(SceneManager.GetSceneByName("OldGame").isLoaded);
            NoScriptErrors();
        }
    
        [Fact]
        public void GeneratorsSpawnFasterWhileAGameIsPlayingAndItemsFallAndLeave()
        {
            EngineLoop.Reset();
            // The idle count is taken before Boot, with no game playing.
            int idle = Spawns(30);
            // Booting, choosing resource "0" and switching to GAME1 starts a game, which the next
            // assertion confirms before the second count.
            Boot();
            GameSetupData.Instance.setResource("0");
            SceneHandler.SetScene(DEFINE.SCENE.GAME1);
            Wait(1);
            Assert.True(GameControl.isPlaying());
            int playing = Spawns(30);
            // After the first 1 s, 29 s remain. At an average gap of 0.35 s that gives about 83
            // spawns, and the range leaves room for the random gaps.
            Assert.InRange(idle, 74, 94);      // 1 s, then 0.2-0.5 s apart
            Assert.InRange(playing, 110, 135); // the delays run 3% faster each second of play

            var item = Items().First();   // the oldest has run its Start
            // Each item gets a downward speed between 3 and 8 and a start x within 4 of the
            // centre.
            Assert.InRange(item.GetComponent<Rigidbody2D>().velocity.y, -8f, -3f);
            Assert.InRange(item.transform.position.x, -4f, 4f);
            item.transform.position = new Vector3(0, -11, 0);   // where its fall takes it
            Wait(0.1f);
            // Unity's overloaded == reports a destroyed object as null, so this checks that the
            // item removed itself once placed below the bottom.
            Assert.True(item == null);
            NoScriptErrors();
        }

        [Fact]
        public void TutorialObstaclesComeSlowerAtFixedSpotsWithAHighlight()
        {
            EngineLoop.Reset();
            var gen = Scene(@"{""name"":""Gen"",""components"":{""ObstacleGenerator"":{}}}").GetComponent<ObstacleGenerator>();
            gen.itemsToGenerate = new[] { Prefabs.FromJson(Item) };
            gen.highlightObject = Prefabs.FromJson(@"{""name"":""Highlight""}");
            // Tutorial mode is set before any frame, so even the first delay is stretched.
            gen.setAsTutorialMode();
            Wait(5.3f);   // 2 s at 40%: the first spawn at 5 s
            var first = Items();
            Assert.Single(first);
            // Tutorial spawns use fixed spots, and the first one is at x = -2.5.
            Assert.Equal(-2.5f, first[0].transform.position.x);
            Assert.NotNull(first[0].transform.Find("Highlight(Clone)"));
            // The bounds are the normal range of -8 to -3 divided by three.
            Assert.InRange(first[0].GetComponent<Rigidbody2D>().velocity.y, -8f / 3, -1f);
            NoScriptErrors();
        }

        [Fact]
        public void FeverFillsByMultiplierAndDrainsToZero()
        {
            // Nothing here waits. The methods are called directly on a bare component, so no frame
            // runs.
            var fever = new GameObject("Fever").AddComponent<FeverControl>();
            // The fever level is private and is read through reflection.
            var level = typeof(FeverControl).GetField("_currentFever", BindingFlags.NonPublic | BindingFlags.Instance);
            fever.increaseFever(3);
            fever.onFixedUpdate();
            // One fill of 3 followed by one fixed step leaves the level at 448.
            Assert.Equal(448, level.GetValue(fever));
            for (int i = 0; i < 300; i++) fever.onFixedUpdate();
            // Three hundred steps drain 448 and leave exactly 0, not below it.
            Assert.Equal(0, level.GetValue(fever));
        }
    
        [Fact]
        public void UtilComponentsEachDoTheirOneThing()
        {
            EngineLoop.Reset();
            // The parent is scaled (2, 0, 0.5) and turned 90 degrees about z. Turned is expected
            // within 30 ± 10, Spin moves 5 degrees per physics step, Short lives 1 s, Kept has
            // lifeTime 0, and Pic draws from two sprites.
            var root = Scene(@"{""name"":""P"",""scale"":[2,0,0.5],""rotation"":[0,0,90],""children"":[
                {""name"":""Scale"",""components"":{""Util.IgnoreParentScaleComponent"":{}}},
                {""name"":""Upright"",""components"":{""Util.IgnoreRotationComponent"":{}}},
                {""name"":""Turned"",""components"":{""Util.RotationRandomizer"":{""rotationCenter"":[0,0,30],""rotationSpread"":[0,0,10]}}},
                {""name"":""Spin"",""components"":{""Util.SpinRandomizer"":{""spinAngleMinSpread"":[0,0,5],""spinAngleMaxSpread"":[0,0,5]}}},
                {""name"":""Short"",""components"":{""Util.SelfDestructiveComponent"":{""lifeTime"":1}}},
                {""name"":""Kept"",""components"":{""Util.SelfDestructiveComponent"":{""lifeTime"":0}}},
                {""name"":""Pic"",""components"":{""SpriteRenderer"":{},""RandomSprite"":{""sprites"":[""res:Art/a"",""res:Art/b""]}}}]}").transform;
            Wait(0.5f);
            // Each axis is inverted: 2 becomes 0.5, 0.5 becomes 2, and the parent's zero y leaves
            // the child at 1.
            Assert.Equal(new Vector3(0.5f, 1, 2), root.Find("Scale").localScale);
            // The world z rotation comes back to 0, modulo 360, to two decimals, despite the
            // parent's 90 degrees.
            Assert.Equal(0f, root.Find("Upright").rotation.eulerAngles.z % 360f, 2);
            Assert.InRange(root.Find("Turned").eulerAngles.z, 20f, 40f);
            float spun = Mathf.Round(root.Find("Spin").localEulerAngles.z);
            // Rounding absorbs float drift in the accumulated angle.
            Assert.True(spun > 0 && spun % 5 == 0);   // 5 degrees either way each physics step
            Assert.NotNull(root.Find("Short"));
            var pic = root.Find("Pic");
            Assert.Contains(pic.GetComponent<SpriteRenderer>().sprite.name, new[] { "Art/a", "Art/b" });
            // Once it has picked one of the two sprites, RandomSprite removes itself.
            Assert.Null(pic.GetComponent<RandomSprite>());
            Wait(1);
            // After 1.5 s in total, the lifeTime of 1 has run out, while lifeTime 0 never removes
            // Kept.
            Assert.Null(root.Find("Short"));
            Assert.NotNull(root.Find("Kept"));
            NoScriptErrors();
        }
    }
}
