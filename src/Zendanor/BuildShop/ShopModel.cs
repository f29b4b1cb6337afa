/*
 * Keeps the shop controller it was built for and an empty list of shop items.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Xml.Serialization;

using Zendanor.Core;
using Zendanor.Data;

namespace Zendanor.BuildShop
{
	public class ShopModel
	{
		ShopController shop;
		List<ShopItem> items = new List<ShopItem> ();
		
		public ShopModel (ShopController _shop)
		{
			shop = _shop;
		}
	}
}
