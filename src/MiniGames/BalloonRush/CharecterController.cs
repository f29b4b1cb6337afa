/*
 * Central character object. It forwards pushes to CharacterView, tilts the balloon with HOTween
 * slope tweens and runs an endless wiggle. It also counts down the helper's lifetime and spawns
 * flying bonus and loss signs. The slope follows a small state machine: RIGHT on a push, LEFT on
 * release, then MIDDLE when the left tween completes. IsPaused fans out to the view, the helper
 * and every running tween, and Update clamps the character to a floor at y = -1.2.
 */
namespace MiniGames.BalloonRush
{
    using Holoville.HOTween;
    using Holoville.HOTween.Core;
    using MiniGames.BalloonRush.Map;
    using UnityEngine;

    public class CharecterController : MonoBehaviour
    {
        /// <summary>
        /// Seconds the helper stays out; every assignment to HasAssistant restarts this count.
        /// </summary>
        public const float AssistantLifetimeConst = 5f;
        /// <summary>
        /// Base force for a push; PushUp's factor multiplies it, e.g. factor 1 sends 48 to the
        /// view.
        /// </summary>
        private const float DEFAULT_PUSH = 48;
        private const float wiggleAmplitude = 4.0f;
        private const float animateBonusTime = 0.75f;
        private const float scaleBonusTime = 0.5f;

        /// <summary>
        /// Defaults to LEFT (the first enum value), so a release does nothing until a push has set
        /// RIGHT.
        /// </summary>
        BalloonSlope _balloonSlope;

        public CharacterView CharacterModel
        {
            get { return CharModel; }
        }

        [SerializeField]
        private GameObject _effectWind;
        [SerializeField]
        private Transform _slopeRight;
        [SerializeField]
        private Transform _slopeLeft;
        [SerializeField]
        private Transform _slopeMiddle;
        [SerializeField]
        private CharAssistantScript AssistantModel;
        [SerializeField]
        private CharacterView CharModel;
        [SerializeField]
        private CharacterBonusAnimator bonusGatherSign;
        [SerializeField]
        private GameObject bonusLoseSign;
        [SerializeField]
        private Transform bonusAnimatePositionT;
        /// <summary>
        /// World position captured in Start; used as the offset each flying sign travels.
        /// </summary>
        private Vector3 bonusAnimatePosition;
        [SerializeField]
        private Transform bonusAnimator;
        private float AssistantTimeLeft;

        private bool isPaused = false;
        /// <summary>
        /// On resume the wind effect is not turned back on; it returns with the next push.
        /// </summary>
        public bool IsPaused
        {
            set
            {
                isPaused = value;
                CharModel.IsPaused = value;
                AssistantModel.IsPaused = value;
                if (value)
                {
                    if (_slopeToLeft != null) _slopeToLeft.Pause();
                    if (_slopeToMiddle != null) _slopeToMiddle.Pause();
                    if (_slopeToRight != null) _slopeToRight.Pause();
                    if (_wiggle != null) _wiggle.Pause();
                    if (_effectWind != null) _effectWind.SetActive(false);
                }
                else
                {
                    if (_slopeToLeft != null) _slopeToLeft.Play();
                    if (_slopeToMiddle != null) _slopeToMiddle.Play();
                    if (_slopeToRight != null) _slopeToRight.Play();
                    if (_wiggle != null) _wiggle.Play();
                }
            }
        }

        private Tweener wiggleWiggleWiggle;
        private Sequence _sequenceSlopeToRight;
        private Sequence _sequenceSlopeToLeft;
        private Sequence _sequenceSlopeToMiddle;
        private Tweener _slopeToRight;
        private Tweener _slopeToLeft;
        private Tweener _slopeToMiddle;
        private Tweener _wiggle;
        private Tweener _shake;

        private bool hasAssistant;
        /// <summary>
        /// The setter always kills the helper's blink, sets its active state and resets the timer,
        /// even when assigning false. Activation runs the helper's OnEnable, which starts its bonus
        /// scan.
        /// </summary>
        public bool HasAssistant
        {
            get
            {
                return hasAssistant;
            }
            set
            {
                AssistantModel.OnHide();
                AssistantModel.gameObject.SetActive(value);
                hasAssistant = value;
                AssistantTimeLeft = AssistantLifetimeConst;
            }
        }

        public void PushUp(float value = 1)
        {
            if (isPaused)
            {
                return;
            }
            // Starts the upward tilt as well as the physical push.
            CharModel.PushUp(DEFAULT_PUSH * value);
            PlaySlopeRight();
            if (_effectWind != null)
            {
                _effectWind.SetActive(true);
            }
        }

        public void OnPushDown()
        {
            if (isPaused)
            {
                return;
            }
            // Only tilts back if the balloon is currently tilted right.
            PlaySlopeLeft();
            if (_effectWind != null)
            {
                _effectWind.SetActive(false);
            }
        }
        public void SetInvulnerableForSec( float sec)
        {
            CharModel.SetInvulnerableForSec( sec);
        }

        void Awake()
        {
        }

        void Start()
        {
            PlayWiggle();

            // Re-applies the current flag through the setter, so the helper's active state and
            // timer match it from the start.
            HasAssistant = hasAssistant;

            // These objects are templates; AnimateBonusSign clones and activates copies, so the
            // originals stay hidden.
            bonusGatherSign.gameObject.SetActive(false);
            bonusLoseSign.SetActive(false);
            bonusAnimatePosition = bonusAnimatePositionT.position;
        }

        void Update()
        {
            if (isPaused)
            {
                return;
            }
            // The countdown runs even without a helper; once negative it stays negative until
            // HasAssistant is assigned again.
            AssistantTimeLeft -= Time.deltaTime;
            if (AssistantTimeLeft < 0)
            {
                HasAssistant = false;
            }
            else
                   if (AssistantTimeLeft < 1)
            {
                AssistantModel.StartBlink();
            }

            // Hard floor: the character is never left below y = -1.2 after an unpaused frame.
            if (CharModel.transform.position.y < -1.2)
            {
                CharModel.transform.position = new Vector3(CharModel.transform.position.x, -1.2f, CharModel.transform.position.z);
            }
        }

        /// <summary>
        /// Starts tilted 4 degrees about z and swings to the right-slope rotation and back every 2
        /// s, endlessly.
        /// </summary>
        void AnimateWiggle()
        {
            transform.localEulerAngles = new Vector3(0, 0, wiggleAmplitude);
            TweenParms parms = new TweenParms()
                .Prop("localRotation", _slopeRight.transform.localRotation);
            parms.Loops(-1, LoopType.Yoyo);
            parms.Ease(EaseType.EaseInOutSine);
            wiggleWiggleWiggle = HOTween.To(transform, 2.0f, parms);
        }

        private void PlaySlopeRight()//Сделал через хаутвин для наглядности и простоты данных значений.
        {
            // Acts only when not already tilted right. All slope tweens are killed first so two
            // never fight over the same rotation.
            if (_balloonSlope != BalloonSlope.RIGHT)
            {
                if (_slopeToLeft != null) _slopeToLeft.Kill();
                if (_slopeToMiddle != null) _slopeToMiddle.Kill();
                if (_slopeToRight != null) _slopeToRight.Kill();

                TweenParms _parmsSlopeRight = new TweenParms()
                    .Prop("localRotation", _slopeRight.transform.localRotation);
                _parmsSlopeRight.Ease(EaseType.EaseOutBack);
                _slopeToRight = HOTween.To(CharModel.Baloon.transform, 1.0f, _parmsSlopeRight);
                _balloonSlope = BalloonSlope.RIGHT;
            }
        }

        private void PlaySlopeLeft()//Сделал через хаутвин для наглядности и простоты данных значений.
        {
            if (_balloonSlope == BalloonSlope.RIGHT)
            {
                if (_slopeToLeft != null) _slopeToLeft.Kill();
                if (_slopeToMiddle != null) _slopeToMiddle.Kill();
                if (_slopeToRight != null) _slopeToRight.Kill();

                // Above y = -1.5 the tilt mirrors past centre: y and z are negated and scaled by
                // 1.5. E.g. (0, 0.1, 0.2, 0.98) targets (0, -0.15, -0.3, 0.98), and completion
                // chains to the middle slope.
                if (CharModel.transform.position.y > -1.5f)
                {
                    TweenParms _parmsSlopeLeft = new TweenParms()
                        .Prop("localRotation",
                            new Quaternion(
                                CharModel.Baloon.transform.localRotation.x,
                                -CharModel.Baloon.transform.localRotation.y * 1.5f,
                                -CharModel.Baloon.transform.localRotation.z * 1.5f,
                                CharModel.Baloon.transform.localRotation.w));
                    _parmsSlopeLeft.Ease(EaseType.EaseInOutQuad);
                    _parmsSlopeLeft.OnComplete(a => PlaySlopeMiddle(), (object[])null);
                    _slopeToLeft = HOTween.To(CharModel.Baloon.transform, 1.0f, _parmsSlopeLeft);
                    _balloonSlope = BalloonSlope.LEFT;
                }
                else
                {
                    // Near the bottom the left swing is skipped. The state is still set to LEFT
                    // because PlaySlopeMiddle acts only from LEFT.
                    _balloonSlope = BalloonSlope.LEFT;
                    PlaySlopeMiddle();
                }

            }
        }

        private void PlaySlopeMiddle() //Сделал через хаутвин для наглядности и простоты данных значений.
        {
            // Reached only from LEFT, either after the left tween completes or directly from the
            // low-altitude branch.
            if (_balloonSlope == BalloonSlope.LEFT)
            {
                if (_slopeToLeft != null) _slopeToLeft.Kill();
                if (_slopeToMiddle != null) _slopeToMiddle.Kill();
                if (_slopeToRight != null) _slopeToRight.Kill();

                TweenParms _parmsSlopeMiddle = new TweenParms()
                    .Prop("localRotation", _slopeMiddle.transform.localRotation);
                _parmsSlopeMiddle.Ease(EaseType.EaseInOutQuad);
                _slopeToMiddle = HOTween.To(CharModel.Baloon.transform, 1.0f, _parmsSlopeMiddle);
                _balloonSlope = BalloonSlope.MIDDLE;
            }
        }

        /// <summary>
        /// Moves the balloon model 5 units forward and back every 0.5 s, forever. _wiggle is kept
        /// so pause can stop it.
        /// </summary>
        private void PlayWiggle() //Сделал через хаутвин для наглядности и простоты данных значений.
        {
            TweenParms _parmsWiggle = new TweenParms()
                .Prop("localPosition", CharModel.BaloonModel.transform.localPosition + Vector3.forward * 5f);
            _parmsWiggle.Loops(-1, LoopType.Yoyo);
            _parmsWiggle.Ease(EaseType.EaseInOutQuad);
            _wiggle = HOTween.To(CharModel.BaloonModel.transform, 0.5f, _parmsWiggle);
        }

        public void PlayShake(TweenDelegate.TweenCallback _callBack)
        {
            // A new shake is refused while the previous one is still running, so shakes never
            // stack.
            if (_shake != null && !_shake.isComplete) return;//ужас, но нужно, спасибо хаутвину

            // Swings the balloon 35 degrees about z and back: two yoyo loops of 0.25 s each, with
            // the callback after both.
            TweenParms _parmsShake = new TweenParms()
                .Prop("localRotation", CharModel.Baloon.transform.localRotation * Quaternion.Euler(new Vector3(0, 0, -35)));
            if (_callBack != null)
                _parmsShake.OnComplete(_callBack);
            _parmsShake.Loops(2, LoopType.Yoyo);
            _parmsShake.Ease(EaseType.EaseOutQuart);
            _shake = HOTween.To(CharModel.Baloon.transform, 0.25f, _parmsShake);
        }

        public void OnBonus(AwardEnum bonus)
        {
            AnimateBonusSign(bonusGatherSign.gameObject, bonus);
        }

        public void OnBump()
        {
            // A bump always shows the loss sign; COOKIE matters only if that sign carries a
            // CharacterBonusAnimator.
            AnimateBonusSign(bonusLoseSign, AwardEnum.COOKIE);
        }

        /// <summary>
        /// The clone grows from zero to full size in 0.5 / 3 × 2 ≈ 0.33 s. Over 0.75 s it moves and
        /// is then destroyed. The true flag makes the move relative, so it travels by the
        /// bonusAnimatePosition vector rather than to that point.
        /// </summary>
        private void AnimateBonusSign(GameObject signObj, AwardEnum bonus)
        {
            GameObject tempObj = (GameObject)Instantiate(signObj, signObj.transform.position, Quaternion.identity);
            var sign = tempObj.transform;
            sign.localScale = Vector3.zero;
            HOTween.To(sign, scaleBonusTime / 3 * 2, "localScale", Vector3.one, false, EaseType.EaseOutBack, 0)
                .ApplyCallback(CallbackType.OnComplete, () =>
                {
                });
            HOTween.To(sign, animateBonusTime, "position", bonusAnimatePosition, true, EaseType.EaseOutQuad, 0)
                .ApplyCallback(CallbackType.OnComplete, () =>
                {
                    Destroy(sign.gameObject);
                });
            // Signs with a CharacterBonusAnimator are activated through OnShow, which also sets
            // icon and label; others are simply activated.
            var com = sign.GetComponent<CharacterBonusAnimator>();
            if (com != null)
            {
                com.OnShow(bonus);
                return;
            }
            sign.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Tilt states of the balloon used by the slope tweens; LEFT is the default value.
    /// </summary>
    public enum BalloonSlope
    {
        LEFT,
        RIGHT,
        MIDDLE
    }
}
