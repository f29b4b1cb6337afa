/*
 * Owns the shop data model, loading it on singleton creation and saving it on quit, pause or
 * request. Item lookups read the model's item list by id or delegate by object name.
 */
using UnityEngine;
using Zendanor.Debugging;


namespace Zendanor.BuildShop
{
	public class ShopDataController : CytaVan.Core.MonoSingleton<ShopDataController>
	{
		public Data.ShopDataModel shopDataModel;

		GameConstants _gameConstants;
		
		public GameConstants gameConstants {
			get {
				return _gameConstants;
			}
		}

		/// <summary>
		/// The model is built in the constructor so Init can call Load on it.
		/// </summary>
		public  ShopDataController ()
		{
			shopDataModel = new Data.ShopDataModel ();
		}

		protected override void OnCreate()
		{
			base.OnCreate();
			Init();
		}
			     
		public void Init()
		{
			LoadData();

			MonoLog.Log(MonoLog.Channel.Common, "ShopDataController : Initialized. ");
		}
		
		void OnApplicationQuit ()
		{
			shopDataModel.Save();
		}

		void OnApplicationPause (bool paused)
		{
			if(paused)
			{
				shopDataModel.Save();
			}
		}

		public System.Collections.Generic.List<ShopItem> GetItems ()
		{
			return shopDataModel.GetItemsData ().items;
		}

		/// <summary>
		/// Linear search over the item list; List.Find returns null when no item has this id.
		/// </summary>
		public ShopItem GetShopItem (int decorId)
		{
			return GetItems().Find (si=>si.id == decorId);
		}
		public ShopItem GetShopItemFromObject (string objectName)
		{
			return shopDataModel.GetShopItemFromObject(objectName);
		}
		public void SaveData ()
		{
			shopDataModel.Save ();
		}


		public void LoadData ()
		{
			shopDataModel.Load ();
		}
	}
}
