/*
 * Drives a pet's Animator through triggers and can lift the model between a ground position and a
 * flight position. PlayAnimation and PlayPatternIdle both stop running coroutines first, so
 * choosing an animation ends the random idle loop and the other way round. Most one-shot
 * animations also fire isIdle when the pet is in a Run state, so the animator can leave running.
 * Both positions are captured on awake from the model's local position; IsFlying snaps between
 * them, while MoveUp and MoveDown tween between them with reusable HOTween sequences.
 */
using System.Collections;
using Holoville.HOTween;
using Zendanor.Constants;
using Zendanor.Debugging;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Zendanor
{
    public class AnimationPetController : AnimationCharControllerBase
    {
        /// <summary>
        /// The flight position is this many units above the ground position captured on awake.
        /// </summary>
        const float HEIGHT_FLIGHT = 5f;

        [SerializeField]
        bool _isFlying = false;
        Vector3 _posGround;
        Vector3 _posFly;

        Sequence _moveUp;
        Sequence _moveDown;

        public bool IsFlying
        {
            get { return _isFlying; }
            set
            {
                // The setter snaps the model at once, with no tween.
                _isFlying = value;
                CheckIsFlying();
            }
        }

        protected override void OnAwake()
        {
            // The sequences are built first because they record _posGround and _posFly, which
            // CheckIsFlying then applies.
            InitSequences();
            CheckIsFlying();
        }

        void CheckIsFlying()
        {
            if (_isFlying)
            {
                _animator.gameObject.transform.localPosition = _posFly;
            }
            else
            {
                _animator.gameObject.transform.localPosition = _posGround;
            }
        }

        public void PlayPatternIdle()
        {
            // Stops any earlier pattern so only one idle loop runs.
            StopAllCoroutines();

            if (_animator == null)
            {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationPetController : Object no contains Animator");
                return;
            }

            StartCoroutine("PatternIdle");
        }

        public void PlayAnimation(AnimationPet animation)
        {
            StopAllCoroutines();

            if (_animator == null)
            {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationPetController : Object no contains Animator");
                return;
            }

            switch (animation)
            {
                case AnimationPet.IDLE:
                    PlayIdle();
                    break;
                case AnimationPet.IDLE1:
                    PlayIdle1();
                    break;
                case AnimationPet.IDLE2:
                    PlayIdle2();
                    break;
                case AnimationPet.RUN:
                    PlayRun();
                    break;
                case AnimationPet.DROP:
                    PlayDrop();
                    break;
                case AnimationPet.WIN:
                    PlayWin();
                    break;
                case AnimationPet.GAMEOVER:
                    PlayGameOver();
                    break;
            }
        }

        void PlayIdle()
        {
            // Skips the trigger while already in an Idle-tagged state, so the idle is not
            // restarted.
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle")) return;

            _animator.SetTrigger("isIdle");
        }

        void PlayIdle1()
        {
            _animator.SetTrigger("isIdle1");
            // Run is left through isIdle, so both triggers are set when the pet is running.
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run"))
                _animator.SetTrigger("isIdle");
        }

        void PlayIdle2()
        {
            _animator.SetTrigger("isIdle2");
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run"))
                _animator.SetTrigger("isIdle");
        }

        void PlayRun()
        {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run")) return;

            _animator.SetTrigger("isRun");
        }

        void PlayDrop()
        {
            _animator.SetTrigger("isDrop");
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run"))
                _animator.SetTrigger("isIdle");
        }

        void PlayWin()
        {
            _animator.SetTrigger("isWin");
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run"))
                _animator.SetTrigger("isIdle");
        }

        void PlayGameOver()
        {
            _animator.SetTrigger("isGameOver");
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run"))
                _animator.SetTrigger("isIdle");
        }

        public IEnumerator PatternIdle()
        {
            float delay = 0;
            int numAnim = 0;

            while (true)
            {
                // Random.Range with ints excludes the max, so numAnim is 2 or 3: 3 plays Idle1 and
                // waits about 6 s, and 2 plays Idle2 and waits about 4 s.
                numAnim = Random.Range(2, 4);

                delay = (numAnim * 2) + Time.deltaTime;

                switch (numAnim)
                {
                    case 3:
                        PlayIdle1();
                        break;
                    case 2:
                        PlayIdle2();
                        break;
                }
                yield return new WaitForSeconds(delay);
            }
        }

        void InitSequences()
        {
            float durationMoveUp = 0.5f;
            float durationMoveDown = 1f;

            // Captured once, so later changes to the model's local position do not move these
            // targets.
            _posGround = _animator.transform.localPosition;
            _posFly = _animator.transform.localPosition + Vector3.up * HEIGHT_FLIGHT;

            _moveUp = new Sequence(new SequenceParms());
            _moveDown = new Sequence(new SequenceParms());

            _moveUp.Append(HOTween.To(_animator.transform, durationMoveUp, "localPosition", _posFly, false, EaseType.EaseInOutSine,0f));
            _moveDown.Append(HOTween.To(_animator.transform, durationMoveDown, "localPosition", _posGround, false, EaseType.EaseInOutSine,0f));

            // The sequences stay alive after completing, so MoveUp and MoveDown can replay them.
            _moveUp.autoKillOnComplete = false;
            _moveDown.autoKillOnComplete = false;
        }

        void MoveUp()
        {
            // The opposite sequence is paused and rewound first, so two tweens never drive
            // localPosition at the same time.
            _moveDown.Pause();
            _moveDown.Rewind();
            _moveUp.Play();
        }

        void MoveDown()
        {
            _moveUp.Pause();
            _moveUp.Rewind();
            _moveDown.Play();
        }
    }
}
