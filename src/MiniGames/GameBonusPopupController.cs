/*
 * End-of-game popup that offers one bonus: 1 power-up for Pancakes or 30 of TIME for any other
 * mini-game, each for 5 gems or free after a finished advert. Both routes go through ProcessBonus,
 * which hands the award to the scene's game controller. It then closes the popup through OnExited,
 * which runs the callback given to OnShow.
 */
namespace MiniGames
{
using System;
using UnityEngine;

using Zendanor;
using Zendanor.Data;
using Zendanor.Core;
using Zendanor.Utils;
using Zendanor.Constants;
using CytaVan.Core;
using Holoville.HOTween;

public struct InitialMGBonus
{
	public AwardEnum bonus;
	public int quantity;
	public int price;

	public InitialMGBonus(AwardEnum _bonus, int _quantity, int _price)
	{
		bonus = _bonus;
		price = _price;
		quantity = _quantity;
	}
}

public class GameBonusPopupController : IPopupController
{
	[SerializeField] private tk2dTextMesh TextResult;
	
	[SerializeField] private tk2dTextMesh ButtonTextPrice;
	
	[SerializeField] private tk2dSprite badge;
	[SerializeField] private tk2dSprite bonusIcon;
	[SerializeField] private tk2dSprite bonusIconPancake;
	
	[SerializeField] private Transform watchButton;

	private System.Action callback;
	private InitialMGBonus bonus;
	private bool lockAdsBtn = false;
	private bool bonusPending = false;

	public override void OnShow(object args = null)
	{
		base.OnShow();
		bonusPending = false;
		Debug.Log("MiniGameOverPopupController OnShow");
		if (args != null)
		{
			// args must be an object[] holding the game id boxed as an int and a System.Action;
			// with null args the previous bonus and callback are kept.
			object[] bonusArray = (object[])args;
			MiniGameEnum game = (MiniGameEnum)(int)bonusArray[0];
			callback = (System.Action)bonusArray[1];
			
			MinigameBadgeCollectionUtils.SetIconById(badge, game);
			
			switch (game)
			{
			case MiniGameEnum.Pancakes:
				bonus = new InitialMGBonus(AwardEnum.POWERUP, 1, 5);
				bonusIconPancake.gameObject.SetActive(true);
				bonusIcon.gameObject.SetActive(false);
				TextResult.gameObject.SetActive(false);
				break;
				
			default:
				bonusIconPancake.gameObject.SetActive(false);
				bonusIcon.gameObject.SetActive(true);
				bonus = new InitialMGBonus(AwardEnum.TIME, 30, 5);
				TextResult.text = bonus.quantity.ToString();
				break;
			}
			
			ButtonTextPrice.text = bonus.price.ToString();
		}

		// Stops any running pulse and resets the scale, so repeated shows don't stack tweens.
		HOTween.Kill(watchButton);
		watchButton.localScale = Vector3.one;

		CommonGUIUtils.PulseTransformIfInternet(watchButton);
	}
	
	public void OnExit()
	{
		StatisticsManager.Instance.OnEvent("skip_game_bonus", "SHOW_ADS", Scenes.GetPrettySceneName());
		OnExited();
	}
	
	public void OnExited()
	{
		if (callback != null)
		{
			callback();
		}
		Close();
	}

	public void OnBuy()
	{
		if (bonusPending)
		{
			return;
		}
		var playerData = PlayerDataController.Instance.playerDataModel;
		if (playerData.GetCrystals() < bonus.price)
		{
			// This local Action<bool> shadows the field; the callback from OnShow still runs later
			// through OnExited.
			System.Action<bool> callback = delegate(bool result)
			{
				if (result)
				{
					PlayerDataController.Instance.playerDataModel.RemoveCrystal(bonus.price);
					ProcessBonus();
				}
			};

			// With too few gems the purchase flow runs first; only on success is the full price
			// deducted and the bonus given.
			InappsManager.Instance.PurchaseGemsNext(bonus.price, callback);
		}
		else
		{
			PlayerDataController.Instance.playerDataModel.RemoveCrystal(bonus.price);
			ProcessBonus();
		}
	}

	public void OnGetFree()
	{
		// Debounce: taps are ignored for 0.5 s, or until the advert reports a result.
		if (lockAdsBtn)
		{
			return;
		}
		lockAdsBtn = true;
		StartCoroutine(GameUtils.Waiting(0.5f,
			delegate()
			{
				lockAdsBtn = false;
			})
		);
		ShowAds();
	}

	private void ProcessBonus()
	{
		bonusPending = true;
		// The 0.2 s delay runs before the award is handed over; FindObjectOfType takes the first
		// active AbstractGameController in the scene.
		StartCoroutine(GameUtils.Waiting(0.2f,
			delegate()
			{
				AwardItem award = new AwardItem();
				award.Bonus = bonus.bonus;
				award.value = bonus.quantity;
				FindObjectOfType<AbstractGameController>().ProcessAndAnimateBonuses(award);
				OnExited();
			})
		);
	}




	private void ShowAds()
	{
		GameUtils.ShowAds(OnAdsShowResult, RewardForAdsSee.Prize);
	}

	private void OnAdsShowResult(AdsShowResult result)
	{
		lockAdsBtn = false;
		switch (result)
		{
		// Only a finished advert grants the bonus; failed or skipped views just unlock the button.
		case AdsShowResult.Finished:
			ProcessBonus();
			StatisticsManager.Instance.OnEvent("add_game_bonus", "SHOW_ADS", Scenes.GetPrettySceneName());
			break;

		case AdsShowResult.Failed:
		case AdsShowResult.Skipped:
		default:
			break;
		}
	}
}

}
