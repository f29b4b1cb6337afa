/*
 * Cookie-shaped countdown bar. OnStart subscribes to TimerController events: the percentage tick
 * picks one of the cookie sprite frames, the seconds tick sets the label, and the finish event
 * hides the bar. Each call to OnStart adds the handlers again.
 */
namespace MiniGames.BalloonRush.GUI
{
    using UnityEngine;

    public class CoockieProgressBar : MonoBehaviour
    {

        [SerializeField]
        private TimerController TimerController;
        [SerializeField]
        private tk2dSprite ProgressBar;
        [SerializeField]
        private tk2dTextMesh ProgressText;

        /// <summary>
        /// Frames run from 0 (full, at progress 1) to 12 (at progress 0), so thirteen sprite names
        /// are needed.
        /// </summary>
        private const int MaxProgress = 12;

        public float Progress
        {
            set
            {
                // Progress 1 gives 12 - 11 - 1 = 0, and 0.5 gives 12 - 5 - 1 = 6. Without the
                // 0.001 offset, exactly 1 would produce frame -1. Progress 0 gives 12 - (-1) - 1 =
                // 12.
                var frame = MaxProgress - Mathf.FloorToInt(MaxProgress * (value - 0.001f)) - 1;
                var newFrameName = string.Format(PROGRESS_SPRITE_NAME_MASK, frame);
                ProgressBar.SetSprite(newFrameName);
            }
        }
        private const string PROGRESS_SPRITE_NAME_MASK = "timer_cookie{0}";
        public string ProgressTime
        {
            set
            {
                ProgressText.text = value;
            }
        }

        /// <summary>
        /// Reactivates the bar, since OnTimerFinished hides it.
        /// </summary>
        public void OnStart()
        {
            ProgressBar.gameObject.SetActive(true);
            TimerController.OnTimerFinished += OnTimerFinished;
            TimerController.OnTimerTick += OnTimerTick;
            TimerController.OnSecondsTick += OnSecondsTick;
            TimerController.OnTimerStoped += OnTimerStoped;
        }

        void OnDisabled()
        {
            TimerController.OnTimerFinished -= OnTimerFinished;
            TimerController.OnTimerTick -= OnTimerTick;
            TimerController.OnSecondsTick -= OnSecondsTick;
            TimerController.OnTimerStoped -= OnTimerStoped;
        }

        /// <summary>
        /// Shows the full cookie (frame 0) and clears the time label.
        /// </summary>
        public void Reset()
        {
            this.Progress = 1f;
            this.ProgressTime = string.Empty;
        }

        void OnTimerFinished()
        {
            this.ProgressBar.gameObject.SetActive(false);
        }

        void OnTimerStoped()
        {

        }

        /// <summary>
        /// The timer's fraction drives the frame through the Progress setter.
        /// </summary>
        void OnTimerTick(float percent)
        {
            this.Progress = percent;
        }

        void OnSecondsTick(int secondsLast, string prettyFormat)
        {
            ProgressTime = prettyFormat;
        }
    }
}
