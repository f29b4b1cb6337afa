/*
 * Drives the helper that collects bonuses on its own. When enabled, it finds all bonus items and
 * sorts them left to right. A coroutine then tweens the helper's y to each bonus ahead of it, one
 * at a time, waiting until that bonus has crossed the helper's x before taking the next. After the
 * list is done it rescans every 0.1 s while active. Pausing freezes the current move tween and the
 * blink sequence.
 */
using Holoville.HOTween;
using MiniGames.BalloonRush.Map;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGames.BalloonRush
{
    public class CharAssistantScript : MonoBehaviour
    {
        private Renderer modelRender;
        [SerializeField]
        private float ANIMATION_TIME = 0.8f;
        private bool _isPaused = false;
        /// <summary>
        /// Write-only; the stored flag also lets MoveToBonusY create new tweens already paused.
        /// </summary>
        public bool IsPaused
        {
            set
            {
                _isPaused = value;
                if (blinkTweener != null && blinkTweener.IsTweening(mTransform))
                {
                    if (value)
                    {
                        blinkTweener.Pause();
                    }
                    else
                    {
                        blinkTweener.Play();
                    }
                }
                if (CurrentTween != null)
                {
                    if (value)
                    {
                        CurrentTween.Pause();
                    }
                    else
                    {
                        CurrentTween.Play();
                    }
                }
            }
        }
        private Transform mTransform;
        private Color originColor;
        private Tweener CurrentTween;
        private Sequence blinkTweener;
        void OnEnable()
        {
            // Runs on every activation; the renderer is looked up once, and originColor is the
            // colour blinking returns to.
            mTransform = transform;
            if (modelRender == null)
            {
                modelRender = GetComponentInChildren<SkinnedMeshRenderer>();
            }
            if (modelRender != null)
            {
                originColor = modelRender.material.color;
            }

            GetBonusesOnMap();
        }

        /// <summary>
        /// Called by CharecterController before it changes the helper's active state, so a running
        /// blink does not outlive it.
        /// </summary>
        public void OnHide()
        {
            if (blinkTweener != null)
            {
                blinkTweener.Kill();
            }
        }

        private void GetBonusesOnMap()
        {



            // Rebuilt on each call, so bonuses spawned since the last scan are picked up.
            var Bonuses = FindObjectsOfType<MapBonusAbstractItemBR>();
            List<MapBonusAbstractItemBR> sortedBonuses = new List<MapBonusAbstractItemBR>(Bonuses);

            // Ascending local x, so the nearest bonuses on the left are targeted first.
            sortedBonuses.Sort((x, y) =>
            {
                var localPosition = x.transform.localPosition;

                return localPosition.x.CompareTo(y.transform.localPosition.x);
            });

            // Coroutines cannot start on an inactive object; this also ends the Invoke-driven
            // rescan loop once the helper is hidden.
            if (gameObject.activeSelf)
            {
                StartCoroutine("CollectItemes", sortedBonuses);
            }
        }
        private IEnumerator CollectItemes(List<MapBonusAbstractItemBR> bonuses)
        {
            int bonusListPosition = 0;
            // Read once; only y is ever tweened here, so the helper's x is treated as fixed while
            // the bonuses move past it.
            float currentX = mTransform.position.x;
                   
            foreach (MapBonusAbstractItemBR bonus in bonuses)
            {
                
                Transform tBonus = bonus.transform;
                // Bonuses already at or behind the helper, and inactive ones, are skipped without
                // a move.
                if (tBonus.position.x <= currentX
                    ||  ! tBonus.gameObject.activeSelf )
                {
                    bonusListPosition++;
                    continue;
                }               
                MoveToBonusY(tBonus.position.y);
                // Checks once per frame. A collected bonus is moved to x = -10 by OnTriggerEnter,
                // which ends this wait.
                while (tBonus.position.x > currentX) { yield return 0; }                              
                bonusListPosition++;
            }
            // The list is finished; schedule a fresh scan and sort instead of looping here.
            Invoke("GetBonusesOnMap", 0.1f);
            yield return 0;
        }

        public void StartBlink()
        {
            if (modelRender != null)
            {

                // Each loop fades to white and back in 0.2 s; five yoyo loops make about one
                // second of flashing.
                blinkTweener = new Sequence(new SequenceParms().Loops(5, LoopType.Yoyo));
                blinkTweener.Append(HOTween.To(modelRender.material, 0.1f, "color", Color.white));

                blinkTweener.Append(HOTween.To(modelRender.material, 0.1f, "color", originColor));

                blinkTweener.Play();
            }
        }


        void OnTriggerEnter(Collider other)
        {

            if (other.gameObject.GetComponent<MapRandomBonusBR>() != null || other.gameObject.GetComponent<MapBonusAssistant>() != null)
            {
                // Moving the item to x = -10 puts it behind the helper, so the wait loop in
                // CollectItemes stops on it.
                other.transform.position = new Vector3(-10, 0, 0);
                other.gameObject.GetComponent<MapItemBR>().OnTrigger();
            }
        }

        private void MoveToBonusY(float y)
        {
            TweenParms parms = new TweenParms();
            // PlugVector3Y tweens only the y component of position, leaving x and z untouched.
            parms.Prop("position", new Holoville.HOTween.Plugins.PlugVector3Y(y));
            // Cleared on completion, so pausing later does not touch a finished tween.
            parms.OnComplete(() => CurrentTween = null);

            CurrentTween = HOTween.To(mTransform, ANIMATION_TIME, parms);
            if (_isPaused)
            {
                CurrentTween.Pause();
            }
        }
    }
}
