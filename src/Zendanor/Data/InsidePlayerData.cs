/*
 * The active doll's id (0 until the first doll arrives); observers hear when it changes.
 */
using System;
using Zendanor.Core;

namespace Zendanor.Data
{
	[Serializable]
	public class InsidePlayerData : ObservableGenericBase<InsidePlayerData>
	{
		public int activeDollId;

		public InsidePlayerData()
		{
			activeDollId = 0;
		}
	}
}
