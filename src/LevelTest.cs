/*
 * Loads and restarts match-three levels and sets up their session and goal panel. Awake registers
 * the instance in Inst and copies bTest into the global test flag, and each OnEnable plays game
 * music and calls StartLevel. StartLevel picks one of three paths: a test map, a numbered level
 * prefab, or a tutorial start. The normal order is: load the level prefab, build the field, start
 * the session, load play data, then reset and init the scGoals panel. ResetLevel, TutoNextLevel
 * and TryTriangleTutorial swap in another level. Each destroys the static goLevel before replacing
 * it.
 */
using ELNOVO.util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelTest : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it refers to the last instance that awoke.
    /// </summary>
    public static LevelTest Inst = null;

    public GameObject TestMap;
    /// <summary>
    /// When set, StartLevel loads the level from TestMap instead of a numbered prefab, and Awake
    /// forces the mobile platform.
    /// </summary>
    public bool bTest;
    public bool bHammerItemTest = false;

    /// <summary>
    /// Static, so the loaded level is shared by every LevelTest and outlives this component. The
    /// reload methods destroy the previous instance before assigning a new one.
    /// </summary>
    public static GameObject goLevel;

    public GameObject[] goTutorialMap;

    public AudioClip eBlock_Pok1;
    public AudioClip eBlock_Pok2;
    public AudioClip eBlock_Pok3;
    public AudioClip eBlock_Pok4;
    public AudioClip eBlock_Pok5;
    public AudioClip eBlock_Pok6;
    public AudioClip eBlock_Pok7;
    public AudioClip eBlock_Matching1;
    public AudioClip eBlock_Matching2;

    public AudioClip eBlock_Triangle;

    public AudioClip eHammer_Item;
    public AudioClip eShuffle_Item;

    public AudioClip eMoves_Counting;

    GameObject goSlot;
    /// <summary>
    /// Lets the first StartLevel call skip ResetScene, because nothing has been loaded yet.
    /// </summary>
    bool isFirst = true;

    [SerializeField]
    protected GameObject gUi;
    [SerializeField]
    protected GameObject gInGame;

    void Awake()
    {
        LevelTest.Inst = this;
        // Runs in Awake, so the global flag matches the inspector value before any Start runs.
        TA.Global.scGlobal.bTestMapTool = bTest;
        if (TA.Global.scGlobal.bTestMapTool)
        {
            TA.Global.scDefine.PLATFORM = TA.Global.scDefine.VERSION.MOBILE;
        }
    }

    // Use this for initialization
    void Start () {
		
	}

    void OnEnable()
    {
        // Every enable replays the game music and starts a level, so disabling and re-enabling
        // this object restarts play.
        ELNOVO.Manager.SoundMgr.Inst.PlayBGM(ELNOVO.Global.SOUND.BGM_GAME3);
        StartLevel();
    }

    // Update is called once per frame
    void Update () {
		
    }

	/// <summary>
	/// Tears down the running level by clearing the clear effect and the tutorial, then destroying
	/// the level object. goLevel is set to null so later checks see no level.
	/// </summary>
	public void ResetScene()
    {
        SessionAssistant.main.DisableClearEffect();
        ControlAssistant.main.KillTutorial();

        // Test-map and tutorial starts load no level, so there may be none to destroy.
        if (goLevel != null)
            Destroy(goLevel.gameObject);
        goLevel = null;
	}

    public void EndGame() 
    {
        gUi.SetActive(false);
        gInGame.SetActive(false);
    }

    public void StartLevel()
    {
        if (isFirst)
            isFirst = false;
        else
            ResetScene();


        gUi.SetActive(true);
        gInGame.SetActive(true);

        ControlAssistant.main.StartTutorial();
        
        // Non-test path: tutorial starts skip the prefab load, but both kinds of start build a
        // field.
        if (!bTest)
        {
            // Level 0 is treated as unset and becomes 1, so the prefab path becomes
            // ingame/Map/lv_1.
            if (TA.Global.scGlobal.iSelectLevel == 0) TA.Global.scGlobal.iSelectLevel = 1;

            if (TA.Global.scGlobal.bInGameTutorial == false)
            {
                // The prefab path is built from the level number, for example level 12 loads
                // ingame/Map/lv_12. Its LevelButton loads the level before the field is created.
                goLevel = Utils.LoadPrefabTA("ingame/Map/lv_" + TA.Global.scGlobal.iSelectLevel);
                goLevel.transform.SetParent(transform);
                goLevel.GetComponent<LevelButton>().LoadLevel();
            }

            FieldAssistant.main.CreateField();

            if (TA.Global.scGlobal.bInGameTutorial == false)
            {
                // The goal panel is set up after StartSession because scGoals.init reads the
                // session's remaining target counts.
                SessionAssistant.main.StartSession(LevelProfile.main.target, LevelProfile.main.limitation);
                TA.Manager.scDataManager.LoadPlayData();

                // Only a screen of exactly 1125 by 2436 pixels uses the TopX objective panel;
                // every other size uses Top. reset must come before init, because init adds keys
                // to the global goal dictionary that reset empties.
                if (Screen.width == 1125 && Screen.height == 2436)
                {
                    GameObject.Find("TopX/Objective").GetComponent<scGoals>().reset();
                    GameObject.Find("TopX/Objective").GetComponent<scGoals>().init();
                }
                else
                {
                    GameObject.Find("Top/Objective").GetComponent<scGoals>().reset();
                    GameObject.Find("Top/Objective").GetComponent<scGoals>().init();
                }

                Common.Popup.PopupMgr.Inst.ShowPopup(ELNOVO.Global.DEFINE.POPUP.SLIDE_LEVEL, false);
            }
            else if (TA.Global.scGlobal.bInGameTutorial == true)
            {
                // In tutorial mode, a session and goal panel are set up only for the two
                // item-unlock levels. Other tutorial levels get a field but no session.
                if (TA.Global.scGlobal.iSelectLevel == TA.Global.scDefine.INGAME_ITEM_UNLOCK_LEVEL[0] ||
                    TA.Global.scGlobal.iSelectLevel == TA.Global.scDefine.INGAME_ITEM_UNLOCK_LEVEL[1])
                {
                    SessionAssistant.main.StartSession(LevelProfile.main.target, LevelProfile.main.limitation);
                    TA.Manager.scDataManager.LoadPlayData();

                    if (Screen.width == 1125 && Screen.height == 2436)
                    {
                        GameObject.Find("TopX/Objective").GetComponent<scGoals>().reset();
                        GameObject.Find("TopX/Objective").GetComponent<scGoals>().init();
                    }
                    else
                    {
                        GameObject.Find("Top/Objective").GetComponent<scGoals>().reset();
                        GameObject.Find("Top/Objective").GetComponent<scGoals>().init();
                    }

                    Common.Popup.PopupMgr.Inst.ShowPopup(ELNOVO.Global.DEFINE.POPUP.SLIDE_LEVEL, false);
                }
            }

            if(TA.Global.scGlobal.bInGameTutorial == true)
            {
                if (TA.Global.scGlobal.iSelectLevel == TA.Global.scDefine.INGAME_TUTORIAL_LEVEL[0] ||
                    TA.Global.scGlobal.iSelectLevel == TA.Global.scDefine.INGAME_TUTORIAL_LEVEL[1])
                {
                    setUI(false);
                }
            }
        }
        else
        {
            // The test path skips field creation, session start and goal setup and only asks the
            // test map's LevelButton to load.
            TestMap.GetComponentInChildren<LevelButton>().LoadLevel();
        }

        // Cleared on every path, test maps included.
        TA.Global.scGlobal.bGameEnd = false;
    }

    public void SoundSetting()
    {

    }

    IEnumerator Tutorial_Triangle()
    {
        yield return new WaitForSeconds(0.7f);
    }

    IEnumerator TutorsialItemtuto()
    {
        // Waits for the slide-in and slide-wait times plus the slide-out time counted twice.
        float time = TA.Global.scDefine.SLIDE_IN_TIME + TA.Global.scDefine.SLIDE_WAIT_TIME + TA.Global.scDefine.SLIDE_OUT_TIME + TA.Global.scDefine.SLIDE_OUT_TIME;
        yield return new WaitForSeconds(time);
    }

    public void setUI(bool _value)
    {

    }

    /// <summary>
    /// Restarts the selected level with all three tutorial flags cleared. It reloads the numbered
    /// prefab and rebuilds the field, session, play data and goal panel in the same order as
    /// StartLevel, then sets the session's isEnd flag.
    /// </summary>
    public void ResetLevel()
    {
        setUI(true);

        TA.Global.scGlobal.bTutorialPlay = false;
        TA.Global.scGlobal.bTutorialNext = false;
        TA.Global.scGlobal.bInGameTutorial = false;

        if (goLevel != null)
            Destroy(goLevel.gameObject);
        goLevel = Utils.LoadPrefabTA("ingame/Map/lv_" + TA.Global.scGlobal.iSelectLevel);
        goLevel.transform.SetParent(transform);
        goLevel.GetComponent<LevelButton>().LoadLevel();

        FieldAssistant.main.CreateField();
        SessionAssistant.main.StartSession(LevelProfile.main.target, LevelProfile.main.limitation);
        TA.Manager.scDataManager.LoadPlayData();

        if (TA.Global.scGlobal.bInGameTutorial == false)
        {
        }

        if (Screen.width == 1125 && Screen.height == 2436)
        {
            GameObject.Find("TopX/Objective").GetComponent<scGoals>().reset();
            GameObject.Find("TopX/Objective").GetComponent<scGoals>().init();
        }
        else
        {
            GameObject.Find("Top/Objective").GetComponent<scGoals>().reset();
            GameObject.Find("Top/Objective").GetComponent<scGoals>().init();
        }

        SessionAssistant.main.isEnd = true;
    }

    /// <summary>
    /// Swaps in the second tutorial map and rebuilds the field without starting a session or
    /// touching the goal panel.
    /// </summary>
    public void TutoNextLevel()
    {
        setUI(true);

        if (goLevel != null)
            Destroy(goLevel.gameObject);
        goLevel = Utils.LoadPrefabTA("ingame/tutorial/lv_1_tutorial_map02");
        goLevel.transform.SetParent(transform);
        goLevel.GetComponent<LevelButton>().LoadLevel();

        FieldAssistant.main.CreateField();

        setUI(false);
    }

    public void TryTriangleTutorial()
    {
        setUI(true);

        // Creates an empty object named base_slot_tuto under UIRoot, at local z -0.6 and unit
        // scale, before loading the triangle tutorial map.
        GameObject baseSlot = new GameObject();
        baseSlot.transform.parent = GameObject.Find("UIRoot").transform;
        baseSlot.transform.localPosition = new Vector3(0f, 0f, -0.6f);
        baseSlot.transform.localScale = new Vector3(1f, 1f, 1f);
        baseSlot.name = "base_slot_tuto";

        if (goLevel != null)
            Destroy(goLevel.gameObject);
        goLevel = Utils.LoadPrefabTA("ingame/tutorial/lv_3_tutorial_map");
        goLevel.transform.SetParent(transform);
        goLevel.GetComponent<LevelButton>().LoadLevel();

        FieldAssistant.main.CreateField();

        setUI(false);

    }

    public void CHEATCLEAR()
    {
    }

    public void OnClick()
    {
        // Each click flips the hammer test flag; bHammerShow becomes 0 when the flag is on and
        // stays 255 when it is off.
        bHammerItemTest = !bHammerItemTest;

        int bHammerShow = 255;

        if (bHammerItemTest)
            bHammerShow = 0;
    }
}
