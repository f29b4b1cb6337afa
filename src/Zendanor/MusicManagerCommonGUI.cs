/*
 * Plays the interface sounds shared across scenes through the base class. Button clicks and window
 * closes use the rotating effect pool, so quick repeated taps can overlap. The resource, bubble
 * transition, bubble tap and clap sounds all go to source 0, so each one cuts off whatever that
 * source was playing.
 */
using UnityEngine;
using System;

namespace Zendanor
{
    /// <summary>
    /// Serializable, so its clip fields can be set in the Inspector when it is held as a field of a
    /// component.
    /// </summary>
    [Serializable]
    public class MusicManagerCommonGUI : MusicManager
    {
        [SerializeField]
        private AudioClip onClickGUIButton;
        [SerializeField]
        private AudioClip onCloseWindow;
        [SerializeField]
        private AudioClip onAddResources;
        [SerializeField]
        private AudioClip onTransitionBubbleDoll;
        [SerializeField]
        private AudioClip onTapBubble;
        [SerializeField]
        private AudioClip onClap;

        public void PlayOnClickGUIButton()
        {
            PlayFx(onClickGUIButton);
        }

        public void PlayCloseWindow()
        {
            PlayFx(onCloseWindow);
        }

        public void PlayOnBuyResources()
        {
            PlayFxSingle(onAddResources);
        }

        public void PlayOnTransitionBubbleDoll()
        {
            PlayFxSingle(onTransitionBubbleDoll);
        }

        public void PlayOnTapBubble()
        {
            PlayFxSingle(onTapBubble);
        }

        public void PlayOnClap()
        {
            PlayFxSingle(onClap);
        }


    }
}
