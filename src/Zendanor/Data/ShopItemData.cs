/*
 * Offer flags of one item in a currency shop popup, set per item in the popup's scene data.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class ShopItemData
	{
		public bool bestOffer;
		public bool discount;
		public bool watchAndGet;

		public ShopItemData()
		{
			bestOffer	= false;
			discount	= false;
			watchAndGet	= false;
		}
	}
}
