/*
 * Base for shop popups. OnShow pairs each model from the subclass with the popup item at the same
 * index and wires its click to OnItemClick, and OnHide unwires them. OnBuy charges cookies or gems
 * through ProxyData, or opens the matching top-up popup when the player is short.
 */
namespace MiniGames
{
using System;
using UnityEngine;
using CytaVan.Core;
using Zendanor;
using Zendanor.Data.Proxy;
using Holoville.HOTween;

public abstract class AbstractShopPopupController : IPopupController
{
	[SerializeField] private tk2dTextMesh TextTitle;

	[SerializeField] protected AbsractShopPopupItem[] items;
	
	protected abstract AbstractShopItemModel[] getItemModels();

	protected abstract void OnItemClick(AbstractShopItemModel itemModel, Transform sender);

	public override void OnShow(object args=null)
	{
		base.OnShow();

		// items must hold at least as many slots as getItemModels returns.
		for (int i = 0; i < getItemModels().Length; i++)
		{
			AbstractShopItemModel itemModel = getItemModels()[i];
			AbsractShopPopupItem item = items[i];
			item.Initialize(itemModel);

			if (item.OnItemClick != null)
			{
				// Removing the handler first keeps a second OnShow from subscribing it twice.
				item.OnItemClick -= OnItemClick;
			}
			item.OnItemClick += OnItemClick;
		}
	}

	public override void OnHide()
	{
		for (int i = 0; i < getItemModels().Length; i++)
		{
			AbsractShopPopupItem item = items[i];

			item.OnItemClick -= OnItemClick;
		}

		base.OnHide();
	}

	public void ResetLockedItems()
	{
		AbstractShopItemModel[] itemModels = getItemModels();
		foreach (AbstractShopItemModel itemModel in itemModels)
		{
			itemModel.locked = false;
		}
	}

	/// <summary>
	/// Returns true after the price has already been deducted. On false nothing is charged and the
	/// top-up popup gets callback and price, so the caller must not grant the item. A currency
	/// other than cookies or gems matches no case and returns true without charging.
	/// </summary>
	protected bool OnBuy(int price, Transform button, BonusType currency, Action<bool> callback)
	{
		InsideDataController.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();

		ProxyData playerData = ProxyData.Instance;
		bool isHaveEnoughMoney = true;

		switch (currency)
		{
		case BonusType.COOKIE:
			if (playerData.GetCookies() < price)
			{
				isHaveEnoughMoney = false;
			}
			else
			{
				playerData.RemoveCookie(price);
			}
			break;
			
		case BonusType.GEM:
			if (playerData.GetCrystals() < price)
			{
				isHaveEnoughMoney = false;
			}
			else
			{
				playerData.RemoveCrystal(price);
			}
			break;
		}

		if (isHaveEnoughMoney == false)
		{
			switch (currency)
			{
			case BonusType.COOKIE:
				playerData.OpenCookiePopup(callback, price);
				break;
				
			case BonusType.GEM:
				playerData.OpenCrystalPopup(callback, price);
				break;
			}
			return false;
		}

		return true;
	}

	public void OnExit() {
		InsideDataController.Instance.GUICommon.MusicManager.PlayCloseWindow();
		Close();
	}

	protected void AnimateNoMoney(Transform t, float amplitude = 0.1f) {
		Vector3 to = t.localPosition + Vector3.right * amplitude;
		// Shakes localPosition for 2 s, starting from an offset amplitude units to the right, with
		// shake amplitude 0.6 and period 0.2.
		HOTween.Shake(t, 2.0f, "localPosition", to, 0.6f, 0.2f);
	}
}

}
