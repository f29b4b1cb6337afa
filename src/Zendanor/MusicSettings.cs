/*
 * Keeps music and sound-effect volume plus on/off flags for the whole game, persists them in
 * PlayerPrefs and pushes every change to each registered MusicManager. Volume setters store a
 * value and forward it, the enable setters swap between a saved volume and zero, and MuteAllSounds
 * silences the managers without touching the stored volumes. Init must load volumes before states,
 * because turning a state off saves the volume just loaded. Flags are written on quit or pause,
 * but volumes are written only when a channel is switched off.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Zendanor
{
	public class MusicSettings : CytaVan.Core.MonoSingleton<MusicSettings>
	{
		const string KEY_MUSIC_VOLUME = "MusicVolume";
		const string KEY_SOUNDFX_VOLUME = "SoundFXVolume";
		
		const string KEY_MUSIC_STATE = "MusicState";
		const string KEY_SOUNDFX_STATE = "SoundFXState";

		
		/// <summary>
		/// Upper bound for both channels; volumes outside 0..MAX_VOLUME are still stored by the
		/// setters but never reach the managers.
		/// </summary>
		const float MAX_VOLUME = 0.7f;

		List<MusicManager> _musicManagers = new List<MusicManager>();
		bool _muteAllSounds;
		bool _enableMusic = true;
		bool _enableSoundFX = true;
		float _volumeMusic = MAX_VOLUME;
		float _volumeSoundFX = MAX_VOLUME;

		/// <summary>
		/// Volumes captured when MuteAllSounds turns on, so turning it off can restore them;
		/// _volumeMusic and _volumeSoundFX keep their values during the mute.
		/// </summary>
		float _volumMusicBeforeMute;
		float _volumSoundFXBeforeMute;

		public bool MuteAllSounds
		{
			set
			{
				if (_muteAllSounds == value) return;
				_muteAllSounds = value;
				// Only the managers are zeroed here, so VolumeMusic and VolumeSoundFX still report
				// the pre-mute values while muted.
				if (_muteAllSounds)
				{
					_volumMusicBeforeMute = _volumeMusic;
					_volumSoundFXBeforeMute = _volumeSoundFX;

					SetMusicVolumeFromManagers(0);
					SetSoundFXVolumeFromManagers(0);
				}
				else
				{
					SetMusicVolumeFromManagers(_volumMusicBeforeMute);
					SetSoundFXVolumeFromManagers(_volumSoundFXBeforeMute);
				}
			}

			get
			{
				return _muteAllSounds;
			}
		}

		public bool EnableMusic
		{
			set
			{
				// While everything is muted, enable changes are ignored entirely rather than
				// queued.
				if (_muteAllSounds)
					return;

				if (_enableMusic == value) return;
				
				_enableMusic = value;
				if(!_enableMusic)
				{
					// The current volume is saved before being zeroed, so re-enabling via
					// LoadVolumeMusic brings back this value and not the zero.
					SaveVolumeMusic();
					VolumeMusic = 0;
				}
				else
				{
					// _enableMusic is already true at this point, so the guard inside
					// LoadVolumeMusic passes and the saved volume (default 0.7) is applied.
					LoadVolumeMusic();
				}
			}
			get
			{
				return _enableMusic;
			}
		}

		public bool EnableSoundFX
		{
			set
			{
				if (_muteAllSounds)
					return;

				if (_enableSoundFX == value) return;
				
				_enableSoundFX = value;
				if(!_enableSoundFX)
				{
					SaveVolumeSoundFX();
					VolumeSoundFX = 0;
				}
				else
				{
					LoadVolumeSoundFX();
				}
			}
			get
			{
				return _enableSoundFX;
			}
		}

		public float VolumeMusic
		{
			set
			{
				_volumeMusic = value;
				SetMusicVolumeFromManagers(_volumeMusic);
			}
			get
			{
				return _volumeMusic;
			}
		}

		public float VolumeSoundFX
		{
			set
			{
				_volumeSoundFX = value;
				SetSoundFXVolumeFromManagers(_volumeSoundFX);
			}
			get
			{
				return _volumeSoundFX;
			}
		}

		protected override void OnCreate()
		{
			base.OnCreate();
			Init();
		}
		public void Init()
		{
			// Order matters: if the saved state is 0, LoadMusicState disables music, which saves
			// the volume read here and then sets it to 0.
			LoadVolumeMusic ();
			LoadVolumeSoundFX ();

			LoadMusicState();
			LoadSoundFXState();
		}
		void LoadMusicState()
		{
			// A missing key defaults to 1, so a fresh install starts with music on.
			int state = PlayerPrefs.GetInt(KEY_MUSIC_STATE, 1);
			if(state == 1)
			{
				EnableMusic = true;
			}
			else
			{
				EnableMusic = false;
			}
		}
		void SaveMusicState()
		{
			if(EnableMusic)
			{
				PlayerPrefs.SetInt(KEY_MUSIC_STATE, 1);
			}
			else
			{
				PlayerPrefs.SetInt(KEY_MUSIC_STATE, 0);
			}
			PlayerPrefs.Save();
		}
		void LoadSoundFXState()
		{
			int state = PlayerPrefs.GetInt(KEY_SOUNDFX_STATE, 1);
			if(state == 1)
			{
				EnableSoundFX = true;
			}
			else
			{
				EnableSoundFX = false;
			}
		}
		void SaveSounFXState()
		{
			if(EnableSoundFX)
			{
				PlayerPrefs.SetInt(KEY_SOUNDFX_STATE, 1);
			}
			else
			{
				PlayerPrefs.SetInt(KEY_SOUNDFX_STATE, 0);
			}
			PlayerPrefs.Save();
		}
		void LoadVolumeMusic()
		{
			// When the channel is off the stored volume stays at 0 instead of the saved one.
			if(EnableMusic)
			{
				VolumeMusic = PlayerPrefs.GetFloat(KEY_MUSIC_VOLUME, MAX_VOLUME);
			}
		}
		void SaveVolumeMusic()
		{
			PlayerPrefs.SetFloat(KEY_MUSIC_VOLUME, VolumeMusic);
			PlayerPrefs.Save();
		}
		void LoadVolumeSoundFX()
		{
			if(EnableSoundFX)
			{
				VolumeSoundFX = PlayerPrefs.GetFloat(KEY_SOUNDFX_VOLUME, MAX_VOLUME);
			}
		}
		void SaveVolumeSoundFX()
		{
			PlayerPrefs.SetFloat(KEY_SOUNDFX_VOLUME, VolumeSoundFX);
			PlayerPrefs.Save();
		}

		public void AddMusicManager(MusicManager musicManager)
		{
			// A new manager is immediately brought to the current volumes; duplicates are ignored.
			if(!_musicManagers.Contains(musicManager))
			{
				_musicManagers.Add(musicManager);
				musicManager.SetMusicVolume(_muteAllSounds ? 0 : VolumeMusic);
				musicManager.SetSoundFXVolume(_muteAllSounds ? 0 : VolumeSoundFX);
			}
		}

		public void RemoveMusicManager(MusicManager musicManager)
		{
			if(_musicManagers.Contains(musicManager))
			{
				_musicManagers.RemoveAt(_musicManagers.FindIndex(m => m == musicManager));
			}
		}

		void SetMusicVolumeFromManagers(float volume)
		{
			if(volume >= 0 && volume <= MAX_VOLUME)
			{
				// Null entries are pruned before every broadcast so the loop only reaches live
				// managers.
				_musicManagers.RemoveAll(m=>m==null);
				foreach(MusicManager musicManager in _musicManagers)
				{
					if(musicManager != null)
						musicManager.SetMusicVolume(volume);
				}
			}
		}
		void SetSoundFXVolumeFromManagers(float volume)
		{
			if(volume >= 0 && volume <= MAX_VOLUME)
			{
				_musicManagers.RemoveAll(m=>m==null);
				foreach(MusicManager musicManager in _musicManagers)
				{
					if(musicManager != null)
						musicManager.SetSoundFXVolume(volume);
				}
			}
		}

		void OnApplicationQuit()
		{
			SaveMusicState();
			SaveSounFXState();
		}

		/// <summary>
		/// Flags are persisted on pause as well as on quit, so they are written whichever event
		/// arrives.
		/// </summary>
		void OnApplicationPause(bool paused)
		{
			if(paused)
			{
				SaveMusicState();
				SaveSounFXState();
			}
		}
		


	}
}
