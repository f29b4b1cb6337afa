/*
 * Lets the player switch music and sound effects, pick the UI language, open external pages,
 * e-mail support and send a gift. On start, the toggles, the language dropdown and the gift button
 * are set from the MusicSettings, Localization and motivation-info singletons. Each toggle handler
 * flips the stored flag and then reads it back into its button. Every web action runs
 * NetworkService.CheckInternet as a coroutine: on success it runs the action, and otherwise it
 * shows the shared network error. A real language change saves the locale and reloads the
 * Preloader scene.
 */
using System;
using System.Linq;
using UnityEngine;
using CytaVan.Core;
using CytaVan.Utils;

namespace Zendanor
{
	public class SettingsPopupController : Zendanor.Core.PopUpController 
	{
		
		public tk2dUIToggleButton toggleButtonMusic;
		public tk2dUIToggleButton toggleButtonSoundFX;
		[SerializeField]
		private tk2dUIDropDownMenu LanguageDropDown;
		[SerializeField]
		private GameObject giftButton;
		/// <summary>
		/// LanguageSelected ignores its first call, so only later selections play a click and can
		/// change the language.
		/// </summary>
		private bool _isFirstAssignmentLanguage = true;
	    /// <summary>
	    /// True while a gift request is pending. It blocks repeat SendGift calls until OnGiftSent
	    /// or a network failure clears it.
	    /// </summary>
	    private bool giftClicked;

		protected override void OnStart(object args)
		{
			base.OnStart (args);

			UpdateMusicToggleButton();
			UpdateSoundToggleButton();
			UpdateLanguageSelector();

		    // The gift button stays visible only while the motivation info still asks for the gift
		    // popup. OnGiftSent clears that flag after a successful send.
		    var motivationInfo = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCommonMotivationInfo();
            if (!motivationInfo.isNeedShowGoogleGistPopup)
            {
                giftButton.SetActive(false);
            } 
		}
		
		private void UpdateMusicToggleButton()
		{
			toggleButtonMusic.IsOn = MonoSingleton<MusicSettings>.Instance.EnableMusic;
		}

		private void UpdateSoundToggleButton()
		{
			toggleButtonSoundFX.IsOn = MonoSingleton<MusicSettings>.Instance.EnableSoundFX;
		}

		private void UpdateLanguageSelector()
		{
			Localization localization = MonoSingleton<Localization>.Instance;
			// ToInt turns the current language into a dropdown index, and ChangeLanguage turns it
			// back with ParseInt, so both must follow the dropdown's item order.
			int itemId = SystemLanguageUtils.ToInt(localization.CurrentSystemLanguage);
			LanguageDropDown.Index = itemId;
		}
		
		
		public void ToggleMusic()
		{
			Zendanor.Core.MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();
			
			// Turning music on (the flag was false) also clears MuteAllSounds, so enabling it
			// undoes a global mute. Turning it off leaves MuteAllSounds as it is.
			if(!MonoSingleton<MusicSettings>.Instance.EnableMusic)
				MonoSingleton<MusicSettings>.Instance.MuteAllSounds=false;
			
			MonoSingleton<MusicSettings>.Instance.EnableMusic = !MonoSingleton<MusicSettings>.Instance.EnableMusic;
			// The button is set again from the stored setting, so it always shows the real state
			// rather than the toggle's own.
			UpdateMusicToggleButton();
		}
		
		public void ToggleSound()
		{
			Zendanor.Core.MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();
			
			if(!MonoSingleton<MusicSettings>.Instance.EnableSoundFX)
				MonoSingleton<MusicSettings>.Instance.MuteAllSounds=false;
			
			MonoSingleton<MusicSettings>.Instance.EnableSoundFX = !MonoSingleton<MusicSettings>.Instance.EnableSoundFX;
			UpdateSoundToggleButton();
		}
		
		public void LanguageSelected(tk2dUIDropDownMenu menu)
		{
			if (_isFirstAssignmentLanguage) {
				_isFirstAssignmentLanguage = false;
				return;
			}
			
			Zendanor.Core.MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();
			// ChangeLanguage returns false when the chosen language is already current. Picking
			// the same item then only plays the click, with no scene reload.
			bool languageChanged = ChangeLanguage(menu.Index);

			if (languageChanged) {
				Application.LoadLevel ("Preloader");
			}
		}
		
		public void OtherApps()
		{
			Zendanor.Core.MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();
			// CheckInternet calls the first delegate when the check passes, or the second with an
			// error message when it fails.
			StartCoroutine (NetworkService.CheckInternet (delegate() {
				Application.OpenURL("http://studio.example/apps/android/");			
			}, delegate(string errorMsg) {
					GameUtils.ShowNetworkErrorMessage();
			}));
		}
		
		public void SendReport()
		{
			Zendanor.Core.MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();
			StartCoroutine (NetworkService.CheckInternet (delegate() {

				OnReportSending();
			}, delegate(string errorMsg) {
				GameUtils.ShowNetworkErrorMessage();

			}));

		}

		/// <summary>
		/// Builds the subject in two passes. The localized mask gets the game name, app version,
		/// upper-case locale and resources string, and the result goes into the localized subject
		/// template. The body template gets the device model, OS, locale and local time.
		/// </summary>
		private void OnReportSending()
		{
			Localization localization = MonoSingleton<Localization>.Instance;
			
			string subject = localization.GetValueByKey("email_subject");
			string subject_mask = localization.GetValueByKey("email_subject_mask");
			string resources = 247.ToString();
			
			string message = localization.GetValueByKey("email_template");
			string appVersion = localization.GetValueByKey("app_version");
			
			subject_mask = string.Format (subject_mask, "Zendanor 3D Game", appVersion, MonoSingleton<Localization>.Instance.locale.ToUpper(),resources);
			
			subject = string.Format (subject, subject_mask);
			
			// "zzz" appends the UTC offset, for example "+03:00".
			string format = "yyyy-MM-dd hh:mm:ss (UTC zzz)"; 
			TimeSpan timeSpan = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now);
			string dt = DateTimeOffset.Now.ToString(format);
			
			message = string.Format (message, 
			                         SystemInfo.deviceModel, 
			                         SystemInfo.operatingSystem,
			                         MonoSingleton<Localization>.Instance.locale.ToUpper(), dt);
			
			GameObject.FindObjectOfType<CytaVanSDK>().DisableRichmediaForSeconds();
			
			// Line breaks in the localized template become <br> tags before the body goes to
			// SendMail.
			message = message.Replace("\n","<br>");
			AndroidSocialGate.SendMail (string.Empty, message, subject, "support@studio.example", null);

			Debug.LogWarning("Android Email: " + subject + "\n" + message);
		}
		
		public void OurTeam()
		{	
			Zendanor.Core.MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();
			StartCoroutine (NetworkService.CheckInternet (delegate() {
				Application.OpenURL("https://www.facebook.com/example-game-page/timeline/");
			}, delegate(string errorMsg) {
				GameUtils.ShowNetworkErrorMessage();
				
			}));
		}

        public void SendGift()
        {
            bool isAuthenticated = MonoSingleton<PlayContext>.Instance.IsPlayerAuthenticated();
            // An unauthenticated player triggers sign-in, and SendGift is re-run from the
            // OnPlayerAuthenticated event. This call stops here.
            if (!isAuthenticated) {
                MonoSingleton<PlayContext>.Instance.AuthenticateLocalPlayer();
                MonoSingleton<PlayContext>.Instance.OnPlayerAuthenticated += () => SendGift();
                return;
            }

            if (giftClicked) return;
            giftClicked = true;

            Zendanor.Core.MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();

            StartCoroutine (NetworkService.CheckInternet (delegate {
                // The handler is subscribed before the request goes out, so the result is not
                // missed. OnGiftSent removes it again.
                MonoSingleton<PlayContext>.Instance.OnGiftRequestSentSuccess += OnGiftSent;
                GameUtils.SendGift();
            }, delegate(string errorMsg) {
                GameUtils.ShowNetworkErrorMessage();
                giftClicked = false;
            }));

        }

        private void OnGiftSent(bool success)
        {
            // Unsubscribing makes the handler run once per request. On failure only the guard is
            // reset, so the player can try again.
            MonoSingleton<PlayContext>.Instance.OnGiftRequestSentSuccess -= OnGiftSent;
            giftClicked = false;

            if (success) {
                giftButton.SetActive(false);

                var motivationInfo = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCommonMotivationInfo();
                // Cleared so that OnStart hides the gift button the next time the popup opens.
                motivationInfo.isNeedShowGoogleGistPopup = false;
                OnClose();
            }
        }

		
		/////////////////////////////
		//// MODEL //////////////////
        /////////////////////////////
		

		private bool ChangeLanguage(int id)
		{
			// Returns false with no side effects when the language is unchanged. Otherwise it sets
			// the language and saves the resulting locale under "Language" right away, so the
			// choice survives the Preloader reload.
			SystemLanguage tempSystemLanguage = SystemLanguageUtils.ParseInt(id);
			Localization localization = MonoSingleton<Localization>.Instance;

			if (tempSystemLanguage == localization.CurrentSystemLanguage) {
				return false;
			}
			
			localization.CurrentSystemLanguage = tempSystemLanguage;

			PlayerPrefs.SetString ("Language", MonoSingleton<Localization>.Instance.locale);
			PlayerPrefs.Save();

			return true;

		}
		
		public void OpenPrivacyPolicy()
		{
			string url = "http://studio.example/privacy?lang=";
			
			string locale = MonoSingleton<Localization>.Instance.locale;
			
			// Only "ru" and "en" have pages, so any other locale falls back to "en". For example,
			// "de" gives a URL ending in "lang=en".
			if(locale == "ru" || locale == "en")
				url += locale;
			else
				url += "en";
			
			StartCoroutine (NetworkService.CheckInternet (delegate() {
				Application.OpenURL(url);
			}, delegate(string errorMsg) {
				GameUtils.ShowNetworkErrorMessage();
				
			}));
		}
		
		public void OpenTermsOfUse()
		{
			string url = "http://studio.example/terms?lang=";
			
			string locale = MonoSingleton<Localization>.Instance.locale;
			
			if(locale == "ru" || locale == "en")
				url += locale;
			else
				url += "en";
			
			StartCoroutine (NetworkService.CheckInternet (delegate() {
				Application.OpenURL(url);
			}, delegate(string errorMsg) {
				GameUtils.ShowNetworkErrorMessage();
				
			}));
		}
		
		public void OpenCytavan()
		{
			string url = "http://studio.example";
			
			StartCoroutine (NetworkService.CheckInternet (delegate() {
				Application.OpenURL(url);
			}, delegate(string errorMsg) {
				GameUtils.ShowNetworkErrorMessage();
				
			}));
		}
		
	}
}
