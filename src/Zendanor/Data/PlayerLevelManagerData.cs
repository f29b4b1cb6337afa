/*
 * Saved experience total and the number of level-ups still waiting to be shown.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class PlayerLevelManagerData
	{
		public int amountExperience;
		public int countLevelWaidAdd;

		public PlayerLevelManagerData()
		{
			amountExperience	= 0;
			countLevelWaidAdd	= 0;
		}
	}
}
