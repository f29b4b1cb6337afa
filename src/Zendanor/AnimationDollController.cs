/*
 * Drives the doll's map animations by firing Animator triggers and bools. Most of its methods look
 * at the tag of the current state on layer 0 before firing, so a request is ignored or adjusted
 * depending on what the doll is already playing. PlayAnimation is the main entry point; it stops
 * any running pattern coroutine and records that the controller is now in MAP mode. PatternIdle
 * and PatternRun are endless coroutines that keep firing random idle moves or ballet runs until
 * another public call stops all coroutines.
 */
using UnityEngine;
using System.Collections;
using Zendanor.Constants;
using Zendanor.Debugging;
using CytaVan.Core;

namespace Zendanor {

    public class AnimationDollController : AnimationCharControllerBase {

        /// <summary>
        /// NONE until the first PlayAnimation call or mini-game call; the idle move and the derived
        /// mini-game methods treat NONE as a fresh start.
        /// </summary>
        private AnimationControllerMode _currentMode = AnimationControllerMode.NONE;

        protected AnimationControllerMode CurrentMode {
            get { return _currentMode; }
            set { _currentMode = value; }
        }

        /// <summary>
        /// Started by name so that StopAllCoroutines in any later Play call ends it; without an
        /// Animator the call is logged and nothing starts.
        /// </summary>
        public void PlayPatternIdle() {
            StopAllCoroutines();
            if (_animator == null) {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationDollController : Object no contains Animator");
                return;
            }
            StartCoroutine("PatternIdle");
        }

        public void PlayPatternRun() {
            StopAllCoroutines();
            if (_animator == null) {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationDollController : Object no contains Animator");
                return;
            }
            StartCoroutine("PatternRun");
        }

        /// <summary>
        /// Stopping coroutines first means a direct request always replaces a running idle or run
        /// pattern. The mode is set to MAP after the switch, so a move that reads the mode during
        /// this call still sees the previous one.
        /// </summary>
        public virtual void PlayAnimation(AnimationDoll animation) {
            StopAllCoroutines();
            if (_animator == null) {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationDollController : Object no contains Animator");
                return;
            }
            switch (animation) {
                case AnimationDoll.IDLE:
                    PlayIdle();
                    break;
                case AnimationDoll.IDLE1:
                    PlayIdle1();
                    break;
                case AnimationDoll.WAVEHAND:
                    PlayWaveHand();
                    break;
                case AnimationDoll.RUN:
                    PlayRun();
                    break;
                case AnimationDoll.RUNBALLET:
                    PlayRunBallet();
                    break;
                case AnimationDoll.WIN:
                    PlayWin();
                    break;
                case AnimationDoll.GAMEOVER:
                    PlayGameOver();
                    break;
                case AnimationDoll.BOW:
                    PlayBow();
                    break;
                case AnimationDoll.LOOKAROUND:
                    PlayLookAround();
                    break;
                case AnimationDoll.LOOKDRESS:
                    PlayLookDress();
                    break;
                case AnimationDoll.WHIRL:
                    PlayWhirl();
                    break;
                case AnimationDoll.SAD:
                    PlaySad();
                    break;
                case AnimationDoll.THINKING:
                    PlayThinking();
                    break;
                case AnimationDoll.CALL:
                    PlayCall();
                    break;
                case AnimationDoll.FLIRT:
                    PlayFlirt();
                    break;
            }
            // Set even when the requested move was skipped by its state check, so later calls
            // always treat the doll as being in map mode.
            CurrentMode = AnimationControllerMode.MAP;
        }

        /// <summary>
        /// On the very first call, while the mode is still NONE, idle is fired only if the doll is
        /// running. After that it always fires and also turns off the ballet-while-running flag.
        /// </summary>
        private void PlayIdle() {
            if (CurrentMode == AnimationControllerMode.NONE && !_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run"))
                return;
            _animator.SetTrigger("isIdle");
            _animator.SetBool("isBalletInRun", false);
        }

        /// <summary>
        /// When the doll is running, the extra isIdle trigger is also fired; PlayWin and
        /// PlayGameOver repeat this pattern.
        /// </summary>
        private void PlayIdle1() {
            _animator.SetTrigger("isIdle1");
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run")) {
                _animator.SetTrigger("isIdle");
            }
        }

        private void PlayWaveHand() {
            _animator.SetTrigger("isWaveHand");
        }

        /// <summary>
        /// Nothing happens if the doll is already running, unless the next state is tagged
        /// WaveHand. The isRun trigger is skipped while in a RunBallet state, but isBalletInRun is
        /// always set to true.
        /// </summary>
        private void PlayRun() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run") && !_animator.GetNextAnimatorStateInfo(0).IsTag("WaveHand"))
                return;
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsTag("RunBallet"))
                _animator.SetTrigger("isRun");
            _animator.SetBool("isBalletInRun", true);
        }

        /// <summary>
        /// The ballet flag follows the current state: true while in a Run state, false otherwise.
        /// </summary>
        private void PlayRunBallet() {
            _animator.SetTrigger("isRunBallet");
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run")) {
                _animator.SetBool("isBalletInRun", true);
            }
            else {
                _animator.SetBool("isBalletInRun", false);
            }
        }

        private void PlayWin() {
            _animator.SetTrigger("isWin");
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run")) {
                _animator.SetTrigger("isIdle");
            }
        }

        private void PlayGameOver() {
            _animator.SetTrigger("isGameOver");
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Run")) {
                _animator.SetTrigger("isIdle");
            }
        }

        /// <summary>
        /// This move and the others below it fire only from a state tagged Idle; a call made during
        /// a run or another move is simply ignored.
        /// </summary>
        private void PlayBow() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle")) {
                _animator.SetTrigger("isBow");
            }
        }

        private void PlayLookAround() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle")) {
                _animator.SetTrigger("isLookAround");
            }
        }

        private void PlayLookDress() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle")) {
                _animator.SetTrigger("isShowDress");
            }
        }

        private void PlayWhirl() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle")) {
                _animator.SetTrigger("isWhirl");
            }
        }

        private void PlaySad() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle")) {
                _animator.SetTrigger("isSad");
            }
        }

        private void PlayThinking() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle")) {
                _animator.SetTrigger("isThinking");
            }
        }

        private void PlayCall() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle")) {
                _animator.SetTrigger("isCall");
            }
        }

        private void PlayFlirt() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle")) {
                _animator.SetTrigger("isFlirt");
            }
        }

        /// <summary>
        /// Each loop waits, then plays one of three idle moves, then waits again for a time based
        /// on which move was chosen.
        /// </summary>
        public IEnumerator PatternIdle() {
            float delay = 0;
            int numAnim = 0;
            while (true) {
                // The int overload of Random.Range(1, 3) gives 1 or 2, and 0.5 to 2.5 is added to
                // it, so the wait before each move is between 1.5 and 4.5 seconds.
                yield return new WaitForSeconds((int)Random.Range(1, 3) + Random.Range(0.5f, 2.5f));
                // The int overload of Random.Range excludes the top, so numAnim is 2, 3 or 4. For
                // example, 3 plays Idle1 and then waits 6 seconds plus one frame's deltaTime.
                numAnim = Random.Range(2, 5);
                delay = numAnim * 2 + Time.deltaTime;
                switch (numAnim) {
                    case 3:
                        PlayIdle1();
                        break;
                    case 4:
                        PlayWin();
                        break;
                    case 2:
                        PlayWaveHand();
                        break;
                }
                yield return new WaitForSeconds(delay);
            }
        }

        /// <summary>
        /// Starts a run once. The interval is chosen once as an int from 5 to 14 seconds and then
        /// repeats, firing a ballet run each time it elapses.
        /// </summary>
        public IEnumerator PatternRun() {
            float delay = Random.Range(5, 15);
            PlayRun();
            while (true) {
                yield return new WaitForSeconds(delay);
                PlayRunBallet();
            }
        }

        /// <summary>
        /// Clears pending triggers so that a queued move cannot fire after a new one is requested;
        /// the showroom Happy and Unhappy moves call this before firing.
        /// </summary>
        public void ResetAllTriggers() {
            _animator.ResetTrigger("isIdle");
            _animator.ResetTrigger("isIdle1");
            _animator.ResetTrigger("isWaveHand");
            _animator.ResetTrigger("isWin");
            _animator.ResetTrigger("isGameOver");
            _animator.ResetTrigger("isRun");
            _animator.ResetTrigger("isRunBallet");
            _animator.ResetTrigger("SRIdle");
            _animator.ResetTrigger("isWin");
            _animator.ResetTrigger("isGameOver");
            _animator.ResetTrigger("isShowHead");
            _animator.ResetTrigger("isShowDress");
            _animator.ResetTrigger("isShowShoes");
        }
    }
}
