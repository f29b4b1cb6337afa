/*
 * Balloon panel for the rescue game. OnStart loads the four saved counts, with 5 each by default.
 * A click spends one balloon if the grid accepts it, and clicking an empty colour offers an ad
 * that adds five. lockedBalloon, where MULTI means none, keeps a repeated click on the same empty
 * colour from opening another ad popup.
 */
using UnityEngine;
using System;
using System.Collections;
using CytaVan.Core.MVC;
using MiniGames.PetRescue.Box;

namespace MiniGames.PetRescue.Balloons
{
	public class BalloonsPanelController : BaseController<BalloonsPanelView, BalloonsPanelModel> 
	{
		[SerializeField]
		private BoxAreaController GridController;
		
		ColorEnum lockedBalloon = ColorEnum.MULTI;
		
		protected override void OnStart ()
		{
			BalloonsPanelModel model = new BalloonsPanelModel();
			
			model.BaloonsCountBlue = PlayerPrefs.GetInt("BALLOONS_BLUE_COUNT", 5);
			model.BaloonsCountGreen = PlayerPrefs.GetInt("BALLOONS_GREEN_COUNT", 5);
			model.BaloonsCountRed = PlayerPrefs.GetInt("BALLOONS_RED_COUNT", 5);
			model.BaloonsCountYellow = PlayerPrefs.GetInt("BALLOONS_YELLOW_COUNT", 5);
			
			SetModel(model, true);
		}
		
		public IEnumerator ChangeBaloonCount(ColorEnum color, int value)
		{		
			yield return StartCoroutine(_view.AnimateBalloonGain(color));
			_model.ChangeBaloonCount(color, value); 
			// Counts change only after the gain animation ends; clearing the lock lets any empty
			// colour offer an ad again.
			lockedBalloon = ColorEnum.MULTI;
		}
		
		public bool AnimateTutorial (ColorEnum c)
		{
			return _view.AnimateTutorial(c);
		}
		
		
		private void OnBalloonClick(ColorEnum color)
		{
			
			if(_model.GetBalloonsCout(color) > 0)
			{
				// The balloon is spent only when the grid reports that it was used.
				if(GridController.OnBalloonClick(color))
				{
					_model.ChangeBaloonCount(color, -1);
					_view.ShowEffectOnClick(color);
				}
			} else if (lockedBalloon != color)
			{
				// The lock stays while the ad is offered and is cleared once the ad result arrives.
				lockedBalloon = color;
				AddBalloonForAds(color);
			}
			
		}
		
		private void AddBalloonForAds(ColorEnum color)
		{
			Action<AdsShowResult> del = delegate(AdsShowResult result){
					
				  if(result == AdsShowResult.Finished){	
						  StartCoroutine(ChangeBaloonCount(color, 5));
				  } else {
						  lockedBalloon = ColorEnum.MULTI;
				  }
				
			};
			
			FindObjectOfType<MiniGamePopupManager>().ShowPopup<WatchPopupController>(del, MiniGameEnum.PetRescue, color);
		}
		
		private void OnBalloonClickYellow(){
			OnBalloonClick(ColorEnum.YELLOW);
		}
		
		private void OnBalloonClickRed(){
			OnBalloonClick(ColorEnum.RED);
		}
		
		private void OnBalloonClickBlue(){
			OnBalloonClick(ColorEnum.BLUE);
		}
		
		private void OnBalloonClickGreen(){
			OnBalloonClick(ColorEnum.GREEN);
		}
	}
}
