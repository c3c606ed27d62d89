/*
 * Runs a turn-based grid chase puzzle. A level prefab is loaded, and the player, the enemies and
 * the obstacles are each snapped onto the nearest free cell; then the player's moves and the
 * enemies' moves alternate. Player taps go through CoOnPlayerMoveSelected, which tweens the
 * player. requestPhaseCheck waits out the tween and calls checkPhase, which dispatches on
 * gamePhase to checkPlayerAttack, checkEnemyAttack, onTurnEnds or the game-over and clear
 * handlers. Enemies take one pathfinder step at a time until none has remaining moves; then
 * cannons fire and the next turn starts. The handlers share gamePhase, the per-cell inhabitant and
 * obstacleInhabitant links, the entity lists and _pathFinder, which has to be rebuilt whenever a
 * cell collapses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Data;
using Game.Config;
using Common.Popup;
using ELNOVO.Global;
using ELNOVO.Manager;
using MEC;
using Chaser;
using Game.Obstacle;
namespace Game.Chaser
{
    /// <summary>
    /// Awake publishes the instance through Inst. The component keeps its fields between levels, so
    /// StartLevel clears the previous level's objects through ResetScene on every run except the
    /// first.
    /// </summary>
    public class ChaserGameControl : MonoBehaviour
    {
        /// <summary>
        /// Used as the pointing direction of slides and cannons. NONE means the cell has no slide
        /// or cannon, and GetCellInDirection returns null for it.
        /// </summary>
        public enum Direction
        {
            UP,
            DOWN,
            LEFT,
            RIGHT,
            NONE,
        }
        /// <summary>
        /// checkPhase and checkMoveResult switch on this value. INITIATING and AWAITING_INPUT have
        /// no case in checkPhase, so a phase check in those phases does nothing, and
        /// onPlayerMoveSelected accepts taps only in AWAITING_INPUT.
        /// </summary>
        private enum Phase
        {
            INITIATING,
            AWAITING_INPUT,
            PLAYER_MOVING,
            ENEMY_MOVING,
            TURN_ENDED,
            GAME_OVER,
            GAME_CLEAR,
        }

        /// <summary>
        /// SetObjectiveSetter uses index 0 when that object is active in the hierarchy and index 1
        /// otherwise, so two entries are needed whenever the first can be inactive.
        /// </summary>
        [SerializeField]
        private KGObjectiveSetter[] objectiveSetters;
        /// <summary>
        /// The level object is requested with this transform as its parent, and ResetScene destroys
        /// every child under it.
        /// </summary>
        public Transform setupObjectParent;
        public Transform moveSelectionButtonParent;
        public GameObject gameOverScreen;
        public GameObject gameClearScreen;
        /// <summary>
        /// Prefab1 marks a neighbour that holds an obstacle or an enemy; prefab2 (next line) marks
        /// an empty neighbour.
        /// </summary>
        public GameObject playerMoveSelectorPrefab1;
        public GameObject playerMoveSelectorPrefab2;
        /// <summary>
        /// Instantiated inside the level object only when the level contains no ChaserCellData of
        /// its own.
        /// </summary>
        public GameObject defaultGridPrefab;

        /// <summary>
        /// The cells still in play. RemoveRoad2 drops collapsed cells from this list and rebuilds
        /// the path finder from what remains.
        /// </summary>
        private List<ChaserCellData> _levelCells;
        private ChaserEntity _playerEntity;
        /// <summary>
        /// Set in StartLevel to the enemy count once the level is parsed. It is not lowered as
        /// enemies die.
        /// </summary>
        public int enemyMax;
        /// <summary>
        /// Living enemies only: each death path removes the enemy here, and an empty list means the
        /// level is cleared.
        /// </summary>
        public List<ChaserEntity> _enemyEntities;
        /// <summary>
        /// CheckWarp treats entries 0 and 1 as the two ends of one warp pair.
        /// </summary>
        private List<ChaserEntity> _warpEntities;
        private List<ChaserEntity> _trapEntities;
        private List<ObsSlide> _slideEntities;
        private List<ChaserEntity> _keyEntities;
        private List<ChaserEntity> _lockEntities;
        private List<ChaserEntity> _cannonEntities;

        private KGObjectiveSetter objectiveSetter;
        private bool _awaitingInput;
        [SerializeField]
        private Phase gamePhase = Phase.INITIATING;
        /// <summary>
        /// The move budget. StartLevel sets it to the level's movesStar2, and ContinueGame raises
        /// it by five.
        /// </summary>
        private int iMaxMoves;
        /// <summary>
        /// Incremented once per resolved player move in checkPlayerAttack, so a slide ride or a
        /// warp still counts as one move. The stars and the moves-left text are both derived from
        /// it.
        /// </summary>
        private int _usedMoves;
        /// <summary>
        /// Recomputed by updateMoveCount as iMaxMoves minus _usedMoves. MoveEndLogic shows the
        /// out-of-moves popup once it reaches zero or below.
        /// </summary>
        public int iMoveCnt;
        private float _playStartTime;
        private ChaserLevelData _setupData;
        private List<ChaserPlayerMoveSelection> _availablePlayerMoveSelections;
        /// <summary>
        /// Created anew in every StartLevel. Lock and cannon cells are registered as unreachable
        /// before initialize is called, and the finder is re-initialized whenever cells collapse.
        /// </summary>
        private ChaserPathFinder _pathFinder;
        /// <summary>
        /// Maps the final cell of each slide chain to all slides ending there. It is handed to the
        /// path finder and reset by ResetScene.
        /// </summary>
        private Dictionary<ChaserCellData, List<ObsSlide>> destinationSlideDictionary = new Dictionary<ChaserCellData, List<ObsSlide>>();
        /// <summary>
        /// Key indexes picked up this level. RegisterKey adds to it, IsInPossessionOfKey reads it,
        /// and ResetScene clears it.
        /// </summary>
        private List<int> keyIndexesInPossession = new List<int>();

        public int gridWidth = 5;
        public int gridHeight = 5;
        /// <summary>
        /// Read only by getCellPosition. With these defaults, cell (2,1) maps to (-4 + 2·2, 4 -
        /// 2·1) = (0, 2).
        /// </summary>
        public Vector3 gridTopLeft = new Vector3(-4f, 4f);
        public Vector3 gridCellSize = new Vector3(2f, 2f);
        /// <summary>
        /// requestPhaseCheck waits moveTweenDuration plus phaseCheckerBufferTime, 0.45 s with these
        /// defaults, so the check runs after a single-cell tween has ended.
        /// </summary>
        public float moveTweenDuration = 0.4f;
        public float phaseCheckerBufferTime = 0.05f;
        /// <summary>
        /// onTurnStarts resets this to 1; eating an enemy adds that enemy's movePower, and a skip
        /// zeroes it.
        /// </summary>
        public int remainingPlayerMoves = 1;
        public int remainingSkipMoves = 1;

        public GameObject[] gSkip;
        public GameObject gSkipGuide;
        public Text tSkipCnt, tMoveCnt, tLevel, t3Star, tEnemy;
        public GameObject gClearEff;
        /// <summary>
        /// Looked up by name only on the first level of zone 0, which is the only case where it is
        /// touched.
        /// </summary>
        GameObject gTutoHand;

        bool isFirst = true;
        public GameObject gUi, gGame;

        public static ChaserGameControl Inst;

        /// <summary>
        /// Inst is assigned here so that Inst already points to this component when any OnEnable
        /// code runs.
        /// </summary>
        void Awake()
        {
            Inst = this;
        }

        /// <summary>
        /// Each time the component is enabled, the background music starts and a level is built.
        /// </summary>
        void OnEnable()
        {
            ELNOVO.Manager.SoundMgr.Inst.PlayBGM(ELNOVO.Global.SOUND.BGM_GAME2);
            StartLevel();
        }

        /// <summary>
        /// The order matters. The objective setter must be chosen before parseSetupObject writes
        /// its texts, and _pathFinder must exist before parsing registers lock and cannon cells. If
        /// no level data loads, parseSetupObject has already called onGameOver and this method
        /// returns early.
        /// </summary>
        public void StartLevel()
        {
            if (isFirst == true)
            {
                isFirst = false;
            }
            else
            {
                ResetScene();
            }

            gUi.SetActive(true);
            gGame.SetActive(true);
            // Hides the clear effect that ShowPopup turned on after the previous win.
            if (gClearEff.active)
            {
                gClearEff.SetActive(false);
            }
            
            this._pathFinder = new ChaserPathFinder();

            SetObjectiveSetter();
            parseSetupObject();
            if (_setupData == null)
            {
                return;
            }
            gSkipGuide.SetActive(false);
            onGameStarts();
            // onTurnStarts sets remainingPlayerMoves to 1, so the first turn, like every later
            // one, starts with one player move.
            onTurnStarts();

            enemyMax = _enemyEntities.Count;

            // updateMoveCount ran inside onTurnStarts before iMaxMoves was assigned for this
            // level, so the move text is written directly here.
            iMaxMoves = _setupData.movesStar2;
            objectiveSetter.SetMoveCountText(iMaxMoves.ToString());
            Common.Popup.PopupMgr.Inst.ShowPopup(ELNOVO.Global.DEFINE.POPUP.SLIDE_LEVEL, false);
        }

        /// <summary>
        /// Collects the children of both parents and then destroys them, and resets the slide map
        /// and the held keys. The entity lists are left alone here because parseSetupObject
        /// replaces them all.
        /// </summary>
        public void ResetScene()
        {
            List<GameObject> children = new List<GameObject>();
            destinationSlideDictionary = new Dictionary<ChaserCellData, List<ObsSlide>>();
            keyIndexesInPossession.Clear();

            for (int i = 0; i < setupObjectParent.childCount; ++i)
            {
                children.Add(setupObjectParent.GetChild(i).gameObject);

            }
            for (int i = 0; i < moveSelectionButtonParent.childCount; ++i)
            {
                children.Add(moveSelectionButtonParent.GetChild(i).gameObject);

            }

            while (children.Count > 0)
            {
                var child = children[0];
                children.Remove(child);
                Object.Destroy(child);
            }
        }
        /// <summary>
        /// MoveEndLogic skips moveEnemies when it shows the out-of-moves popup. This method adds
        /// five moves to both the budget and the counter, then runs the enemy phase that was
        /// withheld.
        /// </summary>
        public void ContinueGame()
        {
            iMaxMoves += 5;
            iMoveCnt += 5;
            objectiveSetter.SetMoveCountText(iMoveCnt.ToString());
            moveEnemies();
        }
        /// <summary>
        /// Only tweens toward the entity's current cell; the caller must already have updated
        /// livingCellData and the cell's inhabitant.
        /// </summary>
        void moveEntityToItsPlace(ChaserEntity _e, float _tweenDuration)
        {
            _e.gameObject.transform.DOMove(_e.livingCellData.transform.position, _tweenDuration);
        }
        /// <summary>
        /// Expects a non-empty path. Bookkeeping jumps straight to the last cell, so game logic
        /// sees the final position while the animation is still running. Each path cell adds one
        /// tween of _tweenDuration, plus one final tween to the end cell: a 3-cell chain at 0.4 s
        /// takes 1.6 s. The callback runs when the whole sequence completes.
        /// </summary>
        void moveEntityToItsPlaceOnPath(ChaserEntity _e, List<ChaserCellData> _c, float _tweenDuration, System.Action callback)
        {
            _e.livingCellData.inhabitant = null;
            _e.livingCellData = _c[_c.Count - 1];
            _e.livingCellData.inhabitant = _e;
            Sequence seq = DOTween.Sequence().OnComplete(delegate ()
            {
                if (callback != null)
                {
                    callback();
                }
            });
            for (int n = 0; n < _c.Count; n++)
            {
                seq.Append(_e.gameObject.transform.DOMove(_c[n].transform.position, _tweenDuration));
            }
            seq.Append(_e.gameObject.transform.DOMove(_e.livingCellData.transform.position, _tweenDuration));
            seq.Play();
        }

        /// <summary>
        /// Asks ChaserGameSetupData for the object of the selected level. Every ChaserEntity is
        /// sorted by its tag and snapped to a cell. Entities claim cells in the order
        /// GetComponentsInChildren returns them, so earlier ones get first pick. Slides are then
        /// resolved into chains and grouped by end cell before the path finder is initialized.
        /// </summary>
        private void parseSetupObject()
        {

            _setupData = null;
            ChaserGameSetupData.Instance.setResource(ELNOVO.Global.GLOBAL.iSelectLevel2.ToString());
            GameObject levelData = ChaserGameSetupData.Instance.getResource(setupObjectParent);

            if (levelData != null)
            {

                _setupData = levelData.GetComponent<ChaserLevelData>();

                _enemyEntities = new List<ChaserEntity>();
                _warpEntities = new List<ChaserEntity>();
                _trapEntities = new List<ChaserEntity>();
                _slideEntities = new List<ObsSlide>();
                _keyEntities = new List<ChaserEntity>();
                _lockEntities = new List<ChaserEntity>();
                _cannonEntities = new List<ChaserEntity>();

                bool hasWarpObs = false;
                bool hasTrapObs = false;
                
                objectiveSetter.SetT3StarText(_setupData.movesStar2.ToString());

                _levelCells = new List<ChaserCellData>();
                // A level without cells gets the default grid as its first child, and the cells
                // are queried again.
                ChaserCellData[] _cells = levelData.GetComponentsInChildren<ChaserCellData>();
                if (_cells.Length <= 0)
                {
                    var gridObject = Instantiate(defaultGridPrefab, levelData.transform);
                    gridObject.transform.SetAsFirstSibling();
                    _cells = levelData.GetComponentsInChildren<ChaserCellData>();
                }
                for (int i = 0; i < _cells.Length; i++)
                {
                    _levelCells.Add(_cells[i]);
                }

                ChaserEntity[] _entities = levelData.GetComponentsInChildren<ChaserEntity>();

                foreach (ChaserEntity _e in _entities)
                {
                    if (_e.gameObject.tag == "PlayerCharacter")
                    {
                        _playerEntity = _e;
                        assignNearestCellData(_cells, _e, false);
                    }
                    else if (_e.gameObject.tag == "EnemyCharacter")
                    {
                        _enemyEntities.Add(_e);
                        assignNearestCellData(_cells, _e, false);
                    }
                    else if (_e.gameObject.tag == "ObsWarp")
                    {
                        _warpEntities.Add(_e);
                        assignNearestCellData(_cells, _e, true);
                    }
                    else if (_e.gameObject.tag == "ObsTrap")
                    {
                        _trapEntities.Add(_e);
                        assignNearestCellData(_cells, _e, true);
                    }
                    else if (_e.gameObject.tag == "ObsSlide")
                    {
                        _slideEntities.Add(_e as ObsSlide);
                        assignNearestCellData(_cells, _e, true);
                    }
                    else if (_e.gameObject.tag == "ObsKey")
                    {
                        _keyEntities.Add(_e);
                        assignNearestCellData(_cells, _e, true);
                    }
                    else if (_e.gameObject.tag == "ObsLock")
                    {
                        _lockEntities.Add(_e);
                        assignNearestCellData(_cells, _e, true);
                        // Lock and cannon cells are registered as unreachable right after they are
                        // placed, so the finder knows them before initialize.
                        _pathFinder.AddUnreachableCells(_e.livingCellData, true);
                    }
                    else if (_e.gameObject.tag == "ObsCannon")
                    {
                        _cannonEntities.Add(_e);
                        assignNearestCellData(_cells, _e, true);
                        _pathFinder.AddUnreachableCells(_e.livingCellData, false);
                    }
                }

                // Slide chains are built only after every entity is placed, because
                // GetPathForSlide reads the obstacleInhabitant of the cells that follow.
                for (int i = 0; i < _slideEntities.Count; i++)
                {
                    _slideEntities[i].Init(GetPathForSlide(_slideEntities[i]));
                }


                // Slides whose chains end on the same cell share one list. For example, two slides
                // that both lead onto cell C give C → [slide1, slide2].
                for (int i = 0; i < _slideEntities.Count; i++)
                {

                    if (destinationSlideDictionary.ContainsKey(_slideEntities[i].DestinationCell))
                    {
                        destinationSlideDictionary[_slideEntities[i].DestinationCell].Add(_slideEntities[i]);
                    }
                    else
                    {
                        destinationSlideDictionary.Add(_slideEntities[i].DestinationCell, new List<ObsSlide>() { _slideEntities[i] });
                    }
                }



                _pathFinder.initialize(_cells, destinationSlideDictionary);
            }
            else
            {
                // With no level object, the game ends at once, and the result is recorded under
                // "No Level".
                onGameOver();
            }

        }

        /// <summary>
        /// Scans every free cell and keeps the one nearest in world space. Each time a nearer cell
        /// turns up, the earlier tentative claim is released, so in the end only the nearest free
        /// cell holds the target. On equal distances the first cell wins. If no cell is free, the
        /// target gets no cell and is not moved.
        /// </summary>
        private void assignNearestCellData(ChaserCellData[] _cells, ChaserEntity _target, bool _isObstacle)
        {
            float _nearestDist = float.MaxValue;
            float _dist;
            foreach (ChaserCellData _c in _cells)
            {
                if (_c.inhabitant == null)
                {
                    _dist = distance(_c.transform, _target.transform);
                    if (_dist < _nearestDist)
                    {
                        _nearestDist = _dist;
                        if (_target.livingCellData != null)
                        {
                            _target.livingCellData.inhabitant = null;
                        }
                        _target.livingCellData = _c;
                        _c.inhabitant = _target;
                    }
                }
            }
            if (_target.livingCellData != null)
            {
                _target.transform.position = _target.livingCellData.transform.position;
                // Obstacles are also recorded as obstacleInhabitant. That link survives when a
                // player or enemy later overwrites the cell's inhabitant while standing on it.
                if (_isObstacle == true)
                {
                    _target.livingCellData.obstacleInhabitant = _target;
                }
            }
        }



        private float distance(Transform _a, Transform _b)
        {
            return (_a.position - _b.position).magnitude;
        }

        /// <summary>
        /// Plays the move sound and defers checkPhase, so the result of a move is judged only after
        /// its tween should have ended.
        /// </summary>
        private void requestPhaseCheck()
        {
            SoundMgr.Inst.PlaySFX(SOUND.SFX_MOVE);
            StartCoroutine(checkPhaseWithDelay());
        }

        private IEnumerator checkPhaseWithDelay()
        {

            yield return new WaitForSeconds(moveTweenDuration + phaseCheckerBufferTime);

            checkPhase();
        }

        /// <summary>
        /// Routes the current phase to its handler. PLAYER_MOVING and ENEMY_MOVING both go through
        /// checkMoveResult, which tells them apart again.
        /// </summary>
        private void checkPhase()
        {
            switch (gamePhase)
            {
                case Phase.PLAYER_MOVING:
                    checkMoveResult();
                    break;
                case Phase.ENEMY_MOVING:
                    checkMoveResult();
                    break;
                case Phase.TURN_ENDED:
                    onTurnEnds();
                    break;
                case Phase.GAME_OVER:
                    onGameOver();
                    break;
                case Phase.GAME_CLEAR:
                    onGameCleared();
                    break;
            }
        }
        private void moveEnemies()
        {
            Timing.RunCoroutine(CoMoveEnemies());
        }

        /// <summary>
        /// Each run moves every enemy at most one step. Enemies standing on a trap cell go first,
        /// and the rest follow; tempEnemy keeps an enemy from stepping twice. Only enemies for
        /// which consumeRemainingMoves returns true move. All moves run in parallel, the loop waits
        /// until each callback has removed its enemy, and then the phase check leads to
        /// checkEnemyAttack.
        /// </summary>
        IEnumerator<float> CoMoveEnemies()
        {
            gamePhase = Phase.ENEMY_MOVING;
            List<ChaserEntity> tempEnemy = new List<ChaserEntity>();
            List<ChaserEntity> movingEnemies = new List<ChaserEntity>();

            // The inner if has no braces, so the consumeRemainingMoves test is the whole body of
            // the trap-cell match.
            foreach (ChaserEntity _t in _trapEntities)
            {
                foreach (ChaserEntity _c in _enemyEntities)
                {
                    if (_t.livingCellData == _c.livingCellData)

                        if (_c.consumeRemainingMoves())
                        {
                            movingEnemies.Add(_c);

                            tempEnemy.Add(_c);
                            {
                                moveEnemy(_c, delegate () {
                                    movingEnemies.Remove(_c);
                                });
                            }
                        }
                }
            }




            foreach (ChaserEntity _c in _enemyEntities)
            {
                if (tempEnemy.Contains(_c) == false && _c.consumeRemainingMoves())
                {

                    movingEnemies.Add(_c);
                    {
                        moveEnemy(_c, delegate ()
                        {
                            movingEnemies.Remove(_c);
                        });

                    }
                }
            }

            // movingEnemies shrinks only through the callbacks that CoMoveEnemy always invokes, so
            // the wait ends once every started move has finished.
            while (movingEnemies.Count > 0)
            {
                yield return Timing.WaitForOneFrame;
            }

            requestPhaseCheck();
        }


        private void moveEnemy(ChaserEntity _c, System.Action callback)
        {
            Timing.RunCoroutine(CoMoveEnemy( _c,  callback));
        }
        /// <summary>
        /// The last cell of findPath's result is taken as this step's destination; an empty path
        /// leaves the enemy in place. Cell bookkeeping is updated before the tween. If the
        /// destination holds a slide, the enemy rides the slide's chain and ends on its last cell.
        /// RemoveRoad2 then checks the vacated cell, and the callback runs in every case.
        /// </summary>
        IEnumerator<float> CoMoveEnemy(ChaserEntity _c, System.Action callback)
        {
            ChaserCellData _destination = null;
            ChaserCellData _vacatedCell = null;

            List<ChaserCellData> _path = _pathFinder.findPath(_c.livingCellData, _playerEntity.livingCellData);
            if (_path.Count > 0)
            {
                _destination = _path[_path.Count - 1];
            }

            bool isMoving = _destination != null;

            if (_destination != null)
            {
                if (_c.livingCellData != null)
                {
                    _c.livingCellData.inhabitant = null;
                }
                _vacatedCell = _c.livingCellData;
                
                _c.livingCellData = _destination;
                _destination.inhabitant = _c;



                // Looks up the slide entity on the cell just entered. A cannon on that cell does
                // not count here, unlike in the cell-based overload.
                ChaserGameControl.Direction direction = GetSlideDirection(_c);



                if (direction == ChaserGameControl.Direction.NONE)
                {
                    moveEntityToItsPlace(_c, moveTweenDuration);
                    isMoving = false;
                }
                else
                {

                    // The chain starts at the slide cell itself, and moveEntityToItsPlaceOnPath
                    // moves the enemy's bookkeeping to the chain's end.
                    List<ChaserCellData> _slidePath = (_c.livingCellData.obstacleInhabitant as ObsSlide).PathToDestination;

                   moveEntityToItsPlaceOnPath(_c, _slidePath, moveTweenDuration, delegate ()
                   {
                       isMoving = false;
            });
                }

            }

            while (isMoving)

            {
                yield return Timing.WaitForOneFrame;
            }
            // _vacatedCell stays null when the enemy did not move.
            RemoveRoad2(_vacatedCell);
            callback();
        }

        /// <summary>
        /// Follows chained slides. Each slide cell points, by its own direction, to the next cell,
        /// and the path ends at the first cell that holds no slide. For example, slide A pointing
        /// right onto slide B pointing right onto empty cell C gives [A, B, C]. A slide pointing
        /// off the grid, or back onto a slide already on the path, ends the path on itself.
        /// </summary>
        private List<ChaserCellData> GetPathForSlide(ObsSlide _c)
        {

            ChaserCellData _destination = _c.livingCellData;

            List<ChaserCellData> _path = new List<ChaserCellData>();
            _path.Add(_destination);

            while (true)
            {
                // The tag test restricts the walk to slides, so a cannon's direction, which
                // GetCellInDirection would also return, is never followed.
                if (_destination.obstacleInhabitant != null && _destination.obstacleInhabitant.tag == "ObsSlide" && GetCellInDirection(_destination) is ChaserCellData next && !_path.Contains(next))
                {

                    _destination =

                            next;
                    _path.Add(_destination);

                }
                else
                {

                    break;
                }

            }
            return _path;
        }







        /// <summary>
        /// Converts a grid coordinate into world space, with y growing downward. For example, (1,3)
        /// gives (-2, -2) with the default grid.
        /// </summary>
        private Vector3 getCellPosition(ChaserCell _c)
        {
            return getCellPosition(_c.x, _c.y);
        }

        private Vector3 getCellPosition(int _x, int _y)
        {
            return new Vector3(gridTopLeft.x + gridCellSize.x * _x, gridTopLeft.y - gridCellSize.y * _y);
        }
        /// <summary>
        /// Squared grid distance; for example, from (1,1) to (3,2) it is 2² + 1² = 5.
        /// </summary>
        private int getSquaredDistanceBetween(ChaserCell _destination, int _fromX, int _fromY)
        {
            return (_fromX - _destination.x) * (_fromX - _destination.x) + (_fromY - _destination.y) * (_fromY - _destination.y);
        }

        public void onSwipeEnd(EasyTouch.SwipeDirection _direction)
        {

        }

        /// <summary>
        /// Dispatches on the phase set by the caller: after a player move it resolves eating, after
        /// an enemy step it resolves hits and merges.
        /// </summary>
        private void checkMoveResult()
        {
            switch (gamePhase)
            {
                case Phase.PLAYER_MOVING:
                    checkPlayerAttack();
                    break;
                case Phase.ENEMY_MOVING:
                    checkEnemyAttack();
                    break;
            }
        }

        /// <summary>
        /// Every enemy on the player's cell dies, and its movePower is added to
        /// remainingPlayerMoves. For example, starting a turn with 1 move, spending it (0) and
        /// eating an enemy of power 2 leaves 2 more moves this turn. Deaths are collected first and
        /// removed after the loop, so the list is not changed while it is being iterated.
        /// </summary>
        private void checkPlayerAttack()
        {
            int _enemyRemainingMoves = 0;
            bool _isEaten = false;
            List<ChaserEntity> _deadEnemyEntities = new List<ChaserEntity>();
            foreach (ChaserEntity _c in _enemyEntities)
            {
                if (_c.livingCellData == _playerEntity.livingCellData)
                {
                    _deadEnemyEntities.Add(_c);
                    _enemyRemainingMoves += _c.movePower;
                    remainingPlayerMoves += _c.movePower;
                    _isEaten = true;
                }
            }
            foreach (ChaserEntity _c in _deadEnemyEntities)
            {
                _c.Die();
                _enemyEntities.Remove(_c);
            }

            if (_isEaten)
            {
                SoundMgr.Inst.PlaySFX(SOUND.SFX_ADD);
                _playerEntity.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f, 10, 1);
            }
            // Re-asserts the player as the cell's inhabitant once the eaten enemies are gone.
            _playerEntity.livingCellData.inhabitant = _playerEntity;

            _usedMoves++;
            updateMoveCount();
            // Tutorial on the first level of zone 0: the hand moves after the first move and hides
            // after the second.
            if (ELNOVO.Global.GLOBAL.iSelectLevelZone2 == 0 && ELNOVO.Global.GLOBAL.iSelectLevel == 0)
            {
                if (_usedMoves == 1)
                {
                    gTutoHand.transform.localPosition = new Vector3(72.5f, 68f, 0);
                }
                else if (_usedMoves == 2)
                {
                    gTutoHand.SetActive(false);
                }
            }

            if (_enemyRemainingMoves != 0)
            {
                ((ChaserPlayerEntity)_playerEntity).AddMove(_enemyRemainingMoves);
            }

            // When a warp fires, StartWarp finishes the move itself and calls MoveEndLogic, so
            // returning here keeps it from running twice.
            if (CheckWarp(_deadEnemyEntities))
            {
                return;
            }
            MoveEndLogic();
  
                
        }
        /// <summary>
        /// Returns the direction of the first slide standing on the entity's cell, or NONE.
        /// </summary>
        private ChaserGameControl.Direction GetSlideDirection(ChaserEntity entity)
        {
            if (_slideEntities.Count > 0)
            {
                for (int i = 0; i < _slideEntities.Count; i++)
                {
                    if (_slideEntities[i].livingCellData == entity.livingCellData)
                    {

                        return _slideEntities[i].Direction;
                    }
                }
            }


            return ChaserGameControl.Direction.NONE;
        }
        /// <summary>
        /// Reads the direction from the cell's obstacle, so it returns one for both slides and
        /// cannons; GetCellInDirection(cell) relies on this.
        /// </summary>
        private ChaserGameControl.Direction GetSlideDirection(ChaserCellData cell)
        {
            if (cell.obstacleInhabitant != null)
            {
                if (cell.obstacleInhabitant.tag == "ObsSlide")
                {
                    return (cell.obstacleInhabitant as ObsSlide).Direction;
                }
                else if (cell.obstacleInhabitant.tag == "ObsCannon")
                {
                    return (cell.obstacleInhabitant as ObsCannon).Direction;
                }
            }

            return ChaserGameControl.Direction.NONE;
        }
        /// <summary>
        /// Arms any trap under the player, then decides what follows. No enemies left means a
        /// clear. No player moves left means either the out-of-moves popup (budget at or below zero
        /// after at least one move) or the enemy phase. Otherwise the phase returns to input and
        /// new buttons are shown.
        /// </summary>
        void MoveEndLogic()
        {
            foreach (ChaserEntity _c in _trapEntities)
            {
                if (_c.livingCellData == _playerEntity.livingCellData)
                {
                    ((ObsTrap)_c).SetTrap();

                }
            }
            RemoveRoad();
            if (_enemyEntities.Count <= 0)
            {
                gamePhase = Phase.GAME_CLEAR;
                checkPhase();
                return;
            }
            else
            {
                if (remainingPlayerMoves <= 0)
                {
                    if (iMoveCnt <= 0 && _usedMoves != 0)
                    {
                        PopupMgr.Inst.ShowPopup(ELNOVO.Global.DEFINE.POPUP.SLIDE_OUTOFMOVES, false);
                    }
                    else
                    {
                        moveEnemies();
                    }

                    return;
                }
                else
                {

                    gamePhase = Phase.AWAITING_INPUT;
                    showAvailablePlayerMove();
                }
            }
        }
        /// <summary>
        /// Only the first two warp entities form a pair: standing on either one sends the player to
        /// the other. The values set in the non-warp branch are never used, because isWarped stays
        /// false.
        /// </summary>
        bool CheckWarp(List<ChaserEntity> _deadEntities)
        {
            bool isWarped = false;
            if (_warpEntities.Count != 0)
            {
                ChaserCellData exitCellData;
                Vector3 exitPosition;

                if (_warpEntities[0].livingCellData == _playerEntity.livingCellData)
                {

                    isWarped = true;
                    exitCellData = _warpEntities[1].livingCellData;
                    exitPosition = _warpEntities[1].transform.position;

                }
                else if (_warpEntities[1].livingCellData == _playerEntity.livingCellData)
                {

                    isWarped = true;
                    exitCellData = _warpEntities[0].livingCellData;
                    exitPosition = _warpEntities[0].transform.position;

                }
                else
                {

                    exitCellData = new ChaserCellData();
                    exitPosition = new Vector3(0, 0, 0);
                }
                if (isWarped)
                {
                    SoundMgr.Inst.PlaySFX(SOUND.SFX_WARP);
                    StartCoroutine(StartWarp(exitCellData, exitPosition, _deadEntities));
                }
            }
            return isWarped;
        }

        /// <summary>
        /// Plays the warp-out effect, relocates the player instantly to the exit cell, plays the
        /// warp-in effect, and waits 0.15 s around each step. After that, enemies on the exit cell
        /// are resolved.
        /// </summary>
        private IEnumerator StartWarp(ChaserCellData exitCellData, Vector3 exitPosition, List<ChaserEntity> _deadEntities)
        {
            ((ChaserPlayerEntity)_playerEntity).WarpStart();
            yield return new WaitForSeconds(0.15f);

            bool bCatch = false;
            _playerEntity.livingCellData.inhabitant = null;
            _playerEntity.livingCellData = exitCellData;
            _playerEntity.transform.position = exitPosition;
            ((ChaserPlayerEntity)_playerEntity).WarpEnd();
            yield return new WaitForSeconds(0.15f);
            // Enemies on the exit cell are caught as well. Each caught enemy's movePower is added
            // to the player's remaining moves.
            // Enemies eaten on the entry cell already died in checkPlayerAttack.
            _deadEntities.Clear();
            foreach (ChaserEntity _c in _enemyEntities)
            {
                if (_c.livingCellData == _playerEntity.livingCellData)
                {
                    _deadEntities.Add(_c);
                    remainingPlayerMoves += _c.movePower;
                    bCatch = true;
                }
            }
            foreach (ChaserEntity _c in _deadEntities)
            {
                _c.Die();
                _enemyEntities.Remove(_c);
            }

            if (bCatch)
            {
                SoundMgr.Inst.PlaySFX(SOUND.SFX_ADD);
                _playerEntity.transform.DOPunchScale(new Vector3(0.3f, 0.3f, 0.3f), 0.5f, 10, 1);
            }
            _playerEntity.livingCellData.inhabitant = _playerEntity;
            updateMoveCount();

            // A clear on the exit cell is handled here. Otherwise MoveEndLogic finishes the move
            // as it would without a warp.
            if (_enemyEntities.Count <= 0)
            {
                gamePhase = Phase.GAME_CLEAR;
                checkPhase();
                yield break;
            }
            MoveEndLogic();

        }

        public int GetUsedMoves() { return _usedMoves; }
        private void RemoveRoad()
        {
        }
        /// <summary>
        /// Returns the first key standing on the cell, or null.
        /// </summary>
        private ChaserEntity DoesCellContainKey(ChaserCellData _c)
        {
            for (int i = 0; i < _keyEntities.Count; i++)
            {
                if (_keyEntities[i].livingCellData == _c)
                {
                    return _keyEntities[i];
                }
            }
            return null;
        }

        /// <summary>
        /// The index is recorded before the key object is destroyed, and the same index can be
        /// recorded more than once.
        /// </summary>
        private void RegisterKey(ChaserEntity _c)
        {
            keyIndexesInPossession.Add(((ObsKey)_c).Index);
            ((ObsKey)_c).Remove();
            _keyEntities.Remove(_c);
            Object.Destroy(_c.gameObject);
        }
        /// <summary>
        /// The collapse happens only when a trap stands on the cell just vacated and its
        /// RemoveCheck returns true. ObsTrap.RemoveRoad runs first; then the cell is cut out of the
        /// grid and the path finder is rebuilt from the remaining cells with the same slide map. A
        /// null cell matches no trap with a cell.
        /// </summary>
        void RemoveRoad2(ChaserCellData _cd)
        {
            List<ChaserEntity> _collapsedTraps = new List<ChaserEntity>();
            List<ChaserCellData> _collapsedCells = new List<ChaserCellData>();
            bool _isCollapsed = false;

            foreach (ChaserEntity _c in _trapEntities)
            {
                if (((ObsTrap)_c).RemoveCheck() && _c.livingCellData == _cd)
                {
                    _isCollapsed = true;
                    Debug.Log("RemoveRoad : " + _c.livingCellData);
                    // Adds the trap's cell only while it is still in _levelCells.
                    foreach (ChaserCellData _levelCell in _levelCells)
                    {

                        if (_c.livingCellData == _levelCell)
                        {
                            _collapsedCells.Add(_levelCell);
                        }
                    }

                    _collapsedTraps.Add(_c);
                }
            }
            if (_isCollapsed)
            {
                foreach (ChaserEntity _c in _collapsedTraps)
                {
                    ((ObsTrap)_c).RemoveRoad();
                }
                // The cell is taken out of its neighbours' lists and _levelCells and destroyed, so
                // the path finder must be rebuilt below. Object.Destroy takes effect at the end of the frame.
                foreach (ChaserCellData _c in _collapsedCells)
                {
                    foreach (ChaserCellData _n in _c.neighbors)
                    {
                        _n.neighbors = System.Array.FindAll(_n.neighbors, _x => _x != _c);
                    }
                    _levelCells.Remove(_c);
                    Object.Destroy(_c.gameObject);
                }

                // The remaining cells are copied into an array because initialize takes an array,
                // the same form parseSetupObject passes.
                ChaserCellData[] _cellArray = new ChaserCellData[_levelCells.Count];
                for (int n = 0; n < _levelCells.Count; n++)
                {

                    _cellArray[n] = _levelCells[n];
                }
                _pathFinder.initialize(_cellArray, destinationSlideDictionary);
            }



        }



        /// <summary>
        /// Checks every enemy with positive movePower that has not been merged already. Standing on
        /// the player's cell is a hit. An enemy with no remaining moves absorbs each other stopped
        /// enemy on its cell through stackMovePower, and the absorbed one dies. Any enemy on a trap
        /// arms it. For example, two stopped enemies sharing a cell end up as the earlier one in
        /// the list. A hit outranks remaining moves.
        /// </summary>
        private void checkEnemyAttack()
        {
            bool _isPlayerHit = false;
            bool _isDuplicateStackFound = false;
            List<ChaserEntity> _deadEnemyEntities = new List<ChaserEntity>();
            foreach (ChaserEntity _c in _enemyEntities)
            {
                if (_c.movePower > 0 && !_deadEnemyEntities.Contains(_c))
                {
                    if (_c.livingCellData == _playerEntity.livingCellData)
                    {
                        _isPlayerHit = true;
                    }
                    if (_c.remainingMoves == 0)
                    {
                        foreach (ChaserEntity _e in _enemyEntities)
                        {
                            if (_e.movePower > 0 && _c != _e && _e.remainingMoves == 0 && _c.livingCellData == _e.livingCellData)
                            {
                                // Both enemies wrote themselves into the cell when they moved, so
                                // the cell's inhabitant is set back to the absorbing enemy.
                                _c.livingCellData.inhabitant = _c;
                                _c.stackMovePower(_e);
                                _deadEnemyEntities.Add(_e);
                                _isDuplicateStackFound = true;
                            }
                        }
                    }
                    foreach (ChaserEntity _t in _trapEntities)
                    {
                        if (_t.livingCellData == _c.livingCellData)
                        {
                            ((ObsTrap)_t).SetTrap();

                        }
                    }
                }

            }
            foreach (ChaserEntity _c in _deadEnemyEntities)
            {
                _c.Die();
                _enemyEntities.Remove(_c);
            }

            // Any enemy that still has moves triggers another one-step enemy round.
            bool _isRemainingMovesFound = false;

            foreach (ChaserEntity _c in _enemyEntities)
            {
                if (_c.remainingMoves > 0)
                {
                    _isRemainingMovesFound = true;
                    break;
                }
            }

            if (!_isPlayerHit && _isDuplicateStackFound)
            {
                SoundMgr.Inst.PlaySFX(SOUND.SFX_ADD);
            }
            RemoveRoad();

            if (_isPlayerHit)
            {
                ((ChaserPlayerEntity)_playerEntity).GameOver();
                gamePhase = Phase.GAME_OVER;
                checkPhase();
            }
            else if (_isRemainingMovesFound)
            {

                moveEnemies();
            }
            else
            {

                gamePhase = Phase.TURN_ENDED;
                checkPhase();
            }
        }

        /// <summary>
        /// Resets the move count and reads the starting moves and skips from the level. It also
        /// records the start time that the game result uses for play duration.
        /// </summary>
        private void onGameStarts()
        {
            _usedMoves = 0;
            if (_setupData != null)
            {
                remainingPlayerMoves = _setupData.startingMoves;
                remainingSkipMoves = _setupData.skips;
            }
            updateSkipButton();
            if (ELNOVO.Global.GLOBAL.iSelectLevelZone2 == 0 && ELNOVO.Global.GLOBAL.iSelectLevel == 0)
            {
                gTutoHand = GameObject.Find("Tutorial_hand");
            }
            // iSelectLevel is zero-based, so 0 is shown as "Level 1".
            objectiveSetter.SetLevelText("Level " + (ELNOVO.Global.GLOBAL.iSelectLevel + 1));
            _playStartTime = Time.time;
        }

        /// <summary>
        /// Gives the player one move and the enemies their move allowance, and shows the move
        /// buttons.
        /// </summary>
        private void onTurnStarts()
        {
            remainingPlayerMoves = 1;
            gamePhase = Phase.AWAITING_INPUT;
            updateMoveCount();
            showAvailablePlayerMove();
            foreach (ChaserEntity _c in _enemyEntities)
            {
                _c.resetRemainingMoves();
            }
        }

        /// <summary>
        /// Called once every enemy has run out of moves; the cannons fire before the next turn
        /// begins.
        /// </summary>
        void onTurnEnds()
        {
            Timing.RunCoroutine(CoActivateObstacles());
        }
        /// <summary>
        /// Walks from the cannon's own cell in its direction until there is no further neighbour,
        /// and collects every enemy and the player on the way. Nothing blocks the shot, so the line
        /// always reaches the grid edge. The cannon cell's own inhabitant is the cannon, which
        /// matches neither.
        /// </summary>
        List<ChaserEntity> GetCannonTargets(ChaserCellData cell, Direction direction)
        {
            List<ChaserCellData> cellsInLine = new List<ChaserCellData>();
            List<ChaserEntity> entitiesToKill = new List<ChaserEntity>();

            for (ChaserCellData currentCell = cell; currentCell != null; currentCell = GetCellInDirection(currentCell, direction))
            {
                cellsInLine.Add(currentCell);
            }

            for (int i = 0; i < cellsInLine.Count; i++)
            {
                if (cellsInLine[i].inhabitant != null)
                {
                    if (_enemyEntities.Contains(cellsInLine[i].inhabitant) || cellsInLine[i].inhabitant == _playerEntity)
                    {
                        entitiesToKill.Add(cellsInLine[i].inhabitant);
                    }
                }
            }


            return entitiesToKill;
        }
        /// <summary>
        /// Gathers the targets of every cannon and kills them from the back of the list. The
        /// player's death is checked before the clear test, so a shot that kills both the player
        /// and the last enemy is a loss.
        /// </summary>
        IEnumerator<float> CoActivateObstacles()
        {
            bool isActive = true;
            List<ChaserEntity> entitiesToKill = new List<ChaserEntity>();

            for (int i = 0; i < _cannonEntities.Count; i++)
            {
                entitiesToKill.AddRange(
                GetCannonTargets(_cannonEntities[i].livingCellData,
                ((ObsCannon)_cannonEntities[i]).Direction));
            }

            for (int i = entitiesToKill.Count - 1; i >= 0; i--)
            {
                entitiesToKill[i].Die();
                if (_enemyEntities.Contains(entitiesToKill[i]))
                {
                    _enemyEntities.Remove(entitiesToKill[i]);
                }
                else if (entitiesToKill[i] == _playerEntity)
                {
                    // Killing the player clears _playerEntity. The null check below reads that as
                    // a loss. An enemy in two cannons' lines is listed twice and already removed.
                    _playerEntity = null;
                }
            }


            isActive = false;

            while (isActive)
            {
                yield return Timing.WaitForOneFrame;
            }

            if (_playerEntity == null)
            {
                onGameOver();
            }
            else if (_enemyEntities.Count <= 0)
            {
                onGameCleared();
            }
            else
            {
                onTurnStarts();
            }
        }

        /// <summary>
        /// Records a loss with zero stars and the elapsed time, then shows the fail popup after a
        /// delay.
        /// </summary>
        private void onGameOver()
        {
            SoundMgr.Inst.PlaySFX(SOUND.SFX_OVER);
            ChaserGameResult.recordLastGame((_setupData == null ? "No Level" : _setupData.levelCode), _usedMoves, 0, false, Time.time - _playStartTime);
            StartCoroutine(ShowPopup(0));
        }
        /// <summary>
        /// Hides the game and its UI once a result popup is about to be shown.
        /// </summary>
        public void Gameend()
        {
            gUi.SetActive(false);
            gGame.SetActive(false);
        }
        /// <summary>
        /// Records a win with the stars from getStarCount.
        /// </summary>
        private void onGameCleared()
        {
            SoundMgr.Inst.PlaySFX(SOUND.SFX_CLEAR);
            ChaserGameResult.recordLastGame((_setupData == null ? "No Level" : _setupData.levelCode), _usedMoves, getStarCount(), true, Time.time - _playStartTime);
            StartCoroutine(ShowPopup(1));
        }

        /// <summary>
        /// Type 0 means a loss; any other value means a clear. A clear shows the effect, bumps the
        /// play counters and notifies the interstitial manager before the 0.55 s pause. The game is
        /// then hidden and the matching popup shown.
        /// </summary>
        IEnumerator ShowPopup(int _iType)
        {
            if (_iType != 0)
            {
                gClearEff.SetActive(true);
                GLOBAL.iPlayCnt++;
                GLOBAL.iPlayCnt2++;
                ELNOVO.Manager.InterstitialMgr.Inst.EndGame();
            }
            yield return new WaitForSeconds(0.55f);
            Gameend();
            if (_iType == 0)
            {

                Common.Popup.PopupMgr.Inst.ShowPopup(ELNOVO.Global.DEFINE.POPUP.SLIDE_LEVEL_FAIL, false);
            }
            else
            {
                // The absolute level index is iSelectLevel plus the zone times the levels per
                // zone. Progress moves only forward, so replaying an older level does not lower
                // iLevel2. With 10 levels per zone, clearing level 9 of zone 1 gives index 19, so
                // iLevel2 becomes 20, a multiple of 10, and the zone advances unless it is already
                // the last.
                if (GLOBAL.iLevel2 <= GLOBAL.iSelectLevel + (GLOBAL.iSelectLevelZone2 * DEFINE.MAX_LEVEL[(int)DEFINE.GAMETYPE.KGO]))
                {
                    GLOBAL.iLevel2 = GLOBAL.iSelectLevel + (GLOBAL.iSelectLevelZone2 * DEFINE.MAX_LEVEL[(int)DEFINE.GAMETYPE.KGO]) + 1;
                    if (GLOBAL.iLevel2 % DEFINE.MAX_LEVEL[(int)DEFINE.GAMETYPE.KGO] == 0 && GLOBAL.iLevelZone2 < DEFINE.MAX_LEVEL_ZONE - 1)
                    {
                        GLOBAL.iLevelZone2 += 1;
                    }
                }
                ELNOVO.Manager.DataMgr.Inst.SaveData();

                Common.Popup.PopupMgr.Inst.ShowPopup(ELNOVO.Global.DEFINE.POPUP.SLIDE_LEVEL_CLEAR, false);
            }
        }

        /// <summary>
        /// Only works while waiting for input with a skip left. The skip gives up the rest of the
        /// player's moves and goes straight to the enemy phase.
        /// </summary>
        public void onSkipClicked()
        {
            if (gamePhase == Phase.AWAITING_INPUT && remainingSkipMoves > 0)
            {
                remainingSkipMoves--;
                remainingPlayerMoves = 0;

                removeMoveSelectionButtons();
                updateSkipButton();
                updateMoveCount();
                moveEnemies();
            }
        }

        /// <summary>
        /// Performs the same steps as onSkipClicked without checking the phase or the skip count;
        /// callers are responsible for those conditions.
        /// </summary>
        public void onSkipProcess()
        {
            remainingSkipMoves--;
            remainingPlayerMoves = 0;

            removeMoveSelectionButtons();
            updateSkipButton();
            updateMoveCount();
            moveEnemies();
        }

        /// <summary>
        /// At zero skips, the button and the skip guide are hidden; otherwise the button shows the
        /// count.
        /// </summary>
        private void updateSkipButton()
        {
            if (remainingSkipMoves < 1)
            {
                gSkip[0].SetActive(false);
                gSkipGuide.SetActive(false);
            }
            else
            {
                gSkip[0].SetActive(true);
                tSkipCnt.text = remainingSkipMoves.ToString();
            }
        }

        /// <summary>
        /// Reads _setupData and _playerEntity directly, so it needs a loaded level and a living
        /// player. For example, a budget of 12 with 5 used shows 7. The objective text shows how
        /// many enemies are left.
        /// </summary>
        private void updateMoveCount()
        {
            if (_usedMoves <= _setupData.movesStar3)
            {
                objectiveSetter.SetT3StarText(_setupData.movesStar2.ToString());
            }
            else if (_usedMoves <= _setupData.movesStar2)
            {
                objectiveSetter.SetT3StarText(_setupData.movesStar2.ToString());
            }

            iMoveCnt = iMaxMoves - _usedMoves;
            objectiveSetter.SetMoveCountText(iMoveCnt.ToString());

            _playerEntity.updateRemainingMoves(remainingPlayerMoves);

            objectiveSetter.SetObjectiveText(_enemyEntities.Count.ToString());

        }

        /// <summary>
        /// With movesStar3 = 8 and movesStar2 = 12, 8 used moves earn 3 stars, 10 earn 2 and 13
        /// earn 1. A missing level counts as 3.
        /// </summary>
        private int getStarCount()
        {
            if (_setupData == null)
            {
                return 3;
            }

            if (_usedMoves <= _setupData.movesStar3)
            {
                return 3;
            }
            else if (_usedMoves <= _setupData.movesStar2)
            {
                return 2;
            }
            else
            {
                return 1;
            }

        }

        /// <summary>
        /// Builds a button on every non-null neighbour of the player's cell. Cannon cells get no
        /// button, and neither does a slide whose InvalidCellToComeFrom is the player's current
        /// cell. Other obstacles and enemies get prefab1, empty cells prefab2. The list is replaced
        /// on each call.
        /// </summary>
        private void showAvailablePlayerMove()
        {
            _availablePlayerMoveSelections = new List<ChaserPlayerMoveSelection>();

            GameObject _button;
            ChaserPlayerMoveSelection _moveSelection;
            foreach (ChaserCellData _c in _playerEntity.livingCellData.neighbors)
            {
                bool _isUnOccupied = true;
                if (_c == null)
                    continue;

                if (_c.obstacleInhabitant != null)
                {
                    if (_c.obstacleInhabitant.tag == "ObsSlide")
                    {
                        if (((ObsSlide)_c.obstacleInhabitant).InvalidCellToComeFrom == _playerEntity.livingCellData)
                        {

                            continue;
                        }

                        _isUnOccupied = false;
                    }
                    else if (_c.obstacleInhabitant.tag == "ObsWarp")
                    {
                        _isUnOccupied = false;
                    }
                    else if (_c.obstacleInhabitant.tag == "ObsWarp")
                    {
                        _isUnOccupied = false;
                    }
                    else if (_c.obstacleInhabitant.tag == "ObsTrap")
                    {
                        _isUnOccupied = false;
                    }
                    else if (_c.obstacleInhabitant.tag == "ObsKey")
                    {
                        _isUnOccupied = false;
                    }
                    else if (_c.obstacleInhabitant.tag == "ObsSlide")
                    {
                        _isUnOccupied = false;
                    }
                    else if (_c.obstacleInhabitant.tag == "ObsLock")
                    {
                        _isUnOccupied = false;
                    }
                    else if (_c.obstacleInhabitant.tag == "ObsCannon")
                    {
                        continue;
                    }
                }
                // Only enemies change the marker here; other inhabitants leave the cell counted as
                // unoccupied.
                if (_c.inhabitant != null && (_c.inhabitant.tag == "EnemyCharacter"))
                {
                    _isUnOccupied = false;
                }


                if (_isUnOccupied)
                {

                    _button = Instantiate<GameObject>(playerMoveSelectorPrefab2, moveSelectionButtonParent);
                }
                else
                {
                    _button = Instantiate<GameObject>(playerMoveSelectorPrefab1, moveSelectionButtonParent);
                }

                _button.transform.position = _c.transform.position;
                _moveSelection = _button.GetComponent<ChaserPlayerMoveSelection>();
                _moveSelection.controller = this;
                _moveSelection.linkedCell = _c;
                _availablePlayerMoveSelections.Add(_moveSelection);
            }
        }

        /// <summary>
        /// Destroys the buttons without clearing the list; showAvailablePlayerMove replaces it on
        /// its next call.
        /// </summary>
        private void removeMoveSelectionButtons()
        {
            for (int i = _availablePlayerMoveSelections.Count - 1; i >= 0; i--)
            {
                Destroy(_availablePlayerMoveSelections[i].gameObject);
            }
        }

        /// <summary>
        /// Follows the cell's own slide or cannon direction. A neighbour counts as lying in that
        /// direction when it is more than 0.5 world units away on that axis and exactly level on
        /// the other. UP means greater y. The result is null when there is no direction or no
        /// matching neighbour.
        /// </summary>
        private ChaserCellData GetCellInDirection(ChaserCellData cell)
        {
            switch (GetSlideDirection(cell))
            {
                case Direction.UP:
                    for (int i = 0; i < cell.neighbors.Length; i++)
                    {
                        if (cell.neighbors[i] != null && cell.neighbors[i].transform.position.y > cell.transform.position.y + 0.5f)
                        {
                            if (cell.neighbors[i].transform.position.x == cell.transform.position.x)
                            {

                                return cell.neighbors[i];
                            }
                        }
                    }
                    break;
                case Direction.RIGHT:
                    for (int i = 0; i < cell.neighbors.Length; i++)
                    {
                        if (cell.neighbors[i] != null && cell.neighbors[i].transform.position.x > cell.transform.position.x + 0.5f)
                        {
                            if (cell.neighbors[i].transform.position.y == cell.transform.position.y)
                            {

                                return cell.neighbors[i];
                            }
                        }
                    }
                    break;
                case Direction.DOWN:
                    for (int i = 0; i < cell.neighbors.Length; i++)
                    {
                        if (cell.neighbors[i] != null && cell.neighbors[i].transform.position.y < cell.transform.position.y - 0.5f)
                        {
                            if (cell.neighbors[i].transform.position.x == cell.transform.position.x)
                            {

                                return cell.neighbors[i];
                            }
                        }
                    }
                    break;
                case Direction.LEFT:
                    for (int i = 0; i < cell.neighbors.Length; i++)
                    {
                        if (cell.neighbors[i] != null && cell.neighbors[i].transform.position.x < cell.transform.position.x - 0.5f)
                        {
                            if (cell.neighbors[i].transform.position.y == cell.transform.position.y)
                            {

                                return cell.neighbors[i];
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            return null;
        }
        /// <summary>
        /// Same neighbour test with an explicit direction, used to trace cannon lines. The exact
        /// equality on the cross axis needs cells in a row or column to share the same coordinate.
        /// </summary>
        private ChaserCellData GetCellInDirection(ChaserCellData cell, Direction direction)
        {
            switch (direction)
            {
                case Direction.UP:
                    for (int i = 0; i < cell.neighbors.Length; i++)
                    {
                        if (cell.neighbors[i] != null && cell.neighbors[i].transform.position.y > cell.transform.position.y + 0.5f)
                        {
                            if (cell.neighbors[i].transform.position.x == cell.transform.position.x)
                            {

                                return cell.neighbors[i];
                            }
                        }
                    }
                    break;
                case Direction.RIGHT:
                    for (int i = 0; i < cell.neighbors.Length; i++)
                    {
                        if (cell.neighbors[i] != null && cell.neighbors[i].transform.position.x > cell.transform.position.x + 0.5f)
                        {
                            if (cell.neighbors[i].transform.position.y == cell.transform.position.y)
                            {

                                return cell.neighbors[i];
                            }
                        }
                    }
                    break;
                case Direction.DOWN:
                    for (int i = 0; i < cell.neighbors.Length; i++)
                    {
                        if (cell.neighbors[i] != null && cell.neighbors[i].transform.position.y < cell.transform.position.y - 0.5f)
                        {
                            if (cell.neighbors[i].transform.position.x == cell.transform.position.x)
                            {

                                return cell.neighbors[i];
                            }
                        }
                    }
                    break;
                case Direction.LEFT:
                    for (int i = 0; i < cell.neighbors.Length; i++)
                    {
                        if (cell.neighbors[i] != null && cell.neighbors[i].transform.position.x < cell.transform.position.x - 0.5f)
                        {
                            if (cell.neighbors[i].transform.position.y == cell.transform.position.y)
                            {

                                return cell.neighbors[i];
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Returns the ObsLock component of the first lock on the cell, or null.
        /// </summary>
        private ObsLock IsLock(ChaserCellData _c)
        {
            if (_lockEntities.Count > 0)
            {
                for (int i = 0; i < _lockEntities.Count; i++)
                {
                    if (_lockEntities[i].livingCellData == _c)
                    {
                        return _lockEntities[i].GetComponent<ObsLock>();
                    }
                }
            }
            return null;
        }

        private bool IsInPossessionOfKey(int index)
        {
            return keyIndexesInPossession.Contains(index);
        }

        /// <summary>
        /// Move buttons hold this controller and their linked cell and hand that cell in here.
        /// </summary>
        public void onPlayerMoveSelected(ChaserCellData _c)
        {
            // A lock's unlock animation keeps the buttons up; a tap meanwhile is not a second move.
            if (gamePhase != Phase.AWAITING_INPUT)
            {
                return;
            }
            Timing.RunCoroutine(CoOnPlayerMoveSelected(_c));
        }

        /// <summary>
        /// A locked target is opened only with the matching key. The phase switches to
        /// PLAYER_MOVING before the unlock animation, and the cell is made reachable again. Without
        /// the key the lock shakes and the tap is dropped, with the phase still accepting input.
        /// Then any key is collected, the player's bookkeeping and tween run, a possible collapse
        /// of the vacated cell is checked, and after the tween the phase check resolves eating.
        /// </summary>
        IEnumerator<float> CoOnPlayerMoveSelected(ChaserCellData _c)
        {
            if (remainingPlayerMoves > 0)
            {
                ObsLock cellLock = IsLock(_c);

                if (cellLock != null)
                {
                    if (IsInPossessionOfKey(cellLock.Index))
                    {
                        bool isWaitingForLock = true;
                        gamePhase = Phase.PLAYER_MOVING;

                        cellLock.Unlock(delegate () { isWaitingForLock = false; });
                        _pathFinder.RemoveUnreachableCells(_c);
                        _lockEntities.Remove(cellLock);
                        while (isWaitingForLock)
                        {
                            yield return Timing.WaitForOneFrame;
                        }

                        cellLock.Die();
                    }
                    else
                    {
                        cellLock.Shake();
                        yield break;
                    }
                }
                ChaserEntity key = DoesCellContainKey(_c);

                if (key != null)
                {
                    RegisterKey(key);
                }
                if (_playerEntity.livingCellData != null)
                {
                    _playerEntity.livingCellData.inhabitant = null;
                }
                ChaserCellData _vacatedCell = _playerEntity.livingCellData;

                _playerEntity.livingCellData = _c;

                _c.inhabitant = _playerEntity;

                bool isMoving = true;

                // Landing on a slide makes the player ride its chain, and the player's cell
                // becomes the chain's end.
                if (_c.obstacleInhabitant != null && _c.obstacleInhabitant.tag == "ObsSlide")
                {
                    moveEntityToItsPlaceOnPath(_playerEntity, ((ObsSlide)_c.obstacleInhabitant).PathToDestination, moveTweenDuration, delegate ()
                    {
                        isMoving = false;
                    });
                }
                else
                {
                    moveEntityToItsPlace(_playerEntity, moveTweenDuration);
                    isMoving = false;
                }

                removeMoveSelectionButtons();
                remainingPlayerMoves--;
                // The vacated cell is checked for collapse before the move tween finishes.
                RemoveRoad2(_vacatedCell);
                while (isMoving)
                {
                    yield return Timing.WaitForOneFrame;
                }

                gamePhase = Phase.PLAYER_MOVING;
                requestPhaseCheck();
            }
            else
            {

                // With no moves left, the move is resolved at once as though one had been made,
                // which counts as a used move.
                gamePhase = Phase.PLAYER_MOVING;

                checkPhase();
            }
        }
        /// <summary>
        /// Reloads the game scene as a single scene, so the whole level is rebuilt.
        /// </summary>
        public void TouchRetry()
        {
            ELNOVO.Manager.SoundMgr.Inst.PlaySFX(ELNOVO.Global.SOUND.SFX_BTN0);
            Global.SceneControl.load(Global.SceneControl.GAME_SCENE, LoadSceneMode.Single);
        }

        public void TouchPause()
        {
            Common.Popup.PopupMgr.Inst.ShowPopup(ELNOVO.Global.DEFINE.POPUP.POPUP_CONFIG, false);
        }
        private void SetObjectiveSetter()
        {
            if (objectiveSetters[0].gameObject.activeInHierarchy)
            {
                objectiveSetter = objectiveSetters[0];
            }
            else
            {
                objectiveSetter = objectiveSetters[1];
            }
        }
    }
}
