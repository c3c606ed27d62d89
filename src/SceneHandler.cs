/*
 * Switches between faux scenes by toggling one GameObject per scene instead of loading Unity
 * scenes. A scene's slot is its DEFINE.SCENE value minus one and indexes both FauxScenes and
 * popupMgrs, so setting CurrentScene also repoints PopupMgr.Inst at that scene's popup manager.
 */
using UnityEngine;
using ELNOVO.Global;

public class SceneHandler : MonoBehaviour {
    [SerializeField] 
    private GameObject[] FauxScenes;

    [SerializeField]
    private Common.Popup.PopupMgr[] popupMgrs;

    public static SceneHandler Inst;
    private int currentSceneIndex;
    private DEFINE.SCENE currentScene;

    /// <summary>
    /// The getter reads the index through the static Inst, while the setter writes this instance.
    /// </summary>
    public int CurrentSceneIndex
        { get { return SceneHandler.Inst.currentSceneIndex; } set { this.currentSceneIndex = value; } }

    public DEFINE.SCENE CurrentScene
    {
        get { return currentScene; }
        set {
            currentScene = value;
            // A scene whose enum value is 3 uses FauxScenes[2] and popupMgrs[2].
            CurrentSceneIndex = (int)(value) - 1;

            SetPopupHandler(CurrentSceneIndex);
        }
    }

    void Awake()
    {
        Inst = this;
        // Starts in the lobby, which also selects the lobby's PopupMgr.
        CurrentScene = DEFINE.SCENE.NEW_LOBBY;
    }

	public static void SetScene(DEFINE.SCENE scene = DEFINE.SCENE.NEW_LOBBY)
    {
        Inst.setScene(scene);
    }

    private void setScene( DEFINE.SCENE scene )
    {
        switch (scene)
        {
            case DEFINE.SCENE.GAME1 : GLOBAL.gameType = DEFINE.GAMETYPE.RTM; break;
            case DEFINE.SCENE.GAME2 : GLOBAL.gameType = DEFINE.GAMETYPE.KGO; break;
            case DEFINE.SCENE.GAME3 : GLOBAL.gameType = DEFINE.GAMETYPE.TA;  break;
            default : GLOBAL.gameType = DEFINE.GAMETYPE.NONE;
                break;
        }
        
        // Read before CurrentScene changes, so the old object can be hidden and a departure from
        // the lobby detected.
        int prevSceneIndex = CurrentSceneIndex;
        bool init = CurrentScene == DEFINE.SCENE.NEW_LOBBY;
        
		CurrentScene = scene;
        Debug.Log("setScene : " + CurrentScene);
        // Runs on every switch made from the lobby, including lobby to lobby.
        if(init)
        {
            Common.NewLobby.scLobby.Inst.ResetScene();
        }
        // The old object is hidden before the new one is shown, so when both indexes match the
        // scene ends up active.
        FauxScenes[ prevSceneIndex ].gameObject.SetActive(false);
        FauxScenes[ CurrentSceneIndex ].gameObject.SetActive(true);

        if(scene == DEFINE.SCENE.ACHIEVEMENT) 
        {
            Common.Ahievement.scAhievementMgr.Inst.Init();
        }

        // Every switch re-enables touch and clears the popup flag.
        GLOBAL.bTouch = true;
        GLOBAL.bPopupShow = false;
    }

    private void SetPopupHandler(int index){
        Common.Popup.PopupMgr.Inst = popupMgrs[index];
    }
}
