/*
 * Plays the wheel launcher's sounds. It adds launch, landing and per-bonus clips to the base music
 * manager. A separate pitched source plays the wheel's rotate sound, and its pitch climbs with
 * each spin until Reset. The base pause handling also pauses and resumes that source.
 */
using UnityEngine;
using MiniGames;

namespace MiniGames.WheelLauncher {
  [System.Serializable]
	public class MG4MusicManager : MGMusicManager {
		///<summary>Грамколоночка с регулируемым питчем</summary>
		[SerializeField] private AudioSource audioWithPitch;

		[SerializeField] private AudioClip rotate;
		///<summary>Старт запуска</summary>
		[SerializeField] private AudioClip launch;
		///<summary>Кукла приземлилась</summary>
		[SerializeField] private AudioClip lands;
		///<summary>Бонус - печенка</summary>
		[SerializeField] private AudioClip[] bonusCake;
		///<summary>Бонус - самоцвет</summary>
		[SerializeField] private AudioClip bonusGem;
		///<summary>Бонус - время</summary>
		[SerializeField] private AudioClip bonusTime;
		///<summary>Бонус - жизнь</summary>
		[SerializeField] private AudioClip bonusLife;

		///<summary>Произойдет запуск</summary>
		public void PlayLaunch() {
			PlayFx( launch );
		}

		///<summary>Приземление</summary>
		public void PlayOnLands() {
			PlayFxSingle(lands);
		}

		///<summary>Бонус подобран</summary>
		public override void PlayOnBonus( AwardEnum b) {
			// Award types other than these four play nothing.
			switch (b) {
				case AwardEnum.COOKIE:
						PlayFx(bonusCake);
						break;
				case AwardEnum.GEM:
						PlayFx(bonusGem);
						break;
				case AwardEnum.LIFE:
						PlayFx(bonusLife);
						break;
				case AwardEnum.TIME:
						PlayFx(bonusTime);
						break;
			}
		}

		public override void OnPause ( bool pause )
		{
			base.OnPause (pause);
      if (pause) {
				// The pitched source is paused or resumed only while IsAudioInUse reports it in
				// use.
				if (IsAudioInUse(audioWithPitch)) { audioWithPitch.Pause(); }
      } else {
				if (IsAudioInUse(audioWithPitch)) { audioWithPitch.Play(); }
			}
		}

		public void Reset() {
			// Called from the game controller's animated reset, so each round starts again at
			// normal pitch.
			audioWithPitch.pitch = 1;
		}

		public void PlayRotate() {
			// The pitch compounds: after three spins it is 1.05^3 ≈ 1.158.
			audioWithPitch.pitch *= 1.05f;
			PlayFxInSource(rotate, audioWithPitch);
		}
	}
}
