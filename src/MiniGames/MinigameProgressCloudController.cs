/*
 * Progress cloud built on BaseCloudController: it maps task progress to a clipped fill height,
 * shows score against target and shakes when progress grows. Init caches the GameObject and sets
 * the badge, and it must come before Progress is set. CloneFrom copies type, target and progress
 * from another cloud without the shake.
 */
using UnityEngine;
using Holoville.HOTween;
using Zendanor.Utils;

namespace MiniGames {
    public class MinigameProgressCloudController : Zendanor.BaseCloudController {
        // progress bar params
        private const float progressValuableDelta = 0.05f;
        /// <summary>
        /// The fill spans 0.15 to 0.99 of the clip height, a usable range of 0.84, so raw 0.25 maps
        /// to 0.36.
        /// </summary>
        private const float progressOffsetBottom = 0.15f;
        private const float progressOffsetTop = 0.01f;
        
        [SerializeField]
        private tk2dClippedSprite progressSprite;
        [SerializeField]
        private tk2dSprite badge;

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
                lastRawProgress = Mathf.Min(value, 1f);
                
                // [0,1]  => [progressOffsetBottom, 1 - progressOffsetTop]
                float progress = (1f - progressOffsetTop - progressOffsetBottom) * lastRawProgress + progressOffsetBottom;
                
                // Setting any value, zero included, shows the cloud.
                go.SetActive(true);
                
                // A redraw needs the mapped fill to move by 0.05, about 0.06 of raw progress. From
                // raw 0.2 (0.318), 0.25 (0.36) is skipped, but 0.26 (0.3684) redraws.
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
                // Progress 1 with a target of 3 reads 3/3; partial values can show decimals, so
                // 0.5 of 3 reads 1.5/3.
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
            if (disableCommonMenu && go.activeSelf) {
                // The grandparent must hold a MinigamesCommonMenu, or GetComponent returns null
                // and this line throws.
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
            
            HOTween.Kill(mTransform);
            // The sign term is -1 or 1, so the 25-unit shake goes up or down at random.
            HOTween.Shake(mTransform, 2.5f, "localPosition", (Random.Range(0, 2) * 2 - 1) * Vector3.down * 25, true, 0.1f, 0.3f);
        }

        public void CloneFrom (MinigameProgressCloudController other)
        {
            Init(other.gameType, false);
            SetMaximum(other.targetTaskScore);
            // A null transform suppresses the shake for this copy and for every later change.
            mTransform = null;
            Progress = other.Progress;
        }
    }
}
