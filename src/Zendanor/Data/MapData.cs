/*
 * Saved map progress: one entry per opened puzzle with its built decorations.
 */
using System;
using System.Collections.Generic;

namespace Zendanor.Data
{
	[Serializable]
	public class MapData
	{
		public List<PuzzleProgress> puzzlesProgress;

		public MapData()
		{
			puzzlesProgress = new List<PuzzleProgress>();
		}
	}
}
