// The settings popup that the map's BtnSettings opens (music, language, the Google Play gift) and the map's
// BtnGameCenter; a tap is a click on the button that the start's table made.
using System;
using System.Collections.Generic;
using CytaVan.Core;
using UnityEngine;
using Xunit;
using Zendanor;

namespace Game.Tests
{
    /// <summary>
    /// Boots a new device to the map, taps its settings and game-centre buttons, and checks what
    /// the taps leave in singletons, PlayerPrefs and the loaded scene. ToTheMap waits for the
    /// first-doll flag and for BtnSettings' tk2dUIItem to be enabled, so taps are not lost, and
    /// OpenSettings adds half a second for the popup to appear. Relaunch followed by Boot restarts
    /// the game on the same data folder, which is how saved settings are read back.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>Boots to the map and waits until its GUI takes taps (after the first doll's cut scene).</summary>
        static void ToTheMap()
        {
            Player.Boot();
            Player.RunUntil(() => MotivationSystem.Instance.IsShowFirstDoll && GameObject.Find("BtnSettings").GetComponent<tk2dUIItem>().enabled, 120f);
        }

        static void OpenSettings()
        {
            ToTheMap();
            Player.Tap("BtnSettings");
            Player.Run(0.5f);
        }

        [Fact]
        public void Music_turned_off_stays_off_after_a_restart()
        {
            Player.NewDevice();
            OpenSettings();
            Player.Tap("BtnMusic");
            // The toggle reads off right after the tap, without a frame being stepped.
            Assert.False(GameObject.Find("BtnMusic").GetComponent<tk2dUIToggleButton>().IsOn);

            Application.Quit();
            Player.Relaunch();
            Player.Boot();

            // After the restart, music is disabled with volume 0 while sound effects stay on, so
            // the tap affects only music.
            Assert.False(MusicSettings.Instance.EnableMusic);
            Assert.Equal(0f, MusicSettings.Instance.VolumeMusic);
            Assert.True(MusicSettings.Instance.EnableSoundFX);
        }

        [Fact]
        public void A_chosen_language_is_kept_and_the_game_starts_again_in_it()
        {
            Player.NewDevice();
            OpenSettings();
            UnityEngine.Object.FindObjectOfType<tk2dUIDropDownMenu>().transform.Find("Russian").GetComponent<tk2dUIItem>().SimulateClick();
            Player.Run(0.1f);

            // Choosing a language goes back to the Preloader within 0.1 s and saves "ru" at once.
            // The locale is then applied once the boot reaches MainGame.
            Assert.Equal("Preloader", Application.loadedLevelName);
            Assert.Equal("ru", PlayerPrefs.GetString("Language"));
            Player.RunUntil(() => Application.loadedLevelName == "MainGame");
            Assert.Equal("ru", Localization.Instance.locale);
        }

        [Fact]
        public void A_sent_gift_hides_the_gift_button_and_accepted_gifts_give_cookies()
        {
            Player.NewDevice(network: true);
            OpenSettings();
            Player.Tap("BtnGift");
            Player.Run(0.5f);

            Assert.Null(UnityEngine.Object.FindObjectOfType<SettingsPopupController>());
            Assert.False(InsideDataController.Instance.insideDataModel.GetCommonMotivationInfo().isNeedShowGoogleGistPopup);

            int cookies = PlayerDataController.Instance.playerDataModel.GetCookies();
            PlayContext.Instance.SendMessage("OnGiftRequestAcceptedEvent", new List<GPGameRequest> { new GPGameRequest(), new GPGameRequest() });
            // The two accepted requests raise the cookie count by 100.
            Assert.Equal(cookies + 100, PlayerDataController.Instance.playerDataModel.GetCookies());
        }

        [Fact]
        public void The_game_center_button_signs_in_and_opens_the_achievements()
        {
            Player.NewDevice();
            ToTheMap();
            // The network is switched on only after the map is reached, so the boot runs offline
            // and sign-in starts from the tap.
            Environment.SetEnvironmentVariable("GAME_NETWORK", "1");
            Player.Tap("BtnGameCenter");

            Assert.True(PlayContext.Instance.IsPopupOpen);
            Player.Run(0.2f);
            // The sign-in popup opens at once, and the player counts as signed in after 0.2 s of
            // game time.
            Assert.True(PlayContext.Instance.IsPlayerAuthenticated());
        }
    }
}
