/*
 * Keeps, for each owned doll, a stored series of five tasks, plus a flat list of standalone tasks
 * for mini-game scores, puzzle decor and doll or garment purchases, and decides which series the
 * screens show for the active doll. Init does nothing below a configured player level; above it,
 * it either builds fresh series or repairs stored ones, then subscribes to player and seller data
 * and registers for level-ups. Gameplay events arrive through OnTaskEvent, which passes them to
 * the visible series and to the standalone tasks (a done one waits in the stored list until the
 * map awards it) and then refreshes badges, map dolls and the current scene's task UI. Two
 * coroutines drive time: one regenerates all series at 01:00 local time on the next day, and the
 * other ends the daily missions pack after a configured number of seconds. A task lives in three
 * places at once (the in-memory list, its key set and the stored info lists), and the paired add
 * and remove helpers keep them in step.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Constants;
using CytaVan.Core;
using Zendanor.BuildShop;
using Zendanor.Debugging;
using Zendanor.Showroom;
using System.Linq;

namespace Zendanor
{
    /// <summary>
    /// Runs as a Unity component whose work is started by outside calls such as Init, OnTaskEvent
    /// and OnChangeDoll. It is registered with the level manager as an ILevelUpClient and with the
    /// player and seller data models as an observer.
    /// </summary>
    public class GameTaskManager : MonoBehaviour, IObserverGeneric<GameStatisticData>, IObserverGeneric<DollSellerData>, IObserverGeneric<DollCollectionData>, ILevelUpClient
    {
        /// <summary>
        /// Series of the active doll, rebuilt from stored info by ExecuteActiveTasksSerie; null
        /// when that doll has no stored active series.
        /// </summary>
        private GameTasksSeries _tasksSeriesActive;
        public GameTasksSeries TasksSeriesActive
        {
            get
            {
                // The active series is hidden while a completed series for the same doll is still
                // waiting, so the screens deal with the completed one first. Once that series
                // reaches COMPLITE_AND_PROCESSED, or when there is none, the active one is
                // exposed.
                if (_tasksSeriesComplite == null || _tasksSeriesComplite.State == GameTasksSeriesState.COMPLITE_AND_PROCESSED)
                    return _tasksSeriesActive;
                else
                    return null;
            }
        }
        /// <summary>
        /// Completed series of the active doll, rebuilt from the stored completed-series list by
        /// ExecuteCompliteTasksSerie; null when none exists.
        /// </summary>
        private GameTasksSeries _tasksSeriesComplite;
        public GameTasksSeries TasksSeriesComplite
        {
            get
            {
                return _tasksSeriesComplite;
            }
        }
        /// <summary>
        /// Holds every standalone task. Tasks whose award is already processed stay here until
        /// MarkTaskAsDone removes them, and daily-marked tasks stay even after that call.
        /// </summary>
        private List<GameTask> _taskAllList = new List<GameTask>();
        public List<GameTask> TaskActiveList
        {
            get
            {
                // FindAll builds a new list on every read, so callers can loop over it while tasks
                // are removed from _taskAllList.
                return _taskAllList.FindAll(task => !task.IsAwardProcessed);
            }
        }
        public List<GameTask> TaskAllList
        {
            get
            {
                // Returns the live list itself, so any change a caller makes alters this manager's
                // state directly.
                return _taskAllList;
            }
        }
        /// <summary>
        /// Condition key names of the tasks in _taskAllList. CheckActiveTaskBuyDoll reads it to
        /// avoid a second BUY_DOLL task, and AddKeyToAllList and RemoveKeyFromAllList keep it in
        /// step with the list.
        /// </summary>
        private HashSet<string> _taskAllKeys = new HashSet<string>();
        /// <summary>
        /// Set from outside through IsFirstInit. When it is true at Init, FirstInit runs once and
        /// the flag is cleared.
        /// </summary>
        private bool _isFirstInt;
        public bool IsFirstInit
        {
            get
            {
                return _isFirstInt;
            }
            set
            {
                _isFirstInt = value;
            }
        }
        /// <summary>
        /// Guards the subscriptions and the level-manager registration, so repeated Init calls only
        /// re-check the series generation time.
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Slot references filled by FindAndRememberSeriesTaskToSession and emptied by
        /// ClearSeriesTasks.
        /// </summary>
        private DailyMissionsPack _seriesTaskPack = new DailyMissionsPack();
        public DailyMissionsPack SeriesTaskPack
        {
            get
            {
                return _seriesTaskPack;
            }
        }
        /// <summary>
        /// Three slots of the daily missions pack: slot 1 takes a puzzle-element task, slot 2 a
        /// mini-game task and slot 3 a buy-garment task, as assigned by the SelectAndMarkDailyTask
        /// methods.
        /// </summary>
        private DailyMissionsPack _dailyTaskPack = new DailyMissionsPack();
        public DailyMissionsPack DailyMissions
        {
            get
            {
                return _dailyTaskPack;
            }
        }

        /// <summary>
        /// Started with the remaining time by StartDailyMissonsTimer and paused when
        /// WaitEndDailyMissions reaches its deadline.
        /// </summary>
        private GameTimer _timerEndDailyMissions = new GameTimer();
        public GameTimer TimerEndDailyMissions
        {
            get
            {
                return _timerEndDailyMissions;
            }
        }

        /// <summary>
        /// Only ever set to true in this class, when a daily pack is started or resumed; resetting
        /// it is left to callers through the setter.
        /// </summary>
        private bool _isNeedShowDailyTasks;
        public bool IsNeedShowDailyTasks
        {
            get
            {
                return _isNeedShowDailyTasks;
            }
            set
            {
                _isNeedShowDailyTasks = value;
            }
        }
        /// <summary>
        /// End of the daily pack in UTC, and the time remaining when the timer was started;
        /// WaitEndDailyMissions reads that remaining span.
        /// </summary>
        private System.DateTime _currentDateEndDaily;
        private System.TimeSpan _timeToEndDaily;

        /// <summary>
        /// Next series generation moment and the span left until it. Unlike the daily timer, these
        /// are measured against local time (DateTime.Now).
        /// </summary>
        private System.DateTime _currentDateCreateTasksSeries;
        private System.TimeSpan _timeToCreateTasksSeries;

        /// <summary>
        /// Calls SetIndestructible(true) on the GameTaskController singleton as soon as this
        /// component wakes, before any Init call.
        /// </summary>
        private void Awake()
        {
            MonoSingleton<GameTaskController>.Instance.SetIndestructible(true);
        }

        void Start()
        {
        }

        /// <summary>
        /// Used on the very first Init only. The series must be stored before
        /// ChooseActiveTasksSeries looks them up for the active doll, and the GUI refresh comes
        /// last so it sees the chosen series.
        /// </summary>
        private void FirstInit()
        {
            CreateTasksSeriesForAllDolls();
            ChooseActiveTasksSeries();
            NotifyGUITask();
        }

        /// <summary>
        /// Used on later sessions. Stored series are repaired first, so the choice of the visible
        /// series never picks a removed one.
        /// </summary>
        public void SessionInit()
        {
            CheckTasksForNO_IMAGE();
            ChooseActiveTasksSeries();
            NotifyGUITask();
        }

        /// <summary>
        /// Makes OnApplicationPause ignore its first callback.
        /// </summary>
        private bool _isFirstLaunch = true;
        /// <summary>
        /// Removes every stored active series that contains an EQUIP_GARMENT task whose garment id
        /// parameter is -1, then calls CreateTasksSeriesForAllDolls, which compiles a new series
        /// for every purchased doll. For example, a series holding an EQUIP_GARMENT condition with
        /// parameters {3, -1} is dropped.
        /// </summary>
        void CheckTasksForNO_IMAGE()
        {
            // Doll ids are gathered first and removed in a second pass, so the model's list is
            // never modified while it is being enumerated.
            List<int> listTask = new List<int>();
            foreach (GameTasksSeriesInfo taskSeriesModel in MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos())
            {
                // EQUIP_GARMENT parameters are an int[] of {dollId, garmentId}, as built by
                // CreateTaskGarmentForSeries.
                if (taskSeriesModel.tasks.Exists(task => task.condition.keyName == GameTaskKeys.EQUIP_GARMENT.ToString() && ((int[])task.condition.parameters)[1] == -1))
                    listTask.Add(taskSeriesModel.dollId);
            }
            foreach (int dollId in listTask)
            {
                GameTasksSeriesInfo taskSeriesModel = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos().Find(ts => ts.dollId == dollId);
                if (taskSeriesModel != null)
                    MonoSingleton<InsideDataController>.Instance.insideDataModel.RemoveActiveTaskSeriesInfo(taskSeriesModel);
            }
            CreateTasksSeriesForAllDolls();
        }

        /// <summary>
        /// Does nothing while the player is below levelUnlockTasks. Above it, every call checks the
        /// generation time, but the first-run or session setup, the subscriptions and the
        /// registration happen once.
        /// </summary>
        public void Init()
        {
            if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPlayerLevel() >= MonoSingleton<InsideDataController>.Instance.gameConstants.levelUnlockTasks)
            {
                // Runs on every call, even after initialisation, so a due regeneration or a
                // missing timer is handled whenever Init is called again.
                CheckGenerateTasksSeriesTime();
                if (!_isInitialized)
                {
                    InitTaskActiveList();
                    if (_isFirstInt == true)
                    {
                        _isFirstInt = false;
                        FirstInit();
                    }
                    else
                    {
                        SessionInit();
                    }
                    // A second GUI refresh after setup, in addition to the one inside FirstInit or
                    // SessionInit.
                    NotifyGUITask();
                    SubscribeToPlayerData();
                    SubscribeToDollSellerData();
                    // Registers for level-up callbacks; OnDisable removes the registration.
                    MonoSingleton<PlayerLevelManager>.Instance.AddClient(this);
                    _isInitialized = true;
                }
                // The daily pack, and the standalone tasks done in another scene, come to the map.
                CheckDailyMissionsTime();
                ApplyTaskWhichWaitDone();
            }
        }

        /// <summary>
        /// Removes the player-data observers and the level-manager registration when the component
        /// is disabled.
        /// </summary>
        void OnDisable()
        {
            UnsubscribeFromPlayerData();
            MonoSingleton<PlayerLevelManager>.Instance.RemoveClient(this);
        }

        #region Task Check

        /// <summary>
        /// Entry point for gameplay events. The event reaches the active series only while no
        /// completed series is waiting; the series' Check returns the task the event completed, or
        /// null.
        /// </summary>
        public void OnTaskEvent(GameTaskKeys key, object param)
        {  
            GameTask task = null;               
            if (_tasksSeriesActive != null)
            {
                if (_tasksSeriesComplite == null || _tasksSeriesComplite.State == GameTasksSeriesState.COMPLITE_AND_PROCESSED)
                {
                    // A non-null result means this event completed a task of the active series.
                    task = _tasksSeriesActive.Check(key, param);
                    if (task != null)
                    {                                                    
                        // When the series has no active task left after a hit, it is treated as
                        // finished: the doll's count of completed series is raised and reported to
                        // statistics with the new count.
                        if (_tasksSeriesActive.ActiveTask == null)
                        {
                            MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDollMotivationInfo(_tasksSeriesActive.DollId).countComplitedTasksSeries++;
                            MonoSingleton<StatisticsManager>.Instance.OnEventNew("GAME_PLAY", "complite_tasks_series", MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDollMotivationInfo(_tasksSeriesActive.DollId).countComplitedTasksSeries.ToString(), 0);

                            // When no stored series is still ACTIVE, a flag is set on the SDK
                            // component found in the scene.
                            if (MonoSingleton<GameTaskController>.Instance.GetAnyActiveTasksSeries() == null)
                                GameObject.FindObjectOfType<CytaVanSDK>().IsNeedShowRmAfterTasksSeries = true;
                        }                        
                    }
                    // Called with the task even when it is null, so scene screens refresh on every
                    // event while a series is visible.
                    NotifyGUITask(task);
                }
            }

            // A standalone task that the event completes waits for the map, where its award is given.
            foreach (GameTask standalone in TaskActiveList)
            {
                if (standalone.DailyState < (int)DailyTaskState.DAILY_COMPLETE && !MonoSingleton<InsideDataController>.Instance.insideDataModel.GetListTaskInfoWaitComplete().Contains(standalone.TaskInfo) && standalone.Check(key, param))
                    MarkTaskAsWaitComplete(standalone);
            }

            // Runs for every event, whether or not a series was visible, but only in the MainGame
            // scene. Dolls on the map move only when a task was actually completed.
            if (Application.loadedLevelName == "MainGame")
            {
                ApplyTaskWhichWaitDone();
                if(task != null)
                    MainGameFacade.Instance.MapDollsController.MoveDollsOnMap();

                MainGameFacade.Instance.MapDollsController.UpdateDollBadges();
                MonoSingleton<InsideDataController>.Instance.PuzzleManager.CheckAndSetStateBadgeTask();
                MainGameFacade.Instance.MiniGamesController.CheckAndSetStateBadgeTask();
                // The stage badge method is called by name through Invoke, so renaming that method
                // breaks the call without a compile error. A prf_Stage object must exist in
                // MainGame.
                GameObject.Find("prf_Stage").GetComponent<BuildingActiveItemController>().Invoke("CheckAndSetBadgeTask", 0);
            }
        }

        /// <summary>
        /// Removes the task from the list, the keys and the stored data first, then hands out the
        /// award. Puzzle-element tasks are marked award-processed directly, and all others go
        /// through the award popup.
        /// </summary>
        private void CompleteTask(GameTask task)
        {
            MonoSingleton<PlayerLevelManager>.Instance.AddExperience(0);

            MarkTaskAsDone(task);

            // BUILD_PUZZLE_ELEMENT is the only key that skips the popup.
            if (task.Condition.keyNameEnum != GameTaskKeys.BUILD_PUZZLE_ELEMENT)                
                MonoSingleton<GameTaskController>.Instance.ShowTaskAwardPopup(task);
            else
                task.SetAwardProcessed();

            // While the tutorial runs, it is told that a task award is due so it can move to its
            // next state.
            if (MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
                MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitShowTaskAward);

            Debug.Log("GameTaskManager : Task is Completed " + task.ToString());
        }

        /// <summary>
        /// Same bookkeeping as completion, but with no award, popup or tutorial step.
        /// </summary>
        public void SkipTask(GameTask task)
        {
            MarkTaskAsDone(task);

            MonoLog.Log(MonoLog.Channel.All, "GameTaskManager : Task " + task.ToString() + " is Skiped.");
        }

        /// <summary>
        /// Daily tasks (DailyState other than COMMON) stay in _taskAllList so the daily pack keeps
        /// referring to them; only their key and wait-complete info are touched. Because such a
        /// task is still in the list, RemoveKeyFromAllList finds it and keeps its key. Common tasks
        /// are removed from the list first and then from the key set, so the key goes once no other
        /// task shares it, and both stored lists drop the info.
        /// </summary>
        private void MarkTaskAsDone(GameTask task)
        {
            if (task.DailyState != (int)DailyTaskState.COMMON)
            {
                RemoveKeyFromAllList(task);
                RemoveTaskCompleteInfoFromData(task.TaskInfo);
            }
            else
            {
                RemoveTaskFromAllList(task);
                RemoveKeyFromAllList(task);
                RemoveTaskInfoFromData(task.TaskInfo);
                RemoveTaskCompleteInfoFromData(task.TaskInfo);
            }
        }

        /// <summary>
        /// Moves the task's info into the stored wait-complete list, so ApplyTaskWhichWaitDone can
        /// award it later. In the common branch the key is checked while the task is still in the
        /// list, so the key survives this call.
        /// </summary>
        private void MarkTaskAsWaitComplete(GameTask task)
        {
            if (task.DailyState != (int)DailyTaskState.COMMON)
            {
                RemoveKeyFromAllList(task);
                AddTaskCompleteInfoToData(task.TaskInfo);
            }
            else
            {
                RemoveKeyFromAllList(task);
                RemoveTaskFromAllList(task);
                RemoveTaskInfoFromData(task.TaskInfo);
                AddTaskCompleteInfoToData(task.TaskInfo);
            }
        }

        /// <summary>
        /// Awards every task stored as waiting for completion. If any of them was daily, it is set
        /// to DAILY_COMPLETE first and the daily screen is shown once afterwards.
        /// </summary>
        public void ApplyTaskWhichWaitDone()
        {               
            bool isDailyComplete = false;
            // The while loop relies on CompleteTask removing each info from this very list through
            // RemoveTaskCompleteInfoFromData. It ends only if the model returns its own list and
            // removes the matching info.
            List<GameTaskInfo> listTask = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetListTaskInfoWaitComplete();
            while (listTask.Count > 0)
            {
                // Wraps the stored info in a new GameTask instead of looking up an existing object
                // in _taskAllList.
                GameTask task = CreateTask(listTask[0]);
                if (task.DailyState != (int)DailyTaskState.COMMON)
                {
                    isDailyComplete = true;
                    task.SetDailyState(DailyTaskState.DAILY_COMPLETE);
                }                      
                
                Debug.Log("GameTaskManager :: ApplyTaskWhichWaitDone " + listTask.Count);
                // Runs MarkTaskAsDone, which removes listTask[0] from the stored list, so the next
                // pass takes the following entry.
                CompleteTask(task);
            }
            if (isDailyComplete)
                MonoSingleton<GameTaskController>.Instance.ShowDailyTasks();
                                        
            MainGameFacade.Instance.MiniGamesController.CheckAndSetStateBadgeTask();
            MonoSingleton<InsideDataController>.Instance.PuzzleManager.CheckAndSetStateBadgeTask();
        }

        /// <summary>
        /// Shows the daily screen when a not-yet-processed task is DAILY_COMPLETE, so a completion
        /// left over from an earlier session is still presented.
        /// </summary>
        public void CheckNonProcessedSessionTasks()
        {
            if (TaskActiveList.Exists(t => t.DailyState == (int)DailyTaskState.DAILY_COMPLETE))
            {                               
                MonoSingleton<GameTaskController>.Instance.ShowDailyTasks();
            }
        }

        #endregion

        #region Utils

        // Add new task during the game session way
        private void ExecuteNewTask(GameTask task)
        {
            // Used for tasks created during play. All three steps are needed so that the list, the
            // key set and the stored info stay in step; without the last one the task would be
            // lost on the next load.
            AddTaskToActiveList(task);
            AddKeyToAllList(task);
            AddTaskInfoToData(task.TaskInfo);
        }

        /// <summary>
        /// Used for tasks rebuilt from stored info. Their info is not added to storage again, which
        /// would duplicate it.
        /// </summary>
        private void ExecuteTaskFromInfo(GameTask task)
        {
            AddTaskToActiveList(task);
            AddKeyToAllList(task);
        }

        // Compile full task list and load progress
        private void CompileActiveTaskList()
        {
            // Both collections are cleared before reloading, so calling this again never
            // duplicates tasks. With an empty store it only saves.
            _taskAllList.Clear();
            _taskAllKeys.Clear();

            if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetTasksInfo().Count == 0)
            {
                MonoSingleton<InsideDataController>.Instance.SaveData();
            }
            else
            {
                LoadTasksFromTaskInfo();
            }

        }

        public void LoadTaskInfo()
        {
            LoadTasksFromTaskInfo();
        }

        /// <summary>
        /// Appends without clearing. A clean result depends on the list being empty first, as
        /// CompileActiveTaskList ensures.
        /// </summary>
        private void LoadTasksFromTaskInfo()
        {
            foreach (GameTaskInfo taskInfo in MonoSingleton<InsideDataController>.Instance.insideDataModel.GetTasksInfo())
            {
                ExecuteTaskFromInfo(CreateTask(taskInfo));
            }
        }

        /// <summary>
        /// Adds a Pancakes score task only when none exists. Parameters are {miniGameId, border}.
        /// For example, a border of 250 gives 25 cookies and 2 crystals, because integer division
        /// drops the remainders.
        /// </summary>
        private void CheckActiveTasksMGP()
        {
            if (!_taskAllList.Exists(task => task.Condition.keyNameEnum == GameTaskKeys.MINI_GAME && ((int[])task.Condition.parameters)[0] == (int)MiniGames.MiniGameEnum.Pancakes))
            {
                // The border is recalculated before it is read, so the task uses the current
                // value.
                MonoSingleton<PlayerDataController>.Instance.playerDataModel.UpdateBorderMiniGame(MiniGames.MiniGameEnum.Pancakes);
                // Вычислить границу
                int border = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetBorderMiniGame(MiniGames.MiniGameEnum.Pancakes);

                int cookies = border / 10;// МЕСТО ДЛЯ РЕГУЛИРОВКИ БАЛАНСА
                int crystalls = border / 100;// МЕСТО ДЛЯ РЕГУЛИРОВКИ БАЛАНСА

                // Both counts passed are 1, and the text argument is a fixed placeholder string.
                ExecuteNewTask(CreateTask(GameTaskType.None, GameTaskKeys.MINI_GAME, new int[2] { (int)MiniGames.MiniGameEnum.Pancakes, border }, 1, 1, cookies, crystalls, "test"));
            }
        }

        /// <summary>
        /// BalloonRush follows the same pattern as Pancakes; a border of 450 gives 45 cookies and 4
        /// crystals.
        /// </summary>
        private void CheckActiveTasksMGBR()
        {
            if (!_taskAllList.Exists(task => task.Condition.keyNameEnum == GameTaskKeys.MINI_GAME && ((int[])task.Condition.parameters)[0] == (int)MiniGames.MiniGameEnum.BalloonRush))
            {
                MonoSingleton<PlayerDataController>.Instance.playerDataModel.UpdateBorderMiniGame(MiniGames.MiniGameEnum.BalloonRush);
                // Вычислить границу
                int border = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetBorderMiniGame(MiniGames.MiniGameEnum.BalloonRush);

                int cookies = border / 10;// МЕСТО ДЛЯ РЕГУЛИРОВКИ БАЛАНСА

                int crystalls = border / 100;// МЕСТО ДЛЯ РЕГУЛИРОВКИ БАЛАНСА

                ExecuteNewTask(CreateTask(GameTaskType.None, GameTaskKeys.MINI_GAME, new int[2] { (int)MiniGames.MiniGameEnum.BalloonRush, border }, 1, 1, cookies, crystalls, "test"));
            }
        }

        /// <summary>
        /// WheelLaunch follows the same pattern; a border of 99 gives 9 cookies and 0 crystals, so
        /// small borders carry no crystals.
        /// </summary>
        private void CheckActiveTasksMGWL()
        {
            if (!_taskAllList.Exists(task => task.Condition.keyNameEnum == GameTaskKeys.MINI_GAME && ((int[])task.Condition.parameters)[0] == (int)MiniGames.MiniGameEnum.WheelLaunch))
            {
                MonoSingleton<PlayerDataController>.Instance.playerDataModel.UpdateBorderMiniGame(MiniGames.MiniGameEnum.WheelLaunch);
                // Вычислить границу
                int border = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetBorderMiniGame(MiniGames.MiniGameEnum.WheelLaunch);

                int cookies = border / 10;// МЕСТО ДЛЯ РЕГУЛИРОВКИ БАЛАНСА

                int crystalls = border / 100;// МЕСТО ДЛЯ РЕГУЛИРОВКИ БАЛАНСА

                ExecuteNewTask(CreateTask(GameTaskType.None, GameTaskKeys.MINI_GAME, new int[2] { (int)MiniGames.MiniGameEnum.WheelLaunch, border }, 1, 1, cookies, crystalls, "test"));
            }
        }

        /// <summary>
        /// PetRescue multiplies instead of dividing, for example a border of 7 gives 70 cookies and
        /// 7 crystals.
        /// </summary>
        private void CheckActiveTasksMGPR()
        {
            if (!_taskAllList.Exists(task => task.Condition.keyNameEnum == GameTaskKeys.MINI_GAME && ((int[])task.Condition.parameters)[0] == (int)MiniGames.MiniGameEnum.PetRescue))
            {
                MonoSingleton<PlayerDataController>.Instance.playerDataModel.UpdateBorderMiniGame(MiniGames.MiniGameEnum.PetRescue);
                // Вычислить границу
                int border = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetBorderMiniGame(MiniGames.MiniGameEnum.PetRescue);

                int cookies = border * 10;// МЕСТО ДЛЯ РЕГУЛИРОВКИ БАЛАНСА

                int crystalls = border;// МЕСТО ДЛЯ РЕГУЛИРОВКИ БАЛАНСА

                ExecuteNewTask(CreateTask(GameTaskType.None, GameTaskKeys.MINI_GAME, new int[2] { (int)MiniGames.MiniGameEnum.PetRescue, border }, 1, 1, cookies, crystalls, "test"));
            }
        }

        /// <summary>
        /// For Ball, the cookies are the border rounded down to a multiple of 5 and the crystals
        /// are a tenth of the border; a border of 23 gives 20 cookies and 2 crystals.
        /// </summary>
        private void CheckActiveTasksMGB()
        {
            if (!_taskAllList.Exists(task => task.Condition.keyNameEnum == GameTaskKeys.MINI_GAME && ((int[])task.Condition.parameters)[0] == (int)MiniGames.MiniGameEnum.Ball))
            {
                MonoSingleton<PlayerDataController>.Instance.playerDataModel.UpdateBorderMiniGame(MiniGames.MiniGameEnum.Ball);
                // Вычислить границу
                int border = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetBorderMiniGame(MiniGames.MiniGameEnum.Ball);

                int cookies = (border / 5) * 5;// МЕСТО ДЛЯ РЕГУЛИРОВКИ БАЛАНСА

                int crystalls = (border / 10);// МЕСТО ДЛЯ РЕГУЛИРОВКИ БАЛАНСА

                ExecuteNewTask(CreateTask(GameTaskType.None, GameTaskKeys.MINI_GAME, new int[2] { (int)MiniGames.MiniGameEnum.Ball, border }, 1, 1, cookies, crystalls, "test"));
            }
        }

        /// <summary>
        /// For each puzzle, every element the player has not placed and that has no
        /// BUILD_PUZZLE_ELEMENT task yet gets one. The award is three times the shop price of the
        /// element's decor, so a price of 40 gives 120 cookies and no crystals. The method returns
        /// early when there is no PuzzleManager.
        /// </summary>
        private void CheckActiveTasksPuzzleElement(bool isAll)
        {
            if (MonoSingleton<InsideDataController>.Instance.PuzzleManager == null)
                return;

            List<PuzzleController> listPuzzles;
            // isAll takes every active puzzle; otherwise only the puzzles for the player's current
            // level are checked.
            if (isAll)
            {                
                listPuzzles = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetActivePuzzlesList();
            }
            else
            {
                listPuzzles = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetPuzzlesListFomLevel(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPlayerLevel());
            }
            foreach (PuzzleController puzzle in listPuzzles)
            {
                List<int> idDecors = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetIdDecorFromPuzzle(puzzle.Id);
                foreach (PuzzleElement element in puzzle.Elements)
                {
                    // The duplicate check matches both the puzzle id and the element id, so equal
                    // element ids in different puzzles still get their own tasks.
                    if (!idDecors.Contains(element.id) && !_taskAllList.Exists(t =>
                                t.Condition.keyNameEnum == GameTaskKeys.BUILD_PUZZLE_ELEMENT &&
                                ((int[])t.Condition.parameters)[0] == puzzle.Id &&
                                ((int[])t.Condition.parameters)[1] == element.id))
                    {
                        int award = MonoSingleton<ShopDataController>.Instance.GetShopItemFromObject(element.decorSource.name).price * 3;
                        ExecuteNewTask(CreateTask(GameTaskType.None, GameTaskKeys.BUILD_PUZZLE_ELEMENT,
                            new int[2] { puzzle.Id, element.id }, 1, 1, award, 0, "test"));
                    }
                }
            }
        }
        //-------------------------------------------------

        public void CheckNewPuzzleToTask(PuzzleController puzzleController)
        {
            // Adds a task for every element of the given puzzle that is not yet placed, refreshing
            // the GUI after each one. Only placed decor ids are filtered; existing tasks are not
            // consulted.
            List<int> idDecors = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetIdDecorFromPuzzle(puzzleController.Id);
            foreach (PuzzleElement element in puzzleController.Elements)
            {
                if (!idDecors.Contains(element.id))
                {
                    int award = MonoSingleton<ShopDataController>.Instance.GetShopItemFromObject(element.decorSource.name).price * 3;
                    ExecuteNewTask(CreateTask(GameTaskType.None, GameTaskKeys.BUILD_PUZZLE_ELEMENT,
                        new int[2] { puzzleController.Id, element.id }, 1, 1, award, 0, "test"));
                    NotifyGUITask();
                }
            }
        }
        //-------------------------------------------------

        private void CheckActiveTasksPuzzles(bool isAll)
        {
            // Adds one BUILD_FULL_PUZZLE task per puzzle that still has at least one unplaced
            // element. The award is three times the summed price of all its elements, placed or
            // not; prices 10, 20 and 30 give 180. The break stops after the first unplaced
            // element, so each puzzle gets at most one task per call.
            PuzzleManager puzzlManager = MonoSingleton<InsideDataController>.Instance.PuzzleManager;
            if (puzzlManager == null)
                return;

            List<PuzzleController> listPuzzles;
            if (isAll)
            {
                listPuzzles = puzzlManager.GetActivePuzzlesList();
            }
            else
            {
                listPuzzles = puzzlManager.GetPuzzlesListFomLevel(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPlayerLevel());
            }
            foreach (PuzzleController puzzle in listPuzzles)
            {
                List<int> idDecors = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetIdDecorFromPuzzle(puzzle.Id);
                foreach (PuzzleElement element in puzzle.Elements)
                {
                    if (!idDecors.Contains(element.id))
                    {
                        int award = 0;
                        foreach (PuzzleElement itemEl in puzzle.Elements)
                        {
                            award += MonoSingleton<ShopDataController>.Instance.GetShopItemFromObject(itemEl.decorSource.name).price;
                        }
                        award *= 3;
                        ExecuteNewTask(CreateTask(GameTaskType.None, GameTaskKeys.BUILD_FULL_PUZZLE, puzzle.Id, 1, 1, award, 0, "text"));
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Adds a BUY_DOLL task only when no task with that key is listed and the seller returns a
        /// positive doll id. The award is a tenth of the doll's price, so a price of 1500 gives
        /// 150.
        /// </summary>
        private void CheckActiveTaskBuyDoll()
        {
            if (!_taskAllKeys.Contains(GameTaskKeys.BUY_DOLL.ToString()))
            {
                int dollId = MonoSingleton<DollSeller>.Instance.GetNextUnpurchasedDoll();
                if (dollId > 0)
                {
                    int award = MonoSingleton<DollManager>.Instance.GetDoll(dollId).price / 10;
                    ExecuteNewTask(CreateTask(GameTaskType.None, GameTaskKeys.BUY_DOLL, dollId, 1, 1, award, 0, "text"));
                }
            }
        }

        /// <summary>
        /// FindAll takes a snapshot, so MarkTaskAsDone can remove tasks from _taskAllList while
        /// this loop runs.
        /// </summary>
        private void RemoveActiveTaskBuyGarment()
        {
            List<GameTask> list = _taskAllList.FindAll(t => t.Condition.keyNameEnum == GameTaskKeys.BUY_GARMENT);
            foreach (GameTask item in list)
            {
                MarkTaskAsDone(item);
            }
        }

        /// <summary>
        /// Adds a buy-garment task for the active doll when none is listed. The award generator
        /// returns -1 when no garment fits, in which case nothing is added; otherwise the award is
        /// twice the garment's price, stored with {dollId, garmentId}.
        /// </summary>
        private void CheckActiveTaskBuyGarment()
        {
            int dollId = 0;
            if (!_taskAllList.Exists(t => t.Condition.keyNameEnum == GameTaskKeys.BUY_GARMENT))
            {
                dollId = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId();
                List<Garment> availableGarments = MonoSingleton<GarmentSeller>.Instance.GetAvailableGarmentsFromDollId(dollId);
                int garmentId = MonoSingleton<InsideDataController>.Instance.AwardGenerator.GetIdGarmentForTask(availableGarments, false);
                if (garmentId > -1)
                {
                    ExecuteNewTask(CreateTask(GameTaskType.None, GameTaskKeys.BUY_GARMENT, new int[2] { dollId, garmentId }, 1, 1, MonoSingleton<GarmentSeller>.Instance.GetGarmentFromId(garmentId).price * 2, 0, "text"));
                }
            }
        }

        /// <summary>
        /// Same snapshot approach as RemoveActiveTaskBuyGarment, here for BUY_ALL_GARMENTS tasks.
        /// </summary>
        private void RemoveActiveTaskBuyAllGarments()
        {
            List<GameTask> list = _taskAllList.FindAll(t => t.Condition.keyNameEnum == GameTaskKeys.BUY_ALL_GARMENTS);
            foreach (GameTask item in list)
            {
                MarkTaskAsDone(item);
            }
        }

        private void CheckActiveTaskBuyAllGarments()
        {
            if (_taskAllList.Exists(t => t.Condition.keyNameEnum == GameTaskKeys.BUY_ALL_GARMENTS))
            {
                int dollId = -1;
                int numGarment = -1;
                int cost = 0;
                // Picks the purchased doll with the most purchased garments; the strict comparison
                // keeps the first doll on a tie, so counts of 3, 5 and 5 select the second doll.
                // The award is twice the summed price of that doll's garments still available.
                foreach (int purDollId in MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId())
                {
                    int count = MonoSingleton<GarmentSeller>.Instance.GetPurchasedGarmentsIdFromDollId(purDollId).Count;
                    if (count > numGarment)
                    {
                        numGarment = count;
                        dollId = purDollId;
                    }
                }
                if (dollId > -1)
                {
                    foreach (var item in MonoSingleton<GarmentSeller>.Instance.GetAvailableGarmentsFromDollId(dollId))
                    {
                        cost += item.price;
                    }
                    ExecuteNewTask(CreateTask(GameTaskType.None, GameTaskKeys.BUY_ALL_GARMENTS, dollId, 1, 1, cost * 2, 0, "text"));
                }
            }
        }

        /// <summary>
        /// Each helper fills its own slot (1 puzzle, 2 mini-game, 3 buy garment) only when no task
        /// already holds it.
        /// </summary>
        private void SelectAndMarkDailyTasks()
        {
            SelectAndMarkDailyTaskFromPuzzle();
            SelectAndMarkDailyTaskFromMG();
            SelectAndMarkDailyTaskFromBuyGarment();
        }

        /// <summary>
        /// Runs only when no task carries a daily state. It needs at least three puzzle-element
        /// tasks and marks three of them DAILY with slots 1 to 3.
        /// </summary>
        private void SelectAndMarkSeriesTasks()
        {
            if (!_taskAllList.Exists(t => t.DailyState > (int)DailyTaskState.COMMON))
            {
                List<GameTask> listPT = _taskAllList.FindAll(t => t.Condition.keyNameEnum == GameTaskKeys.BUILD_PUZZLE_ELEMENT);
                if (listPT.Count > 2)
                {
                    // Выбираем для задачиСерии задание на обмен пазлов ((
                    for (int i = 0; i < 3; i++)
                    {
                        // Re-filtering to COMMON each round keeps a task marked in an earlier
                        // round from being picked again. With cookies 90, 120, 60 and 120, slot 1
                        // gets the first 120, slot 2 the second 120 and slot 3 the 90.
                        listPT = listPT.FindAll(t => t.DailyState == (int)DailyTaskState.COMMON);
                        int cookieCountMax = listPT[0].Awards.cookies;
                        foreach (var item in listPT)
                        {
                            if (item.Awards.cookies > cookieCountMax)
                                cookieCountMax = item.Awards.cookies;
                        }
                        GameTask task = listPT.Find(t => t.Awards.cookies == cookieCountMax);
                        task.SetDailyState(DailyTaskState.DAILY);
                        task.SetDailySlot(i + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Any task with a daily state above COMMON and a positive slot is stored in that slot. A
        /// later task with the same slot overwrites an earlier one.
        /// </summary>
        private void FindAndRememberSeriesTaskToSession()
        {
            foreach (GameTask task in _taskAllList)
            {
                if (task.DailyState > (int)DailyTaskState.COMMON && task.DailySlot > 0)
                {
                    switch (task.DailySlot)
                    {
                        case 1:
                            _seriesTaskPack.taskFromSlot1 = task;
                            break;
                        case 2:
                            _seriesTaskPack.taskFromSlot2 = task;
                            break;
                        case 3:
                            _seriesTaskPack.taskFromSlot3 = task;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns each slot's task to COMMON, fully removes the ones already awarded, then empties
        /// the slots.
        /// </summary>
        public void ClearSeriesTasks()
        {
            ClearDailyTask(_seriesTaskPack.taskFromSlot1);
            ClearDailyTask(_seriesTaskPack.taskFromSlot2);
            ClearDailyTask(_seriesTaskPack.taskFromSlot3);
            _seriesTaskPack.ResetSlots();
        }

        /// <summary>
        /// Only tasks in DAILY state are collected, so DAILY_COMPLETE tasks are left out. Slots are
        /// not reset first, so a slot with no DAILY task keeps its previous reference.
        /// </summary>
        private void FindAndRememberDailyTaskToSession()
        {
            foreach (GameTask task in _taskAllList)
            {
                if (task.DailyState == (int)DailyTaskState.DAILY)
                {
                    switch (task.DailySlot)
                    {
                        case 1:
                            _dailyTaskPack.taskFromSlot1 = task;
                            break;
                        case 2:
                            _dailyTaskPack.taskFromSlot2 = task;
                            break;
                        case 3:
                            _dailyTaskPack.taskFromSlot3 = task;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        // Сбрасывает ежедневные задания
        private void ClearDailyTasks()
        {
            // Reverts the three slot tasks through ClearDailyTask; the slot references themselves
            // stay in _dailyTaskPack.
            ClearDailyTask(_dailyTaskPack.taskFromSlot1);
            ClearDailyTask(_dailyTaskPack.taskFromSlot2);
            ClearDailyTask(_dailyTaskPack.taskFromSlot3);

            MonoLog.Log(MonoLog.Channel.All, "GameTaskManager : DailyTasks is cleaned.");
        }

        /// <summary>
        /// The state is set to COMMON before MarkTaskAsDone, so an already-awarded task takes the
        /// COMMON branch and leaves the list, the keys and both stored lists. Tasks not yet awarded
        /// stay as ordinary tasks.
        /// </summary>
        private void ClearDailyTask(GameTask task)
        {
            if (task != null)
            {
                task.SetDailyState(DailyTaskState.COMMON);
                if (task.IsAwardProcessed)
                    MarkTaskAsDone(task);
            }
        }

        /// <summary>
        /// Slot 1 gets the puzzle-element task with the most cookies. First takes the earliest on a
        /// tie, and the Count check keeps First from running on an empty list.
        /// </summary>
        private void SelectAndMarkDailyTaskFromPuzzle()
        {
            if (!_taskAllList.Exists(task => task.DailyState > (int)DailyTaskState.COMMON && task.DailySlot == 1))
            {
                List<GameTask> puzzleTasks = _taskAllList.FindAll(task => task.Condition.keyNameEnum == GameTaskKeys.BUILD_PUZZLE_ELEMENT);
                if (puzzleTasks.Count > 0)
                {
                    GameTask task = puzzleTasks
                        .Where(task1 => task1.Awards.cookies == puzzleTasks.Max(t => t.Awards.cookies))
                        .First();
                    if (task != null)
                    {
                        task.SetDailyState(DailyTaskState.DAILY);
                        task.SetDailySlot(1);
                    }
                }
            }
        }

        /// <summary>
        /// Slot 2 gets the mini-game task with the most cookies, chosen the same way as slot 1.
        /// </summary>
        private void SelectAndMarkDailyTaskFromMG()
        {
            if (!_taskAllList.Exists(task => task.DailyState > (int)DailyTaskState.COMMON && task.DailySlot == 2))
            {
                List<GameTask> miniGameTasks = _taskAllList.FindAll(task => task.Condition.keyNameEnum == GameTaskKeys.MINI_GAME);
                if (miniGameTasks.Count > 0)
                {
                    GameTask task = miniGameTasks
                        .Where(task1 => task1.Awards.cookies == miniGameTasks.Max(t => t.Awards.cookies))
                        .First();
                    if (task != null)
                    {
                        task.SetDailyState(DailyTaskState.DAILY);
                        task.SetDailySlot(2);
                    }
                }
            }
        }

        /// <summary>
        /// Slot 3 gets the buy-garment task with the most cookies; the list holds BUY_GARMENT tasks
        /// despite its name.
        /// </summary>
        private void SelectAndMarkDailyTaskFromBuyGarment()
        {
            if (!_taskAllList.Exists(task => task.DailyState > (int)DailyTaskState.COMMON && task.DailySlot == 3))
            {
                List<GameTask> miniGameTasks = _taskAllList.FindAll(task => task.Condition.keyNameEnum == GameTaskKeys.BUY_GARMENT);
                if (miniGameTasks.Count > 0)
                {
                    GameTask task = miniGameTasks
                        .Where(task1 => task1.Awards.cookies == miniGameTasks.Max(t => t.Awards.cookies))
                        .First();
                    if (task != null)
                    {
                        task.SetDailyState(DailyTaskState.DAILY);
                        task.SetDailySlot(3);
                    }
                }
            }
        }

        /// <summary>
        /// Builds the series and chooses the visible one, then stores the next creation date before
        /// restarting the timer, because StartGenerateTasksSeriesTimer reads that date and would
        /// not start with a past one. Scheduled pushes are rebuilt, and both data controllers are
        /// saved before the screens refresh.
        /// </summary>
        private void GenerateTasksSeries()
        {          
            CreateTasksSeriesForAllDolls();
            ChooseActiveTasksSeries();
            MonoSingleton<InsideDataController>.Instance.insideDataModel.SetDataCreateTasksSeries(CalculateDateCreateTasksSeries());
            MonoSingleton<InsideDataController>.Instance.LocalPushController.CancelAllSchedulePushes();
            MonoSingleton<InsideDataController>.Instance.LocalPushController.CreateSchedulePushes();
            MonoSingleton<PlayerDataController>.Instance.SaveData();
            MonoSingleton<InsideDataController>.Instance.SaveData();     
            StartGenerateTasksSeriesTimer();   
            NotifyGUITask();
            if (Application.loadedLevelName == "MainGame")
            {
                MainGameFacade.Instance.MapDollsController.UpdateDollBadges();
                MonoSingleton<InsideDataController>.Instance.PuzzleManager.CheckAndSetStateBadgeTask();
                MainGameFacade.Instance.MiniGamesController.CheckAndSetStateBadgeTask();
                GameObject.Find("prf_Stage").GetComponent<BuildingActiveItemController>().Invoke("CheckAndSetBadgeTask", 0);
            }
        }

        /// <summary>
        /// A stored date at or before the current local time triggers generation now; otherwise
        /// only the wait timer is started.
        /// </summary>
        private void CheckGenerateTasksSeriesTime()
        {
            if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataCreateTasksSeries() <= System.DateTime.Now)
            {
                GenerateTasksSeries();                      
            }
            else
            {
                StartGenerateTasksSeriesTimer();                
            }
        }

        /// <summary>
        /// Past the pack's end the slots' tasks are cleared, the standalone tasks topped up and a new pack
        /// chosen; before it the stored pack is taken up again. The daily plate shows the same slots.
        /// </summary>
        private void CheckDailyMissionsTime()
        {    
            FindAndRememberSeriesTaskToSession();
            if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataEndDailyMissions() <= DateTime.UtcNow)
            {
                ClearSeriesTasks();
                CheckActiveTasksPuzzleElement(true);
                CheckActiveTasksMGP();
                CheckActiveTasksMGBR();
                CheckActiveTasksMGWL();
                CheckActiveTasksMGPR();
                CheckActiveTasksMGB();
                CheckActiveTaskBuyGarment();
                ExecuteNewDailyMissionsPack();
                FindAndRememberSeriesTaskToSession();
            }
            else
            {
                FindAndRememberDailyTaskToSession();
                ResumeDailyMissionsPack();
            }
        }

        /// <summary>
        /// True only when all three slots hold a task; one empty slot makes the pack count as
        /// missing.
        /// </summary>
        private bool CheckExistActiveDailyMissionsPack(DailyMissionsPack missionsPack)
        {
            if (missionsPack.taskFromSlot1 != null && (missionsPack.taskFromSlot2 != null && missionsPack.taskFromSlot3 != null))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Clears the previous pack, marks new tasks and collects them into the slots. If all three
        /// slots are filled, the UTC end date is stored, the timer starts and the show flag is
        /// raised; otherwise the second ClearDailyTasks reverts any partial marks to COMMON.
        /// </summary>
        public void ExecuteNewDailyMissionsPack()
        {
            ClearDailyTasks();

            SelectAndMarkDailyTasks();

            FindAndRememberDailyTaskToSession();

            if (CheckExistActiveDailyMissionsPack(_dailyTaskPack))
            {
                MonoSingleton<InsideDataController>.Instance.insideDataModel.SetDataEndDailyMissions(CalculateDateAddLife());
                StartDailyMissonsTimer();
                _isNeedShowDailyTasks = true;
            }
            else
                ClearDailyTasks();
        }

        /// <summary>
        /// Uses the stored end date. The timer starts only if that date is still in the future, but
        /// the show flag is raised either way.
        /// </summary>
        public void ResumeDailyMissionsPack()
        {
            StartDailyMissonsTimer();
            _isNeedShowDailyTasks = true;
        }

        /// <summary>
        /// Current UTC time plus timeDailyMissions seconds; a value of 3600 gives an end one hour
        /// from now.
        /// </summary>
        private DateTime CalculateDateAddLife()
        {
            DateTime newDateLive = new DateTime();
            newDateLive = DateTime.UtcNow.AddSeconds(MonoSingleton<InsideDataController>.Instance.gameConstants.timeDailyMissions);
            return newDateLive;
        }
        /// <summary>
        /// Always 01:00 local time on the next calendar day. Called at 23:30 it gives a wait of 90
        /// minutes; called at 00:30 it skips that night's 01:00 and gives 24.5 hours.
        /// </summary>
        private DateTime CalculateDateCreateTasksSeries()
        {
            DateTime newDate = new DateTime();
            newDate = new DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 1, 0, 0);
            newDate = newDate.AddDays(1);
            return newDate;
        }

        /// <summary>
        /// Does nothing when the stored end has already passed. The coroutine is stopped by name
        /// before it is started, so only one instance runs, and it must be started by name for
        /// StopCoroutine(string) to reach it.
        /// </summary>
        private void StartDailyMissonsTimer()
        {
            if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataEndDailyMissions() > DateTime.UtcNow)
            {
                _currentDateEndDaily = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataEndDailyMissions();
                _timeToEndDaily = _currentDateEndDaily - DateTime.UtcNow;

                StopCoroutine("WaitEndDailyMissions");
                StartCoroutine("WaitEndDailyMissions");
                _timerEndDailyMissions.StartTimer();
                _timerEndDailyMissions.SetTimeBenchmark(_timeToEndDaily);
                MonoLog.Log(MonoLog.Channel.All, "GameTaskManager : Start wait end Daily.");
            }
        }

        /// <summary>
        /// Turns the remaining span back into an absolute UTC deadline at start and checks it once
        /// per second. The deadline is wall-clock time, so time spent while the coroutine is
        /// stopped is not added.
        /// </summary>
        IEnumerator WaitEndDailyMissions()
        {
            TimeSpan timeTmp = _timeToEndDaily;
            MonoLog.Log(MonoLog.Channel.All, "GameTaskManager : Wait time = " + timeTmp.TotalSeconds);
            DateTime dateTmp = DateTime.UtcNow.Add(timeTmp);
            while (true)
            {
                if (dateTmp > DateTime.UtcNow)
                {
                    yield return new WaitForSeconds(1f);
                }
                else
                    break;
            }
            _timerEndDailyMissions.PauseTimer();
            ClearDailyTasks();

            MonoLog.Log(MonoLog.Channel.All, "GameTaskManager : End Daily Timer.");
        }

        /// <summary>
        /// Compares against local time, matching CalculateDateCreateTasksSeries; the coroutine then
        /// waits out the span against UTC. Stop and start by name keep a single instance.
        /// </summary>
        private void StartGenerateTasksSeriesTimer()
        {
            if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataCreateTasksSeries() > DateTime.Now)
            {
                _currentDateCreateTasksSeries = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataCreateTasksSeries();
                _timeToCreateTasksSeries = _currentDateCreateTasksSeries - DateTime.Now;

                StopCoroutine("WaitGenerateTasksSeries");
                StartCoroutine("WaitGenerateTasksSeries");
                MonoLog.Log(MonoLog.Channel.All, "GameTaskManager : Start wait Create Tasks Series.");
            }
        }

        /// <summary>
        /// Lets other code cancel the wait for the next generation.
        /// </summary>
        public void StopGenerateTasksSeriesTimer()
        {            
            StopCoroutine("WaitGenerateTasksSeries");            
        }

        /// <summary>
        /// After the deadline, GenerateTasksSeries stores the next date and restarts this timer by
        /// name.
        /// </summary>
        IEnumerator WaitGenerateTasksSeries()
        {
            TimeSpan timeTmp = _timeToCreateTasksSeries;
            MonoLog.Log(MonoLog.Channel.All, "GameTaskManager : Wait time = " + timeTmp.TotalSeconds);
            DateTime dateTmp = DateTime.UtcNow.Add(timeTmp);
            while (true)
            {
                if (dateTmp > DateTime.UtcNow)
                {
                    yield return new WaitForSeconds(1f);
                }
                else
                    break;
            }

            GenerateTasksSeries();

            MonoLog.Log(MonoLog.Channel.All, "GameTaskManager : End Create Tasks Series.");
        }

        /// <summary>
        /// Collects first and removes in a second loop, because MarkTaskAsDone changes
        /// _taskAllList. Awarded daily tasks stay in the list, since MarkTaskAsDone keeps tasks
        /// whose state is not COMMON.
        /// </summary>
        private void RemoveAllAwardProcessedTask()
        {            
            if (_taskAllList != null)
            {                
                List<GameTask> awardProcessedList = new List<GameTask>();
                Debug.Log("/////////////////////////= " + _taskAllList.Count);
                foreach (GameTask el in _taskAllList)
                {
                    if (el.IsAwardProcessed)
                    {                        
                        awardProcessedList.Add(el);                        
                    }                   
                }
                foreach (GameTask task in awardProcessedList)
                {
                    MarkTaskAsDone(task);
                }
                 
                Debug.Log("/////////////////////////= " + _taskAllList.Count); 
            }
        }

        #region Set data to InsideData

        /// <summary>
        /// Thin wrappers over the stored data model. Active task infos are what
        /// LoadTasksFromTaskInfo rebuilds from, and the complete-info list is what
        /// ApplyTaskWhichWaitDone drains.
        /// </summary>
        private void AddTaskInfoToData(GameTaskInfo taskInfo)
        {
            MonoSingleton<InsideDataController>.Instance.insideDataModel.AddTaskInfo(taskInfo);
        }

        private void RemoveTaskInfoFromData(GameTaskInfo taskInfo)
        {
            MonoSingleton<InsideDataController>.Instance.insideDataModel.RemoveTaskInfo(taskInfo);
        }

        private void AddTaskCompleteInfoToData(GameTaskInfo taskInfo)
        {
            MonoSingleton<InsideDataController>.Instance.insideDataModel.AddTaskCompleteInfo(taskInfo);
        }

        private void RemoveTaskCompleteInfoFromData(GameTaskInfo taskInfo)
        {
            MonoSingleton<InsideDataController>.Instance.insideDataModel.RemoveTaskCompleteInfo(taskInfo);
        }

        #endregion

        #region Add/Remove Task

        private void AddTaskToActiveList(GameTask task)
        {
            _taskAllList.Add(task);
        }

        /// <summary>
        /// Removes the first matching occurrence and does nothing when the task is absent.
        /// </summary>
        private void RemoveTaskFromAllList(GameTask task)
        {
            if (_taskAllList.Contains(task))
                _taskAllList.RemoveAt(_taskAllList.IndexOf(task));
        }

        private void AddKeyToAllList(GameTask task)
        {
            if (!_taskAllKeys.Contains(task.Condition.keyName))
                _taskAllKeys.Add(task.Condition.keyName);
        }

        /// <summary>
        /// The key is kept while any task in the list still has it. A task must therefore leave
        /// _taskAllList before this call for its own key to be dropped.
        /// </summary>
        private void RemoveKeyFromAllList(GameTask task)
        {
            if (_taskAllKeys.Contains(task.Condition.keyName))
            {
                if (_taskAllList.Exists(t => t.Condition.keyName.Equals(task.Condition.keyName)))
                    return;
                _taskAllKeys.Remove(task.Condition.keyName);
            }
        }

        #endregion

        #region Create GameTask, GameTasksSeries

        /// <summary>
        /// Builds a condition, awards and info in ACTIVE state around the given values; the text
        /// argument is stored as given.
        /// </summary>
        private GameTask CreateTask(GameTaskType type, GameTaskKeys key, object parameters, int value, int count, int awardCookies, int awardCrystals, string text)
        {
            TaskCondition cond = new TaskCondition(key, parameters, value, count);
            TaskAwards awards = new TaskAwards(awardCookies, awardCrystals);

            GameTaskInfo info = new GameTaskInfo();
            info.typeName = type.ToString();
            info.condition = cond;
            info.awards = awards;
            info.text = text;
            info.state = (int)GameTaskState.NOT_COMPLITED;

            GameTask task = new GameTask();
            task.SetTaskInfo(info);

            return task;
        }

        /// <summary>
        /// Wraps stored info in a new GameTask without changing its state.
        /// </summary>
        private GameTask CreateTask(GameTaskInfo taskInfo)
        {
            GameTask task = new GameTask();
            task.SetTaskInfo(taskInfo);

            return task;
        }

        /// <summary>
        /// The series info lists the tasks' infos in the order of the list and starts in ACTIVE
        /// state.
        /// </summary>
        private GameTasksSeries CreateTasksSeries(int dollId, List<GameTask> tasks)
        {
            GameTasksSeriesInfo tasksInfo = new GameTasksSeriesInfo();
            tasksInfo.dollId = dollId;
            tasksInfo.state = (int)GameTasksSeriesState.TASKS_NOT_COMPLITED;
            foreach (var item in tasks)
            {
                tasksInfo.tasks.Add(item.TaskInfo);
            }
            GameTasksSeries tasksSeries = new GameTasksSeries(tasksInfo, tasks);

            return tasksSeries;
        }

        /// <summary>
        /// Builds new GameTask objects on every call, so two series rebuilt from the same info do
        /// not share task objects.
        /// </summary>
        public GameTasksSeries CreateTasksSeries(GameTasksSeriesInfo info)
        {
            List<GameTask> tasks = new List<GameTask>();
            foreach (GameTaskInfo item in info.tasks)
            {
                tasks.Add(CreateTask(item));
            }
            GameTasksSeries tasksSeries = new GameTasksSeries(info, tasks);
            return tasksSeries;
        }
        #endregion

        /// <summary>
        /// Replaces both collections with new ones, so a list obtained earlier from TaskAllList
        /// keeps its old contents.
        /// </summary>
        public void ClearAllTasks()
        {
            MonoSingleton<InsideDataController>.Instance.insideDataModel.ClearAllActiveTaskInfo();
            MonoSingleton<InsideDataController>.Instance.insideDataModel.ClearAllCompleteTaskInfo();
            _taskAllList = new List<GameTask>();
            _taskAllKeys = new HashSet<string>();
        }

        public void CreateTasksSeriesForAllDolls()
        {            
            // First drops MARKED series from the completed store. Then it moves COMPLITED active
            // series to the completed store and drops MARKED ones. Finally it compiles a new
            // series for every purchased doll and saves. Removals go through separate lists so no
            // stored list changes while it is enumerated.
            List<GameTasksSeriesInfo> listRemove = new List<GameTasksSeriesInfo>();
            foreach (var item in MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCompliteTaskSeriesInfos())
            {
                if (item.state == (int)GameTasksSeriesState.COMPLITE_AND_PROCESSED)
                {
                    listRemove.Add(item);
                }
            }
            foreach (var item in listRemove)
            {
                MonoSingleton<InsideDataController>.Instance.insideDataModel.RemoveCompliteTaskSeriesInfo(item);
            }

            listRemove = new List<GameTasksSeriesInfo>();
            foreach (var item in MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos())
            {
                if (item.state == (int)GameTasksSeriesState.COMPLITE)
                {
                    MonoSingleton<InsideDataController>.Instance.insideDataModel.AddCompliteTaskSeriesInfo(item);
                    listRemove.Add(item);
                }
                if (item.state == (int)GameTasksSeriesState.COMPLITE_AND_PROCESSED)
                {                    
                    listRemove.Add(item);
                }
            }
            foreach (var item in listRemove)
            {
                MonoSingleton<InsideDataController>.Instance.insideDataModel.RemoveActiveTaskSeriesInfo(item);
            }

            // Series still ACTIVE are left in place, and every purchased doll still gets a new one
            // added.
            foreach (int dollId in MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId())
            {
                CompileTasksSeries(dollId);                
            }
            
            MonoSingleton<PlayerDataController>.Instance.SaveData();
            MonoSingleton<InsideDataController>.Instance.SaveData();
        }

        /// <summary>
        /// Compiles a series only for a purchased doll, and does not save afterwards.
        /// </summary>
        public void CreateTasksSeriesForDoll(int dollId)
        {
            if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.CheckDollIsPurchased(dollId))
            {     
                CompileTasksSeries(dollId);                                            
            }
        }
        //---------------------------------------
        // Создает задачуСерию и сохраняет ее в инфо.
        private void CompileTasksSeries(int dollId)
        {
            // Positions fill in a fixed order: 0 is a garment task, 1 a mini-game, 2 a puzzle
            // element or a mini-game, and 3 and 4 mini-games. Passing listTask lets the mini-game
            // picks avoid games already chosen earlier in this series.
            List<GameTask> listTask = new List<GameTask>();
            // Создаем и заполняем задачи для задачСерии.
            for (int i = 0; i < 5; i++)
            {
                GameTask newTask = CompileGameTaskForSeries(dollId, i, listTask);
                newTask.TaskInfo.state = (int)GameTaskState.NOT_COMPLITED;
                listTask.Add(newTask);
            }
            // Предварительно перемешиваем задачСерии между собой (2-5)
            System.Random rnd = new System.Random();

            int n = 5;
            while (n > 2)
            {
                --n;
                int k = rnd.Next(2, n + 1);
                GameTask t = listTask[k];
                listTask[k] = listTask[n];
                listTask[n] = t;
            }
            
            // Посылаем инфо о задачСерии в MonoSingleton<InsideDataController>.Instance.insideDataModel для сохранения
            MonoSingleton<InsideDataController>.Instance.insideDataModel.AddActiveTaskSeriesInfo(CreateTasksSeries(dollId, listTask).TaskSeriesInfo);
        }
        //---------------------------------------
        // Создает задачуСерию, выбирая формат по типу, с учетом того, то уже выбрано.
        private GameTask CompileGameTaskForSeries(int dollId, int taskNum, List<GameTask> tasksExisting)
        { 
            // The initial GameTask is replaced in every case from 0 to 4. Position 2 falls back to
            // a mini-game when no unused puzzle element is found.
            GameTask task = new GameTask();
            switch (taskNum)
            {
                case 0:
                    task = CreateTaskGarmentForSeries(dollId);
                    break;
                case 1:
                    task = CreateTaskMiniGameForSeries(dollId, tasksExisting);
                    break;
                case 2:
                    task = CreateTaskPuzzleElementForSeries(dollId);
                    if (task == null)
                        task = CreateTaskMiniGameForSeries(dollId, tasksExisting);
                    break;
                case 3:
                    task = CreateTaskMiniGameForSeries(dollId, tasksExisting);
                    break;
                case 4:
                    task = CreateTaskMiniGameForSeries(dollId, tasksExisting);
                    break;
            }
            return task;
        }
        //---------------------------------------
        // Create Task Series for Active doll
        private void ExecuteActiveTasksSerie()
        {
            // Takes the first stored active series whose doll id matches the active doll and
            // rebuilds it as new objects, so state kept only in the previous _tasksSeriesActive
            // objects is not carried over.
            var tasksSeriesInfo = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos().Find(ts => ts.dollId == MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId());
            // Проверяем есть ли уже созданный задачСерию активной куклы, но неотмеченный
            if (tasksSeriesInfo != null)
            {
                _tasksSeriesActive = CreateTasksSeries(tasksSeriesInfo);
            }
            else
            {
                _tasksSeriesActive = null;
            }
        }
        // Create Task Series for Complite doll
        private void ExecuteCompliteTasksSerie()
        {
            // Same lookup in the completed-series store; the TasksSeriesActive getter depends on
            // this result.
            var tasksSeriesInfo = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCompliteTaskSeriesInfos().Find(ts => ts.dollId == MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId());
            // Проверяем есть ли уже выполненная и неотмеченная задачСерию для активной куклы
            if (tasksSeriesInfo != null)
            {
                _tasksSeriesComplite = CreateTasksSeries(tasksSeriesInfo);
            }
            else
            {
                _tasksSeriesComplite = null;
            }
         }

        /// <summary>
        /// When nothing is left to buy, a random owned garment not currently equipped (dress, head
        /// or shoes) is chosen. With three or fewer owned, an available garment comes from the
        /// award generator. Otherwise MotivationSystem decides between buying and re-equipping.
        /// Random.Range with ints excludes the maximum, so the index always stays inside the list.
        /// </summary>
        private GameTask CreateTaskGarmentForSeries(int dollId)
        {
            int garmentId = 0;
            if (MonoSingleton<GarmentSeller>.Instance.GetAvailableGarmentsFromDollId(dollId).Count == 0)
            {                
                List<int> purGarmentsId = MonoSingleton<GarmentSeller>.Instance.GetPurchasedGarmentsIdFromDollId(dollId);
                purGarmentsId.Remove(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetEquippedDressID(dollId));
                purGarmentsId.Remove(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetEquippedHeadDressID(dollId));
                purGarmentsId.Remove(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetEquippedShoesID(dollId));
                if (purGarmentsId.Count > 0)
                    garmentId = purGarmentsId[UnityEngine.Random.Range(0, purGarmentsId.Count)];
                else
                    Debug.Log("CreateTaskGarmentForSeries failed: purchasedGarmentsId is empty");
            }
            else
            {
                List<int> purGarmentsId = MonoSingleton<GarmentSeller>.Instance.GetPurchasedGarmentsIdFromDollId(dollId);
                if (purGarmentsId.Count <= 3)
                {
                    garmentId = MonoSingleton<InsideDataController>.Instance.AwardGenerator.GetIdGarmentForTask(MonoSingleton<GarmentSeller>.Instance.GetAvailableGarmentsFromDollId(dollId), true);
                }
                else
                {
                    if (MonoSingleton<MotivationSystem>.Instance.GetIsBuyGarmentTask(dollId))
                    {
                        garmentId = MonoSingleton<InsideDataController>.Instance.AwardGenerator.GetIdGarmentForTask(MonoSingleton<GarmentSeller>.Instance.GetAvailableGarmentsFromDollId(dollId), true);
                    }
                    else
                    {
                        purGarmentsId.Remove(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetEquippedDressID(dollId));
                        purGarmentsId.Remove(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetEquippedHeadDressID(dollId));
                        purGarmentsId.Remove(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetEquippedShoesID(dollId));
                        if (purGarmentsId.Count > 0)
                            garmentId = purGarmentsId[UnityEngine.Random.Range(0, purGarmentsId.Count)];
                        else
                            Debug.Log("CreateTaskGarmentForSeries failed: purchasedGarmentsId is empty");
                    }
                }
            }

            Garment garment = MonoSingleton<GarmentSeller>.Instance.GetGarmentFromId(garmentId);
            // When no garment is found for the id (for example garmentId left at 0 after an empty
            // list), the award becomes -1; otherwise it is twice the price.
            int award = (garment == null) ? -1 : garment.price * 2;
            // Called on every path, after the garment is chosen.
            MonoSingleton<MotivationSystem>.Instance.UpdateIsBuyGarmentTask(dollId);
            return CreateTask(GameTaskType.None, GameTaskKeys.EQUIP_GARMENT, new int[2] { dollId, garmentId }, 1, 1, award, 0, "text");
        }

        /// <summary>
        /// Gathers the element ids already used by puzzle-element tasks in stored active and
        /// completed series; Find takes only the first such task in each series. It returns a task
        /// for the first element of any active puzzle that is neither placed in its puzzle nor
        /// already used, with an award of three times the decor price. It returns null when none
        /// qualifies.
        /// </summary>
        private GameTask CreateTaskPuzzleElementForSeries(int dollId)
        {
            GameTask task = null;
            List<int> idDecors = new List<int>();
            idDecors = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetIdDecorFromPuzzle(2);
            List<int> idDecorsSeries = new List<int>();

            // Задания из задачСерии
            foreach (var tasksSeriesInfo in MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos())
            {
                GameTaskInfo taskInfo = tasksSeriesInfo.tasks.Find(t => t.condition.keyNameEnum == GameTaskKeys.BUILD_PUZZLE_ELEMENT);
                if (taskInfo != null)
                    idDecorsSeries.Add(((int[])taskInfo.condition.parameters)[1]);
            }
            foreach (var tasksSeriesInfo in MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCompliteTaskSeriesInfos())
            {
                GameTaskInfo taskInfo = tasksSeriesInfo.tasks.Find(t => t.condition.keyNameEnum == GameTaskKeys.BUILD_PUZZLE_ELEMENT);
                if (taskInfo != null)
                    idDecorsSeries.Add(((int[])taskInfo.condition.parameters)[1]);
            }

            List<PuzzleController> listPuzzles = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetActivePuzzlesList();
            foreach (PuzzleController puzzle in listPuzzles)
            {
                List<int> idDecorsActive = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetIdDecorFromPuzzle(puzzle.Id);
                foreach (PuzzleElement element in puzzle.Elements)
                {
                    if (!idDecorsActive.Contains(element.id) && !idDecorsSeries.Contains(element.id))
                    {
                        int award = MonoSingleton<ShopDataController>.Instance.GetShopItemFromObject(element.decorSource.name).price * 3;
                        task = CreateTask(GameTaskType.None, GameTaskKeys.BUILD_PUZZLE_ELEMENT,
                                new int[2] { puzzle.Id, element.id }, 1, 1, award, 0, "test");
                        return task;
                    }

                }
            }            
            return task;
        }

        /// <summary>
        /// Mini-games 1 to 5 start with equal weight, and any game already in the series gets
        /// weight zero. With games 2 and 4 taken, the weights are {0.2, 0, 0.2, 0, 0.2}. A series
        /// holds at most four mini-game tasks (positions 1 to 4), so at least one weight stays
        /// above zero.
        /// </summary>
        private GameTask CreateTaskMiniGameForSeries(int dollId, List<GameTask> tasks)
        {
            int miniGameId = 0;
            int border = 0;
            List<int> numMinigames = new List<int>();
            numMinigames.Add(1);
            numMinigames.Add(2);
            numMinigames.Add(3);
            numMinigames.Add(4);
            numMinigames.Add(5);

            float[] probability = {0.2f, 0.2f, 0.2f, 0.2f, 0.2f};
            
            foreach (GameTask item in tasks)
            {
                if (item.Condition.keyNameEnum == GameTaskKeys.MINI_GAME)
                {
                    probability[((int[])item.Condition.parameters)[0] - 1] = 0;// Исключаем уже выбранные типы МГ
                }
            }

            // GetNumInProbability yields an index from 0 to 4, and numMinigames maps it to game
            // ids 1 to 5.
            miniGameId = numMinigames[GameUtils.GetNumInProbability(probability)];

            border = GetTaskBorderMiniGameFromComplexity(0, miniGameId);
            // Series mini-game tasks carry fixed awards of 1 cookie and 1 crystal.
            return CreateTask(GameTaskType.None, GameTaskKeys.MINI_GAME, new int[2] { miniGameId, border }, 1, 1, 1, 1, "test");
        }

        /// <summary>
        /// Before any series is completed, each game uses its minimum border. After that,
        /// Random.Range with ints excludes the maximum, so game 1 gives 10 to 19 and game 4 gives
        /// 65 to 68. An unknown id logs a warning and returns 0.
        /// </summary>
        private int GetTaskBorderMiniGameFromComplexity(int complexity, int miniGameId)
        {
            switch (miniGameId)
            {
                case 1:
                    if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCountTotalComplitedTasksSeries() == 0)
                    {
                        return 10;
                    }
                    else
                    {
                        return UnityEngine.Random.Range(10, 20);
                    }
                case 2:
                    if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCountTotalComplitedTasksSeries() == 0)
                    {
                        return 2;
                    }
                    else
                    {
                        return UnityEngine.Random.Range(2, 5);
                    }
                case 3:
                    if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCountTotalComplitedTasksSeries() == 0)
                    {
                        return 100;
                    }
                    else
                    {
                        return UnityEngine.Random.Range(100, 150);
                    }
                case 4:
                    if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCountTotalComplitedTasksSeries() == 0)
                    {
                        return 65;
                    }
                    else
                    {
                        return UnityEngine.Random.Range(65, 69);
                    }
                case 5:
                    if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCountTotalComplitedTasksSeries() == 0)
                    {
                        return 5;
                    }
                    else
                    {
                        return UnityEngine.Random.Range(5, 8);
                    }
                default:
                    MonoLog.LogWarning(MonoLog.Channel.All, "GameTaskManager :: GetTaskBorderMiniGameFromComplexity() : TaskBorderMiniGame = 0!");
                    return 0;
            }
        }
        //---------------------------------------

        // Выбирает выполненные и активные ЗадачуСерию для показа
        public void ChooseActiveTasksSeries(bool isUpdBadges = true)
        {
            // The completed series is chosen before the active one, since the TasksSeriesActive
            // getter checks the completed series first. Badge and map refresh happen only in
            // MainGame when isUpdBadges is true.
            ExecuteCompliteTasksSerie();
            ExecuteActiveTasksSerie();
            if (isUpdBadges)
            {
                  if (Application.loadedLevelName == "MainGame")
                  {
                      MainGameFacade.Instance.MapDollsController.UpdateDollBadges();
                      MainGameFacade.Instance.MapDollsController.MoveDollsOnMap();
                  }
            }
        }

        private List<GameTask> CompileTaskFullList()
        {
            List<GameTask> tasks = new List<GameTask>();
            return tasks;
        }

        /// <summary>
        /// Except returns the distinct elements of taskList that are not in tasks. Its count equals
        /// taskList.Count only when no task being added is already present. With taskList {A, B}
        /// and tasks {C}, C is added; with tasks {B}, the count drops to 1, an error is logged and
        /// nothing is added.
        /// </summary>
        private void AddTasksToList(List<GameTask> taskList, List<GameTask> tasks)
        {
            if (taskList.Except(tasks).Count() == taskList.Count)
            {
                taskList.AddRange(tasks);
            }
            else
                MonoLog.LogError(MonoLog.Channel.All, "GameTaskManager : Duplicated task.");
        }

        /// <summary>
        /// Public entry that rebuilds the task list and key set from storage.
        /// </summary>
        public void InitTaskActiveList()
        {            

            CompileActiveTaskList();
        }
        #endregion

        #region Gui

        public List<string> GetItemFromLevel(int level)
        {
            return null;
        }

        public void ActivateItemFromLevel(int level)
        {
        }

        /// <summary>
        /// Re-picks the visible series for the newly active doll and refreshes the screens.
        /// </summary>
        public void OnChangeDoll()
        {
            ChooseActiveTasksSeries();
            NotifyGUITask();
        }

        /// <summary>
        /// Goes through every stored active series and returns a new rebuild of the last one still
        /// in ACTIVE state, or null when none is.
        /// </summary>
        public GameTasksSeries GetAnyActiveTasksSeries()
        {
            GameTasksSeries GTssRt = null;
            foreach (GameTasksSeriesInfo tsInfo in MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos())
            {
                if (tsInfo.state == (int)GameTasksSeriesState.TASKS_NOT_COMPLITED)
                {
                    GTssRt = CreateTasksSeries(tsInfo);
                }
            }
            return GTssRt;
        }

        #endregion

        #region IObserver

        /// <summary>
        /// Observes game statistics and the doll collection; UnsubscribeFromPlayerData removes
        /// both.
        /// </summary>
        public void SubscribeToPlayerData()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddObserverToGameStatistic(this);
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddObserverToDollCollection(this);
        }


        public void UnsubscribeFromPlayerData()
        {
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveObserverFromGameStatistic(this);
            MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveObserverFromDollCollection(this);
        }

        /// <summary>
        /// Observes doll seller data; UnsubscribeFromDollSellerData is its counterpart.
        /// </summary>
        public void SubscribeToDollSellerData()
        {
            MonoSingleton<DollSeller>.Instance.AddObserverToDollSellerData(this);
        }


        public void UnsubscribeFromDollSellerData()
        {
            MonoSingleton<DollSeller>.Instance.RemoveObserverToDollSellerData(this);
        }

        public void Notify(GameStatisticData gameData)
        {
        }

        public void Notify(DollCollectionData gameData)
        {
        }

        public void Notify(DollSellerData gameData)
        { }

        #endregion

        #region Notify

        /// <summary>
        /// Chooses what to refresh by scene name. MainGame updates the task panel and doll badges,
        /// Showroom passes the task (possibly null) to the garment shop, and any other scene passes
        /// it to the mini-game controller when one exists.
        /// </summary>
        private void NotifyGUITask(GameTask task = null)
        {
            if (Application.loadedLevelName == "MainGame")
            {
                MainGameFacade.Instance.GuiMainController.UpdateTasks();
                MainGameFacade.Instance.MapDollsController.UpdateDollBadges();
            }
            else if (Application.loadedLevelName == "Showroom")
            {
                GUIGarmentShopScript gardrobe = GameObject.FindObjectOfType<GUIGarmentShopScript>();
                if (gardrobe != null)
                    gardrobe.OnTaskComplete(task);
            }
            else
            {
                MiniGames.AbstractGameController miniGame = GameObject.FindObjectOfType<MiniGames.AbstractGameController>();
                if (miniGame != null)
                    miniGame.OnTaskComplete(task);
            }
        }

        #endregion

        #region  Application

       /// <summary>
       /// The first callback is ignored. On pause, both wait coroutines are stopped. On resume in
       /// MainGame, the series timer is rebuilt from the stored date, and generation runs right
       /// away when that date has passed.
       /// </summary>
       private void OnApplicationPause(bool paused)
        {
            if (_isFirstLaunch)
            {
                _isFirstLaunch = false;
                return;
            }

            if(paused)
            {
                StopCoroutine("WaitGenerateTasksSeries");
                StopCoroutine("WaitEndDailyMissions");
            }

            if (!paused)
            {
                CheckDailyMissionsTime();
                if (Application.loadedLevelName == "MainGame")
                   CheckGenerateTasksSeriesTime();                
            }            
        }

        #endregion    
    }
}
