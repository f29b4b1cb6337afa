/*
 * Schedules local notifications through a LocalPushManager on the same GameObject, using refill,
 * respawn and task-series dates from the InsideDataController and the player level from the
 * PlayerDataController singletons. When the app pauses, apart from the first pause callback, all
 * pending pushes are cancelled and then rebuilt from current game state by CreateSchedulePushes;
 * on resume they are only cancelled. Every push uses the localized TITTLE_PUSH key as its title
 * and a localized body, some filled in with a random doll name, a count or task text. GetTaskText
 * and its Task_ helpers turn a task key and its parameters into that task text. Nothing here
 * removes duplicate pushes, so any call that schedules should come after a cancel.
 */
using UnityEngine;
using System;
using CytaVan.Core;
using System.Linq;
using Zendanor.Constants;
using System.Collections.Generic;
using Zendanor.Debugging;

namespace Zendanor.Core
{
    public class LocalPushController : MonoBehaviour
    {
        /// <summary>
        /// Localization keys, passed as they are to Localization.GetValueByKey; TITTLE_PUSH gives
        /// every push its title and the others give the body, some of them as format strings whose
        /// placeholders are filled in below.
        /// </summary>
        private const string TITTLE_PUSH            = "Tittle_push";
        private const string TIME_PUSH_1            = "Time_push_1";
        private const string TIME_PUSH_2            = "Time_push_2";
        private const string DAILY_PUSH_2           = "Daily_push_2";
        private const string DAILY_PUSH_1           = "Daily_push_1";
        private const string TASK_PUSH_1            = "Task_push_1";
        private const string TASK_PUSH_2            = "Task_push_2";
        private const string RETENSION_PUSH_1       = "Retention_push_1";
        private const string RETENSION_PUSH_2       = "Retention_push_2";
        private const string RETENSION_PUSH_3       = "Retention_push_3";
        private const string PRIZE_PUSH_1           = "Prize_push_1";
        private const string PRIZE_PUSH_2           = "Prize_push_2";
        private const string PRIZE_PUSH_3           = "Prize_push_3";
        private const string PRIZE_PUSH_4           = "Prize_push_4";
        private const string PRIZE_PUSH_5           = "Prize_push_5";
        private const string PRIZE_PUSH_6           = "Prize_push_6";
        private const string JUST_PUSH_1            = "just_push_1";
        private const string JUST_PUSH_2            = "just_push_2";
        private const string JUST_PUSH_3            = "just_push_3";
        private const string JUST_PUSH_4            = "just_push_4"; 
        private const string JUST_PUSH_5            = "just_push_5";

        /// <summary>
        /// Does the actual scheduling and cancelling; it is set in Awake and used by every method
        /// below, so it must exist before any scheduling call.
        /// </summary>
        private LocalPushManager _localPushManager;
        /// <summary>
        /// Body keys for GetRandomNameBody; the last entry, the empty one, can never be picked
        /// there.
        /// </summary>
        private string[] _pushBodies = new string[5] {"push_text_1" , "push_text_2", "push_text_3", "push_text_4", string.Empty};
        private string _soundName = string.Empty;
        /// <summary>
        /// Makes OnApplicationPause ignore its first callback; after that, every pause rebuilds the
        /// schedule.
        /// </summary>
        private bool _isFirstLaunch = true;

        void Awake()
        {
            // The LocalPushManager must sit on this same GameObject; otherwise GetComponent
            // returns null and every later push call fails.
            _localPushManager = this.gameObject.GetComponent<LocalPushManager>();
        }

        /// <summary>
        /// Schedules pushes for life refills from the list of refill dates, which are measured
        /// against UtcNow. Each date minus UtcNow gives the time remaining, and that is added to
        /// local Now to get a local fire time. Example: entries at UtcNow+10 min and UtcNow+40 min
        /// give a TIME_PUSH_2 push at Now+40 min and a TIME_PUSH_1 push at Now+10 min. An empty
        /// list schedules nothing.
        /// </summary>
        private void CreateScheduleAddLifePushes()
        {
            if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetListDateAddLife().Count > 0)
            {
                List<DateTime> listDateAddLive = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetListDateAddLife();
                if (listDateAddLive.Count > 0)
                {
                    // The latest refill date gets the TIME_PUSH_2 body.
                    _localPushManager.CreateLocalPush(
                        MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                        MonoSingleton<Localization>.Instance.GetValueByKey(TIME_PUSH_2),
                        DateTime.Now.Add(listDateAddLive.Max() - DateTime.UtcNow));
                    // Only with two or more dates does the earliest date get its own TIME_PUSH_1
                    // push; with a single date Min equals Max, so a second push would repeat the
                    // first time.
                    if (listDateAddLive.Count > 1)
                    {
                        _localPushManager.CreateLocalPush(
                            MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                            MonoSingleton<Localization>.Instance.GetValueByKey(TIME_PUSH_1),
                            DateTime.Now.Add(listDateAddLive.Min() - DateTime.UtcNow));
                    }
                }
            }
        }

        /// <summary>
        /// Schedules reminders before the daily missions end, and only when all three mission slots
        /// hold a task. The end date is measured against UtcNow, and the time remaining is moved
        /// onto local Now.
        /// </summary>
        private void CreateScheduleDaily()
        {
            DailyMissionsPack dailyMissionPack = MonoSingleton<InsideDataController>.Instance.GameTaskController.GetDailyMissions();
            if(dailyMissionPack.taskFromSlot1 != null && dailyMissionPack.taskFromSlot2 != null && dailyMissionPack.taskFromSlot3 != null)
            {   
                // With more than 12 hours left, DAILY_PUSH_2 fires 12 hours before the end; for
                // example, 20 hours left gives a push at Now+8 h.
                if((MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataEndDailyMissions() - DateTime.UtcNow).TotalHours > 12)
                {
                    _localPushManager.CreateLocalPush(
                        MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                        MonoSingleton<Localization>.Instance.GetValueByKey(DAILY_PUSH_2),
                        DateTime.Now.Add(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataEndDailyMissions() - DateTime.UtcNow - new TimeSpan(12,0,0))
                    );
                }
                // With more than 1 hour left, DAILY_PUSH_1 fires 1 hour before the end: with 20
                // hours left it fires at Now+19 h, and with 5 hours left it is the only push, at
                // Now+4 h.
                if((MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataEndDailyMissions() - DateTime.UtcNow).TotalHours > 1)
                {
                    _localPushManager.CreateLocalPush(
                        MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                        MonoSingleton<Localization>.Instance.GetValueByKey(DAILY_PUSH_1),
                        DateTime.Now.Add(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataEndDailyMissions() - DateTime.UtcNow - new TimeSpan(1,0,0))
                    );
                }
            }       
        }

        /// <summary>
        /// Schedules one TASK_PUSH_2 reminder for each active task, at noon local time and three
        /// days apart.
        /// </summary>
        private void CreateScheduleTasks()
        {
            List<GameTask> allActiveTasks = MonoSingleton<InsideDataController>.Instance.GameTaskController.GetListActiveTasks();
            
            if(allActiveTasks.Count > 0)
            {
                for(int i = 0; i < allActiveTasks.Count; i++)
                {
                    // Garment tasks are skipped, so this method never reaches the garment branches
                    // of GetTaskText.
                    if(allActiveTasks[i].Condition.keyNameEnum != GameTaskKeys.BUY_GARMENT && allActiveTasks[i].Condition.keyNameEnum != GameTaskKeys.BUY_ALL_GARMENTS)
                    {
                        // GetTaskText returns an empty string only for an element task when there
                        // is no PuzzleManager, and such tasks get no push; the text is built a
                        // second time for the body.
                        if(GetTaskText(allActiveTasks[i].Condition.keyName, allActiveTasks[i].Condition.parameters) != string.Empty)
                        {
                            // The body fills {0} with the task text and {1} with the cookie award.
                            // The fire time is today at 12:00 plus i*3+1 days: task 0 fires
                            // tomorrow at noon, task 1 in four days and task 2 in seven.
                            _localPushManager.CreateLocalPush(
                                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                                string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(TASK_PUSH_2), GetTaskText(allActiveTasks[i].Condition.keyName, allActiveTasks[i].Condition.parameters), allActiveTasks[i].Awards.cookies),
                                new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 12, 0, 0).AddDays(i * 3 + 1)
                            );
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Schedules three early retention pushes: five minutes from now, tomorrow at 09:00 and the
        /// day after tomorrow at 19:00 local time. All three level branches schedule the same
        /// pushes, so a level of 1 or more gets them and a level below 1 gets none.
        /// Random.Range(1,9) on ints leaves out 9, so doll ids 1 to 8 are drawn, separately for
        /// each push.
        /// </summary>
        private void CreateScheduleFirstFreeDays()
        {
            // GetPlayerLevel is read again for each branch; the conditions exclude each other, so
            // at most one branch runs.
            if(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPlayerLevel() == 1)
            {   
                // RETENSION_PUSH_1 gets the localized name of a random doll as {0}.
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                    string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_1), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)),
                    DateTime.Now.AddMinutes(5)
                );

                
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                    string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_2), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)),
                    new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 0 ,0 ).AddDays(1)
                );

                // RETENSION_PUSH_3 is used as it is, with nothing filled in.
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                    MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_3),
                    new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 19, 0 ,0 ).AddDays(2)
                );
                
            }
            if(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPlayerLevel() == 2)
            {      
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                    string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_1), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)),
                    DateTime.Now.AddMinutes(5)
                );
                       
              
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH), 
                    string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_2), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)), 
                    new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 0 ,0 ).AddDays(1)
                );
                       
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH), 
                    MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_3), 
                    new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 19, 0 ,0 ).AddDays(2)
                );
               
            }
            if(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPlayerLevel() > 2)
            {
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                    string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_1), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)),
                    DateTime.Now.AddMinutes(5)
                );
                       
              
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH), 
                    string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_2), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)), 
                    new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 9, 0 ,0 ).AddDays(1)
                );
                       
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH), 
                    MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_3), 
                    new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 19, 0 ,0 ).AddDays(2)
                );
            }
        } 

        /// <summary>
        /// Schedules a fixed series of pushes at 5, 6, 7, 8, 14 and 28 days from now; the first
        /// uses JUST_PUSH_1 and the rest use RETENSION_PUSH_1, each with its own random doll name
        /// from ids 1 to 8.
        /// </summary>
        private void CreateScheduleAuto()
        {
            _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                MonoSingleton<Localization>.Instance.GetValueByKey(JUST_PUSH_1),
                DateTime.Now.AddDays(5)
            );
            _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_1), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)),
                DateTime.Now.AddDays(6)
             );

             _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_1), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)),
                DateTime.Now.AddDays(7)
             );
             _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_1), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)),
                DateTime.Now.AddDays(8)
             );
             _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_1), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)),
                DateTime.Now.AddDays(14)
             );
             _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_1), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)),
                DateTime.Now.AddDays(28)
             );


        }

        /// <summary>
        /// Only logs the result string; the "success" branch returns early, but neither path
        /// schedules or changes anything.
        /// </summary>
        private void DidReceiveRemoteNotification(string result)
        {
            MonoLog.LogWarning(MonoLog.Channel.Core, "PushManager::DidReceiveRemoteNotification " + result);
            Debug.Log("PushManager::DidReceiveRemoteNotification " + result);
            if(result == "success"){
                Debug.LogError("Look At Me");
                return;
            }
        }

       /// <summary>
       /// Keeps the schedule in step with the app's state: pausing cancels every pending push
       /// before rebuilding, so old and new pushes never pile up, and resuming cancels them,
       /// leaving nothing scheduled while the app runs.
       /// </summary>
       void OnApplicationPause(bool paused)
       {
            // On the first callback the flag is only cleared; nothing is cancelled or scheduled.
            if(_isFirstLaunch)
            {
                _isFirstLaunch = false;
                return;
            }
            MonoLog.LogWarning(MonoLog.Channel.Core, "PushManager::OnApplicationPause " + paused);
            if(paused){
                _localPushManager.CancelScheduledTasks();
                CreateSchedulePushes();
            }else {
                _localPushManager.CancelScheduledTasks();
            }
        }

        /// <summary>
        /// Rebuilds the pushes that depend on game state: life refills, map bonus respawns and task
        /// series. It does not cancel first, so two calls without a cancel between them schedule
        /// every push twice; OnApplicationPause cancels before calling it.
        /// </summary>
        public void CreateSchedulePushes()
        {   
            
            CreateScheduleAddLifePushes();
            CreateSpawnMapBonusPush();
            CreateSpawnTasksSeriesPush();
        }

        /// <summary>
        /// Schedules a fixed series that does not depend on game state: pushes 2, 3, 5, 7, 14 and
        /// 30 days out, then RETENSION_PUSH_3 every 14 days after day 30. Nothing is cancelled
        /// first.
        /// </summary>
        public void CreateScheduleSimple()
        {
            _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                MonoSingleton<Localization>.Instance.GetValueByKey(JUST_PUSH_1),
                DateTime.Now.AddDays(2)
            );
            _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_1), MonoSingleton<Localization>.Instance.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(UnityEngine.Random.Range(1,9)).name)),
                DateTime.Now.AddDays(3)
             );
            _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                MonoSingleton<Localization>.Instance.GetValueByKey(TIME_PUSH_2),
                DateTime.Now.AddDays(5)
             );
            _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_3),
                DateTime.Now.AddDays(7)
            );
            _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                MonoSingleton<Localization>.Instance.GetValueByKey(TASK_PUSH_1),
                DateTime.Now.AddDays(14)
            );
            _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                MonoSingleton<Localization>.Instance.GetValueByKey(JUST_PUSH_5),
                DateTime.Now.AddDays(30)
            );
            // i runs from 1 to 5, which gives days 44, 58, 72, 86 and 100.
            for(int i = 1; i < 6; i++)
            {
                _localPushManager.CreateLocalPush(
                MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                MonoSingleton<Localization>.Instance.GetValueByKey(RETENSION_PUSH_3),
                DateTime.Now.AddDays(30 + (i*14))
            );
            }
            
        }

        /// <summary>
        /// Counts decor ids across all of the player's puzzles and, if there are any, schedules 21
        /// PRIZE_PUSH_4 pushes with that count as {0}. The times start from the stored respawn date
        /// plus 18 hours, used directly without the UtcNow-to-Now shift that the life dates get.
        /// </summary>
        public void CreateSpawnMapBonusPush()
        {
            int countSpawnedItems = 0;
            foreach(int id in MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetAllPlayerPuzzlesId())
            {   
                countSpawnedItems += MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetIdDecorFromPuzzle(id).Count;
            }

            // With zero items, nothing is scheduled.
            if(countSpawnedItems > 0)
            {
                // The first push fires at respawn time plus 18 h, and the second one two days
                // after that.
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                    string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(PRIZE_PUSH_4), countSpawnedItems.ToString()),
                    MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDateRespawnBonus().AddHours(18)
                );
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                    string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(PRIZE_PUSH_4), countSpawnedItems.ToString()),
                    MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDateRespawnBonus().AddHours(18).AddDays(2)
                );
                // i runs from 1 to 19 and adds 5i+2 days: days 7, 12, 17 and so on up to 97 after
                // the first push time. Starting at 0 would repeat the 2-day offset of the second
                // push.
                for(int i = 1; i < 20; i++)
                {
                    _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                     string.Format(MonoSingleton<Localization>.Instance.GetValueByKey(PRIZE_PUSH_4), countSpawnedItems.ToString()),
                    MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDateRespawnBonus().AddHours(18).AddDays((i*5) +2)
                );
                }
            }
        }

        /// <summary>
        /// Schedules 21 DAILY_PUSH_2 pushes from the task-series creation date, only if that date
        /// is not earlier than local Now; a past date schedules nothing. The offsets follow
        /// CreateSpawnMapBonusPush but with 8 hours instead of 18: +8 h, then +8 h and 2 days, then
        /// +8 h and 5i+2 days for i from 1 to 19, so the last push is 97 days out.
        /// </summary>
        public void CreateSpawnTasksSeriesPush()
        {
            if(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataCreateTasksSeries() >= DateTime.Now )
            {
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                    MonoSingleton<Localization>.Instance.GetValueByKey(DAILY_PUSH_2),
                    MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataCreateTasksSeries().AddHours(8)
                );
                _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                    MonoSingleton<Localization>.Instance.GetValueByKey(DAILY_PUSH_2),
                    MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataCreateTasksSeries().AddHours(8).AddDays(2)
                );
                for(int i = 1; i < 20; i++)
                {
                    _localPushManager.CreateLocalPush(
                    MonoSingleton<Localization>.Instance.GetValueByKey(TITTLE_PUSH),
                    MonoSingleton<Localization>.Instance.GetValueByKey(DAILY_PUSH_2),
                    MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDataCreateTasksSeries().AddHours(8).AddDays((i*5) +2)
                );
                }
            }
        }

        /// <summary>
        /// Uses the same cancel call as OnApplicationPause; call it before CreateSchedulePushes or
        /// CreateScheduleSimple to avoid duplicate pushes.
        /// </summary>
        public void CancelAllSchedulePushes()
        {
            _localPushManager.CancelScheduledTasks();
        }

        /// <summary>
        /// Random.Range on ints leaves out its max, so with five entries and a max of Length-1 the
        /// index is 0 to 3, and the result is always the localized text of one of the first four
        /// keys.
        /// </summary>
        private string GetRandomNameBody()
        {
            int rndNumber =  UnityEngine.Random.Range(0, _pushBodies.Length-1);
            string rndBody = _pushBodies[rndNumber];
            string rndBodyText = MonoSingleton<Localization>.Instance.GetValueByKey(rndBody);
            return rndBodyText;
        }

        /// <summary>
        /// Turns a task key name and its parameter object into localized text. keyname must name a
        /// GameTaskKeys member, or Enum.Parse throws. parms must match the key: an int[] of two
        /// values for element, garment and mini-game tasks and a single boxed int for the others;
        /// any other type throws InvalidCastException at the cast. Members that have no case here
        /// fall through to the default and return the raw key name.
        /// </summary>
        private string GetTaskText(string keyname, object parms)
        {   
            Localization localizer = MonoSingleton<Localization>.Instance;
            GameTaskKeys key = (GameTaskKeys)(Enum.Parse(typeof(GameTaskKeys), keyname));
            switch (key)
            {
                case GameTaskKeys.BUILD_PUZZLE_ELEMENT:
                    
                    int[] arParms = (int[])parms;
                    int puzzleId = arParms[0];
                    int elementId = arParms[1];
                    // Both build cases share the "task_build" format, filled with either the
                    // element's shop item name or the puzzle name.
                    string taskBuildText = localizer.GetValueByKey("task_build");
                    return Task_BUILD_PUZZLE_ELEMENT(puzzleId, elementId, taskBuildText);
                case GameTaskKeys.BUILD_FULL_PUZZLE:
                    int puzzleID = (int)parms;
                    string taskBuildFullText = localizer.GetValueByKey("task_build");
                    return Task_BUILD_FULL_PUZZLE(puzzleID, taskBuildFullText);                   
                case GameTaskKeys.BUY_GARMENT:

                    int[] tpl = (int[])parms;
                    int _garmentItemDollId = tpl[0];
                    int _garmentItemId = tpl[1];

                    return Task_BUY_GARMENT(_garmentItemDollId, _garmentItemId, localizer);

                case GameTaskKeys.BUY_ALL_GARMENTS:

                    int allGarmentDollId = (int)parms;

                    return Task_BUY_ALL_GARMENTS(allGarmentDollId, localizer);
                
                case GameTaskKeys.BUY_DOLL:

                    int dollId = (int)parms;

                    return Task_BUY_DOLL(dollId, localizer);
                
                case GameTaskKeys.MINI_GAME:

                    int[] tplMG = (int[])parms;
                    int _gameId = tplMG[0];
                    int _score = tplMG[1];
                    // The text key contains the game id, so game 2 reads "mg2_task_text".
                    string memoryTaskText = localizer.GetValueByKey("mg" + _gameId + "_task_text");
 
                    return Task_MINI_GAME(_gameId, _score, memoryTaskText);
                    
				default:
                    return keyname;
            }
        }

        /// <summary>
        /// Formats text with the name of the puzzle controller found for puzzleId.
        /// </summary>
        private string Task_BUILD_FULL_PUZZLE(int puzzleId, string text)
        {
            PuzzleController puzzleController = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetPuzzleFromId(puzzleId);
            return string.Format(text, puzzleController.name);
        }

        

        /// <summary>
        /// Resolves an element to its shop item: the element id finds the element, its DecorId is
        /// matched against shop item ids, and that item's name fills the text. Returns an empty
        /// string when there is no PuzzleManager, which CreateScheduleTasks takes as no push, and
        /// the fixed string "ERROR!" when no shop item has that id.
        /// </summary>
        private string Task_BUILD_PUZZLE_ELEMENT(int puzzleId, int elemId, string text)
        {
            if (MonoSingleton<InsideDataController>.Instance.PuzzleManager != null)
            {
                PuzzleController puzzleController = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetPuzzleFromId(puzzleId);
                PuzzleElement puzzleElement = puzzleController.Elements.Find((PuzzleElement e) => e.id == elemId);
                int decorId = puzzleElement.DecorId;
                List<Zendanor.BuildShop.ShopItem> shopItems = MonoSingleton<Zendanor.BuildShop.ShopDataController>.Instance.GetItems();
                Zendanor.BuildShop.ShopItem newShopItem = shopItems.Find((Zendanor.BuildShop.ShopItem shopItem) => shopItem.id == decorId);
                if (newShopItem == null)
                {
                    Debug.LogError("GUITaskItem :: Task_BUILD_PUZZLE_ELEMENT newShopItem is null");
                    return "ERROR!";
                }
                return string.Format(text, newShopItem.itemName);
            }
            return string.Empty;
        }       

        /// <summary>
        /// Fills the "task_buy_garment" format with the doll's localized name; the text depends
        /// only on dollId.
        /// </summary>
        private string Task_BUY_GARMENT(int dollId, int garmentId, Localization localizer)
        {
            Garment garment = MonoSingleton<GarmentSeller>.Instance.GetGarmentFromId(garmentId);
            string taskBuyGarmentText = localizer.GetValueByKey("task_buy_garment");
            string dollName = localizer.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(dollId).name);
            return string.Format(taskBuyGarmentText, dollName);
        }

        /// <summary>
        /// Fills the "task_buy_all_garment" format with the localized name of the doll.
        /// </summary>
        private string Task_BUY_ALL_GARMENTS(int dollId, Localization localizer)
        {
            string taskBuyAllGarmentText = localizer.GetValueByKey("task_buy_all_garment");
            string dollName = localizer.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(dollId).name);
            
            return string.Format(taskBuyAllGarmentText, dollName);
        }

        /// <summary>
        /// Fills the "task_buy_doll" format with the localized name of the doll.
        /// </summary>
        private string Task_BUY_DOLL(int dollId, Localization localizer)
        {
            string taskBuyDollText = localizer.GetValueByKey("task_buy_doll");
            string dollName = localizer.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(dollId).name);
            return string.Format(taskBuyDollText, dollName);
        }

        /// <summary>
        /// Only the score fills the format; the game id already chose the text key in GetTaskText.
        /// </summary>
        private string Task_MINI_GAME(int gameId, int score, string text)
        {
            return string.Format(text, score);
        }
    }
}
