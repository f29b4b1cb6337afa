/*
 * Saved game progress outside the map: the mini-game difficulty thresholds.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class ProgressData
	{
		public MiniGamesProgressData miniGamesProgressData;

		public ProgressData()
		{
			miniGamesProgressData = new MiniGamesProgressData();
		}
	}
}
