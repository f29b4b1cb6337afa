/*
 * Doll shop sound: a looping theme on the music source, plus button, purchase and doll-choice
 * effects through the rotating pool. It can also interrupt the theme with a one-shot clip.
 * PlayInstaedMusic saves the theme's position, plays the clip once, and starts a coroutine on the
 * Init host that calls PlayBackgroundMusic near the clip's end. Calling PlayBackgroundMusic
 * directly before then clears isPlayMusicDelayed, so the pending return does nothing.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Zendanor
{
    [Serializable]
    public class MusicManagerDollShop : MusicManager
    {
        [SerializeField]
        private AudioClip music;
        [SerializeField]
        private AudioClip onClickGUIButton;
        [SerializeField]
        private AudioClip onBuyDoll;
        [SerializeField]
        private AudioClip onChooseDollForPlay;

        private float musicClipProgress = 0f;
        private bool isPlayMusicDelayed = true;
        private Coroutine playMusicDelayedCoroutine;

        public void PlayOnClickGUIButton()
        {
            PlayFx(onClickGUIButton);
        }

        public void PlayOnBuyDoll()
        {
            PlayFx(onBuyDoll);
        }

        public void PlayOnChooseDollForPlay()
        {
            PlayFx(onChooseDollForPlay);
        }

        public virtual void PlayBackgroundMusic(float time = 0)
        {
            isPlayMusicDelayed = false;
            if (playMusicDelayedCoroutine != null)
            {
                lMonoBehaviour.StopCoroutine(playMusicDelayedCoroutine);
                playMusicDelayedCoroutine = null;
            }
            // A time of 0 means resume from the saved theme position.
            if (time.Equals(0))
                time = musicClipProgress;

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
            if (playMusicDelayedCoroutine != null)
                lMonoBehaviour.StopCoroutine(playMusicDelayedCoroutine);
            if (audioSourceMusic.clip == music)
                musicClipProgress = audioSourceMusic.time;

            audioSourceMusic.loop = false;
            audioSourceMusic.clip = clip;
            audioSourceMusic.Play();

            isPlayMusicDelayed = true;
            // Waits 98% of the clip, e.g. 9.8 s for a 10 s clip, so the theme returns just before
            // the clip ends.
            playMusicDelayedCoroutine = lMonoBehaviour.StartCoroutine(PlayMusicDelayed(clip.length * 0.98f));
        }

        IEnumerator PlayMusicDelayed(float time)
        {
            yield return new WaitForSeconds(time);
            if (isPlayMusicDelayed)
                PlayBackgroundMusic();
        }
    }
}
