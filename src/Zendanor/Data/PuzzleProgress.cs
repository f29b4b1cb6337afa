/*
 * One opened puzzle and the ids of its decorations built so far.
 */
using System;
using System.Collections.Generic;

namespace Zendanor.Data
{
	[Serializable]
	public class PuzzleProgress
	{
		public int idPuzzle;
		public List<int> idBuiltDecor;

		public PuzzleProgress()
		{
			idPuzzle		= 0;
			idBuiltDecor	= new List<int>();
		}
	}
}
