/*
 * Ids of the dolls the player owns; observers hear when one is added or removed.
 */
using System;
using System.Collections.Generic;
using Zendanor.Core;

namespace Zendanor.Data
{
	[Serializable]
	public class DollCollectionData : ObservableGenericBase<DollCollectionData>
	{
		public List<int> PurchasedDollsId;

		public DollCollectionData()
		{
			PurchasedDollsId = new List<int>();
		}
	}
}
