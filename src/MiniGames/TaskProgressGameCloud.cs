/*
 * Task progress cloud for a mini-game. A clipped sprite fills upward as Progress rises, a badge
 * shows the game's icon and a text shows score out of target. Init must run first, because it
 * caches the GameObject that the Progress setter activates. SetMaximum sets the target, each
 * positive Progress change shakes the cloud, and CloneFrom copies another cloud without shaking.
 */
using UnityEngine;
using Holoville.HOTween;
using Zendanor.Utils;

namespace MiniGames {
    public class TaskProgressGameCloud : MonoBehaviour {
        // progress bar params
        private const float progressValuableDelta = 0.05f;
        /// <summary>
        /// The margins keep the fill inside the cloud art: raw 0 shows 0.15 of the clip height and
        /// raw 1 shows 0.99.
        /// </summary>
        private const float progressOffsetBottom = 0.15f;
        private const float progressOffsetTop = 0.01f;
        
        [SerializeField]
        private tk2dClippedSprite progressSprite;
        [SerializeField]
        private tk2dSprite badge;
        [SerializeField]
        private Transform doneSprite;

        [SerializeField]
        private tk2dTextMesh progressMaximum;
        
        private Transform mTransform;
        private GameObject go;
        private MiniGameEnum gameType;
        private float lastProgress = 0f;
        private float lastRawProgress = 0f;
        private int targetTaskScore = 1;
        
        public float Progress {
            get {
                return lastRawProgress;
            }
            set {
                // Progress is capped at 1 only; values below 0 are not raised.
                lastRawProgress = Mathf.Min(value, 1f);
                
                // [0,1]  => [progressOffsetBottom, 1 - progressOffsetTop]
                float progress = (1f - progressOffsetTop - progressOffsetBottom) * lastRawProgress + progressOffsetBottom;
                
                go.SetActive(true);
                
                // Positive changes under 0.05 of clip height are skipped, though the raw value
                // above is already stored. From raw 0.5 (0.57) to 0.55 (0.612) the difference is
                // 0.042, so neither the fill nor the text updates. Zero always applies, so Reset
                // always redraws.
                if(value > 0 && Mathf.Abs(lastProgress - progress) < progressValuableDelta) {
                    return;
                }
                lastProgress = progress;
                
                if(value > 0f) {
                    ShakeOnChange();
                }
                
                Rect clipRect = progressSprite.ClipRect;
                clipRect.height = progress;
                progressSprite.ClipRect = clipRect;
                // The text uses the uncapped value times the target, so 0.5 with a target of 10
                // reads 5/10.
                progressMaximum.text = (value * targetTaskScore) + "/" + targetTaskScore.ToString();
            }
        }
        
        private void Awake() {
            mTransform = transform;
            progressMaximum.gameObject.SetActive(false);
        }

        public void Init(MiniGameEnum _gameType, bool disableCommonMenu = true) {
            gameType = _gameType;
            go = gameObject;
            MinigameBadgeCollectionUtils.SetCloudIconById(badge, gameType);
            
            // Hide scoreplate on each cloud item
            // This should be done because asset contain non setted prefab for cloud, all clouds who dont use this component will be disabled
            if (disableCommonMenu && go.activeSelf) {
                transform.parent.parent.GetComponent<MinigamesCommonMenu>().DisableScorePlate();
            }
        }
        
        public void Reset() {
            Progress = 0f;
        }
        
        public void SetMaximum(int value) {
            targetTaskScore = value;
            progressMaximum.text = "0/" + value.ToString();
        }
        
        private void ShakeOnChange () {
            if (mTransform == null) return;
            
            // Killing running tweens first stops shakes from stacking. Random.Range(0, 2) gives 0
            // or 1, so the sign term is -1 or 1 and the shake offset is 25 units up or down at
            // random.
            HOTween.Kill(mTransform);
            HOTween.Shake(mTransform, 2.5f, "localPosition", (Random.Range(0, 2) * 2 - 1) * Vector3.down * 25, true, 0.1f, 0.3f);
        }

        public void CloneFrom (TaskProgressGameCloud other)
        {
            Init(other.gameType, false);
            SetMaximum(other.targetTaskScore);
            // Clearing mTransform makes ShakeOnChange return early, so copying the progress does
            // not shake, and later updates on this cloud stay still too.
            mTransform = null;
            Progress = other.Progress;
        }
        
        public void PulseDoneSprite (float duration) {
            doneSprite.gameObject.SetActive(true);
            
            // Tweens the scale from zero up to the sprite's current scale over the given duration.
            HOTween.From(doneSprite, duration, "localScale", Vector3.zero);
        }
    }
}
