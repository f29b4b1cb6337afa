/*
 * Saved puzzle state: pieces given as awards, map bonuses not yet collected and when bonuses next
 * respawn. (Zendanor.PuzzleManagerData is the puzzle catalogue read from resources.)
 */
using System;
using System.Collections.Generic;

namespace Zendanor.Data
{
	[Serializable]
	public class PuzzleManagerSaveData
	{
		public List<PresentedPuzzleElementInfo> presentedPuzzleElements;
		public List<PresentedPuzzleElementInfo> notCollectedBonuses;
		public DateTime dateRespawnBonus;

		public PuzzleManagerSaveData()
		{
			presentedPuzzleElements	= new List<PresentedPuzzleElementInfo>();
			notCollectedBonuses		= new List<PresentedPuzzleElementInfo>();
			dateRespawnBonus		= DateTime.MinValue;
		}
	}
}
