/*
 * Drives a popup that offers one mini-game, whose integer id arrives as the start argument.
 * OnStart fills the view with the title, description, preview sprite and active doll. Depending on
 * purchase state it shows a pulsing play button or a priced buy button, and it disables each child
 * UI item that the input logic reports locked. OnPlay spends one life, locks all input for a short
 * wait and then launches the game. With no lives left it hides itself and opens the lives shop
 * instead. The slide-show callback and the arrow methods pass tutorial progress on to the tutorial
 * controller.
 */
using UnityEngine;
using CytaVan.Core;
using MiniGames;
using Zendanor.UICommon;
using Zendanor.Core;
using Zendanor.Constants;

namespace Zendanor
{
	public class OpenMinigamePopupController : PopUpController
	{
        [SerializeField]
        private OpenMinigamePopupView _view;

		/// <summary>
		/// Mini-game chosen by the start argument. When args is null it keeps the enum default
		/// (value 0), and the purchase check still runs for that value.
		/// </summary>
		private MiniGameEnum game;
		
		protected override void OnStart(object args)
		{
			base.OnStart(args);
			
			int dollId = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId();
			
			if(args != null)
			{
				// args must be a boxed int. Any other boxed type throws InvalidCastException here.
				game = (MiniGameEnum)((int)args);
				
				_view.SetTitleAndDescription((int)game);
				_view.SetPreviewSprite(game);
				// OnHide removes this handler again, pairing each start with one hide.
				_view.OnSlideShowFinished += OnTutorialMovieEnded;
			}
			
			
			if(MonoSingleton<InsideDataController>.Instance.TutorialController && MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
				MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitOpenPopupMG);
			
			tk2dUIItem[] aItems = GetComponentsInChildren<tk2dUIItem>();
			
			_view.SetDollAndPetModel(dollId);
			
			// Must run after game is assigned above, because the purchase state and price are
			// looked up by that id.
			CheckPurchaseStatusAndUpdate();
			
			// Each child button stays enabled only while the input logic does not lock it.
			foreach(tk2dUIItem item in aItems)
				item.enabled = !MonoSingleton<InsideDataController>.Instance.InputLogic.IsElementLocked(item);
		}
		
		public override void OnShow()
		{
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnTapMG();
			
			base.OnShow();
		}
		
        private void CheckPurchaseStatusAndUpdate()
        {
			bool isMiniGamePurchased = MainGameFacade.Instance.MiniGamesController.CheckMiniGameIsPurchased((int)game);
			
			if(isMiniGamePurchased)
			{
				_view.PulsePlayButton(true);
			}
			else
			{
				int price = MainGameFacade.Instance.MiniGamesController.GetMiniGamePrice((int)game);
				
				_view.SetGamePrice(price);
				_view.PulseBuyButton(true);
			}
		}
		
		public override void OnHide ()
		{
			base.OnHide ();
			
			if(null != _view.OnSlideShowFinished)
				_view.OnSlideShowFinished -= OnTutorialMovieEnded;
		}
		
		public void OnPlay()
		{
			// With fewer than one life, no life is spent. The popup hides and the lives shop opens
			// instead.
			if(MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetLifes()<1)
			{
				OnHide();
				Manager.ShowPopUp<LifesShopPopup>(null);
				return;
			}
			
			// Input stays locked for the whole 1.15 s wait and is released inside the delegate
			// just before ExecuteMiniGame, so taps during the wait are ignored.
			MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllGUI(true);
			MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllTouches(true);
			
			MonoSingleton<PlayerDataController>.Instance.playerDataModel.RemoveLife();
			MonoSingleton<InsideDataController>.Instance.GUICommon._view.LifeBonus.SpawnBonus(AwardEnum.LIFE,"-");
			
			StartCoroutine(
				GameUtils.Waiting(1.15f, 
                delegate()
                {
					MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllGUI(false);
					MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllTouches(false);
					
					MainGameFacade.Instance.MiniGamesController.ExecuteMiniGame((int)game);
                }));
		}
		
		/// <summary>
		/// Stops the play button's pulse. The play button itself stays shown.
		/// </summary>
		public void OnPlayHold()
		{
			_view.PulsePlayButton(false);
		}
		
		/// <summary>
		/// Re-checks purchase state. Once the game is owned, the buy button is swapped for the
		/// pulsing play button; otherwise the price text is rewritten.
		/// </summary>
		public void OnPurchase()
		{
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();
			CheckPurchaseStatusAndUpdate();
		}
		
		public void OnPurchaseHold()
		{
			_view.PulseBuyButton(false);
		}
		
		/// <summary>
		/// Reports the end of the slide show only while a tutorial is running.
		/// </summary>
		void OnTutorialMovieEnded()
		{
			if(MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
				MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitEndMGTutorial);
		}
		
		public void ActivateArrow()
		{
			_view.ActivateArrow(true);
		}
		
		public void DeactivateArrow()
		{
			_view.ActivateArrow(false);
		}
	}
}
