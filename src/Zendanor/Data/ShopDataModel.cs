/*
 * Holds the shop catalogue as ShopData. Load fills it from the bundled
 * MainGameConfiguration/ShopData JSON, and items can also be added one at a time and found by
 * image name.
 */
using System;

using JsonFx.Json;
using Zendanor;
using CytaVan.Core;
using Zendanor.Data;
using Zendanor.Data.Proxy;
using CytaVan;
using Zendanor.Core;
using Zendanor.Debugging;
using Zendanor.BuildShop;

using UnityEngine;

namespace Zendanor.Data
{
	public class ShopDataModel
	{
		private ShopData shopData;

		public ShopDataModel()
		{
			shopData				= new ShopData();
		}

		//==========
		public void AddItem(ShopItem _item)
		{
			shopData.AddItem(_item);
		}
		public ShopData GetItemsData()
		{
			return shopData;
		}
		public ShopItem GetShopItemFromObject(string objectName)
		{
			// Uses an exact, case-sensitive match on imageName. The first match wins, and null is
			// returned when none matches.
			return shopData.items.Find (item => item.imageName.Equals(objectName));	
		}

		//Save&Load
		private void FirstInit()
		{
		}

		public void Save()
		{
		}

		public void Load()
		{
			{
				TextAsset jsonFile = Resources.Load("MainGameConfiguration/ShopData", typeof(TextAsset)) as TextAsset;

				string stringFileData = jsonFile.text;

				try
				{
					// Replaces the whole catalogue, dropping items added earlier with AddItem.
					// Parse failures are logged and rethrown.
					shopData	= JsonReader.Deserialize<ShopData>(stringFileData);
				}
				catch
				{
					MonoLog.LogError(MonoLog.Channel.Common, "ShopDataModel : Deserialize Data ERROR!");
					throw new System.Exception();
				}

				MonoLog.Log(MonoLog.Channel.Data, "Load ShopConstants. " + shopData.items.Count);
			}
		}
	}
}
