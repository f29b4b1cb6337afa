/*
 * Builds and animates the daily-task panel and pays out the series reward. LoadTasks must run
 * first. It fetches the series tasks, fills one slot per task that is non-null and not NONE,
 * records each slot's position in the full list, and decides whether every shown task is done. The
 * animation methods walk the same filtered list, so slot indexes line up with the load order. When
 * animations end, a one-shot handler promotes completed tasks to processed and, if all were done,
 * clears the series, grants the award and queues a bonus popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Holoville.HOTween;

using CytaVan.Core;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Utils;
using Zendanor.Award;


namespace Zendanor
{
    public class GUIDailyTaskPlate : MonoBehaviour
    {
        [SerializeField]
        GUIDailyTaskItem[] items;
        [SerializeField]
        tk2dTextMesh txtAwardCookies;
        [SerializeField]
        tk2dSprite awardSprite;
        [SerializeField]
        Transform AwardPlate;

        /// <summary>
        /// Reward shown on the plate and paid by GainAward, set through SetAward.
        /// </summary>
        MiniGames.AwardEnum awardType;
        int awardCount;


        #region Private funcs
        int itemsCount;
        List<GameTask> tasks;

        bool allDailyComplete;
        #endregion


        #region Properties
        public bool AllDailyComplete
        {
            get { return allDailyComplete; }
        }
        #endregion

        #region Public funcs
        public int LoadTasks()
        {
            itemsCount = 0;

            int tasksCompleted = 0;

            int position = -1;

            // The fetched list is kept whole, including null and NONE entries, so taskListPosition
            // can index it directly.
            tasks = MonoSingleton<GameTaskController>.Instance.GetSeriesyMissions().ToList();

            // The plate reward is reset to 100 cookies on every load.
            SetAward(MiniGames.AwardEnum.COOKIE, 100);

            foreach (GameTask gt in tasks)
            {
                position++;
                if (gt == null || gt.DailyState == (int)DailyTaskState.NONE)
                    continue;
                if (gt.DailyState == (int)DailyTaskState.DAILY_COMPLETE ||
                    gt.DailyState == (int)DailyTaskState.DAILY_PROCESSED)
                    tasksCompleted++;
                // Slots fill in order, so there must be at least as many slots as shown tasks.
                SwitchTaskType(gt.Condition.keyName, gt.Condition.parameters, itemsCount);
                items[itemsCount].taskListPosition = position;
                ++itemsCount;
            }

            // Example: tasks [complete, NONE, processed] give two slots and two done tasks, so the
            // result is true. A load with no shown tasks gives false.
            allDailyComplete = itemsCount == tasksCompleted && itemsCount > 0;
            return itemsCount;
        }

        public void SetAward(MiniGames.AwardEnum _awardType, int _awardCount)
        {
            awardType = _awardType;
            awardCount = _awardCount;

            txtAwardCookies.text = awardCount.ToString();

            switch (awardType)
            {
                // Only gems and cookies change the sprite. Other types keep the previous sprite
                // but still show the count.
                case MiniGames.AwardEnum.GEM:
                    awardSprite.SetSprite("icon_10gems"); break;
                case MiniGames.AwardEnum.COOKIE:
                    awardSprite.SetSprite("icon_100cookies"); break;
            }
        }

        int animationCount;

        /// <summary>
        /// Done tasks get an instant check with no animation, and open ones get an unchecked pulse.
        /// Returns how many pulses were started.
        /// </summary>
        public int AnimateChecked()
        {
            animationCount = 0;
            int ind = 0;
            foreach (GameTask gt in tasks)
            {
                if (gt == null || gt.DailyState == (int)DailyTaskState.NONE)
                    continue;
                SetChecked(ind++, gt.DailyState);
            }
            return animationCount;
        }

        bool DidCompleteAnimation;

        /// <summary>
        /// The default mode animates only tasks that just became complete and checks processed ones
        /// instantly. The all-complete mode checks processed ones, then pulses and checks every
        /// slot and also pulses the award plate.
        /// </summary>
        public void AnimateComplete(bool aimateAllComplete = false)
        {
            animationCount = 0;
            if (!aimateAllComplete)
            {
                int ind = 0;
                foreach (GameTask gt in tasks)
                {
                    if (gt == null || gt.DailyState == (int)DailyTaskState.NONE)
                        continue;
                    if (gt.DailyState == (int)DailyTaskState.DAILY_COMPLETE)
                        SetComplete(ind);
                    if (gt.DailyState == (int)DailyTaskState.DAILY_PROCESSED)
                        items[ind].SetChecked(true);
                    ind++;
                }
                // A second call to the completion handler through GameUtils.Waiting, so it also
                // runs when no task animated. The handler's flag lets only the first call take
                // effect.
                GameUtils.Waiting(1, OnCompleteAnimationCallback);
            }
            else
            {
                int ind = 0;
                foreach (GameTask gt in tasks)
                {
                    if (gt == null || gt.DailyState == (int)DailyTaskState.NONE)
                        continue;
                    if (gt.DailyState == (int)DailyTaskState.DAILY_PROCESSED)
                        items[ind].SetChecked(true);
                    ind++;
                }

                ind = 0;
                foreach (GameTask gt in tasks)
                {
                    if (gt == null || gt.DailyState == (int)DailyTaskState.NONE)
                        continue;
                    SetComplete(ind++);
                }
                Transform t = AwardPlate;
                Vector3 sc = t.localScale * 1.5f;
                TweenParms p = new TweenParms().Prop("localScale", sc);
                // The plate pulse waits 3 × 0.2 + 0.2 = 0.8 s, then scales to 1.5× over 0.22 s and
                // yoyos back.
                p.Delay(GUIDailyTaskItem.ANIMATION_TIME * 3 + 0.2f);
                p.Loops(2, LoopType.Yoyo);
                Holoville.HOTween.HOTween.To(t, GUIDailyTaskItem.ANIMATION_TIME * 1.1f, p);

                GameUtils.Waiting(2, OnCompleteAnimationCallback);
            }
        }

        void SetComplete(int ind)
        {
            Debug.Log("GUIDailyTaskItem :: SetComplete, ind = " + ind);
            // Each call takes the next stagger index, so slots pulse one after another. Each
            // finished fade also calls the completion handler.
            items[ind].Animate(animationCount++, true, OnCompleteAnimationCallback);
        }

        public void SetChecked(int ind, int DailyState, System.Action OnComplete = null)
        {
            Debug.Log("GUIDailyTaskItem :: SetChecked, state = " + (DailyTaskState)DailyState);
            // The mapping is inverted. A done state gives an instant check with no animation, and
            // any other state gives an animated pulse without a check.
            if ((DailyTaskState)DailyState == DailyTaskState.DAILY_PROCESSED ||
                (DailyTaskState)DailyState == DailyTaskState.DAILY_COMPLETE)
                SetChecked(ind, false, true);
            else
                SetChecked(ind, true, false);
        }

        void SetChecked(int ind, bool animate, bool check)
        {
            if (animate)
                items[ind].Animate(animationCount++, check);
            else if (check)
                items[ind].SetChecked(check);
        }

        void OnCompleteAnimationCallback()
        {
            OnCompleteAnimation();
        }

        bool OnCompleteAnimation()
        {
            // One-shot guard: the flag is never cleared here, so later calls on this instance do
            // nothing and return false.
            if (DidCompleteAnimation)
                return false;
            DidCompleteAnimation = true;
            Debug.LogWarning("GUIDailyTaskPlate :: OnCompleteAnimation!, allDailyComplete = " + allDailyComplete);

            foreach (GameTask gt in tasks)
            {
                if (gt == null)
                    continue;
                if ((DailyTaskState)gt.DailyState == DailyTaskState.DAILY_COMPLETE)
                {
                    // Promoted tasks show as already checked on the next panel load instead of
                    // replaying their completion animation.
                    gt.SetDailyState(DailyTaskState.DAILY_PROCESSED);
                    Debug.LogWarning("Complete task " + gt.TypeName + " was marked as " + DailyTaskState.DAILY_PROCESSED);
                }
            }

            if (allDailyComplete)
            {
                // Clearing happens before the payout, and GainAward reads only the plate's stored
                // award, not the cleared tasks.
                MonoSingleton<GameTaskController>.Instance.ClearSeriesTasks();
                GainAward();

                var AwardChooser = MonoSingleton<InsideDataController>.Instance.AwardGenerator;
                // A second reward on top of the plate reward: a main-game award is chosen,
                // generated and queued as a bonus popup.
                var mainGameAward = AwardChooser.ChooseAwardForType(AwardGenerator.BoxAwardType.MAIN_GAME);
                var award = AwardChooser.GenerateAward(mainGameAward);
                MonoSingleton<PopUpManager>.Instance.ShowNextPopUp<BonusPopupController>(award, false);

                return true;
            }
            return false;
        }

        void GainAward()
        {
            switch (awardType)
            {
                case MiniGames.AwardEnum.GEM:
                    MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCrystal(awardCount);
                    break;
                case MiniGames.AwardEnum.COOKIE:
                    MonoSingleton<PlayerDataController>.Instance.playerDataModel.AddCookie(awardCount);
                    break;
            }
        }
        #endregion

        public void OnTaskClick1()
        {
            // Each slot button maps back through taskListPosition to its task in the unfiltered
            // list.
            OnTaskClick(tasks[items[0].taskListPosition]);
        }
        public void OnTaskClick2()
        {
            OnTaskClick(tasks[items[1].taskListPosition]);
        }
        public void OnTaskClick3()
        {
            OnTaskClick(tasks[items[2].taskListPosition]);
        }

        #region Task actions
        void SwitchTaskType(string keyname, object parms, int position)
        {
            // Enum.Parse throws ArgumentException if keyname is not a GameTaskKeys name.
            GameTaskKeys gtKeyName = (GameTaskKeys)Enum.Parse(typeof(GameTaskKeys), keyname);
            switch (gtKeyName)
            {
                case GameTaskKeys.BUILD_PUZZLE_ELEMENT:
                    // Build-puzzle parameters are int[2] of {puzzleId, elementId}, and the slot
                    // icon shows the decor of that element.
                    int[] argArr = (int[])parms;
                    int puzzleId = argArr[0];
                    int elemId = argArr[1];
                    Task_BUILD_PUZZLE_ELEMENT(puzzleId, elemId, items[position].Icon);
                    break;
                default:
                    Debug.LogWarning("GUIDailyTaskItem :: SwitchTaskType :: Unsupported task key: " + keyname);
                    break;
            }

        }
        void Task_BUILD_PUZZLE_ELEMENT(int puzzleId, int elemId, tk2dSprite sprite)
        {
            PuzzleController puzzle = MonoSingleton<InsideDataController>.Instance.PuzzleManager.GetPuzzleFromId(puzzleId);
            PuzzleElement element = puzzle.Elements.Find(e => e.id == elemId);
            int decorId = element.DecorId;
            DecorCollectionUtils.SetIconById(sprite, decorId);
        }

        public void OnTaskClick(GameTask model)
        {
            // The tutorial step is checked before the state filter, so tapping a finished task
            // still reports the tap.
            if (MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
                MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitTapToConcretTask);
            if (model.DailyState == (int)DailyTaskState.DAILY_COMPLETE || model.DailyState == (int)DailyTaskState.DAILY_PROCESSED ||
                model.DailyState == (int)DailyTaskState.NONE)
                return;

            // All popups close before the task action runs.
            MonoSingleton<PopUpManager>.Instance.CloseAll();

            ExecuteTask(model.Condition.keyNameEnum, model.Condition.parameters);
        }


        void ExecuteTask(GameTaskKeys key, object parms)
        {
            switch (key)
            {
                case GameTaskKeys.BUILD_PUZZLE_ELEMENT:
                    int[] argArr = (int[])parms;
                    int puzzleId = argArr[0];
                    int elemId = argArr[1];
                    // Hands the puzzle manager the element to build. Other keys do nothing.
                    MonoSingleton<InsideDataController>.Instance.PuzzleManager.NeedBuildElement(puzzleId, elemId);
                    break;
                default:
                    break;
            }
        }
        #endregion
        public void SetIconByObjectName(string name)
        {
        }
    }
}
