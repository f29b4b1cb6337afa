/*
 * Difficulty threshold of each mini-game: Pancakes, BalloonRush, PetRescue, WheelLaunch and Ball.
 * 0 means not yet raised.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class MiniGamesProgressData
	{
		public int borderP;
		public int borderBR;
		public int borderPR;
		public int borderWL;
		public int borderB;

		public MiniGamesProgressData()
		{
			borderP		= 0;
			borderBR	= 0;
			borderPR	= 0;
			borderWL	= 0;
			borderB		= 0;
		}
	}
}
