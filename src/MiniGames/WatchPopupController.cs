/*
 * Rewarded-ad offer popup for a mini-game bonus. It sets its badge, counter text and localised
 * title for Pancakes or PetRescue. After a finished ad, a second press on the watch button reports
 * the result through the stored callback and closes. The callback runs at most once, from that
 * press or from OnHide, and reports Failed unless an ad finished.
 */
using UnityEngine;
using Holoville.HOTween;
using CytaVan.Core;

namespace MiniGames 
{
public class WatchPopupController : IPopupController
{
	/// <summary>
	/// The balloon sprite name is built by inserting the PetRescue colour string into this pattern.
	/// </summary>
	const string BALLON_NAME_PATTERN = "icon_ballon_{0}_shop";
	
	[SerializeField] tk2dTextMesh title;
	[SerializeField] tk2dTextMesh textBadgeCounter;

	[SerializeField] tk2dSprite badgePancakes;
	[SerializeField] tk2dSprite badgeBalloons;

	[SerializeField] tk2dSprite iconAds;
	[SerializeField] tk2dSprite iconDone;

	[SerializeField] Transform watchButton;
	[SerializeField] GameObject closeButton;

	/// <summary>
	/// Cleared after its single call, so the caller is notified exactly once per show.
	/// </summary>
	System.Action <AdsShowResult> callback;

	bool wasShown 				= false;
	AdsShowResult storedResult;
	bool lockButtons            = false;
	
	public override void OnShow( object args = null)
	{	
		base.OnShow();

		iconDone.gameObject.SetActive(false);
		iconAds.gameObject.SetActive(true);
		closeButton.SetActive(true);
		wasShown = false;
		lockButtons = false;
        // Defaults to Failed, so closing without finishing an ad reports Failed to the caller.
        storedResult = AdsShowResult.Failed;
        
        StatisticsManager.Instance.OnEventNew("GAME_PLAY", "mini_game_ads", Application.loadedLevelName);

		// Expects object[] { Action<AdsShowResult>, MiniGameEnum, and for PetRescue a ColorEnum };
		// other game types keep the previous badges and title.
		if(args != null)
		{
			System.Object[] argsArray = (object[])args;
			callback = (System.Action<AdsShowResult>)argsArray[0];
			
			MiniGameEnum gameType = (MiniGameEnum)argsArray[1];
			
			CytaVan.Core.Localization loc = CytaVan.Core.MonoSingleton<CytaVan.Core.Localization>.Instance;
			switch (gameType)
			{
			case MiniGameEnum.Pancakes:
				badgePancakes.gameObject.SetActive(true);
				badgeBalloons.gameObject.SetActive(false);
				
				textBadgeCounter.text = "+10";				
				title.text = loc.GetValueByKey("mg1_ads_popup");
				break;
			
			case MiniGameEnum.PetRescue:

				MiniGames.PetRescue.ColorEnum color = (MiniGames.PetRescue.ColorEnum)argsArray[2];
				SetSprite(color);

				badgePancakes.gameObject.SetActive(false);
				badgeBalloons.gameObject.SetActive(true);
				
				textBadgeCounter.text = "+5";
				title.text = loc.GetValueByKey("mg2_ads_popup");
				break;
			}
		}
		
		HOTween.Kill(watchButton);
		watchButton.localScale = Vector3.one;
		if (!lockButtons) {
        	Zendanor.CommonGUIUtils.PulseTransformIfInternet(watchButton);
        }
	}

	protected override void OnBtnClose ()
	{
		// Closing is refused while an ad request is pending.
		if (lockButtons)
			return;
		
		base.OnBtnClose ();
	}

	protected void SetSprite(MiniGames.PetRescue.ColorEnum color)
    {
        string name = string.Format(BALLON_NAME_PATTERN, MiniGames.PetRescue.ColorUtils.ColorToString(color));
        badgeBalloons.SetSprite(name);
    }

	// buttons hadlers //////////////////////////////////////////////////
	public void OnWatchAdsClick()
    {
		if (lockButtons)
			return;		
		
		// After a finished ad the button becomes a confirm: it delivers the stored Finished result
		// and closes.
		if(wasShown)
        {
			if (callback != null) {
				callback(storedResult);
				callback = null;
			}
			Close();
        }
        else
        {
			// Locks both buttons for two seconds or until the ad result arrives, whichever comes
			// first.
			lockButtons = true;

			StartCoroutine( GameUtils.Waiting(2f, () => 
             	{
                	 lockButtons = false;
            	}) );
            
            ShowAds();
        }
    }
	
	public override void OnHide ()
	{
		if (callback != null) {
			callback(storedResult);
    		callback = null;
		}

		base.OnHide ();
	}

	void ShowAds()
    {
        GameUtils.ShowAds(OnAdsShowResult, RewardForAdsSee.Prize);    
    }

	void OnAdsShowResult (AdsShowResult result)
	{
		lockButtons = false;

		if(result == AdsShowResult.Finished)
        {
            wasShown = true;
			storedResult = result;

            iconDone.gameObject.SetActive(true);
            iconAds.gameObject.SetActive(false);
			// The close button is hidden, so the Finished result is collected through the watch
			// button.
			closeButton.SetActive(false);
        }
	}
	// buttons hadlers //////////////////////////////////////////////////
}
}
