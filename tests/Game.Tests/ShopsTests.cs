// Lives, the shops and the in-app purchase path, from the map as the player reaches them.
using System;
using System.Collections.Generic;
using System.IO;
using CytaVan;
using CytaVan.Core;
using JsonFx.Json;
using UnityEngine;
using Xunit;
using Zendanor;
using Zendanor.Award;
using Zendanor.Core;
using Zendanor.Data;

namespace Game.Tests
{
    /// <summary>
    /// Each test boots a new device through the Player helper, plays it by tapping named objects,
    /// and then reads the outcome from the singleton data models or from saved files.
    /// </summary>
    public class ShopsTests
    {
        /// <summary>
        /// This getter is evaluated on every access, so it returns whatever model the controller
        /// holds at that moment, including after a boot.
        /// </summary>
        static PlayerDataModel PlayerModel { get { return PlayerDataController.Instance.playerDataModel; } }
        static InsideDataModel InsideModel { get { return InsideDataController.Instance.insideDataModel; } }

        /// <summary>A first launch played to the map, until the first doll's cut scene gives the GUI back.</summary>
        static void ToTheMap(bool network)
        {
            // With network true, the store and ad paths used by the shop tests can answer.
            Player.NewDevice(network);
            Player.Boot();
            float loaded = Time.time;
            // The wait ends only when both hold: more than 5 seconds of game time since loading,
            // and an unlocked GUI. An unlocked GUI in the first seconds therefore does not end it.
            // The 90 bounds the whole wait.
            Player.RunUntil(() => Time.time > loaded + 5f && !InsideDataController.Instance.InputLogic.GetLockGUIState(), 90f);
        }

        static void Tap(string name)
        {
            Player.Tap(name);
            // Half a second of play after each tap lets the popup or button that the tap opens
            // exist before the next name is looked up.
            Player.Run(0.5f);
        }

        [Theory]
        [InlineData(false, 0)]     // the billing stand-in answers unpaid
        [InlineData(true, 150)]    // the test pays: the tier's cookies, once
        public void Buying_cookies_in_the_shop_adds_the_tier_only_when_paid(bool paid, int added)
        {
            ToTheMap(network: true);
            // The baseline is taken after boot, so the assertion measures only the shop's change.
            int before = PlayerModel.GetCookies();

            Tap("BtnBuyCookie");
            Tap("BtnCookies2");
            // With paid false no purchase is completed, so the expected change is 0. With it true,
            // 150 is added, for example 40 becomes 190.
            if (paid) AndroidInAppPurchaseManager.instance.CompletePurchase("com.cytavan.zendanor.cookies_150");
            Player.Run(2f);

            Assert.Equal(before + added, PlayerModel.GetCookies());
            if (paid)
            {
                // The cloud save is read back from disk and deserialized, so this checks that the
                // new count was written out, not only held in memory.
                var cloud = JsonReader.Deserialize<DataContainer>(File.ReadAllText(SaveGameInCloudManager.SaveFilePath));
                Assert.Equal(before + added, cloud.playerData.gameStatisticData.cookiesCount);
            }
        }

        [Fact]
        public void A_refund_that_the_store_reports_is_processed_and_takes_no_cookies_back()
        {
            ToTheMap(network: true);
            Tap("BtnBuyCookie");
            Tap("BtnCookies2");
            // A completed purchase is needed first, so that there is something for the store to
            // report as refunded.
            AndroidInAppPurchaseManager.instance.CompletePurchase("com.cytavan.zendanor.cookies_150");
            Player.Run(1f);
            // The count after paying is the baseline that the refund must leave unchanged.
            int paid = PlayerModel.GetCookies();
            var log = new List<string>();
            // Every message logged during the refund is collected. The finally block removes the
            // handler, so it does not outlive this test.
            Debug.Logged += log.Add;
            try
            {
                AndroidInAppPurchaseManager.instance.RefundPurchase("com.cytavan.zendanor.cookies_150");
                // The refund is set on the purchase manager and then reached through a restore,
                // followed by a second of play.
                InappsManager.Instance.RestorePurchases();
                Player.Run(1f);
            }
            finally { Debug.Logged -= log.Add; }

            // The exact text, including its trailing 0, must be among the captured messages. Any
            // change to that wording fails this assertion.
            Assert.Contains("StatisticsManager :: OnEventNew NEGATIVE / refund_in_app / cookies_150 / 0", log);
            Assert.Equal(paid, PlayerModel.GetCookies());
        }

        [Theory]
        [InlineData("BtnRestoreLifes", true)]    // the restorelifes in-app, paid by the test
        [InlineData("BtnWatchAdLifes", false)]   // a watched ad
        public void Buying_lives_fills_them_to_the_cap(string button, bool pay)
        {
            ToTheMap(network: true);
            // Three lives are removed so that the count is below the cap of 10 that the assertion
            // expects.
            for (int i = 0; i < 3; i++) PlayerModel.RemoveLife();
            Player.Run(0.5f);

            Tap("BtnBuyLife");
            Tap(button);
            if (pay) AndroidInAppPurchaseManager.instance.CompletePurchase("com.cytavan.zendanor.restorelifes");
            Player.Run(1f);

            Assert.Equal(10, PlayerModel.GetLifes());
            // An empty list of regeneration dates means no life timer is left pending once the
            // lives are full.
            Assert.Empty(InsideModel.GetListDateAddLife());
            Assert.Null(UnityEngine.Object.FindObjectOfType<LifesShopPopup>());
        }

        [Theory]
        [InlineData(true, "BtnBuyCookie", "BtnCookies0", 10, 0)]   // the gain popup's cookies, on its tap
        [InlineData(true, "BtnBuyCrystal", "BtnGems0", 0, 1)]
        [InlineData(false, "BtnBuyCookie", "BtnCookies0", 0, 0)]  // offline the ad fails: nothing
        public void A_watched_ad_in_a_shop_gives_its_reward(bool network, string shop, string tier, int cookies, int gems)
        {
            ToTheMap(network);
            int cookiesBefore = PlayerModel.GetCookies(), gemsBefore = PlayerModel.GetCrystals();

            Tap(shop);
            Tap(tier);
            // The gain button is tapped only if it exists, so a row with no such popup, or the
            // offline row where the ad fails, still reaches the assertions.
            if (GameObject.Find("BtnGainAward") != null) Tap("BtnGainAward");
            Player.Run(2f);

            Assert.Equal(cookiesBefore + cookies, PlayerModel.GetCookies());
            Assert.Equal(gemsBefore + gems, PlayerModel.GetCrystals());
        }

        [Theory]
        [InlineData("com.cytavan.zendanor.gem_50", 0, 0, 50)]
        [InlineData("com.cytavan.zendanor.cookies_500", 0, 500, 0)]
        [InlineData("com.cytavan.zendanor.cookies_many", 2, 0, 0)]   // no count in the name
        [InlineData("com.other.game.cookies_500", 21, 0, 0)]         // another app's product
        [InlineData("com.cytavan.zendanor.sticker", 10, 0, 0)]       // no such product
        public void A_purchase_grants_only_what_its_SKU_names(string sku, int code, int cookies, int gems)
        {
            // The map is not entered, and ProcessPurchase is called directly with each SKU.
            Player.NewDevice();
            Player.Boot();
            int cookiesBefore = PlayerModel.GetCookies(), gemsBefore = PlayerModel.GetCrystals();

            // The return code is compared as is: 0 for the two granted products and the listed
            // nonzero codes for the rejected names.
            Assert.Equal(code, InappsManager.Instance.ProcessPurchase(sku));

            Assert.Equal(cookiesBefore + cookies, PlayerModel.GetCookies());
            Assert.Equal(gemsBefore + gems, PlayerModel.GetCrystals());
        }

        [Fact]
        public void A_tier_shows_the_store_price_kept_from_an_earlier_run()
        {
            ToTheMap(network: false);
            // The price is stored under the SKU's own key, and a flag under that key plus
            // "_cache". With the network off, the shop reads these stored values.
            PlayerPrefs.SetString("com.cytavan.zendanor.cookies_150", "$1.00");
            PlayerPrefs.SetInt("com.cytavan.zendanor.cookies_150_cache", 1);

            Tap("BtnBuyCookie");

            // The stored "$1.00" is expected to be shown as "$1" on the tier button's text mesh.
            Assert.Equal("$1", GameObject.Find("BtnCookies2").GetComponentInChildren<tk2dTextMesh>().text);
        }

        [Fact]
        public void A_lost_life_comes_back_when_its_regeneration_time_has_passed()
        {
            Player.NewDevice();
            Player.Boot();
            PlayerModel.RemoveLife();
            Assert.Equal(9, PlayerModel.GetLifes());
            // Exactly one date is pending. The range allows for the seconds between removing the
            // life and this check.
            var due = Assert.Single(InsideModel.GetListDateAddLife());
            Assert.InRange((due - DateTime.UtcNow).TotalMinutes, 29, 30);

            // The game goes to the background and comes back when the life's time (on the UTC clock) has passed.
            Engine.Pause(true);
            // The due date is set one second in the past while the game is paused, so the resume
            // finds the life due.
            InsideModel.GetListDateAddLife()[0] = DateTime.UtcNow.AddSeconds(-1);
            Engine.Pause(false);

            Assert.Equal(10, PlayerModel.GetLifes());
            Assert.Empty(InsideModel.GetListDateAddLife());
        }

        [Theory]
        [InlineData(1)]
        [InlineData(10)]   // the prize does not depend on the player's level
        public void A_life_prize_adds_one_life(int level)
        {
            Player.NewDevice();
            Player.Boot();
            PlayerModel.SetPlayerLevel(level);
            // Five removals take 10 lives down to 5. The prize then gives 6, and one of the five
            // pending dates is consumed, leaving 4.
            for (int i = 0; i < 5; i++) PlayerModel.RemoveLife();

            // The LIFE award is given with a value of 1, and the same single life is expected at
            // both levels.
            AwardContainer.OnGainAward(new AwardContainer(MainGameAwardEnum.LIFE, 1, typeof(int)));

            Assert.Equal(6, PlayerModel.GetLifes());
            Assert.Equal(4, InsideModel.GetListDateAddLife().Count);
        }
    }
}
