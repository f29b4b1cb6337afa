/*
 * Extends the map animation controller with moves for each mini-game and for the showroom. Each
 * PlayMG method stops the pattern coroutines, fires the trigger for the requested move, and
 * records its mini-game as the current mode. If the mode was still NONE, it also fires that
 * mini-game's idle or start trigger. Showroom moves are gated on the current state tag, while the
 * showroom idle itself is entered through SetAnimationMode. PlayRandomAnimation picks a map move
 * at random and plays it through the inherited PlayAnimation.
 */
using UnityEngine;
using Zendanor.Constants;
using Zendanor.Debugging;
using System;

namespace Zendanor {
    public class AnimationDollControllerExpansion : AnimationDollController {

        /// <summary>
        /// Passes straight through to the base class, so map moves behave exactly as in
        /// AnimationDollController.
        /// </summary>
        public override void PlayAnimation(AnimationDoll animation) {
            base.PlayAnimation(animation);
        }

        /// <summary>
        /// Only SR is handled; any other mode still stops running coroutines but fires nothing and
        /// leaves the current mode unchanged.
        /// </summary>
        public void SetAnimationMode(AnimationControllerMode mode) {
            StopAllCoroutines();
            if (_animator == null) {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationDollController : Object no contains Animator");
                return;
            }
            switch (mode) {
                case AnimationControllerMode.SR:
                    PlaySRIdle();
                    break;
            }
        }

        /// <summary>
        /// Fires the triggers that take the doll out of the given mode's state. MGP and MGRP need
        /// nothing.
        /// </summary>
        private void ExitLastMode(AnimationControllerMode mode) {
            switch (mode) {
                case AnimationControllerMode.MAP:
                    // In map mode, isIdle is set a second time when the doll is not idle and the
                    // mode is not NONE. Because a trigger is a flag, setting it twice in one frame
                    // has the same effect as setting it once.
                    if (!_animator.GetCurrentAnimatorStateInfo(0).IsTag("Idle") && CurrentMode != AnimationControllerMode.NONE)
                        _animator.SetTrigger("isIdle");
                    _animator.SetTrigger("isIdle");
                    break;
                case AnimationControllerMode.MGBR:
                    _animator.SetTrigger("isIdle");
                    break;
                // Leaving MGWL also fires the flight-start trigger unless the doll is already in
                // that state.
                case AnimationControllerMode.MGWL:
                    _animator.SetTrigger("isIdle");
                    if (!_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGWLFlightBegin"))
                        _animator.SetTrigger("isMGWLFlightBegin");
                    break;
                case AnimationControllerMode.MGP:
                    break;
                case AnimationControllerMode.MGRP:
                    break;
            }
        }

        /// <summary>
        /// The idle check below uses the mode from before this call, so the stand trigger is added
        /// only on the very first mini-game move of a doll.
        /// </summary>
        public void PlayMGBRAnimation(AnimationDollMGBR animation) {
            StopAllCoroutines();
            if (_animator == null) {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationDollController : Object no contains Animator");
                return;
            }
            switch (animation) {
                case AnimationDollMGBR.MGBRStand:
                    PlayBRStand();
                    break;
                case AnimationDollMGBR.MGBRUp:
                    PlayBRUp();
                    break;
                case AnimationDollMGBR.MGBRDown:
                    PlayBRDown();
                    break;
                case AnimationDollMGBR.MGBRGameOver:
                    PlayBRGameOver();
                    break;
            }
            // For example, a first call with MGBRUp fires isMGBRUp and then isMGBRIdle, and sets
            // the mode to MGBR. Later calls fire only the requested trigger.
            if (CurrentMode == AnimationControllerMode.NONE)
                PlayBRStand();
            CurrentMode = AnimationControllerMode.MGBR;
        }

        /// <summary>
        /// Same structure as the balloon method: the first call from NONE also fires the
        /// flight-start trigger.
        /// </summary>
        public void PlayMGWLAnimation(AnimationDollMGWL animation) {
            StopAllCoroutines();
            if (_animator == null) {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationDollController : Object no contains Animator");
                return;
            }
            switch (animation) {
                case AnimationDollMGWL.MGWLFlightBegin:
                    PlayWLBegin();
                    break;
                case AnimationDollMGWL.MGWLFlightBomb:
                    PlayWLFlightBomb();
                    break;
                case AnimationDollMGWL.MGWLFLightPlane:
                    PlayWLFlightPlane();
                    break;
                case AnimationDollMGWL.MGWLGetOut:
                    PlayWLGetOut();
                    break;
            }
            if (CurrentMode == AnimationControllerMode.NONE)
                PlayWLBegin();
            CurrentMode = AnimationControllerMode.MGWL;
        }

        /// <summary>
        /// Same structure: the first call from NONE also fires isMGPIdle, unless the doll is
        /// already in an MGPIdle state.
        /// </summary>
        public void PlayMGPAnimation(AnimationDollMGP animation) {
            StopAllCoroutines();
            if (_animator == null) {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationDollController : Object no contains Animator");
                return;
            }
            switch (animation) {
                case AnimationDollMGP.MGPIdle:
                    PlayPIdle();
                    break;
                case AnimationDollMGP.MGPCaress:
                    PlayPCaress();
                    break;
                case AnimationDollMGP.MGPDance:
                    PlayPDance();
                    break;
                case AnimationDollMGP.MGPThrow:
                    PlayPThrow();
                    break;
            }
            if (CurrentMode == AnimationControllerMode.NONE)
                PlayPIdle();
            CurrentMode = AnimationControllerMode.MGP;
        }

        /// <summary>
        /// Same structure, with MGRPIdle as the entry trigger.
        /// </summary>
        public void PlayMGRPAnimation(AnimationDollMGRP animation) {
            StopAllCoroutines();
            if (_animator == null) {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationDollController : Object no contains Animator");
                return;
            }
            switch (animation) {
                case AnimationDollMGRP.MGRPIdle:
                    PlayRPIdle();
                    break;
                case AnimationDollMGRP.MGRPFacePalm:
                    PlayRPFacePalm();
                    break;
                case AnimationDollMGRP.MGRPTurn:
                    PlayRPTurn();
                    break;
            }
            if (CurrentMode == AnimationControllerMode.NONE)
                PlayRPIdle();
            CurrentMode = AnimationControllerMode.MGRP;
        }

        /// <summary>
        /// Same structure, with MGBIdle as the entry trigger.
        /// </summary>
        public void PlayMGBAnimation(AnimationDollMGB animation) {
            StopAllCoroutines();
            if (_animator == null) {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationDollController : Object no contains Animator");
                return;
            }
            switch (animation) {
                case AnimationDollMGB.MGBIdle:
                    PlayBIdle();
                    break;
                case AnimationDollMGB.MGBKickUp:
                    PlayBKickUp();
                    break;
                case AnimationDollMGB.MGBKickMiddle:
                    PlayBKickMiddle();
                    break;
                case AnimationDollMGB.MGBKickDown:
                    PlayBKickDown();
                    break;
            }
            if (CurrentMode == AnimationControllerMode.NONE)
                PlayBIdle();
            CurrentMode = AnimationControllerMode.MGB;
        }

        /// <summary>
        /// This method never changes the current mode; only PlaySRIdle sets SR.
        /// </summary>
        public void PlaySRAnimation(AnimationDollSR animation) {
            StopAllCoroutines();
            if (_animator == null) {
                MonoLog.LogError(MonoLog.Channel.All, "AnimationDollController : Object no contains Animator");
                return;
            }
            switch (animation) {
                case AnimationDollSR.ShowHead:
                    // The three showing moves play only from a state tagged SRIdle; otherwise the
                    // request is dropped.
                    if (!_animator.GetCurrentAnimatorStateInfo(0).IsTag("SRIdle")) {
                        return;
                    }
                    PlayShowHead();
                    break;
                case AnimationDollSR.ShowDress:
                    if (!_animator.GetCurrentAnimatorStateInfo(0).IsTag("SRIdle")) {
                        return;
                    }
                    PlayShowDress();
                    break;
                case AnimationDollSR.ShowShoes:
                    if (!_animator.GetCurrentAnimatorStateInfo(0).IsTag("SRIdle")) {
                        return;
                    }
                    PlayShowShoes();
                    break;
                // Happy and Unhappy are skipped if already playing. Otherwise pending triggers are
                // cleared first, so that a queued showing move cannot follow them.
                case AnimationDollSR.Happy:
                    if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Happy")) {
                        return;
                    }
                    ResetAllTriggers();
                    PlayHappy();
                    break;
                case AnimationDollSR.Unhappy:
                    if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("Unhappy")) {
                        return;
                    }
                    ResetAllTriggers();
                    PlayUnhappy();
                    break;
            }
        }

        /// <summary>
        /// Pending triggers are cleared first. A value name is then picked at random from the
        /// AnimationDoll enum and parsed back to the value. The move it names may still be skipped
        /// by its own state check in the base class.
        /// </summary>
        public void PlayRandomAnimation() {
            ResetAllTriggers();
            String[] arr = Enum.GetNames(typeof(AnimationDoll));
            String tmpStr = arr[UnityEngine.Random.Range(0, arr.Length - 1)];
            PlayAnimation((AnimationDoll)Enum.Parse(typeof(AnimationDoll), tmpStr));
        }

        /// <summary>
        /// An already-standing doll is left alone, so repeated calls do not restart the stand.
        /// </summary>
        private void PlayBRStand() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGBallonStand")) {
                return;
            }
            _animator.SetTrigger("isMGBRIdle");
        }

        private void PlayBRUp() {
            _animator.SetTrigger("isMGBRUp");
        }

        private void PlayBRDown() {
            _animator.SetTrigger("isMGBRDown");
        }

        private void PlayBRGameOver() {
            _animator.SetTrigger("isMGBRGameOver");
        }

        private void PlayWLBegin() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGWLFlightBegin")) {
                return;
            }
            _animator.SetTrigger("isMGWLFlightBegin");
        }

        /// <summary>
        /// The flight-start trigger is also fired unless the doll is already in that state; the
        /// plane and get-out methods below do the same.
        /// </summary>
        private void PlayWLFlightBomb() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGWLFlightBomb")) {
                return;
            }
            _animator.SetTrigger("isMGWLFlightBomb");
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGWLFlightBegin")) {
                _animator.SetTrigger("isMGWLFlightBegin");
            }
        }

        private void PlayWLFlightPlane() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGWLFlightPlane")) {
                return;
            }
            _animator.SetTrigger("isMGWLFlightPlane");
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGWLFlightBegin")) {
                _animator.SetTrigger("isMGWLFlightBegin");
            }
        }

        private void PlayWLGetOut() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGWLGetOut")) {
                return;
            }
            _animator.SetTrigger("isMGWLGetOut");
            if (!_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGWLFlightBegin")) {
                _animator.SetTrigger("isMGWLFlightBegin");
            }
        }

        private void PlayPIdle() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGPIdle")) {
                return;
            }
            _animator.SetTrigger("isMGPIdle");
        }

        private void PlayPCaress() {
            _animator.SetTrigger("isMGPCaress");
        }

        private void PlayPDance() {
            _animator.SetTrigger("isMGPDance");
        }

        private void PlayPThrow() {
            _animator.SetTrigger("isMGPThrow");
        }

        private void PlayRPIdle() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGRPIdle")) {
                return;
            }
            _animator.SetTrigger("isMGRPIdle");
        }

        private void PlayRPFacePalm() {
            _animator.SetTrigger("isMGRPFacePalm");
        }

        private void PlayRPTurn() {
            _animator.SetTrigger("isMGRPTurn");
        }

        private void PlayBIdle() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("MGBIdle")) {
                return;
            }
            _animator.SetTrigger("isMGBIdle");
        }

        private void PlayBKickUp() {
            _animator.SetTrigger("isMGBKickUp");
        }

        private void PlayBKickMiddle() {
            _animator.SetTrigger("isMGBKickMiddle");
        }

        private void PlayBKickDown() {
            _animator.SetTrigger("isMGBKickDown");
        }

        /// <summary>
        /// Returns early when the current state's tag matches; otherwise it fires the trigger and
        /// sets the mode to SR, so the mode changes only when the trigger is fired.
        /// </summary>
        private void PlaySRIdle() {
            if (_animator.GetCurrentAnimatorStateInfo(0).IsTag("isSRIdle")) {
                return;
            }
            _animator.SetTrigger("isSRIdle");
            CurrentMode = AnimationControllerMode.SR;
        }

        /// <summary>
        /// These private methods share names with private ones in the base class but are separate
        /// methods, so calls made inside the base class never reach them.
        /// </summary>
        private void PlayIdle() {
            _animator.SetTrigger("isIdle");
        }

        private void PlayRun() {
            _animator.SetTrigger("isRun");
        }

        private void PlayDance() {
            _animator.SetTrigger("isDance");
        }

        private void PlayShowHead() {
            _animator.SetTrigger("isShowHead");
        }

        private void PlayShowDress() {
            _animator.SetTrigger("isShowDress");
        }

        private void PlayShowShoes() {
            _animator.SetTrigger("isShowShoes");
        }

        private void PlayBallet() {
            _animator.SetTrigger("isBallet");
        }

        private void PlayTramp() {
            _animator.SetTrigger("isTramp");
        }

        private void PlayRegard() {
            _animator.SetTrigger("isRegard");
        }

        private void PlayAirKiss() {
            _animator.SetTrigger("isAirKiss");
        }

        /// <summary>
        /// Happy and Unhappy reuse the map win and game-over triggers rather than having triggers
        /// of their own.
        /// </summary>
        private void PlayHappy() {
            _animator.SetTrigger("isWin");
        }

        private void PlayUnhappy() {
            _animator.SetTrigger("isGameOver");
        }
    }
}
