/*
 * Drives the end-of-minigame panel. It fills in the localized game name and description, the next
 * game's house sprite, and the doll and pet models. It also animates a cookie progress bar from
 * the previously owned amount to the current one, measured against the next game's price. OnStart
 * must run first, because it caches the localization service, the localized buy-price format and
 * the bar's full width that Progress scales against. Exactly one of the play, buy-for-cookies and
 * in-app buttons is shown at a time. Each button can get its own looping pulse tween, which is
 * created once and then paused or resumed.
 */
using CytaVan.Core;
using Holoville.HOTween;
using Zendanor;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.UICommon;
using System;
using System.Linq;
using UnityEngine;

namespace Zendanor
{
	public class FinishMinigamePopupView : MonoBehaviour
	{
		[SerializeField] private tk2dTextMesh title;
		[SerializeField] private tk2dTextMesh dollName;
		[SerializeField] private tk2dTextMesh description;
		[SerializeField] private CharacterPrefabLoader Doll3D;
		[SerializeField] private CharacterPrefabLoader Pet3D;
		[SerializeField] private Transform Arrow;

		public tk2dUIItem btnPlay;
		public tk2dUIItem btnBuyCookie;
		public tk2dUIItem btnBuyInapp;

		[SerializeField] private tk2dSprite HouseRight;
		[SerializeField] private tk2dSprite CookieAnimate;
		[SerializeField] private tk2dTextMesh priceText;

		[SerializeField] private tk2dTiledSprite ProgressBar;
		/// <summary>
		/// Target fill fraction, from 0 to 1, that FillProgress tweens Progress toward;
		/// SetPriceSign sets it.
		/// </summary>
		private float CurrentFillingPercent = 0;

		/// <summary>
		/// Fill fraction of the bar, stored directly as the tiled sprite's width: with a full width
		/// of 300, setting 0.5 gives width 150, and reading it back gives 0.5. HOTween animates
		/// this property by its name, so renaming it breaks the fill tween.
		/// </summary>
		public float Progress
		{
			get { return ProgressBar.dimensions.x / MaxProgress; }
			set {
				var dim = ProgressBar.dimensions;
				dim.x = MaxProgress * value;
				ProgressBar.dimensions = dim;
			}
		}

		/// <summary>
		/// Full bar width, captured from the sprite in OnStart; until then it is 1, so Progress
		/// would equal the raw width.
		/// </summary>
		private float MaxProgress = 1f;

		private const string HouseNameMask = "mg{0}";

		private Localization Localization;

		private string TextBuyMask = "Buy for {0}";

		private const float PULSE_SCALE = 1.1f;
		private const float PULSE_PERIOD = 0.4f;

		public void OnStart()
		{
			Localization = MonoSingleton<Localization>.Instance;
			// The localized text becomes a format string that SetButtonPrice fills with the price
			// as {0}.
			TextBuyMask = Localization.GetValueByKey("donate");
			// Read before anything changes the bar, so the width as laid out counts as 100%.
			MaxProgress = ProgressBar.dimensions.x;
		}

		private const string GAME_DESCRIPTION_KEY = "game{0}_game_desc";

		private const string GAME_NAME_KEY = "game{0}_game_name";

		public void SetTitleAndDescription(int dollId)
		{
			// Keys are built from the id, e.g. id 3 gives game3_game_name and game3_game_desc.
			title.text = Localization.GetValueByKey(string.Format(GAME_NAME_KEY, dollId));
			description.text = Localization.GetValueByKey(string.Format(GAME_DESCRIPTION_KEY, dollId));
		}

		public void SetHouses(int prevGameId, int nextGameId)
		{
			// The sprite name is mg followed by the id, so game 4 shows sprite mg4.
			HouseRight.SetSprite(string.Format(HouseNameMask, nextGameId));
		}
		
		public void SetDescription(string txt)
		{
			description.text = txt;
		}

		public void SetButtonPrice(int price)
		{
			var guiButton = btnBuyCookie.GetComponent<GUIButtonViewHolder>();
			// Awake is invoked directly before Text is assigned, so the holder's own setup has run
			// even if Unity has not called it yet.
			guiButton.Awake();
			guiButton.Text = string.Format(TextBuyMask, price);
		}

		public void SetPriceSign(int price, int prevCookies)
		{
			var currentCookies = MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetCookies();
			// A price of zero also takes this branch whenever prevCookies is not negative, so in
			// that case the divisions below never divide by zero.
			if (price <= prevCookies)//NOTE Полностью открытые игры покупать не надо.
			{
				priceText.text = price.ToString();
				Progress = 1;
				return;
			}
			//NOTE стартуем с предыдущего аккаунта.
			priceText.text = prevCookies.ToString();
			// Clamping keeps the target fill at most 1. With price 100, prevCookies 40 and 70
			// cookies now, the bar starts at 0.4 and fills to 0.7; with 150 cookies it fills to 1.
			currentCookies = Mathf.Min(currentCookies, price);
			CurrentFillingPercent = (float)currentCookies / price;
			Progress = (float)prevCookies / price;
			Debug.Log("FillProgress :: CurrentFillingPercent = " + CurrentFillingPercent + ", Progress = " + Progress + ", prevCookies = " + prevCookies + ", float " + (float)prevCookies / price);

			FillProgress(currentCookies, price);

		}

		public delegate void OnSlideShowFinishedEvent();
		public OnSlideShowFinishedEvent OnSlideShowFinished;

		private void FillProgress(int currentCookies, int price)
		{
			// A one-second tween moves Progress to the target. Each update shows floor(Progress ×
			// price), so in the example the label counts from 40 to 70, and completion sets it to
			// the exact clamped count.
			var tween = HOTween.To(this, 1f, "Progress", CurrentFillingPercent);
			tween.ApplyCallback(CallbackType.OnComplete, delegate {
				priceText.text = currentCookies.ToString();
			});
			tween.ApplyCallback(CallbackType.OnUpdate, delegate {
				var c = Mathf.FloorToInt(Progress * price);
				priceText.text = c.ToString();
			});
		}

		public void OnNextGamePurchased(int price)
		{
			// Jumps straight to a full bar without a tween.
			Progress = 1;
			priceText.text = price.ToString();
		}

		public void SetDollAndPetModel(int dollId)
		{
			Debug.Log("OpenMinigamePopupView :: SetDollAndPetModel dollId = " + dollId);
			var doll = MonoSingleton<DollManager>.Instance.GetDoll(dollId);
			// The doll's name field is used as a localization key.
			dollName.text = MonoSingleton<Localization>.Instance.GetValueByKey(doll.name);
			Doll3D.LoadDoll(dollId);
			Pet3D.LoadPet(dollId);
			// Assumes the pet just loaded by LoadPet has an AnimationPetController in its
			// children.
			Pet3D.GetComponentInChildren<AnimationPetController>().PlayPatternIdle();
		}

		public void ActivateArrow(bool activate)
		{
			CommonGUIUtils.ActivateArrow(Arrow, activate, CommonGUIUtils.TutorialArrowDirection.UP, 0.2f, PULSE_PERIOD);
		}

		public void ShowPurchaseForCookieButton()
		{
			btnPlay.gameObject.SetActive(false);
			btnBuyInapp.gameObject.SetActive(false);
			btnBuyCookie.gameObject.SetActive(true);
		}

		public void ShowPurchaseInappButton()
		{
			btnPlay.gameObject.SetActive(false);
			btnBuyCookie.gameObject.SetActive(false);
			btnBuyInapp.gameObject.SetActive(true);
		}

		public void ShowPlayButton()
		{
			btnPlay.gameObject.SetActive(true);
			btnBuyInapp.gameObject.SetActive(false);
			btnBuyCookie.gameObject.SetActive(false);
		}

		/// <summary>
		/// One pulse sequence per button, kept so later calls resume or pause the same tween
		/// instead of stacking new ones.
		/// </summary>
		private Sequence playBtnPulse;
		private Sequence buyBtnPulse;
		private Sequence buyInappBtnPulse;

		/// <summary>
		/// Always switches to the play button first, even when stopping the pulse.
		/// </summary>
		public void PulsePlayButton(bool start = true)
		{
			ShowPlayButton();
			var t = btnPlay.transform;
			playBtnPulse = PulseButton(t, playBtnPulse, start);
		}

		public void PulseBuyButton(bool start = true)
		{
			ShowPurchaseForCookieButton();
			var t = btnBuyCookie.transform;
			buyBtnPulse = PulseButton(t, buyBtnPulse, start);
		}

		public void PulseBuyInappButton(bool start = true)
		{
			ShowPurchaseInappButton();
			var t = btnBuyInapp.transform;
			buyInappBtnPulse = PulseButton(t, buyInappBtnPulse, start);
		}

		/// <summary>
		/// On first start, creates an endless yoyo loop that scales the button to 1.1 over 0.4 s
		/// and back. Stopping only pauses it, leaving the scale where it was. Callers must store
		/// the returned sequence back in their field.
		/// </summary>
		private Sequence PulseButton(Transform t, Sequence s, bool start)
		{
			if (start)
			{
				if (s == null)
				{
					s = new Sequence(new SequenceParms().Loops(-1, LoopType.Yoyo));
					s.Append(HOTween.To(t, PULSE_PERIOD, "localScale", Vector3.one * PULSE_SCALE, false, EaseType.EaseInOutSine, 0));
				}
				s.Play();
			}
			else
			{
				if (s != null)
				{
					s.Pause();
				}
			}
			return s;
		}
	}
}
