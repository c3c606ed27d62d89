using Xunit;
using ELNOVO.Global;
namespace Game.Tests
{
    public class ScratchIssue4Tests : GameTest
    {
        [Fact]
        public void Scratch()
        {
            Boot();
            var lob = Common.NewLobby.scLobby.Inst;
            Call("AchievementMgr", "ReportAchievement", "MINIGAME", "1");
            Call("scLobby", "TouchAchive");
            Call("ACHIEVEMENT", "TouchGetReward", "1");
            var t = lob.transform.Find("tCoin").GetComponent<UnityEngine.UI.Text>();
            t.text = "x";
            string s = GLOBAL.LobbyMode + " " + SceneHandler.Inst.CurrentScene + (lob == Common.NewLobby.scLobby.Inst) + lob.isActiveAndEnabled;
            Call("ACHIEVEMENT", "TouchLobby");
            Assert.Equal("", s + " | " + GLOBAL.LobbyMode + " " + SceneHandler.Inst.CurrentScene + GLOBAL.lCoin + t.text + lob.isActiveAndEnabled + string.Join("\n", UnityEngine.EngineLoop.Errors));
        }
    }
}
