/*
 * Shop popup for ingredients. OnShow can lock the mixer and pulse the row of the ingredient the
 * player lacks. OnItemClick charges the price and gives the ingredient to the panel, and OnHide
 * stops the pulse. The row is found by index in itemModels and that same index is used in items,
 * so both must keep the same order.
 */
using System;
using System.Collections.Generic;
using CytaVan.Core;
using MiniGames.Pancakes.Box;
using MiniGames.Pancakes.Ingredient;
using UnityEngine;

using Holoville.HOTween;
using Zendanor;

namespace MiniGames.Pancakes.UI
{
	public class ShopPopupIngredientsController : AbstractShopPopupController
	{
		
		IngredientPanelController IngredientPanel;
		public ShopPopupIngredientItemModel[] itemModels;
		Tweener currAnimation;
		IngredientEnum currMissingIngredient;

		public override void OnShow (object args)
		{
			// args must be an object[] holding the missing ingredient as a boxed int and a bool;
			// any other shape throws on the casts.
			object[] arr = (object[]) args;
			
			IngredientEnum missing = (IngredientEnum)(int) arr[0];
			bool postMixerEvent  = (bool)arr[1];
			
			if(postMixerEvent)
			{
			    // Runs before base.OnShow so the mixer row is already locked when the base shows
			    // the items.
			    OnMixerPurchasedExternal();
			}
			
			base.OnShow (args);
					

			IngredientPanel = FindObjectOfType<IngredientPanelController>();
			
			if(missing != IngredientEnum.MIXER)
			{
				int i = new List<ShopPopupIngredientItemModel>(itemModels).FindIndex((ShopPopupIngredientItemModel model) => model.type == missing);
				
				if(i > -1)
				{
					currMissingIngredient = missing;
					
					HOTween.Kill(items[i].transform);
					// Any running tween is killed and the scale reset to 100 before a new pulse
					// starts, so pulses don't stack.
					items[i].transform.localScale = Vector3.one * 100;
					
					currAnimation = CommonGUIUtils.PulseTransform(items[i].transform);
				}
			}
			
		}
		
		protected override AbstractShopItemModel[] getItemModels() 
		{
			return (AbstractShopItemModel[]) this.itemModels;
		}
		
		protected override void OnItemClick (AbstractShopItemModel itemModel, Transform sender)
		{
			var item = (ShopPopupIngredientItemModel) itemModel;
			
			BonusType currency = item.Currency;
			int price = itemModel.price;
			
			Action<bool> del = delegate(bool result)
			{
				if(result)
				{
					
					IngredientPanel.OnIngredientGathered(item.type, itemModel.count);

					if(item.type == IngredientEnum.MIXER)
					{
						itemModel.locked = true;
						// Buying the mixer locks its row and shows the list again with null args.
						base.OnShow(null);
					}
					else if(item.type == currMissingIngredient && currAnimation != null)
					{
						currAnimation.Kill();
						currAnimation = null;
						
						sender.parent.localScale = Vector3.one * 100;
					}
					
					MonoSingleton<StatisticsManager>.Instance.OnEvent("buy_in_shop", FindObjectOfType<AbstractGameController>().GetGameName(), item.type.ToString(), 0);
				}	
			};
			
			// A true result means the purchase completed at once, so the callback is called here.
			if(OnBuy(price, sender, currency, del))
			{
				del(true);
			}
		}	
		
		public void OnMixerPurchasedExternal() {
			foreach(ShopPopupIngredientItemModel model in itemModels)
			{
				if(model.Type == (int) IngredientEnum.MIXER)
				{
					model.locked = true;
					break;
				}
			}
		}
		
		public override void OnHide ()
		{
			base.OnHide ();
			if(currAnimation != null){ currAnimation.Kill(); currAnimation = null;}
		}
	}
}
