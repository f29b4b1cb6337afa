/*
 * One award: its kind and amount. A struct, so copies made from the scene's award lists do not
 * change the originals.
 */
using System;

namespace MiniGames
{
	[Serializable]
	public struct AwardItem
	{
		public AwardEnum Bonus;
		public int value;
	}
}
