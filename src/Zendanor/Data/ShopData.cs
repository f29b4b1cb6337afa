/*
 * The build shop catalogue as read from MainGameConfiguration/ShopData: its items in order.
 */
using System;
using System.Collections.Generic;
using Zendanor.BuildShop;

namespace Zendanor.Data
{
	[Serializable]
	public class ShopData
	{
		public List<ShopItem> items;

		public ShopData()
		{
			items = new List<ShopItem>();
		}

		public void AddItem(ShopItem item)
		{
			items.Add(item);
		}
	}
}
