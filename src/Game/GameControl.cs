/*
 * Runs one level of the game. Each OnEnable starts a level: it loads the selected level prefab,
 * sets the pillars' water limits, places the chosen paddle and the ball, and gathers the level's
 * items and obstacles. Touches go to the left or right pillar by the side of the scene they land
 * on. Other scripts report progress and death through the static checkForGameClear and gameOver,
 * which reach the Instance set in Awake. Either end stops play once, records the result, and after
 * a short delay hides scene parts and shows a fail or clear popup.
 */
using ELNOVO.Global;
using ELNOVO.Manager;
using ELNOVO.util;
using Common.Popup;
using Data;
using Global;
using System.Collections;
using System.Collections.Generic;
using TA.Global;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Game
{
    public class GameControl : MonoBehaviour
    {
        [SerializeField] private GameObject clearEffect = null;
        [SerializeField] private RTMObjectiveSetter[] objectiveSetters = null;

        /// <summary>
        /// Set in Awake; the static entry points do nothing while it is null.
        /// </summary>
        public static GameControl Instance;
        public PillarControl leftPillar;
        public PillarControl rightPillar;

        public Transform levelContainer;
        public Transform levelUIContainer;

        /**
         * 볼
         */
        public PlayerBehavior ball;
        /**
         * 패들
         */
        public GamePaddle[] paddle;

        /// <summary>
        /// Filled at level load; entries compare equal to null once their items are destroyed,
        /// which is why they are checked before use.
        /// </summary>
        private List<ItemBehavior> listItem;
        private List<ObstacleBehavior> listObs;

        /// <summary>
        /// Time.time at level start, subtracted at the end to get the play duration.
        /// </summary>
        private float _startingTime;

        /// <summary>
        /// Gates touch input and makes only the first clear or game over count.
        /// </summary>
        private bool _isPlaying = true;

        /// <summary>
        /// Number of active items found in the loaded level; collecting this many clears it.
        /// </summary>
        public int _itemsToGet;
        public int currentPoint;

        public Text tDuck;
        public Text tLv;

        private RTMObjectiveSetter objectiveSetter;
        /// <summary>
        /// Root position of this scene, used to make the ball's start x and touch x relative to the
        /// scene.
        /// </summary>
        private Vector2 sceneOffset;

        #region ADDED
        [SerializeField]
        private GameObject gUiCamera; //캔버스, 카메라
        [SerializeField]
        private GameObject gPipeLeft; //물줄기 왼
        [SerializeField]
        private GameObject gPipeRight; //물줄기 오
        [SerializeField]
        private GameObject gHero;
        [SerializeField]
        public GameObject gItemContainer; //아이템
        #endregion ADDED
        #region 외부 초기화
        /// <summary>
        /// Lets the first StartLevel skip ResetScene, since nothing is left over yet.
        /// </summary>
        bool isStart = true;
        #endregion

        /// <summary>
        /// Which paddle ShowPopup hides at the end; case 4 also stores 2.
        /// </summary>
        private int iPaddleIdx;

        #region 게임시작, 초기화
        void Awake()
        {
            Instance = this;

            // Captured before the ball gets it, since later positions are offset by it.
            sceneOffset = transform.root.position;

            ball.SetSceneOffset(sceneOffset);
        }

        void Start()
        {
            SetObjectiveSetter();
        }

        /// <summary>
        /// Unity calls OnEnable before Start, so on the first enable objectiveSetter is still null
        /// while the level loads, and the UI updates go to every objective setter.
        /// </summary>
        void OnEnable()
        {
            #region Banana Game Init
            SoundMgr.Inst.PlayBGM(ELNOVO.Global.SOUND.BGM_GAME1);
            #endregion ADDED

            StartLevel();
        }

        public void StartLevel()
        {
            if (isStart)
            {
                isStart = false;
            }
            else
            {
                // Later starts first clear the previous level's items and the ball.
                ResetScene();
            }

            #region ADDED
            gUiCamera.SetActive(true);
            gPipeLeft.SetActive(true);
            gPipeRight.SetActive(true);
            gHero.SetActive(true);
            #endregion ADDED

            Debug.Log("Game Start");
            scGlobal.bGameEnd = false;
            _isPlaying = true;

            // Falls back to finding the pillars by object name when they are not assigned.
            if (leftPillar == null)
            {
                GameObject leftPillarObj = GameObject.Find("LeftPillar");
                if (leftPillarObj != null)
                {
                    leftPillar = leftPillarObj.GetComponent<PillarControl>();
                }
            }

            if (rightPillar == null)
            {
                GameObject rightPillarObj = GameObject.Find("RightPillar");
                if (rightPillarObj != null)
                {
                    rightPillar = rightPillarObj.GetComponent<PillarControl>();
                }
            }

            // Counters are reset here, and parseSetupObject then sets the item target.
            SavedData.Instance.onGameStart();
            currentPoint = 0;
            _itemsToGet = 0;

            parseSetupObject();
            // The clock starts after the level has loaded, so loading time is not counted.
            _startingTime = Time.time;
            PopupMgr.Inst.ShowPopup(DEFINE.POPUP.SLIDE_LEVEL, false);
        }

        public void ResetScene()
        {
            // Removes every child left in the item container by the previous level; the list is a
            // snapshot of the children at this call.
            List<Transform> items = new List<Transform>();
            for (int i = 0; i < gItemContainer.transform.childCount; i++)
            {
                items.Add(gItemContainer.transform.GetChild(i));
            }

            while (items.Count > 0)
            {
                Transform item = items[0];
                items.Remove(item);
                Destroy(item.gameObject);
            }

            // The container is hidden when a level ends, so it is shown again here.
            gItemContainer.SetActive(true);

            ball.ResetPlayer();
            clearEffect.SetActive(false);
        }
        #endregion
        #region Level, Duck UI
        private void SetObjectiveSetter()
        {
            // Uses the first setter when it is active in the hierarchy, otherwise the second
            // without checking it.
            if (objectiveSetters[0].gameObject.activeInHierarchy)
                objectiveSetter = objectiveSetters[0]; // 12:9 UI용
            else
                objectiveSetter = objectiveSetters[1]; // 9:16 UI용(둘 다 켜져있는 경우는 없음)
        }

        private void showDuckCnt(int _cnt)
        {
            if (objectiveSetter != null) // WEBGL 빌드에서 objectiveSetter를 client의 hierarchy에서 직접 할당받을 수 없는 오류
                objectiveSetter.SetObjective(_cnt.ToString());
            else
            {
                // 그래서 모든 rtmObjectiveSetter가 카운트를 변경하도록 처리
                for (int i = 0; i < objectiveSetters.Length; i++)
                    objectiveSetters[i].SetObjective(_cnt.ToString());
            }
        }

        private void showLv()
        {
            if (objectiveSetter != null) // WEBGL 빌드에서 objectiveSetter를 client의 hierarchy에서 직접 할당받을 수 없는 오류
                objectiveSetter.SetLevel("Level " + (GLOBAL.iSelectLevel + 1));
            else
            {
                // 그래서 모든 rtmObjectiveSetter가 레벨을 변경하도록 처리
                for (int i = 0; i < objectiveSetters.Length; i++)
                    objectiveSetters[i].SetLevel("Level " + (GLOBAL.iSelectLevel + 1));
            }
        }
        #endregion
        void FixedUpdate()
        {
            // Both pillars are stepped in the physics update; neither is null-checked here, so
            // both must be set by now.
            leftPillar.onFixedUpdate();
            rightPillar.onFixedUpdate();
        }

        void parseSetupObject()
        {
            #region BANANA GAME MOD
            Debug.Log("parseSetupObject");

            // Instantiates the selected level under levelContainer, or returns null when no
            // resource exists, in which case nothing below runs.
            GameObject stageModel = GameSetupData.Instance.getResource(levelContainer, levelUIContainer);
            if (stageModel != null)
            {

                LevelData levelData = stageModel.GetComponent<LevelData>();
                if (levelData != null)
                {
                    if (leftPillar != null)
                    {
                        leftPillar.lowerPillarLimit = levelData.minWaterHeight;
                        leftPillar.upperPillarLimit = levelData.maxWaterHeight;
                        leftPillar.SetPipe();
                        leftPillar.setRevers();
                        leftPillar.setFirstPosition();
                    }

                    if (rightPillar != null)
                    {
                        // The right pillar uses its own limits unless they are 0, then the shared
                        // ones, e.g. minWaterHeight 1 and minWaterHeight_R 0 give 1.
                        rightPillar.lowerPillarLimit = (levelData.minWaterHeight_R == 0) ? levelData.minWaterHeight : levelData.minWaterHeight_R;
                        rightPillar.upperPillarLimit = (levelData.maxWaterHeight_R == 0) ? levelData.maxWaterHeight : levelData.maxWaterHeight_R;
                        rightPillar.SetPipe();
                        rightPillar.setRevers();
                        rightPillar.setFirstPosition();
                    }

                    float _fYPos = 0;
                    // Start height is the maximum water height, or the minimum when GLOBAL.bRevers
                    // is set; the paddle goes 0.8 above it and the ball 1.3 above, e.g. 2 gives
                    // 2.8 and 3.3.
                    if (!GLOBAL.bRevers)
                    {
                        _fYPos = levelData.maxWaterHeight;
                    }
                    else
                    {
                        _fYPos = levelData.minWaterHeight;
                    }

                    //패들
                    switch (levelData.paddlIdx)
                    {
                        // Any paddlIdx outside 0 to 4 turns on no paddle and leaves iPaddleIdx as
                        // it was.
                        case 0: //0번째 GameObject 활성화
                            paddle[0].gameObject.SetActive(true);
                            paddle[0].SetFirstPosition(_fYPos + .8f);
                            iPaddleIdx = 0;
                            break;

                        case 1: //1번째 GameObject 활성화
                            paddle[1].gameObject.SetActive(true);
                            (paddle[1] as BreakingGamePaddle).SetFirstPosition(_fYPos + .8f);
                            (paddle[1] as BreakingGamePaddle).SetCount(levelData.PaddleVariable);
                            iPaddleIdx = 1;
                            break;

                        case 2: //2번째 GameObject 활성화
                            paddle[2].gameObject.SetActive(true);
                            paddle[2].GetComponent<GamePaddle>().SetFirstPosition(_fYPos + .8f);
                            var pinballHitBox = paddle[2] as PinballGamePaddle;
                            pinballHitBox.Init();
                            iPaddleIdx = 2;
                            break;

                        case 3: //3번째 GameObject 활성화
                            paddle[3].gameObject.SetActive(true);
                            paddle[3].GetComponent<GamePaddle>().SetFirstPosition(_fYPos + .8f);
                            var pinwheelHitBox = paddle[3] as PinwheelGamePaddle;
                            pinwheelHitBox.Init();
                            iPaddleIdx = 3;
                            break;
                        // Reuses paddle[2] but skips its Init call.
                        case 4: // 그냥 패들
                            paddle[2].gameObject.SetActive(true);
                            paddle[2].GetComponent<GamePaddle>().SetFirstPosition(_fYPos + .8f);
                            iPaddleIdx = 2;
                            break;
                    }

                    //볼 위치
                    ball.SetFirstPosition(levelData.ballStartX + sceneOffset.x, _fYPos + 1.3f);
                }

                //아이템
                listItem = new List<ItemBehavior>();
                // GetComponentsInChildren without includeInactive skips inactive objects, so only
                // active items count toward the target.
                ItemBehavior[] items = stageModel.GetComponentsInChildren<ItemBehavior>();
                _itemsToGet = items.Length;
                // Shows the full target at start, since nothing has been collected yet.
                showDuckCnt(_itemsToGet);
                for (int i = 0; i < _itemsToGet; i++)
                {
                    listItem.Add(items[i]);
                }

                listObs = new List<ObstacleBehavior>();
                // Obstacles are kept so onCheckForGameClear can switch them as collection
                // progresses.
                ObstacleBehavior[] _listOb = stageModel.GetComponentsInChildren<ObstacleBehavior>();
                for (int i = 0; i < _listOb.Length; i++)
                {
                    listObs.Add(_listOb[i]);
                }
                showLv();
            }
            #endregion
        }

        public void resetStartTime()
        {
            _startingTime = Time.time;
        }

        #region 게임 터치
        public void onTouchInput(Vector3 _worldPos)
        {
            if (_isPlaying)
            {
                getPillarByPosition(_worldPos).onTouchInput();
            }
        }

        PillarControl getPillarByPosition(Vector3 _worldPos)
        {
            // A touch right of the scene origin goes to the right pillar, otherwise to the left,
            // e.g. offset x 10 and touch x 9.5 give -0.5, so left.
            return (_worldPos.x - sceneOffset.x) > 0 ? rightPillar : leftPillar;
        }
        #endregion
        #region 게임오버
        void doGameOver(PlayerBehavior _player, bool _killedByCollision)
        {
            // Only the first call while playing does anything, so a later death or a clear cannot
            // run a second end.
            if (_isPlaying)
            {
                _isPlaying = false;
                _player.processDeath();

                // Records a failed result with the player's score and the time since
                // _startingTime.
                GameResult.recordLastGame("LV_CODE", _player.score, false, Time.time - _startingTime);
                SavedData.Instance.onGameOver(GameResult.Last);
                gItemContainer.SetActive(false);
                // The result scene is loaded on top of this one rather than replacing it.
                SceneControl.load(SceneControl.RESULT_SCENE, LoadSceneMode.Additive);
                SoundMgr.SFX("game_over");
                Debug.Log("GAME OVER");
                Debug.Log(GameResult.Last);
                StartCoroutine(ShowPopup(0));
            }
        }

        /**
         * 클리어 여부 체크 -> 오브젝트 획득 여부 체크
         */
        void onCheckForGameClear(int _currentPoint)
        {
            // Each item and obstacle gets the collected count; an item with idx at or below it
            // becomes solid and simulated, others fade to half alpha, and idx 0 items are left
            // alone.
            currentPoint = _currentPoint;

            for (int i = 0; i < _itemsToGet; i++)
            {
                if (listItem[i] != null)
                {
                    listItem[i].SetActivation(_currentPoint);
                }
            }

            for(int i = 0; i < listObs.Count; i++)
            {
                if (listObs[i] != null)
                {
                    listObs[i].SetActivation(_currentPoint);
                }
            }

            // Shows the number still to collect, e.g. 5 items with 2 collected shows 3.
            showDuckCnt(_itemsToGet - _currentPoint);

            // Clears once the count reaches the target, but only while still playing, so a clear
            // cannot follow a game over.
            if (_currentPoint >= _itemsToGet && _isPlaying)
            {
                _isPlaying = false;
                GameResult.recordLastGame("LV_CODE", _currentPoint, true, Time.time - _startingTime);
                SavedData.Instance.onGameOver(GameResult.Last);

#region Banana Save
                if (GLOBAL.iSelectLevel < GLOBAL.iGameLevel[0])
                {
                }
#endregion Banana Save

                gItemContainer.SetActive(false);
                Debug.Log("GAME CLEAR");
                // The clear effect stays on until ResetScene turns it off.
                clearEffect.SetActive(true);

                StartCoroutine(ShowPopup(1));
                SoundMgr.SFX("clear");
            }
        }

        IEnumerator ShowPopup(int _iType)
        {
            // Marks the end first, then hides the UI camera, waits 0.1 s to hide the open popup,
            // and after another 1.45 s hides the pipes, hero and active paddle before showing the
            // result popup.
            scGlobal.bGameEnd = true;

            gUiCamera.SetActive(false);

            yield return new WaitForSeconds(0.1f);

            PopupMgr.Inst.HidePopup(false);

            yield return new WaitForSeconds(1.45f);

            gPipeLeft.SetActive(false);
            gPipeRight.SetActive(false);
            gHero.SetActive(false);
            paddle[iPaddleIdx].gameObject.SetActive(false);
            // Type 0 is a failure; any other value shows the clear popup.
            if (_iType == 0)
            {
                PopupMgr.Inst.ShowPopup(DEFINE.POPUP.SLIDE_LEVEL_FAIL, false);
            }
            else
            {
                PopupMgr.Inst.ShowPopup(DEFINE.POPUP.SLIDE_LEVEL_CLEAR, false);
            }
        }
        //외부호출
        //게임오버
        public static void gameOver(PlayerBehavior _player, bool _killedByCollision)
        {
            // Calls made when no GameControl exists are ignored.
            if (Instance != null)
            {
                Instance.doGameOver(_player, _killedByCollision);
            }
        }

        //종료 체크
        public static void checkForGameClear(int _currentPoint)
        {
            if (Instance != null)
            {
                Instance.onCheckForGameClear(_currentPoint);
            }
        }
        #endregion
        /**
         * Is play game
         */
        public static bool isPlaying()
        {
            // Reports false when no GameControl exists, so items and generators treat that as not
            // playing.
            if (Instance != null)
            {
                return Instance._isPlaying;
            }

            return false;
        }
    }
}
