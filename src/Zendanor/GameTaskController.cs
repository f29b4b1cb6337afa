/*
 * Sits in front of the scene's GameTaskManager, which Awake finds; most task calls are passed
 * straight to it. It also batches popups. Each Show call pushes an entry and starts one coroutine.
 * After a short wait, and once no popup is open on the map, the coroutine sorts the batch by kind
 * and by push order, then hands it to PopUpManager with a trigger popup after each entry. The
 * batch always includes a callback that runs the main game's after-popups activity.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using CytaVan.Core;

using Zendanor.Core;
using Zendanor.Constants;


namespace Zendanor
{
    public class GameTaskController : MonoSingleton<GameTaskController>
    {
        /// <summary>
        /// This is null when the scene has no GameTaskManager; only OnGameTaskEvent and
        /// StopGenerateTasksSeriesTimer guard against that.
        /// </summary>
        GameTaskManager _gameTaskManager;

        public bool IsNeedShowDailyTasks
        {
            get { return _gameTaskManager.IsNeedShowDailyTasks; }
            set { _gameTaskManager.IsNeedShowDailyTasks = value; }
        }

        public void Awake()
        {
            _gameTaskManager = FindObjectOfType<GameTaskManager>();
        }

        public void OnGameTaskEvent(GameTaskKeys taskKey, object param)
        {
            if (_gameTaskManager != null)
                _gameTaskManager.OnTaskEvent(taskKey, param);
        }

        public void OnChangeDoll()
        {
            _gameTaskManager.OnChangeDoll();
        }

        public void ApplyTaskWhichWaitDone()
        {
            _gameTaskManager.ApplyTaskWhichWaitDone();
        }

        public void CheckNonProcessedSessionTasks()
        {
            _gameTaskManager.CheckNonProcessedSessionTasks();
        }

        public List<GameTask> GetListActiveTasks()
        {
            return _gameTaskManager.TaskActiveList;
        }

        public GameTasksSeries GetTasksSeriesActive()
        {
            return _gameTaskManager.TasksSeriesActive;
        }

        public GameTasksSeries GetTasksSeriesComplite()
        {
            return _gameTaskManager.TasksSeriesComplite;
        }

        public DailyMissionsPack GetSeriesyMissions()
        {
            return _gameTaskManager.SeriesTaskPack;
        }

        public DailyMissionsPack GetDailyMissions()
        {
            return _gameTaskManager.DailyMissions;
        }

        public GameTimer GetDailyTasksTimer()
        {
            return _gameTaskManager.TimerEndDailyMissions;
        }

        public void CheckNewPuzzleToTask(PuzzleController puzzle)
        {
            _gameTaskManager.CheckNewPuzzleToTask(puzzle);
        }



        //POPUPS --------------------------------------------------------------

        //Задержаные всплывающие окошки
        private enum PopupTypeOrder
        {
            /// <summary>
            /// The numeric order sets priority: after sorting, higher values come first, so
            /// CALLBACK leads and OTHER comes last.
            /// </summary>
            OTHER,
            TASKCOMPLETE,
            DAILY,
            LEVELUP,
            CALLBACK
        };

        private struct PopupStruct : IComparable<PopupStruct>
        {
            public PopupTypeOrder order;
            public Type type;
            public object parms;
            /// <summary>
            /// This is the list index at push time. It breaks ties, because List.Sort is not
            /// stable.
            /// </summary>
            int position;

            public PopupStruct(PopupTypeOrder _order, Type _type, object _parms, int _position)
            {
                order = _order;
                type = _type;
                parms = _parms;
                position = _position;
            }

            public int CompareTo(PopupStruct x)
            {
                // The operands are swapped on purpose, so the sort is by order, highest first. For
                // example, LEVELUP (3) against TASKCOMPLETE (1) puts LEVELUP earlier. Two
                // TASKCOMPLETE entries at positions 0 and 2 keep that sequence.
                int value = x.order.CompareTo(order);
                if (value == 0)
                    return position.CompareTo(x.position);

                return value;
            }
        };

        public void ExecutePopupDelayed()
        {
            // Only one batch coroutine runs at a time. Popups pushed during the wait join the
            // current batch, because the list is read after the delay.
            if (IsWaitingForLunch) return;
            StartCoroutine("DelayedBundledLaunch");
        }

        List<PopupStruct> popupsDelayed;

        /// <summary>
        /// This is set when a batch starts and cleared once the batch has gone to PopUpManager.
        /// </summary>
        bool IsWaitingForLunch = false;

        IEnumerator DelayedBundledLaunch()
        {
            // register callback on all popups closing
            AddCallbackAfterPopups(() => 
            {
                // The callback is pushed as the batch's first entry, so every batch carries one
                // CALLBACK popup.
                MainGameFacade.Instance.MainGameController.ActivityAfterPopUps();
            });

            IsWaitingForLunch = true;
            // The 0.4 second wait lets popups requested in the same moment gather into one sorted
            // batch; a popup already open (whose GUI state would refuse the batch's) is waited out,
            // and so is another scene: the batch is the map's.
            yield return new WaitForSeconds(0.4f);
            while (PopUpManager.Instance.TopPopUpController != null || Application.loadedLevelName != "MainGame")
                yield return null;

            if (popupsDelayed == null)
                yield break;

            popupsDelayed.Sort();

            foreach (var popup in popupsDelayed)
            {
                // Every queued popup is followed by a TriggerPopupController entry with no
                // parameters.
                PopUpManager.Instance.AddPopUpToStack(popup.type, popup.parms);
                //Добавление окна-триггера
                PopUpManager.Instance.AddPopUpToStack(typeof(TriggerPopupController), null);
            }

            PopUpManager.Instance.ShowNextStackPopup();
            IsWaitingForLunch = false;
            // Clearing the list means the next push starts a fresh batch.
            popupsDelayed = null;

            // During the tutorial, unless a custom lock is set, touches and GUI are unlocked once
            // the batch is queued.
            if (InsideDataController.Instance.TutorialController != null && InsideDataController.Instance.TutorialController.isTutorial && !InsideDataController.Instance.TutorialController.isCustomLock)
            {
                InsideDataController.Instance.InputLogic.LockAllTouches(false);
                InsideDataController.Instance.InputLogic.LockAllGUI(false);
            }

            yield break;
        }

        //Общая функция - добавление окна в очередь
        void PushPopup(PopupTypeOrder _order, Type _type, object _parms)
        {
            if (popupsDelayed == null)
                popupsDelayed = new List<PopupStruct>();

            // The position is the current count, so entries get 0, 1, 2 in push order.
            popupsDelayed.Add(new PopupStruct(_order, _type, _parms, popupsDelayed.Count));
        }

        // adds callback to callback-popupController that will be fill FIFO popups stack of manager
        public void AddCallbackAfterPopups(Action callback)
        {
            // A null callback is rejected with a warning and nothing is queued.
            if (callback == null)
            {
                Debug.LogWarning("AddCallbackAfterPopups failed. callback is null");
                return;
            }

            // The action travels as the trigger popup's parameters, with CALLBACK priority.
            PushPopup(PopupTypeOrder.CALLBACK, typeof(TriggerPopupController), callback);
        }

        public void ShowLevelUpPopup(object parms)
        {
            PushPopup(PopupTypeOrder.LEVELUP, typeof(PopupLevelUpController), parms);
            // Pushing and then starting the batch means a level-up shown alone still waits the 0.4
            // seconds.
            ExecutePopupDelayed();
        }

        public void ShowDailyTasks()
        {
            PushPopup(PopupTypeOrder.DAILY, typeof(PopupDailyTaskAwardController), null);
            ExecutePopupDelayed();
        }

        public void ShowTaskAwardPopup(GameTask task)
        {
            PushPopup(PopupTypeOrder.TASKCOMPLETE, typeof(PopupTaskAwardController), task);

            ExecutePopupDelayed();

            //PopupLog
            Debug.Log("ShowTaskAwardPopup " + task.ToString());
        }

        public void ShowDailyTasksImmediate()
        {
            ShowPopupSmart<DailyTaskPopupController>();
        }

        /// <summary>
        /// This skips the delayed queue. A top popup of the same type is closed, any other is
        /// hidden, and then T is shown at once.
        /// </summary>
        public static void ShowPopupSmart<T>(object parms = null) where T : PopUpController
        {
            PopUpController popup = PopUpManager.Instance.TopPopUpController;
            if (popup != null)
            {
                if (popup is T)
                {
                    popup.OnClose();
                }
                else
                {
                    popup.OnHide();
                }
            }
            PopUpManager.Instance.ShowPopUp<T>(parms);
        }


        //SESSION TASKS --------------------------------------------------------------

        public void SessionInit()
        {
            _gameTaskManager.SessionInit();
        }

        public void LoadTaskInfo()
        {
            _gameTaskManager.LoadTaskInfo();
        }

        public void ClearAllTasks()
        {
            _gameTaskManager.ClearAllTasks();
        }

        public void ClearSeriesTasks()
        {
            _gameTaskManager.ClearSeriesTasks();
        }

        public void CreateTasksSeriesForDoll(int dollId)
        {
            _gameTaskManager.CreateTasksSeriesForDoll(dollId);
        }

        public void CreateTasksSeriesForAllDolls()
        {
            _gameTaskManager.CreateTasksSeriesForAllDolls();
        }

        public GameTasksSeries CreateTaskSeries(GameTasksSeriesInfo info)
        {
            return _gameTaskManager.CreateTasksSeries(info);
        }

        public void ChooseActiveTasksSeries(bool isUpdBadges = true)
        {
            _gameTaskManager.ChooseActiveTasksSeries(isUpdBadges);
        }

        public GameTasksSeries GetAnyActiveTasksSeries()
        {
            return _gameTaskManager.GetAnyActiveTasksSeries();
        }

        public void StopGenerateTasksSeriesTimer()
        {
            // This is null-guarded because it may run when no manager was found.
            if (_gameTaskManager != null)
                _gameTaskManager.StopGenerateTasksSeriesTimer();
        }
    }
}
