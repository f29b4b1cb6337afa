/*
 * Whether each mini-game (Ball, BalloonRush, Pancakes, PetRescue, WheelLaunch) has been played.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class MiniGameMotivationInfo
	{
		public bool isDlayedMGB;
		public bool isDlayedMGBR;
		public bool isDlayedMGP;
		public bool isDlayedMGPR;
		public bool isDlayedMGWL;

		public MiniGameMotivationInfo()
		{
			isDlayedMGB		= false;
			isDlayedMGBR	= false;
			isDlayedMGP		= false;
			isDlayedMGPR	= false;
			isDlayedMGWL	= false;
		}
	}
}
