/*
 * Map scene sound: a looping theme, effects for map taps, building, the doll chooser, the shop and
 * windows, a cheer, and a random cloud pop. Nearly all effects go through the rotating pool so
 * they can overlap; only the window-close sound uses the single source 0. PlayInstaedMusic
 * interrupts the theme with a one-shot clip, and a coroutine on the Init host brings the theme
 * back at the saved position.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Zendanor
{
    [Serializable]
    public class MusicManagerMap : MusicManager
    {
        [SerializeField]
        private AudioClip music;
        [SerializeField]
        private AudioClip onTapMG;
        [SerializeField]
        private AudioClip onTapOKBuild;
        [SerializeField]
        private AudioClip onTapCancelBuild;
        [SerializeField]
        private AudioClip onDeletMapItem;
        [SerializeField]
        private AudioClip onTapMapDoll;
        [SerializeField]
        private AudioClip onChooseDollInChooser;
        [SerializeField]
        private AudioClip onOpenDollChooser;
        [SerializeField]
        private AudioClip onCloseDollChooser;
        [SerializeField]
        private AudioClip onOpenPopupTaskAward;
        [SerializeField]
        private AudioClip onOpenShop;
        [SerializeField]
        private AudioClip onCloseShop;
        [SerializeField]
        private AudioClip onClickGUIButton;
        [SerializeField]
        private AudioClip onCloseWindow;
        [SerializeField]
        private AudioClip onTapMapBonusCookie;
        [SerializeField]
        private AudioClip cheers;
        [SerializeField]
        private AudioClip[] pop;

        private float musicClipProgress = 0f;
        private bool isPlayMusicDelayed = true;
        private Coroutine playMusicDelayedCoroutine;

        public virtual void PlayBackgroundMusic(float time = 0)
        {
            // Clearing the flag and stopping the stored coroutine cancel a pending return from
            // PlayInstaedMusic, so a direct call takes over.
            isPlayMusicDelayed = false;
            if (playMusicDelayedCoroutine != null)
            {
                lMonoBehaviour.StopCoroutine(playMusicDelayedCoroutine);
                playMusicDelayedCoroutine = null;
            }
            // A time of 0 means resume from musicClipProgress, which PlayInstaedMusic saved when
            // it interrupted the theme.
            if (time.Equals(0))
                time = musicClipProgress;

            // When the theme is already the current clip nothing restarts, so repeated calls don't
            // jump back.
            if (audioSourceMusic.clip != music)
            {
                audioSourceMusic.loop = true;
                audioSourceMusic.clip = music;
                audioSourceMusic.time = time;
                audioSourceMusic.Play();
            }
        }

        public void PlayOnTapMG()
        {
            PlayFx(onTapMG);
        }

        public void PlayOnTapOKBuild()
        {
            PlayFx(onTapOKBuild);
        }

        public void PlayOnTapCancelBuild()
        {
            PlayFx(onTapCancelBuild);
        }

        public void PlayOnDeletMapItem()
        {
            PlayFx(onDeletMapItem);
        }

        public void PlayOnTapMapDoll()
        {
            PlayFx(onTapMapDoll);
        }

        public void PlayOnChooseDollInChooser()
        {
            PlayFx(onChooseDollInChooser);
        }

        public void PlayOnOpenDollChooser()
        {
            PlayFx(onOpenDollChooser);
        }

        public void PlayOnCloseDollChooser()
        {
            PlayFx(onCloseDollChooser);
        }

        public void PlayOnOpenPopupTaskAward()
        {
            PlayFx(onOpenPopupTaskAward);
        }

        public void PlayOnOpenShop()
        {
            PlayFx(onOpenShop);
        }

        public void PlayOnCloseShop()
        {
            PlayFx(onCloseShop);
        }

        public void PlayOnClickGUIButton()
        {
            PlayFx(onClickGUIButton);
        }

        public void PlayOnCloseWindow()
        {
            // Uses source 0, so a new close sound cuts off the previous one instead of overlapping
            // it.
            PlayFxSingle(onCloseWindow);
        }

        public void PlayOnTapMapBonusCookie()
        {
            PlayFx(onTapMapBonusCookie);
        }

        public void PlayCheers()
        {
            PlayFx(cheers);
        }

        public void PlayCloudPop()
        { 
            // Integer Random.Range excludes the upper bound, so any pop clip can be picked; the
            // array needs at least one entry.
            PlayFx(pop[UnityEngine.Random.Range(0, pop.Length)]);
        }

        public void PlayInstaedMusic(AudioClip clip)
        {
            // A one-shot over another one-shot takes over its pending return to the theme.
            if (playMusicDelayedCoroutine != null)
                lMonoBehaviour.StopCoroutine(playMusicDelayedCoroutine);
            // Saves the position only while the theme is playing, so a one-shot that interrupts
            // another one-shot keeps the theme's earlier position.
            if (audioSourceMusic.clip == music)
                musicClipProgress = audioSourceMusic.time;

            audioSourceMusic.loop = false;
            audioSourceMusic.clip = clip;
            audioSourceMusic.Play();

            isPlayMusicDelayed = true;
            // Waits 98% of the clip length, e.g. 4.9 s for a 5 s clip, so the theme restarts just
            // before the clip ends.
            playMusicDelayedCoroutine = lMonoBehaviour.StartCoroutine(PlayMusicDelayed(clip.length * 0.98f));
        }

        IEnumerator PlayMusicDelayed(float time)
        {
            yield return new WaitForSeconds(time);
            // The flag is false if PlayBackgroundMusic ran in the meantime, so a cancelled return
            // does nothing.
            if (isPlayMusicDelayed)
                PlayBackgroundMusic();
        }
    }
}
