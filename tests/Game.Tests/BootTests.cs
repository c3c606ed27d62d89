// Issue 2: the start, saving and loading, sound.
using System;
using System.IO;
using ELNOVO.Global;
using ELNOVO.Manager;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class BootTests : GameTest
    {
        [Fact]
        public void StartGoesFromLogoToTheLobbyAndQuitEndsWithZero()
        {
            // Main is called directly here, not through Boot, so the save folder is pointed at
            // this test's SaveDir by hand first.
            Application.persistentDataPath = SaveDir;
            var output = new StringWriter();
            var stdout = Console.Out;
            // Main reads its commands from standard input: one show, whose output must carry the
            // scene line and NEW_LOBBY, then quit, which must end with exit code 0.
            Console.SetIn(new StringReader("show\nquit\n"));
            Console.SetOut(output);
            int rc;
            // Console.Out is put back in finally, so a Main that throws does not leave later
            // output going into the StringWriter.
            try { rc = Host.Program.Main(new string[0]); }
            finally { Console.SetOut(stdout); }
            Assert.Equal(0, rc);
            Assert.Contains("scene: ", output.ToString());
            Assert.Contains("NEW_LOBBY", output.ToString());
            Assert.Equal(DEFINE.SCENE.NEW_LOBBY, GLOBAL.CurrentSceneIdx);
            Assert.Null(GameObject.Find("Logo"));
        }

        [Fact]
        public void NewPlayerDefaultsAreSavedAndLoadedBackWithTheOptions()
        {
            // Boot runs three times over the same SaveDir, so each start reads what the one before
            // it saved.
            Boot();
            Assert.True(ES2.Exists("GAMESAVEDATA"));
            Assert.Equal(0, GLOBAL.lCoin);
            GLOBAL.lCoin = 321;
            DataMgr.Inst.SaveBalance();
            GLOBAL.bBGM = false;
            DataMgr.Inst.SaveOption();

            Boot();   // while the tutorial runs, a start puts the new player's defaults back
            Assert.Equal(0, GLOBAL.lCoin);
            // The option saved before survives the tutorial's reset of the new player's defaults.
            Assert.False(GLOBAL.bBGM);
            GLOBAL.lCoin = 321;
            DataMgr.Inst.SaveBalance();
            // Saving the tutorial as done is what lets the third start keep the saved balance of
            // 321.
            GLOBAL.bNewTuto = false;
            DataMgr.Inst.SaveNewTuto();

            Boot();
            Assert.Equal(321, GLOBAL.lCoin);
            Assert.False(GLOBAL.bBGM);
            Assert.True(GLOBAL.bSFX);
            NoScriptErrors();
        }

        [Fact]
        public void SoundPlaysFromItsPrefabsAndHonoursTheSwitches()
        {
            Boot();
            var sound = SoundMgr.Inst;
            GLOBAL.bBGM = true;
            // With bBGM on, PlayBGM instantiates the BGM prefab (hence the (Clone) name), plays it
            // and loops it.
            sound.PlayBGM("main");
            Assert.True(sound.bgmAudio.isPlaying);
            Assert.Equal("BGM_Object(Clone)", sound.bgmObject.name);
            Assert.True(sound.bgmAudio.loop);

            // Each played effect adds one object to sfxObjects, so counts are compared with the
            // value taken here.
            int before = sound.sfxObjects.Count;
            sound.PlaySFX("click");
            Assert.Equal(before + 1, sound.sfxObjects.Count);

            // Either switch, GLOBAL.bSFX or the manager's settings.sfxActive, is enough to stop a
            // sound: the count stays at before + 1 both times.
            GLOBAL.bSFX = false;
            sound.PlaySFX("click");
            Assert.Equal(before + 1, sound.sfxObjects.Count);
            GLOBAL.bSFX = true;
            sound.settings.sfxActive = false;
            sound.PlaySFX("click");
            Assert.Equal(before + 1, sound.sfxObjects.Count);

            sound.StopBGM();
            GLOBAL.bBGM = false;
            // With music off, PlayBGM creates nothing, so bgmObject still refers to the stopped
            // object; the == null check uses Unity's destroyed-object equality and turns true
            // within 0.1 s.
            var old = sound.bgmObject;
            sound.PlayBGM("main");
            Assert.Same(old, sound.bgmObject);
            Wait(0.1f);
            Assert.True(old == null);
        }
    }
}
