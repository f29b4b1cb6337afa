/*
 * Plays a looping background track and can swap in a one-off clip while remembering where the
 * track stopped. PlayInstaedMusic saves the track position, plays the clip and, when asked, starts
 * PlayMusicDelayed, which restarts the track from the saved position shortly before the clip ends.
 * Calling PlayBackgroundMusic in between clears isPlayMusicDelayed, so the pending restart is
 * dropped.
 */
using CytaVan.Core;
using Zendanor;
using Zendanor.Award;
using System.Collections;
using UnityEngine;

namespace MiniGames
{
	[System.Serializable]
	public class MGMusicManager: MusicManager
	{
		[SerializeField]
		private AudioClip music;

		[SerializeField]
		private AudioClip[] click;
			
		[SerializeField]
		private AudioClip win;
			
		[SerializeField]
		private AudioClip bonus;

		private float musicClipProgress = 0f;
		private bool isPlayMusicDelayed = true;
		private Coroutine musicDelayedCoroutine;

		public virtual void PlayBackgroundMusic(float time = 0f)
		{
			isPlayMusicDelayed = false;
			lMonoBehaviour.StopCoroutine("PlayMusicDelayed");
			// A time of 0 means resume from the saved position. The track restarts only when
			// another clip is loaded, so calling this while it plays leaves it running.
			if (time == 0f)
			{
				time = musicClipProgress;
			}
			if (this.audioSourceMusic.clip != music)
			{
				this.audioSourceMusic.loop = true;
				this.audioSourceMusic.clip = music;
				this.audioSourceMusic.time = time;
				this.audioSourceMusic.Play();
			}
		}
		
		public virtual void PlayOnClick()
		{
			PlayFx(click);
		}
		
		public virtual void PlayOnBonus(AwardEnum b)
		{
			this.PlayOnBonus();
		}
		
		public virtual void PlayOnBonus()
		{
		}
		
		public virtual void PlayOnWin()
		{
			PlayInstaedMusic(win, false);
		}
		
		public virtual void PlayApplause()
		{
			PlayFx(win);
		}

		public void PlayInstaedMusic(AudioClip clip, bool resumeMusic = true)
		{
			if (musicDelayedCoroutine != null)
			{
				lMonoBehaviour.StopCoroutine(musicDelayedCoroutine);
				musicDelayedCoroutine = null;
			}
			if (this.audioSourceMusic.clip == music)
			{
				musicClipProgress = this.audioSourceMusic.time;
			}
			this.audioSourceMusic.loop = false;
			this.audioSourceMusic.clip = clip;
			this.audioSourceMusic.time = 0;
			this.audioSourceMusic.Play();
			isPlayMusicDelayed = true;
			if (resumeMusic)
			{
				// Resumes at 98% of the clip length, for example after 1.96 for a clip of length
				// 2.
				musicDelayedCoroutine = lMonoBehaviour.StartCoroutine(PlayMusicDelayed(clip.length * 0.98f));
			}
		}

		/// <summary>
		/// Adds up frame time until the limit; if the flag is cleared first, it exits without
		/// restarting the track.
		/// </summary>
		public IEnumerator PlayMusicDelayed(float time)
		{
			float totalTime = 0f;
			while (isPlayMusicDelayed)
			{
				totalTime += Time.deltaTime;
				if (totalTime > time)
				{
					break;
				}
				yield return 0;
			}
			if (isPlayMusicDelayed)
			{
				PlayBackgroundMusic(0f);
			}
		}

	}
}
