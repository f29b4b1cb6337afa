/*
 * Drives the ball through a repeating kick cycle. A leftward drag launches it toward the doll, a
 * collision with the doll sends it toward a second target and counts a return, and touching the
 * floor or leaving the field ends the current streak. A private state value gates each step: kicks
 * are accepted only in READY, returns are counted only after a user kick, and drops are counted
 * only in READY or REFLECTED_LOCKED. Reset puts the ball back, tweens it to a start x and reopens
 * it, kicking it automatically once per level. Pause freezes the rigidbody and every running
 * tween, and OnFinishLevel reports drops, best streak and total returns.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Zendanor;
using Zendanor.Constants;
using CytaVan.Core;
using CytaVan.Utils;

using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Core.Easing;

namespace MiniGames.Ball
{
public class BallController : MonoBehaviour
{
    /// <summary>
    /// Normal sphere radius, restored on every user kick toward the doll and on every reset.
    /// </summary>
    private const float COLLIDER_SIZE = 0.8f;
    /// <summary>
    /// Larger radius set after a return, so the ball is easier to tap while it flies back.
    /// </summary>
    private const float COLLIDER_SIZE_FOR_CLICK = 1.1f;
    /// <summary>
    /// Cached from Physics.gravity.y in Start, so it is negative, and ShootingCalc uses whatever
    /// gravity was in effect at that moment.
    /// </summary>
    private float Gravity;
    /// <summary>
    /// ShootingCalc divides this by 50, giving a base speed factor of 4.
    /// </summary>
    private float ForceMult = 200;

    private float animationTime = 1.4f;

    [SerializeField]
    private tk2dSprite sprite;

    [SerializeField]
    private Transform targetDoll;

    [SerializeField]
    private Transform targetBall;

    [SerializeField]
    private Transform targetResetPosition;

    [SerializeField]
    private HandTutorScript HelpingHand;

    [SerializeField]
    private MGBallAssistantScript Assistant;

    [SerializeField]
    private tk2dSprite aura;

    private SphereCollider mCollider;

    private MG5MusicManager MusicManager;
    private ParticlesController ParticlesController;

    /// <summary>
    /// Делегат для обработки событий попадания в корзину
    /// </summary>
    /// <param name="count">Колво попаданий</param>
    /// <returns>Приз дали</returns>
    public delegate bool OnBallKickEvent(int count);

    /// <summary>
    /// Событие попадания в корзину
    /// </summary>
    public OnBallKickEvent OnBallKick;

    /// <summary>
    /// Counted only by OnDrop and cleared by OnStartLevel.
    /// </summary>
    private int BallDrops = 0;
    /// <summary>
    /// Current run of returns; zeroed by every counted drop and by OnFinishLevel.
    /// </summary>
    private int HitsInARow = 0;
    private int MaxHitsInARow = 0;
    private int TotalHits = 0;
    private bool first = true;

    private Rigidbody mRigidbody;
    private Transform mTransform;

    private ParabolicTweenExtension ParabTween;

    /// <summary>
    /// Local position the ball is put back to at each reset.
    /// </summary>
    private Vector3 origin;

    /// <summary>
    /// World x that the reset tween moves the ball to before it becomes kickable.
    /// </summary>
    private float resetX;
    private float LowestPosition;

    /// <summary>
    /// Velocities saved when pausing and written back on resume; Reset zeroes them so a stale value
    /// is never restored.
    /// </summary>
    private Vector3 pausedSpeed;
    private Vector3 pausedAngSpeed;
    private bool isPaused;

    public void SetMusicManager(MG5MusicManager m) { MusicManager = m; }
    public void SetParticlesController(ParticlesController particlesController) { this.ParticlesController = particlesController; }

    /// <summary>
    /// The flag is stored before OnPause runs, because OnPause reads the field rather than its
    /// argument.
    /// </summary>
    public bool IsPaused
    {
        set
        {
            isPaused = value;
            OnPause(value);
        }
    }

    /// <summary>
    /// NONE covers the reset trip, READY accepts a kick, USER_KICKED_LOCKED is the flight toward
    /// the doll, and REFLECTED_LOCKED is the trip back before the ball reopens.
    /// </summary>
    private enum BallState
    {
        NONE,
        READY,
        USER_KICKED_LOCKED,
        REFLECTED_LOCKED,
    }
    /// <summary>
    /// Starts locked, so no kick is accepted until the first reset tween completes.
    /// </summary>
    private BallState _state = BallState.USER_KICKED_LOCKED;

    /// <summary>
    /// Every assignment goes through OnChangeState, which fades the aura for every state except
    /// READY.
    /// </summary>
    private BallState State
    {
        set
        {
            _state = value;
            OnChangeState(value);
        }
    }

    /// <summary>
    /// Leaves the rigidbody alone if Start has not yet cached it. Freezing all constraints holds
    /// the ball in place. Resuming restores only the X/Y rotation and Z position locks, then puts
    /// the saved velocities back.
    /// </summary>
    private void OnPause(bool pause)
    {
        if (mRigidbody)
        {
            HelpingHand.IsPaused = isPaused;

            if (isPaused)
            {
                pausedSpeed = mRigidbody.velocity;
                pausedAngSpeed = mRigidbody.angularVelocity;
                mRigidbody.constraints = RigidbodyConstraints.FreezeAll;
            }
            else
            {
                mRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
                mRigidbody.velocity = pausedSpeed;
                mRigidbody.angularVelocity = pausedAngSpeed;
            }
        }
        // The reset tween, the assistant run and the highlight sequence are paused as well, so the
        // ball cannot reopen or change colour during a pause.
        if (resetBallAnimation != null)
        {
            if (isPaused) resetBallAnimation.Pause();
            else resetBallAnimation.Play();
        }
        Assistant.IsPaused = isPaused;

        if (HighlightBallSequence != null)
        {
            if (isPaused) HighlightBallSequence.Pause();
            else HighlightBallSequence.Play();
        }
    }

    /// <summary>
    /// READY keeps whatever highlight is already running; every other state fades it out.
    /// </summary>
    private void OnChangeState(BallState state)
    {
        bool disableHightlight = true;
        switch (state)
        {
            case BallState.NONE:                disableHightlight = true;   break;
            case BallState.READY:               disableHightlight = false;  break;
            case BallState.REFLECTED_LOCKED:    disableHightlight = true;   break;
            case BallState.USER_KICKED_LOCKED:  disableHightlight = true;   break;
        }

        if (disableHightlight)
        {
            HightlightBall(false);
        }
    }

    /// <summary>
    /// True from OnStartLevel until the first accepted kick; the reset tween's completion callback
    /// checks it to kick the ball automatically.
    /// </summary>
    bool ForceFirstKick = true;
    void Start()
    {
        mTransform = transform;
        mRigidbody = GetComponent<Rigidbody>();
        mCollider = GetComponent<SphereCollider>();

        origin = mTransform.localPosition;
        LowestPosition = CalculateLowestPosition();

        ParabTween = MonoSingleton<ParabolicTweenExtension>.Instance;
        resetX = targetResetPosition.position.x;

        Gravity = Physics.gravity.y;
    }

    Sequence HighlightBallSequence;

    /// <summary>
    /// Any current sequence is killed first. With false, the aura fades to transparent over 0.4 s
    /// and its object stays active. With true, it starts red at alpha 0.4, then tweens to yellow at
    /// 0.5 and to green at 0.6, 0.7 s each. When the sequence finishes, its reference is dropped so
    /// that pausing no longer touches it.
    /// </summary>
    void HightlightBall(bool colorize)
    {
        if (HighlightBallSequence != null)
        {
            HighlightBallSequence.Kill();
            HighlightBallSequence = null;
        }
        if (!colorize)
        {
            aura.gameObject.SetActive(true);
            HighlightBallSequence = new Sequence();
            HighlightBallSequence.Append(HOTween.To(aura, 0.4f, "color", Color.clear));
            HighlightBallSequence.Play();
        }
        else
        {
            HighlightBallSequence = new Sequence();

            Color c;
            c =             Color.red    ; c.a = 0.4f;
            aura.color = c;
            aura.gameObject.SetActive(true);

            c =             Color.yellow ; c.a = 0.5f;
            HighlightBallSequence.Append(HOTween.To(aura, 0.7f, "color", c));

            c =             Color.green  ; c.a = 0.6f;
            HighlightBallSequence.Append(HOTween.To(aura, 0.7f, "color", c));

            HighlightBallSequence.AppendCallback(()=>{ HighlightBallSequence = null; });
            HighlightBallSequence.Play();
        }
    }

    /// <summary>
    /// Height of the ball's centre when it rests on the object named floor: the top edge of the
    /// floor collider plus the sphere radius. For example, a floor at y -3 with a collider 1 unit
    /// tall and a radius of 0.5 gives -3 + 0.5 + 0.5 = -2.
    /// </summary>
    private float CalculateLowestPosition()
    {
        Transform floor = GameObject.Find("floor").transform;
        float fy = floor.position.y + floor.GetComponent<Collider>().bounds.size.y / 2;
        float br = transform.GetComponent<SphereCollider>().radius;
        return fy + br;
    }

    public void OnLeaveField()
    {
        Reset();
    }

    /// <summary>
    /// Counts only while the ball is READY or on its way back, so contact during a user kick or
    /// during the reset trip leaves the streak intact. It records the best streak, clears the
    /// current one and reports 0 to listeners, which resets the on-screen counter.
    /// </summary>
    public void OnDrop()
    {
        if (_state == BallState.READY || _state == BallState.REFLECTED_LOCKED)
        {
            BallDrops++;
            MaxHitsInARow = Mathf.Max(MaxHitsInARow, HitsInARow);
            HitsInARow = 0;
            if (OnBallKick != null)
            OnBallKick(HitsInARow);
        }
    }

    private int helpingHandLimit = 0;

    Tweener resetBallAnimation;
    /// <summary>
    /// Runs OnDrop first, so a ball lost on its way back ends the streak. It then stops the ball,
    /// puts it back at its origin with the normal radius and holds it in NONE. It also sends the
    /// assistant pet out and tweens only the ball's x to resetX over 2 s.
    /// </summary>
    private void Reset()
    {
        OnDrop();
        mRigidbody.isKinematic = true;
        pausedSpeed = Vector3.zero;
        pausedAngSpeed = Vector3.zero;
        mRigidbody.velocity = Vector3.zero;
        mRigidbody.angularVelocity = Vector3.zero;
        mTransform.localPosition = origin;
        mCollider.radius = COLLIDER_SIZE;
        helpingHandLimit = 0;
        State = BallState.NONE;
        Assistant.OnReset();
        resetBallAnimation = HOTween.To(mTransform, 2.0f, new TweenParms().Prop("position", new PlugVector3X(resetX)));
        // On arrival the ball becomes READY. On the first reset of a level it is kicked at once
        // with a leftward direction, which takes the doll branch of OnUserKick.
        resetBallAnimation.ApplyCallback(CallbackType.OnComplete, () => 
        {
            mRigidbody.isKinematic = false;
            State = BallState.READY;
            if (ForceFirstKick)
            {
                OnUserKick(-Vector2.one);
            }
            resetBallAnimation = null;
        });
    }

    /// <summary>
    /// Начать игру
    /// </summary>
    public void OnStartLevel()
    {
        ForceFirstKick = true;
        Reset();
        this.gameObject.SetActive(true);

        // These counters are cleared after Reset, so any drop that Reset itself counts does not
        // carry into the new level.
        BallDrops = 0;
        MaxHitsInARow = 0;
    }

    /// <summary>
    /// Окончить игру
    /// </summary>
    /// <returns>Результат попадания в корзину {Колво непопаданий, Колво попаданий подряд, Общее колво попаданий за все время}</returns>
    public int[] OnFinishLevel()
    {
        // A streak still running at the end counts toward the best; the ball is then deactivated,
        // which also stops its coroutines.
        MaxHitsInARow = Mathf.Max(MaxHitsInARow, HitsInARow);
        HitsInARow = 0;
        Debug.Log("Ball :: OnFinishLevel, MaxHitsInARow = " + MaxHitsInARow + ", TotalHits = " + TotalHits);

        this.gameObject.SetActive(false);

        int[] result = { BallDrops, MaxHitsInARow, TotalHits };
        return result;
    }

    /// <summary>
    /// Always redirects the ball toward targetBall, but counts a return only when the ball arrived
    /// from a user kick, so other bounces off the doll never score. The listener's answer chooses
    /// the prize effect or the plain one.
    /// </summary>
    public void OnBallReflect(Vector2 kickGlobalPos)
    {
        CalculateVelosityToTarget(new Vector2(1, 1), targetBall.position, false);

        if (_state != BallState.USER_KICKED_LOCKED)
            return;

        MusicManager.PlayBallHit();

        TotalHits++;
        HitsInARow++;

        if (OnBallKick( HitsInARow )) // попадание в корзину
        {
            this.ParticlesController.ShowEffect(MGBallEffectStorage.Instance.Effect_DollKickPrize, mTransform.position);
        }
        else
        {
            this.ParticlesController.ShowEffect(MGBallEffectStorage.Instance.Effect_DollKick, mTransform.position);
        }
        State = BallState.REFLECTED_LOCKED;
        // A coroutine cannot start on an inactive object, so the unlock is scheduled only while
        // the ball is active.
        if (gameObject.activeSelf)
            StartCoroutine("ReflectAndUnlockDelayed", 0.7f);
        mCollider.radius = COLLIDER_SIZE_FOR_CLICK;
        HightlightBall(true);
    }

    /// <summary>
    /// Waits the given time, then keeps waiting through any pause before reopening the ball. The
    /// hand hint plays on the first four unlocks after each reset, while the limit counts 0 through
    /// 3.
    /// </summary>
    private IEnumerator ReflectAndUnlockDelayed(float sec)
    {
        yield return new WaitForSeconds(sec);
        while (isPaused) yield return 0;
        State = BallState.READY;
        if (helpingHandLimit++ < 4)
            HelpingHand.AnimateOnce();
    }

    /// <summary>
    /// Пользовательское направление удара.
    /// </summary>
    /// <param name="direction">Направление удара.</param>
    public void OnUserKick(Vector2 direction)
    {
        // Ignored unless the ball is READY, so drags during a flight, a return or the reset trip
        // do nothing.
        if (_state != BallState.READY)
        {
            return ;
        }

        State = BallState.USER_KICKED_LOCKED;

        ForceFirstKick = false;

        // Only a leftward drag launches the ball, aimed 0.1 below the doll. Any other drag leaves
        // the velocity alone and reopens the ball 0.1 s later through the same coroutine, which
        // may also replay the hand hint.
        if (direction.x < 0)
        {
            mCollider.radius = COLLIDER_SIZE;
            CalculateVelosityToTarget(new Vector2(-1, 1), targetDoll.position + Vector3.up * -0.1f, true);
            MusicManager.PlayBallHit();
            this.ParticlesController.ShowEffect(MGBallEffectStorage.Instance.Effect_BallKick, mTransform.position);
        }
        else
        {
            StartCoroutine("ReflectAndUnlockDelayed", 0.1f);
        }
    }

    private void CalculateVelosityToTarget(Vector2 direction, Vector2 position, bool byUser)
    {
        Vector2 ballMotion = ShootingCalc(direction, position, byUser);
        mRigidbody.velocity = ballMotion;
    }

    /// <summary>
    /// Starts from a random base velocity of 0.8–0.9 times direction x and 0.7–0.8 times direction
    /// y, with y raised 1.5 times for user kicks, all times 4; for a user kick that is about (-3.4,
    /// 4.5). It scales this by t and checks how high the ball would be at the target's x. It then
    /// moves t against the sign of that miss in steps that shrink by 1.5, for up to 7 passes or
    /// until the miss is under 0.1.
    /// </summary>
    private Vector2 ShootingCalc(Vector2 direction, Vector2 target, bool byUser)
    {
        Vector3 myPos = mTransform.position;
        float dx = target.x - myPos.x;

        float force_x = UnityEngine.Random.Range(0.8f, 0.9f) * direction.x;
        float force_y = UnityEngine.Random.Range(0.7f, 0.8f) * direction.y * (byUser ? 1.5f : 1f);
        Vector2 impulsVelocity = (new Vector2(force_x, force_y) * ForceMult / 50);

        float t = 1.0f;
        float forceDir = 0.5f;
        bool prevAboveZ = false;
        float error = 0;
        for (int i = 0; i < 7; i++)
        {
            if ((Mathf.Abs(error) > 0) == prevAboveZ)
                forceDir /= 1.5f;

            prevAboveZ = Mathf.Abs(error) > 0;

            t -= Mathf.Sign(error) * forceDir;

            impulsVelocity = new Vector2(force_x, force_y) * ForceMult / 50 * t;
            // Peak height is y + vy² / (-2g); with g = -4, vy = 4 and y = 0 that gives 2.
            float maxYValue = myPos.y + impulsVelocity.y * impulsVelocity.y / (-2 * Gravity);
            // Above a peak of 3.2, vy is divided by peak/1.3 and vx multiplied by peak/1.6; a peak
            // of 4 divides vy by about 3.08 and multiplies vx by 2.5. The base forces are changed
            // too, so later passes keep the flatter throw.
            if (maxYValue > 3.2f)
            {
                impulsVelocity.y /= (maxYValue / 1.3f);
                impulsVelocity.x *= (maxYValue / 1.6f);
                force_y /= (maxYValue / 1.3f);
                force_x *= (maxYValue / 1.6f);
                maxYValue = myPos.y + impulsVelocity.y * impulsVelocity.y / (-2 * Gravity);

            }


            // Faster than 7 units/s sideways, the throw is slowed by 1.3 and lifted by 1.1, again
            // in the base forces as well.
            if (Mathf.Abs(impulsVelocity.x) > 7)
            {
                impulsVelocity.y *= 1.1f;
                impulsVelocity.x /= 1.3f;
                force_y *= 1.1f;
                force_x /= 1.3f;
                maxYValue = myPos.y + impulsVelocity.y * impulsVelocity.y / (-2 * Gravity);

            }

            // Time to reach the target's x, then the height the ball would have there; the error
            // is positive when the ball would pass above the target.
            float overallFlightTime = dx / (impulsVelocity.x);
            float targetValue = myPos.y + impulsVelocity.y * overallFlightTime + Gravity * overallFlightTime * overallFlightTime / 2;
            error = targetValue - target.y;
            if (Mathf.Abs(error) < 0.1f)
                break;
        }
        return impulsVelocity;
    }
}
}
