/*
 * Keeps track of the puzzle sets on the map. On Awake it registers for level-up notifications,
 * adds any configured puzzle ids missing from player data, and then activates the puzzles at or
 * below the player's level, dropping any that are already complete. After a level-up, newly
 * unlocked puzzles pass through the single pending slot `_puzzleToShow`. ShowNewPuzzle then adds
 * the pending puzzle to `_activePuzzles` and refreshes tasks and shop data, moving the camera to
 * it first if asked. Built elements reported through OnPuzzleElementBuilt remove finished puzzles
 * from the active set. Bake assigns ids and levels from tagged scene groups and writes the list as
 * JSON under the Resources folder.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CytaVan.Core;
using Holoville.HOTween.Core;
using JsonFx.Json;
using Zendanor.BuildShop;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Debugging;
using Zendanor.Utils;
using UnityEngine;

namespace Zendanor
{
    public class PuzzleManager : MonoBehaviour, ILevelUpClient
    {
        /// <summary>
        /// Every puzzle in the scene, filled by Bake. New ids are the list count plus one, so they
        /// run 1..N in bake order.
        /// </summary>
        [SerializeField]
        private List<PuzzleController> _allPuzzles = new List<PuzzleController>();

        [SerializeField]
        private CapsuleCollider _magnetCollider;

        /// <summary>
        /// Added to the number parsed from a "Level_N" group name when baking. For example, group
        /// Level_3 with an offset of 2 gives level 5.
        /// </summary>
        [SerializeField]
        private int _levelOffSet;

        /// <summary>
        /// Unlocked, incomplete puzzles keyed by id. Init rebuilds it, CheckPuzzleForShow and
        /// ShowNewPuzzle add to it, and OnPuzzleElementBuilt removes finished entries.
        /// </summary>
        private Dictionary<int, PuzzleController>   _activePuzzles;

        private PuzzleManagerModel                  _puzzleManagerModel;

        /// <summary>
        /// Holds at most one puzzle unlocked by a level-up but not yet in the active set. It is set
        /// to null once shown.
        /// </summary>
        private PuzzleController            _puzzleToShow;

        public CapsuleCollider MagnetCollider
        {
            get
            {
                return _magnetCollider;
            }
        }

        public List<PuzzleController> AllPuzzles
        {
            get
            {
                return _allPuzzles;
            }
        }

        public PuzzleController PuzzleToShow
        {
            get
            {
                return _puzzleToShow;
            }
        }

        void Awake()
        {
            //Listen level up event.
            PlayerLevelManager.Instance.AddClient(this);
            // The model must exist before CheckNewPuzzles reads its ids. CheckNewPuzzles runs
            // before Init so that every configured puzzle has a player record before built
            // elements are read.
            _puzzleManagerModel = new PuzzleManagerModel();
            CheckNewPuzzles();
            Init();
        }

        void Start()
        {
        }

        void OnDestroy() 
        {
            PlayerLevelManager.Instance.RemoveClient(this);
        }

        public void SetWait(int idPuzzle, int idElement)
        {
             // Uses the indexer, so the id is expected to be in the active set.
             PuzzleController puzzle = _activePuzzles[idPuzzle];
            if (puzzle != null)
            {
                puzzle.SetWait(idElement);
            }

        }

        private void Init()
        {
            if (_activePuzzles != null)
            {
                _activePuzzles.Clear();
            }

            // isLess true selects every unbuilt puzzle at or below the player's level, not only
            // those at exactly that level.
            _activePuzzles = StartInitPuzzleFromLevel(PlayerDataController.Instance.playerDataModel.GetPlayerLevel(), true);
            InitPuzzleElements(_activePuzzles);
            // Runs after the elements are initialised, so the bonus check sees the current build
            // state.
            MainGameFacade.Instance.MapController.CheckSpawnBonus();
        }

        /// <summary>
        /// Shows every puzzle whose level is at or below the given level and hides the rest.
        /// Completed puzzles stay visible here even though RemoveBuiltPuzzles drops them from the
        /// returned set.
        /// </summary>
        private Dictionary<int, PuzzleController> StartInitPuzzleFromLevel(int level, bool isLess = false)
        {
            foreach (PuzzleController puzzle in _allPuzzles)
            {
                if (puzzle.Level > level)
                {
                    puzzle.gameObject.SetActive(false);
                }
                else
                {
                    puzzle.gameObject.SetActive(true);
                }
            }

            var puzzlesDict = GetPuzzlesFromLevel(level, isLess);
            RemoveBuiltPuzzles(puzzlesDict);

            return puzzlesDict;
        }

        /// <summary>
        /// Marks each element as built when its id is among the player's saved decor ids for that
        /// puzzle, then removes puzzles that CheckPuzzleComplete reports as finished.
        /// </summary>
        private void RemoveBuiltPuzzles(Dictionary<int, PuzzleController> puzzlesDict)
        {
            PlayerDataModel playerDataModel = PlayerDataController.Instance.playerDataModel;
            List<int> playerPuzzlesId = playerDataModel.GetAllPlayerPuzzlesId();

            List<int> puzzlesToRemove = new List<int>();
            foreach (PuzzleController puzzle in puzzlesDict.Values)
            {
                        int pid = puzzle.Id;
                        List<int> builtPuzzleElementsId = playerDataModel.GetIdDecorFromPuzzle(pid);
                
                        puzzle.Elements.ForEach(element => { element.built = builtPuzzleElementsId.Contains(element.id); });
                        
					        if (puzzle.CheckPuzzleComplete())
                            {
                                puzzlesToRemove.Add(puzzle.Id);
                            }
            }

            // Ids are collected first and removed afterwards, because removing entries while
            // enumerating Values would break the enumeration.
            puzzlesToRemove.ForEach(id => puzzlesDict.Remove(id));
        }

        private void CheckNewPuzzles()
        {
            List<int> ids = _puzzleManagerModel.GetAllPuzzlesId();
            List<int> playerPuzzlesId = PlayerDataController.Instance.playerDataModel.GetAllPlayerPuzzlesId();
            // Adds records only when the counts differ. It then adds each configured id the player
            // lacks, so existing player records are never removed.
            if (ids.Count != playerPuzzlesId.Count)
            {
                foreach (int id in ids)
                {
                    if (!playerPuzzlesId.Contains(id))
                    {
                        PlayerDataController.Instance.playerDataModel.AddNewPuzzle(id);
                    }
                }
            }
        }

        #region Init elements

        private void InitPuzzleElements(Dictionary<int, PuzzleController> puzzles)
        {
            foreach (PuzzleController puzzle in puzzles.Values)
            {
                InitPuzzleElements(puzzle);
            }
        }

        private void InitPuzzleElements(PuzzleController puzzle)
        {
                puzzle.Init(PlayerDataController.Instance.playerDataModel.GetIdDecorFromPuzzle(puzzle.Id));
			    MonoLog.Log(MonoLog.Channel.All, "PuzzleManager : Init puzzle with ID: " + puzzle.Id);
        }

        #endregion

        #region Get puzzles

        /// <summary>
        /// Skips puzzles already flagged Built. For example, with level 3 and puzzles at levels 1,
        /// 3 and 4, the exact match returns only level 3, while isLess returns levels 1 and 3.
        /// Dictionary.Add throws if two puzzles share an id.
        /// </summary>
        private Dictionary<int, PuzzleController> GetPuzzlesFromLevel(int level, bool isLess = false)
        {
            Dictionary<int, PuzzleController> puzzlesFromLevel = new Dictionary<int, PuzzleController>();
            PlayerDataModel dataModel = PlayerDataController.Instance.playerDataModel;

            foreach (PuzzleController puzzle in _allPuzzles)
            {
                if (puzzle.Built) continue;

                if (!isLess)
                {
                    if (puzzle.Level == level)
                    {
                        puzzlesFromLevel.Add(puzzle.Id, puzzle);
                    } 
                }

                if (isLess)
                {
                    if (puzzle.Level <= level)
                    {
                        puzzlesFromLevel.Add(puzzle.Id, puzzle);
                    } 
                }
            }

            return puzzlesFromLevel;
        }

        /// <summary>
        /// Search puzzle by id
        /// </summary>
        /// <returns>The puzzle from identifier.</returns>
        /// <param name="idPuzzle">Identifier puzzle.</param>
        public PuzzleController GetPuzzleFromId(int idPuzzle)
        {
            // Searches all puzzles, active or not, and returns null when no id matches.
            return _allPuzzles.Find(p => { return p.Id == idPuzzle; });
        }

        /// <summary>
        /// Gets the active puzzles dictionary.
        /// </summary>
        /// <returns>The active puzzles dict.</returns>
        public Dictionary<int, PuzzleController> GetActivePuzzlesDict()
        {
            // Returns the live dictionary, so changes made by callers alter the manager's active
            // set.
            return _activePuzzles;
        }

        /// <summary>
        /// Gets the active puzzles list.
        /// </summary>
        /// <returns>The active puzzles list.</returns>
        public List<PuzzleController> GetActivePuzzlesList()
        {
            List<PuzzleController> activePuzzles = new List<PuzzleController>();

            foreach(PuzzleController puzzle in _activePuzzles.Values)
            {
                activePuzzles.Add(puzzle);
            }

            // Ascending by level. List.Sort is not stable, so puzzles with equal levels may come
            // back in any order.
            activePuzzles.Sort((x, y) => x.Level.CompareTo(y.Level));

            Debug.Log("PuzzleManager :: GetActivePuzzlesList, list size = " + activePuzzles.Count + ", active " + _activePuzzles.Count);

            return activePuzzles;
        }

        /// <summary>
        /// Gets the puzzles list fom level.
        /// </summary>
        /// <returns>The puzzles list fom level.</returns>
        /// <param name="level">Level.</param>
        public List<PuzzleController> GetPuzzlesListFomLevel(int level)
        {
            List<PuzzleController> puzzlesFromLevel = new List<PuzzleController>();

            // Unlike GetPuzzlesFromLevel, this includes built, completed and hidden puzzles.
            foreach(PuzzleController puzzle in _allPuzzles)
            {
                if (puzzle.Level == level)
                {
                    puzzlesFromLevel.Add(puzzle);
                }
            }

            Debug.Log("PuzzleManager :: GetPuzzlesListFomLevel, list size = " + puzzlesFromLevel.Count + ". level = " + level);

            return puzzlesFromLevel;
        }

        #endregion

        public void OnPuzzleElementBuilt(int idPuzzle, int idElement)
        {
            PuzzleController puzzle = null;
            _activePuzzles.TryGetValue(idPuzzle, out puzzle);

            // OnBuild returns whether this element finished the puzzle. A finished puzzle leaves
            // the active set, so later task and badge refreshes skip it.
            bool isComplete = puzzle.OnBuild(idElement);
            if (isComplete)
            {
                _activePuzzles.Remove(idPuzzle);
            }


            Debug.Log("PuzzleManager :: OnPuzzleElementBuilt, puzzle = " + idPuzzle + ", complete = " + isComplete);
        }

        #region Bake

        /// <summary>
        /// Save puzzles in list.
        /// </summary>
        public void Bake()
        {
            GameObject[] levelsByPuzzles = GameObject.FindGameObjectsWithTag("PuzzlesFromLevel");

            foreach (GameObject levelByPuzzle in levelsByPuzzles)
            {
                PuzzleController[] puzzlesFromLevel = levelByPuzzle.GetComponentsInChildren<PuzzleController>();
                foreach (PuzzleController puzzleController in puzzlesFromLevel)
                {
                    // Only puzzles with id 0 are treated as new. For example, with 4 puzzles
                    // already listed and the group "Level_2" at offset 0, the new puzzle gets id 5
                    // and level 2. Convert.ToInt32 throws if the text after "Level_" is not a
                    // number.
                    if (puzzleController.Id == 0)
                    {
                        puzzleController.Bake();
                        puzzleController.SetId(_allPuzzles.Count + 1);
                        puzzleController.SetLevel(Convert.ToInt32(levelByPuzzle.name.Replace("Level_", string.Empty)) + _levelOffSet);

                        if (!_allPuzzles.Exists(p => { return p.Id == puzzleController.Id; }))
                        {
                            _allPuzzles.Add(puzzleController);
                        }
                        else
                        {
                            MonoLog.LogError(MonoLog.Channel.All, "PuzzleManager :: Puzzle with id " + puzzleController.Id + " already exists!");
                        }
                    }
                }
            }

            SavePuzzleManagerData(_allPuzzles);
        }

        /// <summary>
        /// Resetting ids to 0 makes the next Bake treat every puzzle as new. An empty list is then
        /// saved.
        /// </summary>
        public void Clear()
        {
            foreach (PuzzleController puzzleController in _allPuzzles)
            {
                puzzleController.SetId(0);
                puzzleController.SetLevel(0);
            }

            _allPuzzles.Clear();

            SavePuzzleManagerData(_allPuzzles);
        }

        /// <summary>
        /// Level 0 shows every puzzle. Any other level shows only the puzzles at exactly that level
        /// and hides the rest.
        /// </summary>
        public void EnablePuzzleFromLevel(int level)
        {
            foreach (PuzzleController puzzleController in _allPuzzles)
            {
                if (puzzleController.Level == level)
                {
                    puzzleController.gameObject.SetActive(true);
                }
                else if (level != 0)
                {
                    puzzleController.gameObject.SetActive(false);
                }
                else
                {
                    puzzleController.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Writes one entry per puzzle with its id, level and element ids, serialised to JSON and
        /// encoded as ASCII.
        /// </summary>
        private void SavePuzzleManagerData(List<PuzzleController> puzzles)
        {
            PuzzleManagerData managerData = new PuzzleManagerData();

            foreach (PuzzleController puzzle in puzzles)
            {
                PuzzleControllerInfo info = new PuzzleControllerInfo();
                info.id = puzzle.Id;
                info.level = puzzle.Level;

                foreach (PuzzleElement element in puzzle.Elements)
                {
                    info.elementsId.Add(element.id);
                }

                managerData.puzzles.Add(info);
            }

            string json = JsonWriter.Serialize(managerData);
            byte[] bytes = Encoding.ASCII.GetBytes(json);
            // The path separator depends on the platform: forward slashes in the macOS editor,
            // backslashes otherwise.
            if (UnityEngine.Application.platform == RuntimePlatform.OSXEditor)
            {
                IOSystem.SaveToFile(UnityEngine.Application.dataPath + "/Resources/MainGameConfiguration", "PuzzleManagerData.txt", ref bytes);
            }
            else
            {
                IOSystem.SaveToFile(UnityEngine.Application.dataPath + @"\Resources\MainGameConfiguration", "PuzzleManagerData.txt", ref bytes);
            }
        }


        #endregion

        public List<string> GetItemFromLevel(int level)
        {
			return null;
        }

        public void ActivateItemFromLevel(int level)
        {
            // The level argument is not passed on; the level stored in player data is used
            // instead.
            InitPuzzlesFromNewLevel(level);
        }

        private void InitPuzzlesFromNewLevel(int level)
        {
            Dictionary<int, PuzzleController> puzzlesFromLevelStart = GetPuzzlesFromLevel(PlayerDataController.Instance.playerDataModel.GetPlayerLevel());

            if(puzzlesFromLevelStart.Count > 0)
            {
                // Each unbuilt puzzle at exactly the player's level goes through
                // CheckPuzzleForShow in turn. With several of them, all but the last are activated
                // at once and the last is left pending for ShowNewPuzzle.
                foreach(PuzzleController puzzle in puzzlesFromLevelStart.Values)
                {
                    CheckPuzzleForShow(puzzle);
                }
            }
        }

        /// <summary>
        /// Activates the previously pending puzzle, if there is one that is not yet active, and
        /// then makes the argument the new pending puzzle. Trace with puzzles A and B: the first
        /// call sets A as pending; the second activates A and sets B. Passing null just flushes the
        /// pending puzzle.
        /// </summary>
        private void CheckPuzzleForShow(PuzzleController puzzle)
        {
            if(_puzzleToShow != null && !_activePuzzles.ContainsKey(_puzzleToShow.Id))
            {
                _activePuzzles.Add(_puzzleToShow.Id, _puzzleToShow);
                _puzzleToShow.gameObject.SetActive(true);
                InitPuzzleElements(_puzzleToShow);
                InsideDataController.Instance.GameTaskController.CheckNewPuzzleToTask(_puzzleToShow);
                MainGameFacade.Instance.ShopController.LoadShopItemsData(true);
            }
            _puzzleToShow = puzzle;
        }

        /// <summary>
        /// Returns without calling the callback when nothing is pending. With isMove, GUI and
        /// tutorial input are locked during a one-second camera move. The completion handler
        /// unlocks them, activates the puzzle with its effect, suggests buying its priciest
        /// element, clears the pending slot and runs the callback. Without isMove, the puzzle is
        /// activated at once and the callback is not called.
        /// </summary>
        public void ShowNewPuzzle(TweenDelegate.TweenCallback callback, bool isMove)
        {
			if(_puzzleToShow == null)
			{
				return;
			}

            if(isMove)
            {
                InsideDataController.Instance.InputLogic.LockAllGUI(true);
                InsideDataController.Instance.TutorialController.LockInput(true);

                PuzzleController puzzleToShow = _puzzleToShow;
                MainGameFacade.Instance.MapCameraController.MoveTo(puzzleToShow.transform.position, 1.0f, () => 
                    {
                        InsideDataController.Instance.InputLogic.LockAllGUI(false);
                        InsideDataController.Instance.TutorialController.LockInput(false);

                        puzzleToShow.gameObject.SetActive(true);
                        if (!_activePuzzles.ContainsKey(puzzleToShow.Id))
                        {
                            _activePuzzles.Add(puzzleToShow.Id, puzzleToShow);
                            InitPuzzleElements(puzzleToShow);
                            InsideDataController.Instance.GameTaskController.CheckNewPuzzleToTask(puzzleToShow);
                        }
                        puzzleToShow.ShowEffecActivate();
                        MainGameFacade.Instance.ShopController.LoadShopItemsData(true);
                        
                        // -1 means no element of the puzzle has a matching shop item.
                        var idElement = GetIdMostExpensivePuzzleElement(puzzleToShow);
                        if(idElement > -1)
                            MonoSingleton<MotivationSystem>.Instance.ExecuteMotivationBibble(MotivationAction.BUY_PUZZLE_ELEMENT, new[] {puzzleToShow.Id, idElement});
    
                        if (_puzzleToShow == puzzleToShow)
                            _puzzleToShow = null;

                        if(callback != null)
                        {
                            callback();
                        }
                    }
                );
            }
            else
            {
                if (_puzzleToShow != null && !_activePuzzles.ContainsKey(_puzzleToShow.Id))
                {
                    _activePuzzles.Add(_puzzleToShow.Id, _puzzleToShow);
                    _puzzleToShow.gameObject.SetActive(true);
                    InitPuzzleElements(_puzzleToShow);
                    InsideDataController.Instance.GameTaskController.CheckNewPuzzleToTask(_puzzleToShow);
                    MainGameFacade.Instance.ShopController.LoadShopItemsData(true);
                    _puzzleToShow = null;
                }
            }
            Debug.Log ("///////////////////////////////////////////========" + _puzzleToShow);
        }

        /// <summary>
        /// Gets id of the most expensive puzzle element
        /// </summary>
        /// <param name="puzzle">Puzzle controller</param>
        /// <returns>Puzzle element id</returns>
        private int GetIdMostExpensivePuzzleElement(PuzzleController puzzle)
        {
            if(puzzle != null)
            {
                if(puzzle.Elements.Count > 0)
                {
                    List<ShopItem> shopItems = new List<ShopItem>();
                    foreach(PuzzleElement element in puzzle.Elements)
                    {
                        var shopItem = MonoSingleton<ShopDataController>.Instance.GetShopItemFromObject(element.decorSource.name);
                        if (shopItem != null)
                        {
                            shopItems.Add(shopItem);
                        }
                        else {
                            MonoLog.LogError(MonoLog.Channel.All, "PuzzleManager :: GetIdMostExpensivePuzzleElement : ShopItem for " + element.decorOnMap.name + " is NULL!");
						}
                    }

                    if(shopItems.Count > 0)
                    {
                        shopItems.Sort((ShopItem x, ShopItem y) => { return x.price.CompareTo(y.price); });
                        return puzzle.Elements.Find(e => e.decorSource.name == shopItems[shopItems.Count - 1].imageName).id;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                return -1;
            }

        }

        #region Need Build methods

        /// <summary>
        /// Does nothing when the puzzle or element id is not found. The lookup covers all puzzles,
        /// not only active ones.
        /// </summary>
        public void NeedBuildElement(int puzzleId, int puzzleElementId, bool isMoveTo = true, bool isShowDialog = false)
        {
            PuzzleController puzzleController = GetPuzzleFromId(puzzleId);
            if(puzzleController != null)
            {
                PuzzleElement element = puzzleController.GetElementFromId(puzzleElementId);
                if(element != null)
                {
                    NeedBuildElement(element, puzzleId, isMoveTo, isShowDialog);
                }
            }
        }

        public void NeedBuildElement(PuzzleElement puzzleElement, int idPuzzle, bool isMoveTo = true, bool isShowDialog = false)
        {
            var shopItem = MonoSingleton<ShopDataController>.Instance.GetShopItem(puzzleElement.DecorId);
            if(shopItem != null)
            {
                // Fills the build menu with the shop item's name and price plus the puzzle and
                // element ids.
                MainGameFacade.Instance.BuildMenuController.Configure(puzzleElement.decorOnMap.name,
                                                                shopItem.itemName, 
                                                                shopItem.price,
                                                                idPuzzle,
                                                                puzzleElement.id);
            }
            else
            {
                // Without a shop item, the menu gets an empty name, price 0 and ids 1 and 1.
                MainGameFacade.Instance.BuildMenuController.Configure(puzzleElement.decorOnMap.name, string.Empty, 0, 1, 1);
            }

            // The camera always moves to the element over one second. The build dialog and drag
            // start only when isShowDialog is set.
            MainGameFacade.Instance.MapCameraController.MoveTo(puzzleElement.decorOnMap.transform.position, 1.0f, () =>
                                                               {
                if(isShowDialog)
                {

                    MonoSingleton<MotivationSystem>.Instance.IsNeedPulseTaskCloud = false;
                    MainGameFacade.Instance.InputLogic.SetGUIState(InputLogic.GUIStateEnum.SHOP);
                    MainGameFacade.Instance.InputLogic.ReturnGUIState();
                    MainGameFacade.Instance.InputLogic.SetGUIState(InputLogic.GUIStateEnum.BUILD);
                    MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllGUI(false);
                    
					MainGameFacade.Instance.BuildModeController.StartDragFromShop(puzzleElement.decorOnMap.transform.position, puzzleElement.decorOnMap.name, false, idPuzzle, puzzleElement.id, puzzleElement.decorOnMap.transform.rotation, true);

                    // Places the build menu at the screen position of a point above the element.
                    // That point sits the dragging assistant's collider height plus 7 units
                    // higher; for example, a height of 3 puts it 10 units above.
                    MainGameFacade.Instance.ShopController.MoveBuildMenu(MainGameFacade.Instance.BuildModeController.camera.WorldToScreenPoint(puzzleElement.decorOnMap.transform.position
                                                                                                              + new Vector3(0.0f, MainGameFacade.Instance.BuildModeController.DraggingAssistant.gameObject.collider.bounds.size.y * 1.0f + 7.0f, 0.0f)));

                }
            });
        }

        #endregion

        #region Task

        public void CheckAndSetStateBadgeTask()
        {
            // Forwards the badge check to every active puzzle; inactive and completed puzzles are
            // not touched.
            foreach(PuzzleController puzzle in _activePuzzles.Values)
            {
                puzzle.CheckAndSetStateBadgeTask();
            }
        }

        #endregion

        private void OnApplicationQuit() 
        {
            // Activates any pending puzzle before the application quits and leaves nothing
            // pending.
            CheckPuzzleForShow(null);
        }

        private void OnApplicationPause(bool paused)
        {
            if(paused)
            {
                // Only pausing flushes the pending puzzle; resuming does nothing here.
                CheckPuzzleForShow(null);
            }
        }

    }
}
