/*
 * Base for per-scene sound, holding one music source and a pool of effect sources. Init must run
 * before the rest: it stores the host MonoBehaviour that subclasses use for coroutines, sets the
 * volume field and registers with the MusicSettings singleton. OnDestroy unregisters and mutes
 * both music and effects. Effects take their volume from MusicSettings.VolumeSoundFX. PlayFx
 * rotates through sources 1 onward so overlapping sounds don't cut each other off, while
 * PlayFxSingle keeps source 0 for sounds that replace one another.
 */
using System;
using UnityEngine;
using CytaVan.Core;

namespace Zendanor
{
    public class MusicManager
    {
        protected const float DEFAULT_VOLUME = 0.7f;
        protected float Volume;

        // Audio source 4 music 
        [SerializeField]
        protected AudioSource audioSourceMusic;

        // First AudioSource is for common used.
        [SerializeField]
        protected AudioSource[] audioSourcesFx;

        /// <summary>
        /// Next pooled source for PlayFx; it starts at 1 and wraps back to 1, so PlayFx never uses
        /// source 0.
        /// </summary>
        private int currAudioId = 1;
        /// <summary>
        /// When false, PlayFxInSource returns before touching the source, so no effect plays.
        /// </summary>
        public bool Enabled = true;
        protected MonoBehaviour lMonoBehaviour;

        public virtual void Init(MonoBehaviour mb)
        {
            lMonoBehaviour = mb;
            Volume = DEFAULT_VOLUME;
            MonoSingleton<MusicSettings>.Instance.AddMusicManager(this);
        }

        public void OnDestroy()
        {
            MonoSingleton<MusicSettings>.Instance.RemoveMusicManager(this);

            SetMusicVolume(0f);
            SetSoundFXVolume(0f);
        }

        /// <summary>
        /// A paused source keeps its non-zero time, so the resume pass finds the same sources in
        /// use and Play continues from where they stopped.
        /// </summary>
        public virtual void OnPause(bool pause)
        {
            if (pause)
            {
                foreach (var sFx in audioSourcesFx)
                {
                    if (IsAudioInUse(sFx))
                        sFx.Pause();
                }
            }
            else
            {
                foreach (var sFx in audioSourcesFx)
                {
                    if (IsAudioInUse(sFx))
                        sFx.Play();
                }
            }
        }

        /// <summary>
        /// A source counts as busy when it has a clip and its time is neither 0 nor the clip's full
        /// length; a stopped source reads 0 and is skipped.
        /// </summary>
        protected bool IsAudioInUse(AudioSource s)
        {
            return s.clip != null && !s.time.Equals(0) && !s.time.Equals(s.clip.length);
        }

        protected void PlayFxInSource(AudioClip clip, AudioSource source)
        {
            PlayFxInSource(clip, source, MonoSingleton<MusicSettings>.Instance.VolumeSoundFX);
        }

        private void PlayFxInSource(AudioClip clip, AudioSource source, float volume)
        {
            if (!Enabled)
                return;

            source.clip = clip;
            source.volume = volume;
            source.Play();
        }

        /// <summary>
        /// Always plays in source 0; the id argument isn't read.
        /// </summary>
        protected void PlayFxSingle(AudioClip clip, int id = 0)
        {
            AudioSource source = audioSourcesFx[0];
            if (source != null)
                PlayFxInSource(clip, source, MonoSingleton<MusicSettings>.Instance.VolumeSoundFX);
        }

        protected void PlayFx(AudioClip clip)
        {
            PlayFx(clip, 1);
        }

        //player one sound
        protected void PlayFx(AudioClip clip, float volume)
        {
            // With four sources, currAudioId runs 1, 2, 3, 1, and so on; a null slot logs a
            // warning and leaves the index where it is.
            AudioSource source = audioSourcesFx[currAudioId];
            if (source != null)
            {
                // The caller's factor scales the global effect volume, e.g. 0.8 * 0.5 = 0.4.
                PlayFxInSource(clip, source, MonoSingleton<MusicSettings>.Instance.VolumeSoundFX * volume);

                if (currAudioId + 1 == audioSourcesFx.Length)
                    currAudioId = 1;
                else
                    currAudioId++;
            }
            else
                Debug.LogWarning("PlayFx AudioSource is null");
        }

        protected void PlayFx(AudioClip[] clips)
        {
            PlayFx(clips, 1);
        }

        //player some sounds (choosing randomly from 'clips')
        protected void PlayFx(AudioClip[] clips, float volume)
        {
            int randIndex = UnityEngine.Random.Range(0, clips.Length);
            PlayFx(clips[randIndex], volume);
        }

        public void SetMusicVolume(float volume)
        {
            // Values outside 0 to 1 are ignored, not clamped.
            if (volume >= 0f && volume <= 1f)
                audioSourceMusic.volume = volume;
        }

        public void SetSoundFXVolume(float volume)
        {
            if (volume >= 0f && volume <= 1f)
            {
                foreach (AudioSource source in audioSourcesFx)
                    source.volume = volume;
            }
        }
    }
}
