/*
 * One puzzle element named by its puzzle and element ids.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class PresentedPuzzleElementInfo
	{
		public int puzzleID;
		public int puzzleElementID;

		public PresentedPuzzleElementInfo()
		{
			puzzleID		= 0;
			puzzleElementID	= 0;
		}
	}
}
