/*
 * Sound effects for the balloon game. Each AwardEnum maps to its own clip (cookies pick from an
 * array), and award types not listed play nothing.
 */
using System;
using UnityEngine;

namespace MiniGames.BalloonRush
{
	[Serializable]
	public class MG3MusicManager : MGMusicManager
	{
		[SerializeField]
		private AudioClip collision;

		[SerializeField]
		private AudioClip[] bonusCake;

		[SerializeField]
		private AudioClip bonusGem;

		[SerializeField]
		private AudioClip bonusTime;

		[SerializeField]
		private AudioClip bonusLife;

		[SerializeField]
		private AudioClip bonusPet;

		[SerializeField]
		private AudioClip onBump;

		[SerializeField]
		private AudioClip lightning;

		public void PlayBump()
		{
			PlayInstaedMusic(collision, true);
		}

		public void PlayPet()
		{
			PlayFx(bonusPet);
		}

		public void PlayOnBump()
		{
			PlayFx(onBump);
		}

		public void PlayLightning()
		{
			PlayFxSingle(lightning);
		}

		public override void PlayOnBonus(AwardEnum b)
		{
			switch (b)
			{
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
	}
}
