/*
 * Drives a Knights Go level editor scene. Mode buttons choose a CLICK_MODE. In EDIT mode cells are
 * toggled, or cells and lines are painted on and off by dragging. In the other modes, touching an
 * on cell places, replaces or removes a game piece, and each piece is tracked per cell in
 * cellEntityDictionary. LoadLevel rebuilds the editable grid from a stored level prefab. TestLevel
 * clones the grid with its pieces, bakes the clone through KnightsGoLevel.SetLevel, and swaps the
 * editor for a play object until SetGameMode(true) brings the editor back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Game.Chaser;
using MEC;
using ELNOVO.Global;
using Data;
using Game.Config;

namespace Game.Editor.Chaser
{
    public class LevelEditor : MonoBehaviour
    {
        private const string TEMP_SAVE_PATH = "Assets/Resources/KG_Levels/Temp/";
        private const string NEW_SAVE_PATH = "Assets/Resources/KG_Levels/NewLevels/";
        private const string SAVE_PATH = "Assets/Resources/KG_Levels/Levels/";
        private const string NEW_LOAD_PATH = "KG_Levels/NewLevels/";
        private const string LOAD_PATH = "KG_Levels/Levels/";

        private const string TEMP_LEVEL_NAME = "TEMP";

        /// <summary>
        /// The order matters: the value indexes TouchModeButtons, and for each mode after EDIT the
        /// value minus one indexes GamePiecePrefabs and GAME_PIECE_TYPE, so TRAP (3) uses index 2.
        /// </summary>
        public enum CLICK_MODE { EDIT, ENEMY, PLAYER, TRAP, WARP, SLIDE, KEY, LOCK, CANNON }

        public int Level;

        public bool IsNewLevel;

        private KnightsGoLevel currentLevel;

        private LevelEditorComponents components;

        private RotationTouchModeButton slideTouchModeButton;
        private RotationTouchModeButton cannonTouchModeButton;
        private EditTouchModeButton editTouchModeButton;

        /// <summary>
        /// Set in Init; ClickMode and CanEditLine read through it, so they need Awake to have run.
        /// </summary>
        private static LevelEditor Inst;
        private CLICK_MODE clickMode;

        private List<EditorChaserCellData> editorCellDatas;

        float cellZPos;

        public static CLICK_MODE ClickMode { get { return Inst.clickMode; } }
        public static bool CanEditLine
        {
            get 
            { 
                return ClickMode == CLICK_MODE.EDIT && 
                    Inst.editTouchModeButton.Mode == EditTouchModeButton.MODE.FREE; 
            } 
        }

        void SetMode(CLICK_MODE mode)
        {
            // Pressing the already active SLIDE, EDIT or CANNON button again calls its ChangeType;
            // for the slide and cannon buttons this turns their direction a quarter step, and the
            // mode stays the same.
            if(clickMode == CLICK_MODE.SLIDE && mode == CLICK_MODE.SLIDE)
            {
                components.TouchModeButtons[(int)CLICK_MODE.SLIDE].ChangeType();
            }
            else if(clickMode == CLICK_MODE.EDIT && mode == CLICK_MODE.EDIT)
            {
                components.TouchModeButtons[(int)CLICK_MODE.EDIT].ChangeType();
            }
            else if(clickMode == CLICK_MODE.CANNON && mode == CLICK_MODE.CANNON)
            {
                components.TouchModeButtons[(int)CLICK_MODE.CANNON].ChangeType();
            }

            clickMode = mode;

            // Exactly one button shows as selected, the one whose index equals the mode value.
            for (int i = 0; i < components.TouchModeButtons.Length; i++)
            {
                components.TouchModeButtons[i].IsSelected = i == (int)clickMode;
            }
        }

        void Awake()
        {
            // The components must sit on the same GameObject, because Init reads them right away.
            components = GetComponent<LevelEditorComponents>();

            Init();
        }

        void Init()
        {
            Inst = this;

            GLOBAL.gameType = DEFINE.GAMETYPE.KGO;

            GLOBAL.iSelectLevelZone2 = 1;
            GLOBAL.iSelectLevel = 100;

            for (int i = 0; i < components.TouchModeButtons.Length; i++)
            {
                components.TouchModeButtons[i].OnClickMode += SetMode;
            }

            // Editing starts on the scene's original grid, and LoadLevel later replaces it; cell
            // touches from it go to OnTouchCell.
            currentLevel = components.OriginalLevel;

            currentLevel.SetCallbacks(OnTouchCell);

            slideTouchModeButton = components.TouchModeButtons[(int)CLICK_MODE.SLIDE].GetComponent<RotationTouchModeButton>();
            cannonTouchModeButton = components.TouchModeButtons[(int)CLICK_MODE.CANNON].GetComponent<RotationTouchModeButton>();
            editTouchModeButton = components.TouchModeButtons[(int)CLICK_MODE.EDIT].GetComponent<EditTouchModeButton>();

            // Cached once as the z plane used by the painting raycasts.
            cellZPos = currentLevel.GetCellZPos();
        }

        public void LoadLevel()
        {
            KnightsGoLevel tempKnightsLevel = currentLevel;

            // Loads KG_Levels/NewLevels/ followed by the level number, for example
            // KG_Levels/NewLevels/12 for Level 12.
            GameObject newLevelObject = (GameObject)Instantiate(Resources.Load(NEW_LOAD_PATH + Level.ToString(), typeof(GameObject)),
                transform.position, Quaternion.identity,
                components.LevelParent);

            if (newLevelObject.GetComponent<KnightsGoLevel>() != null)
            {
                // The KnightsGoLevel is swapped for a fresh one with empty serialized arrays; this
                // works because GetCellNames and GetLineNames read only the child hierarchy.
                Destroy(newLevelObject.GetComponent<KnightsGoLevel>());
            }

            KnightsGoLevel newLevel = newLevelObject.AddComponent<KnightsGoLevel>();

            // A fresh editable grid from LevelPrefab supplies every cell and line, which are then
            // switched on by matching names from the loaded level.
            currentLevel = Instantiate(components.LevelPrefab,
                currentLevel.transform.position, Quaternion.identity,
                components.LevelParent).GetComponent<KnightsGoLevel>();

            // The new grid is moved onto the loaded level so GetClosestCell compares positions in
            // one place; it is moved back later and carries the reparented pieces along.
            currentLevel.transform.position = newLevel.transform.position;

            currentLevel.SetCallbacks(OnTouchCell);

            currentLevel.SetCellOn(newLevel.GetCellNames());
            currentLevel.SetLineOn(newLevel.GetLineNames());

            List<Transform> gamePieces = new List<Transform>();

            // Pieces of the previous grid leave the map here, and their objects go with the old
            // grid when it is destroyed.
            cellEntityDictionary.Clear();

            foreach (Transform child in newLevel.transform)
            {
                // A game piece is any direct child not named Default… that has a tag other than
                // Untagged; each is keyed by its nearest cell, so two pieces nearest one cell make
                // Dictionary.Add throw.
                if (child.gameObject.name.StartsWith("Default") == false &&
                    child.transform.tag != "Untagged")
                {
                    gamePieces.Add(child);
                    cellEntityDictionary.Add(
                        currentLevel.GetClosestCell(child.transform.position), child.GetComponent<ChaserEntity>());
                }
            }

            for (int i = 0; i < gamePieces.Count; i++)
            {
                // SetParent keeps the world position, so each piece stays where it sat on the
                // loaded level.
                gamePieces[i].SetParent(currentLevel.transform);
                gamePieces[i].SetAsLastSibling();
            }

            // 레벨 코드정보 로드
            ChaserLevelData newLevelData = newLevel.GetComponent<ChaserLevelData>();
            ChaserLevelData currentLevelData = currentLevel.GetComponent<ChaserLevelData>();

            // Level code, skips and move targets are copied so the edited level keeps them.
            currentLevelData.levelCode = newLevelData.levelCode;
            currentLevelData.skips = newLevelData.skips;

            currentLevelData.startingMoves = newLevelData.startingMoves;
            currentLevelData.movesStar2 = newLevelData.movesStar2;
            currentLevelData.movesStar3 = newLevelData.movesStar3;

            currentLevel.transform.position = tempKnightsLevel.transform.position;

            Destroy(tempKnightsLevel.gameObject);
            Destroy(newLevel.gameObject);
        }

        void Update()
        {
            // In EDIT mode with ADD or REMOVE, each press starts a coroutine that paints for as
            // long as the button is held.
            if (ClickMode == CLICK_MODE.EDIT)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    if (editTouchModeButton.Mode == EditTouchModeButton.MODE.ADD)
                    {
                        Timing.RunCoroutine(CoAdd());

                    }
                    else if (editTouchModeButton.Mode == EditTouchModeButton.MODE.REMOVE)
                    {
                        Timing.RunCoroutine(CoRemove());

                    }
                }
            }
        }

        IEnumerator<float> CoRemove()
        {
            while (Input.GetMouseButton(0))
            {
                Vector3 shootPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The ray starts on the cell plane and is cast along +z; the whole point, z
                // included, is scaled by 1.18 first.
                shootPos = new Vector3(shootPos.x, shootPos.y, cellZPos);
                shootPos *= 1.18f;

                if (Physics.Raycast(new Ray(shootPos, Vector3.forward), out RaycastHit hit))
                {
                    // Lines are found by the EditorLine tag and cells by EditorCell, and any other
                    // hit is ignored.
                    if (hit.transform.tag == "EditorLine")
                    {
                        EditorLineData lineData = hit.transform.GetComponent<EditorLineData>();

                        if (lineData.IsOn)
                        {
                            lineData.IsOn = false;
                        }
                    }
                    else if (hit.transform.tag == "EditorCell")
                    {
                        EditorChaserCellData editorCellData = hit.transform.GetComponent<EditorChaserCellData>();

                        if (editorCellData.IsOn)
                        {
                            editorCellData.IsOn = false;
                        }
                    }
                }

                yield return Timing.WaitForOneFrame;
            }

            yield break;
        }

        IEnumerator<float> CoAdd()
        {
            while (Input.GetMouseButton(0))
            {
                Vector3 shootPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                shootPos = new Vector3(shootPos.x, shootPos.y, cellZPos);
                shootPos *= 1.18f;

                // Same hit test as CoRemove, turning the hit line or cell on instead of off.
                if (Physics.Raycast(new Ray(shootPos, Vector3.forward), out RaycastHit hit))
                {
                    if (hit.transform.tag == "EditorLine")
                    {
                        EditorLineData lineData = hit.transform.GetComponent<EditorLineData>();

                        if (!lineData.IsOn)
                        {
                            lineData.IsOn = true;
                        }
                    }
                    else if (hit.transform.tag == "EditorCell")
                    {
                        EditorChaserCellData editorCellData = hit.transform.GetComponent<EditorChaserCellData>();

                        if (!editorCellData.IsOn)
                        {
                            editorCellData.IsOn = true;
                        }
                    }
                }

                yield return Timing.WaitForOneFrame;
            }

            yield break;
        }

        public void EditLevel()
        {
            SetGameMode(true);
        }

        public void TestLevel()
        {
            StartCoroutine(CoTestLevel());
        }

        /// <summary>
        /// A Unity coroutine waits for the callback from CreateLevel to set the flag, then switches
        /// to play mode.
        /// </summary>
        IEnumerator CoTestLevel()
        {
            bool isDoneCreatingLevel = false;

            CreateLevel(() => isDoneCreatingLevel = true);

            // CreateLevel calls back once KnightsGoLevel.SetLevel has turned the copy into play data.
            while(isDoneCreatingLevel == false)
            {
                yield return null;
            }

            SetGameMode(false);

            yield break;
        }

        void SetGameMode(bool isEdit)
        {
            if(isEdit)
            {
                // Going back to edit destroys the play object and the baked test copy; with no
                // play object this step is skipped.
                if (playObject != null)
                {
                    Destroy(playObject.gameObject);
                    playObject = null;
                    Destroy(testLevelObj);
                }

                gameObject.SetActive(true);
            }
            else
            {
                // The editor object is hidden while the play prefab runs, and SetGameMode is
                // handed over so the play object can call back into it.
                gameObject.SetActive(false);

                playObject = Instantiate(components.PlayPrefab).GetComponent<EditorPlayObject>();
                playObject.SetCallback(SetGameMode);
            }
        }

        /// <summary>
        /// Orders the pieces and clones the grid with the same insets as the test path, but does
        /// not bake the clone or hand it to the game setup, so the clone keeps its editor
        /// components.
        /// </summary>
        public void CreateLevel()
        {
            Transform playerCharacter = null;
            List<Transform> gamePieces = new List<Transform>();
            List<Transform> enemies = new List<Transform>();

            foreach (KeyValuePair<EditorChaserCellData, ChaserEntity> kv in cellEntityDictionary)
            {
                if(kv.Value.tag == "EnemyCharacter")
                {
                    enemies.Add(kv.Value.transform);
                }
                else if(kv.Value.tag == "PlayerCharacter")
                {
                    playerCharacter = kv.Value.transform;
                }
                else
                {
                    gamePieces.Add(kv.Value.transform);
                }
            }

            // Sibling order ends with other pieces, then enemies, then the player as the last
            // child, and the clone inherits this order.
            for (int i = 0; i < gamePieces.Count; i++)
            {
                gamePieces[i].SetAsLastSibling();
            }

            for (int i = 0; i < enemies.Count; i++)
            {
                enemies[i].SetAsLastSibling();
            }

            // A player piece must be placed, since playerCharacter is otherwise null; with
            // several, the last one enumerated ends up last.
            playerCharacter.SetAsLastSibling();

            KnightsGoLevel newLevel = Instantiate(currentLevel.gameObject).GetComponent<KnightsGoLevel>();

            // offsetMin (400, 640) and offsetMax (-400, -640) inset the clone 400 from the left
            // and right and 640 from the bottom and top of its anchors.
            newLevel.GetComponent<RectTransform>().offsetMin = RECT_TRANSFORM_POSITIONS;
            newLevel.GetComponent<RectTransform>().offsetMax = -RECT_TRANSFORM_POSITIONS;
        }

        /// <summary>
        /// Builds the copy that TestLevel plays. Pieces are ordered and the grid cloned as in the
        /// public CreateLevel, and the callback fires once SetLevel has finished baking the clone.
        /// </summary>
        void CreateLevel(System.Action callback)
        {
            Transform playerCharacter = null;
            List<Transform> gamePieces = new List<Transform>();
            List<Transform> enemies = new List<Transform>();

            foreach (KeyValuePair<EditorChaserCellData, ChaserEntity> kv in cellEntityDictionary)
            {
                Debug.Log(kv.Value.gameObject.name);
                if (kv.Value.tag == "EnemyCharacter")
                {
                    enemies.Add(kv.Value.transform);
                }
                else if (kv.Value.tag == "PlayerCharacter")
                {
                    playerCharacter = kv.Value.transform;
                }
                else
                {
                    gamePieces.Add(kv.Value.transform);
                }
            }

            for (int i = 0; i < gamePieces.Count; i++)
            {
                gamePieces[i].SetAsLastSibling();
            }

            for (int i = 0; i < enemies.Count; i++)
            {
                enemies[i].SetAsLastSibling();
            }

            playerCharacter.SetAsLastSibling();

            KnightsGoLevel newLevel = Instantiate(currentLevel.gameObject).GetComponent<KnightsGoLevel>();

            GameObject newLevelObj = newLevel.gameObject;

            newLevel.GetComponent<RectTransform>().offsetMin = RECT_TRANSFORM_POSITIONS;
            newLevel.GetComponent<RectTransform>().offsetMax = -RECT_TRANSFORM_POSITIONS;

            // The play object plays this copy in place of the stored level; the return to editing
            // destroys it.
            GLOBAL.iSelectLevel2 = Level;
            // Kept so SetGameMode(true) can destroy it.
            testLevelObj = newLevelObj;
            ChaserGameSetupData.Instance.setResource(newLevelObj);
            newLevel.SetLevel(callback);
        }

        /// <summary>
        /// Piece type names, ordered so the index equals the mode value minus one; OnTouchCell uses
        /// it to tell whether a cell's piece matches the current mode.
        /// </summary>
        private readonly string[] GAME_PIECE_TYPE = new string[] { "ChaserEntity",
            "ChaserPlayerEntity", "ObsTrap", "ObsWarp", "ObsSlide", "ObsKey", "ObsLock", "ObsCannon" };

        private readonly Vector2 RECT_TRANSFORM_POSITIONS = new Vector2(400f, 640f);

        /// <summary>
        /// At most one piece per cell; filled by OnTouchCell and LoadLevel and read by CreateLevel.
        /// </summary>
        private Dictionary<EditorChaserCellData, ChaserEntity> cellEntityDictionary = new Dictionary<EditorChaserCellData, ChaserEntity>();

        private EditorPlayObject playObject;
        private GameObject testLevelObj;

        /// <summary>
        /// FREE edit toggles the cell; ADD and REMOVE paint instead. Otherwise an on cell cycles its
        /// piece: the same type as the mode is removed, a different type is replaced, and an empty
        /// cell gets one. Off cells take no piece.
        /// </summary>
        void OnTouchCell(EditorChaserCellData cell)
        {
            if(ClickMode == CLICK_MODE.EDIT &&
                editTouchModeButton.Mode == EditTouchModeButton.MODE.FREE)
            {
                cell.IsOn = !cell.IsOn;
            }
            else if (ClickMode != CLICK_MODE.EDIT && cell.IsOn)
            {
                ChaserEntity gamePiece = null;

                if (cellEntityDictionary.ContainsKey(cell))
                {
                    // IndexOf gives -1 for a type not in the list, which never matches, so such a
                    // piece is replaced. For example, an ObsWarp (index 3) touched in SLIDE mode
                    // (5) compares with 4 and is replaced by GamePiecePrefabs[4].
                    int gamePieceType = System.Array.IndexOf(GAME_PIECE_TYPE, cellEntityDictionary[cell].GetType().Name);

                    if (gamePieceType == (int)clickMode - 1)
                    {
                        gamePiece = cellEntityDictionary[cell];
                        cellEntityDictionary.Remove(cell);
                        Destroy(gamePiece.gameObject);
                    }
                    else
                    {
                        gamePiece = cellEntityDictionary[cell];
                        Destroy(gamePiece.gameObject);

                        gamePiece = Instantiate(components.GamePiecePrefabs[(int)ClickMode - 1],
                            cell.transform.position, Quaternion.identity).GetComponent<ChaserEntity>();

                        // SetParent keeps the world transform, so the position and a unit local
                        // scale are set again to fit the cell at the grid's scale.
                        gamePiece.transform.SetParent(currentLevel.transform);
                        gamePiece.transform.position = cell.transform.position;
                        gamePiece.transform.localScale = Vector3.one;

                        cellEntityDictionary[cell] = gamePiece;
                    }
                }
                else
                {
                    gamePiece = Instantiate(components.GamePiecePrefabs[(int)ClickMode - 1],
                        cell.transform.position, Quaternion.identity).GetComponent<ChaserEntity>();

                    gamePiece.transform.SetParent(currentLevel.transform);
                    gamePiece.transform.position = cell.transform.position;
                    gamePiece.transform.localScale = Vector3.one;

                    cellEntityDictionary.Add(cell, gamePiece);
                }

                // Slide and cannon pieces take the direction currently shown by their rotation
                // button.
                if(ClickMode == CLICK_MODE.SLIDE)
                {
                    if(gamePiece != null)
                    {
                        gamePiece.GetComponent<ObsSlide>().SetDirection(slideTouchModeButton.Direction);
                    }
                }
                else if(ClickMode == CLICK_MODE.CANNON)
                {
                    if (gamePiece != null)
                    {
                        gamePiece.GetComponent<ObsCannon>().SetDirection(cannonTouchModeButton.Direction);
                    }
                }
            }
        }
    }
}
