/*
 * Presents the mini-game popup: a localized title and description built from the game id, a
 * preview sprite, and the active doll's name with its 3D doll and pet models. It also holds a play
 * button and a buy button, and only one of them is active at a time. Each pulse method first
 * switches to its button, then starts or stops that button's pulse tween, keeping the returned
 * tweener for the next call. The price label reuses the buy button's initial text as a
 * localization key. OnSlideShowFinished is a public delegate that the controller subscribes to.
 */
using UnityEngine;
using CytaVan.Core;
using Zendanor.Constants;
using MiniGames;
using Zendanor.Data;
using Zendanor.UICommon;
using Holoville.HOTween;
using Zendanor.Core;
using Zendanor.Debugging;
using Zendanor.Utils;

namespace Zendanor
{
	public class OpenMinigamePopupView : MonoBehaviour
	{
		/// <summary>
		/// Localization key template. With gameId 3, for example, it becomes game3_game_desc.
		/// </summary>
		private const string GAME_DESCRIPTION_KEY = "game{0}_game_desc";
		private const string GAME_NAME_KEY = "game{0}_game_name";
		[SerializeField]
		private tk2dTextMesh title;
		[SerializeField]
		private tk2dTextMesh description;
		[SerializeField]
		private tk2dBaseSprite gallerySprite;
    	[SerializeField]
    	private tk2dTextMesh dollName;
    	[SerializeField]
    	private CharacterPrefabLoader Doll3D;
    	[SerializeField]
    	private CharacterPrefabLoader Pet3D;
    	public tk2dUIItem btnPlay;
    	public tk2dUIItem btnBuy;
    	[SerializeField]
    	private Transform Arrow;
		
        public delegate void OnSlideShowFinishedEvent();
        public OnSlideShowFinishedEvent OnSlideShowFinished;
		
		private Tweener playBtnPulse;
		private Tweener buyBtnPulse;
		/// <summary>
		/// The buy button's original text, captured on the first SetGamePrice call. It serves as
		/// the localization key on every later call, since the button text itself is overwritten
		/// with the formatted price.
		/// </summary>
		private string priceKey;
		
		public void SetTitleAndDescription(int gameId)
		{
			var localization = MonoSingleton<Localization>.Instance;
			title.text = localization.GetValueByKey(string.Format(GAME_NAME_KEY, gameId));
			description.text = localization.GetValueByKey(string.Format(GAME_DESCRIPTION_KEY, gameId));
		}
		
		public void SetDescription(string txt)
		{
			description.text = txt;
		}
		
		public void SetGamePrice(int price)
		{
			GUIButtonViewHolder button = btnBuy.GetComponent<GUIButtonViewHolder>();
			Localization localization = MonoSingleton<Localization>.Instance;
			if (priceKey == null)
				priceKey = button.Text;
			// The localized value is a format string, so with price 50 its {0} becomes 50.
			button.Text = string.Format(localization.GetValueByKey(priceKey), price);
		}
		
		public void SetDollAndPetModel(int dollId)
		{
			Debug.Log("OpenMinigamePopupView :: SetDollAndPetModel dollId = " + dollId);
			
			Doll doll = MonoSingleton<DollManager>.Instance.GetDoll(dollId);
			// An unknown doll id leaves the name label and the models unchanged.
			if(doll != null)
			{
				dollName.text = MonoSingleton<Localization>.Instance.GetValueByKey(doll.name);
				
				Doll3D.LoadDoll(dollId);
				Pet3D.LoadPet(dollId);
				// Requires the loaded pet to carry an AnimationPetController among its children.
				Pet3D.GetComponentInChildren<AnimationPetController>().PlayPatternIdle();
			}
		}
		
		public void SetPreviewSprite(MiniGameEnum game)
		{
			// Sprite names are mg followed by the numeric enum value, for example mg3.
			gallerySprite.SetSprite("mg"+(int)game);
		}
		
		public void ActivateArrow(bool activate)
		{
			CommonGUIUtils.ActivateArrow(Arrow, activate, CommonGUIUtils.TutorialArrowDirection.UP, 0.2f, 0.4f);
		}
		
		public void ShowPurchaseButton()
		{
			btnPlay.gameObject.SetActive(false);
			btnBuy.gameObject.SetActive(true);
		}
		
		public void ShowPlayButton()
		{
			btnPlay.gameObject.SetActive(true);
			btnBuy.gameObject.SetActive(false);
		}
		
		public void PulsePlayButton(bool start = true)
		{
			ShowPlayButton();
			
			var buttonTransform = btnPlay.transform;
			// The stored tweener is handed in and the returned one is stored, so a later stop call
			// receives the tweener this call produced.
			playBtnPulse = CommonGUIUtils.PulseTransform(buttonTransform, playBtnPulse, start);
		}
		
		public void PulseBuyButton(bool start = true)
		{
			ShowPurchaseButton();
			
			var buttonTransform = btnBuy.transform;
			buyBtnPulse = CommonGUIUtils.PulseTransform(buttonTransform, buyBtnPulse, start);
		}
	}
}
