/*
 * Plain lives, cookies, crystals and level as saved; observers get snapshots of it when a counter
 * changes.
 */
using System;
using Zendanor.Core;

namespace Zendanor.Data
{
	[Serializable]
	public class GameStatisticData : ObservableGenericBase<GameStatisticData>
	{
		public int cookiesCount;
		public int crystalsCount;
		public int lifesCount;
		public int level;

		public GameStatisticData()
		{
			cookiesCount	= 0;
			crystalsCount	= 0;
			lifesCount		= 0;
			level			= 0;
		}
	}
}
