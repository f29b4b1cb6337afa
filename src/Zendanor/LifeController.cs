/*
 * Refills player lives over time. Pending refills are kept as UTC due times in InsideDataModel,
 * and each time that passes grants one life and is removed. A coroutine waits only for the
 * earliest time; new times are chained deltaAddLife minutes after the latest one. CheckMaxLife
 * keeps one refill scheduled whenever lives are under 10 and none is pending. Every change to the
 * list also rebuilds the local push notifications. InsideDataController must be initialized first,
 * since its model and gameConstants are read throughout.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Linq;

using CytaVan.Core;
using Zendanor.Core;

namespace Zendanor
{
    public class LifeController : MonoSingleton<LifeController>
    {
        /// <summary>
        /// The due time the running coroutine waits for; it is removed from the list when it fires.
        /// </summary>
        private DateTime _currentDateAddLife;

        private TimeSpan _timeToAddLife;
        public GameTimer timerAddLife = new GameTimer();

        protected override void OnCreate()
        {
            base.OnCreate();
            Init();
        }

        public void Init()
        {
            CheckLastDateAddLife();
            CheckFutureDateAddLife();
            CheckMaxLife();
        }

        //The method of check all the dates AddLife for the current time
        private void CheckLastDateAddLife()
        {
            // Due times are collected first and removed after the loop, so the list being
            // enumerated is not changed during iteration. Each time that passed while the game was
            // closed or paused adds one life here.
            var someList = new System.Collections.Generic.List<DateTime>();
            if (InsideDataController.Instance.insideDataModel.GetListDateAddLife().Count > 0)
            {
                foreach (DateTime date in InsideDataController.Instance.insideDataModel.GetListDateAddLife())
                {
                    if (date <= DateTime.UtcNow)
                    {
                        ImplementDateAddLife();
                        someList.Add(date);
                    }
                }
            }
            if (someList.Count > 0)
            {
                foreach (DateTime date in someList)
                {
                    InsideDataController.Instance.insideDataModel.RemoveDateAddLife(date);
                }
            }
            CheckMaxLife();
            InsideDataController.Instance.LocalPushController.CancelAllSchedulePushes();
            InsideDataController.Instance.LocalPushController.CreateSchedulePushes();
        }

        //Implementation of AddLife
        private void ImplementDateAddLife()
        {
            PlayerDataController.Instance.playerDataModel.AddLife();
        }

        //Adds a new date AddLife
        public void ExecuteAddLife()
        {
            InsideDataController.Instance.insideDataModel.AddDateAddLife(CalculateDateAddLife());
            CheckFutureDateAddLife();
            InsideDataController.Instance.LocalPushController.CancelAllSchedulePushes();
            InsideDataController.Instance.LocalPushController.CreateSchedulePushes();
        }

        //Verification of the presence of future dates in the list AddLife
        private void CheckFutureDateAddLife()
        {
            if (InsideDataController.Instance.insideDataModel.GetListDateAddLife().Count > 0)
            {
                _currentDateAddLife = InsideDataController.Instance.insideDataModel.GetListDateAddLife().Min();
                // This span is negative when the time is already past, and then WaitAddLife
                // finishes on its first check.
                _timeToAddLife = _currentDateAddLife - DateTime.UtcNow;
                // Stopping by name first keeps a single WaitAddLife running; the string form works
                // because the coroutine is also started by name.
                StopCoroutine("WaitAddLife");
                StartCoroutine("WaitAddLife");
                timerAddLife.StartTimer();
                timerAddLife.SetTimeBenchmark(_timeToAddLife);
            }
        }

        /// <summary>
        /// The next due time is deltaAddLife minutes after the latest pending one, or after now
        /// when none is pending. Example: with deltaAddLife 30 and pending times 12:00 and 12:30,
        /// the new time is 13:00.
        /// </summary>
        private DateTime CalculateDateAddLife()
        {
            var toAdd = new DateTime();

            if (InsideDataController.Instance.insideDataModel.GetListDateAddLife().Count > 0)
            {
                toAdd = InsideDataController.Instance.insideDataModel.GetListDateAddLife().Max().AddMinutes(InsideDataController.Instance.gameConstants.deltaAddLife);
            }
            else
            {
                toAdd = DateTime.UtcNow.AddMinutes(InsideDataController.Instance.gameConstants.deltaAddLife);
            }

            return toAdd;
        }

        private void CheckMaxLife()
        {
            // Schedules a single refill only; the next one follows after this one fires, when
            // WaitAddLife calls back here.
            if (PlayerDataController.Instance.playerDataModel.GetLifes() < 10 && InsideDataController.Instance.insideDataModel.GetListDateAddLife().Count == 0)
            {
                ExecuteAddLife();
            }
        }

        //The waiting method of execution AddLife and already occurs a check of a following date
        private IEnumerator WaitAddLife()
        {
            // The target time is fixed at start and checked against the clock every second, so the
            // wait follows real time.
            TimeSpan timeTmp = this._timeToAddLife;
            DateTime dateTmp = DateTime.UtcNow.Add(timeTmp);
            while (true)
            {
                if (dateTmp <= DateTime.UtcNow)
                {
                    break;
                }

                yield return new WaitForSeconds(1f);
            }

            timerAddLife.PauseTimer();
            ImplementDateAddLife();
            InsideDataController.Instance.insideDataModel.RemoveDateAddLife(_currentDateAddLife);
            // After granting the life, this schedules another if lives are still under 10, applies
            // any other due times, and then restarts waiting on the new earliest time.
            CheckMaxLife();
            CheckLastDateAddLife();
            CheckFutureDateAddLife();
        }

        private void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                // On pause the wait stops; on resume every time passed in the background is
                // applied before waiting restarts.
                StopCoroutine("WaitAddLife");
                timerAddLife.PauseTimer();
            }
            
            if (!paused)
            {
                CheckLastDateAddLife();
                CheckFutureDateAddLife();
            }
        }

        /// <summary>
        /// Acts only when lives are under 10. With more than one pending time it grants a
        /// life and drops the latest time, so the earliest countdown keeps running: pending 12:30,
        /// 13:00 and 13:30 become 12:30 and 13:00. With one or no pending time it fills all lives
        /// instead.
        /// </summary>
        public void FillOneLife()
        {
            if (PlayerDataController.Instance.playerDataModel.GetLifes() < 10 && InsideDataController.Instance.insideDataModel.GetListDateAddLife() != null)
            {
                if (InsideDataController.Instance.insideDataModel.GetListDateAddLife().Count > 1)
                {
                    ImplementDateAddLife();
                    InsideDataController.Instance.insideDataModel.RemoveDateAddLife(
                        InsideDataController.Instance.insideDataModel.GetListDateAddLife().Max());
                    CheckMaxLife();
                }
                else
                {
                    FillAllLife();
                }
            }
        }

        /// <summary>
        /// Fill all life to max.
        /// </summary>
        /// <returns>added value</returns>
        public int FillAllLife()
        {
            // Stops the countdown and clears every pending time, then adds 10 lives and returns
            // the value AddLife gives back. No new time is scheduled here; that waits for the next
            // CheckMaxLife run.
            StopCoroutine("WaitAddLife");
            timerAddLife.PauseTimer();
            InsideDataController.Instance.insideDataModel.RemoveDateAddLifeAll();
            return PlayerDataController.Instance.playerDataModel.AddLife(10);
        }
    }
}
