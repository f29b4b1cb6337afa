/*
 * Maps popup controller types to prefab names under Resources at "Prefabs/GUI/PopUp/" and loads
 * the matching prefab through a lazily created singleton. For example,
 * CreatePopUp<SettingsPopupController>() loads "Prefabs/GUI/PopUp/prf_SettingsPopup". The table is
 * filled once in the private constructor, so adding a popup means adding a line there with a
 * distinct type, because Dictionary.Add throws on a duplicate key.
 */
using System;
using System.Collections.Generic;
using Zendanor.Core;
using Zendanor.UICommon;
using UnityEngine;

namespace Zendanor
{
	public sealed class PopUpFactory
	{
		private static PopUpFactory _instance;

		private Dictionary<Type, string> _popUpsResourcePath;

		private static string BASE_PATH = "Prefabs/GUI/PopUp/";

		public static PopUpFactory Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PopUpFactory();
				}
				return _instance;
			}
		}

		private PopUpFactory()
		{
			_popUpsResourcePath = new Dictionary<Type, string>();
			_popUpsResourcePath.Add(typeof(PopupLevelUpController), "prf_PopupLevelUp");
			_popUpsResourcePath.Add(typeof(PopupTaskAwardController), "prf_PopupTaskAward");
			_popUpsResourcePath.Add(typeof(PopupDailyTaskAwardController), "prf_PopupDailyTaskAward");
			_popUpsResourcePath.Add(typeof(OpenMinigamePopupController), "prf_OpenMinigamePopup");
			_popUpsResourcePath.Add(typeof(FinishMinigamePopupController), "prf_FinishMinigamePopup");
			_popUpsResourcePath.Add(typeof(Zendanor.UICommon.CookiesShopPopup), "prf_CookiePopup");
			_popUpsResourcePath.Add(typeof(Zendanor.UICommon.GemsShopPopup), "prf_GemPopup");
			_popUpsResourcePath.Add(typeof(LifesShopPopup), "prf_LifePopup");
			_popUpsResourcePath.Add(typeof(TaskPopupController), "prf_TaskPopup");
			_popUpsResourcePath.Add(typeof(DailyTaskPopupController), "prf_DailyTaskPopup");
			_popUpsResourcePath.Add(typeof(BonusPopupController), "prf_BonusPopup");
			_popUpsResourcePath.Add(typeof(DelPopupController), "prf_DeletePopup");
			_popUpsResourcePath.Add(typeof(SettingsPopupController), "prf_SettingsPopup");
			_popUpsResourcePath.Add(typeof(DollDetailPopupController), "prf_DollDetailsPopup");
			_popUpsResourcePath.Add(typeof(Zendanor.Showroom.ShowRoomBuyAllPopupController), "prf_ShowRoomBuyAll");
			_popUpsResourcePath.Add(typeof(Zendanor.Showroom.ShowRoomNewGarmentPopupController), "prf_ShowRoomNewGarment");
			_popUpsResourcePath.Add(typeof(Zendanor.Showroom.ShowRoomCancelGarmentPopupController), "prf_ShowRoomCancelGarment");
			_popUpsResourcePath.Add(typeof(TaskCompletePopupController), "prf_TaskCompletePopup");
			_popUpsResourcePath.Add(typeof(TaskCloudCompletePopupController), "prf_TaskCloudCompletePopup");
			_popUpsResourcePath.Add(typeof(BuyDollController), "prf_BuyDoll");
			_popUpsResourcePath.Add(typeof(TriggerPopupController), "prf_TriggerPopup");
			_popUpsResourcePath.Add(typeof(GiftPopupController), "prf_GiftGCPopup");
			_popUpsResourcePath.Add(typeof(GoodbuyGemsPopupController), "prf_GoodbuyGemsPopup");
			_popUpsResourcePath.Add(typeof(GainAwardPopupController), "prf_GainAwardPopup");
			_popUpsResourcePath.Add(typeof(PromoCodePopupController), "prf_PromoCodePopup");
			_popUpsResourcePath.Add(typeof(PromoCodeInfoPopupController), "prf_PromoCodeInfoPopup");
		}

		/// <summary>
		/// The MonoBehaviour constraint does not limit T to registered types. An unregistered type
		/// reaches the dictionary lookup and throws KeyNotFoundException.
		/// </summary>
		public GameObject CreatePopUp<T>() where T : MonoBehaviour
		{
			return CreatePopUp(typeof(T));
		}

		/// <summary>
		/// Returns the prefab asset from Resources.Load, not a scene instance, so the caller must
		/// instantiate it. A missing resource gives null.
		/// </summary>
		public GameObject CreatePopUp(Type popUpType)
		{
			string path = BASE_PATH + _popUpsResourcePath[popUpType];
			return Resources.Load(path) as GameObject;
		}
	}
}
