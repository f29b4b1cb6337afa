/*
 * Showroom sound: a looping theme, plus purchase, doll-choice, equip, chooser and button effects
 * that all go through the rotating pool. PlayInstaedMusic plays a one-shot clip on the music
 * source and saves the theme's position. It then starts a coroutine on the Init host that returns
 * to the theme shortly before the clip ends, unless PlayBackgroundMusic has run in between.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Zendanor.Showroom
{
    [Serializable]
    public class MusicManagerShowroom : MusicManager
    {
        [SerializeField]
        private AudioClip music;
        [SerializeField]
        private AudioClip onClickGUIButton;
        [SerializeField]
        private AudioClip onBuyGarment;
        [SerializeField]
        private AudioClip onChooseDoll;
        [SerializeField]
        private AudioClip onEquip;
        [SerializeField]
        private AudioClip onOpenDollChooser;
        [SerializeField]
        private AudioClip onCloseDollChooser;

        private float musicClipProgress = 0f;
        private bool isPlayMusicDelayed = true;
        private Coroutine playMusicDelayedRoutine;

        public void PlayOnClickGUIButton()
        {
            PlayFx(onClickGUIButton);
        }

        public void PlayOnBuy()
        {
            PlayFx(onBuyGarment);
        }

        public void PlayOnChooseDoll()
        {
            PlayFx(onChooseDoll);
        }

        public void PlayOnEquipped()
        {
            PlayFx(onEquip);
        }

        public void PlayOnOpenDollChooser()
        {
            PlayFx(onOpenDollChooser);
        }

        public void PlayOnCloseDollChooser()
        {
            PlayFx(onCloseDollChooser);
        }

        public virtual void PlayBackgroundMusic(float time = 0)
        {
            isPlayMusicDelayed = false;
            if (playMusicDelayedRoutine != null)
                lMonoBehaviour.StopCoroutine(playMusicDelayedRoutine);
            // A time of 0 means resume from the saved theme position in musicClipProgress.
            if (time.Equals(0))
                time = musicClipProgress;

            // If the theme is already set, the call leaves it playing where it is.
            if (audioSourceMusic.clip != music)
            {
                audioSourceMusic.loop = true;
                audioSourceMusic.clip = music;
                audioSourceMusic.time = time;
                audioSourceMusic.Play();
            }
        }

        public void PlayInstaedMusic(AudioClip clip)
        {
            // A one-shot over another one-shot takes over its pending return to the theme.
            if (playMusicDelayedRoutine != null)
                lMonoBehaviour.StopCoroutine(playMusicDelayedRoutine);
            if (audioSourceMusic.clip == music)
                musicClipProgress = audioSourceMusic.time;

            // Looping is turned off so the one-shot stops at its end instead of repeating.
            audioSourceMusic.loop = false;
            audioSourceMusic.clip = clip;
            audioSourceMusic.Play();

            isPlayMusicDelayed = true;
            // 98% of the clip length, e.g. 19.6 s for a 20 s clip.
            playMusicDelayedRoutine = lMonoBehaviour.StartCoroutine(PlayMusicDelayed(clip.length * 0.98f));
        }

        IEnumerator PlayMusicDelayed(float time)
        {
            yield return new WaitForSeconds(time);
            if (isPlayMusicDelayed)
                PlayBackgroundMusic();
        }
    }
}
