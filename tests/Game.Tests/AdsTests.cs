// Ads and the other-apps list: AdsManager's cooldown, and the list that AdsOtherApps reads and the demo shows.
using System.Collections.Generic;
using System.IO;
using CytaVan.Core;
using CytaVan.Core.Ads;
using CytaVan.Core.AdsOtherApps;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AdsTests
    {
        [Fact]
        public void A_second_ad_inside_the_cooldown_is_refused()
        {
            Player.NewDevice(network: true);
            Player.Boot();
            // Every ad that is shown reports through results.Add, so a refused call leaves no
            // entry and the final check sees only the two accepted ads.
            var results = new List<AdsShowResult>();

            Assert.True(AdsManager.Instance.ShowAds(results.Add, RewardForAdsSee.Cookies));
            // Asked again at once, inside the cooldown, ShowAds returns false.
            Assert.False(AdsManager.Instance.ShowAds(results.Add, RewardForAdsSee.Cookies));
            // After 2.1 seconds the cooldown has passed, so the third request is accepted.
            Player.Run(2.1f);
            Assert.True(AdsManager.Instance.ShowAds(results.Add, RewardForAdsSee.Cookies));
            // The short run lets the third ad finish and report before the results are compared.
            Player.Run(0.1f);

            Assert.Equal(new[] { AdsShowResult.Finished, AdsShowResult.Finished }, results);
        }

        [Fact]
        public void The_demo_shows_each_app_of_the_list_file_with_its_image()
        {
            string dir = Path.Combine(Player.NewDevice(), "otherapps");
            Directory.CreateDirectory(dir);
            // Two apps with ids 7 and 8; each cached image file has the name that ends its app's
            // image URL.
            File.WriteAllText(Path.Combine(dir, "OtherApps.txt"), "[" +
                "{\"app_id\":\"7\",\"url\":\"u7\",\"image\":\"http://img.example/7.png\",\"title\":\"Seven\",\"description\":\"\"}," +
                "{\"app_id\":\"8\",\"url\":\"u8\",\"image\":\"http://img.example/8.png\",\"title\":\"Eight\",\"description\":\"\"}]");
            File.WriteAllBytes(Path.Combine(dir, "7.png"), new Texture2D(4, 4).EncodeToPNG());
            File.WriteAllBytes(Path.Combine(dir, "8.png"), new Texture2D(4, 4).EncodeToPNG());

            Engine.Play("DemoAdsOtherApps");
            Player.Run(0.2f);
            // Space is pressed after 0.2 seconds in the scene, and half a second more is given for
            // the list and images to appear.
            Engine.PressKey(KeyCode.Space);
            Player.Run(0.5f);

            Assert.Equal(new[] { "Seven", "Eight" }, System.Array.ConvertAll(Object.FindObjectOfType<AdsOtherApps>().AppsList, a => a.title));
            Assert.NotNull(GameObject.Find("App0").renderer.material.mainTexture);
            Assert.NotNull(GameObject.Find("App1").renderer.material.mainTexture);
            // The list has only two apps, so the third slot keeps no texture.
            Assert.Null(GameObject.Find("App2").renderer.material.mainTexture);
        }

        [Fact]
        public void Offline_without_a_list_file_the_loader_reports_OnFail()
        {
            Player.NewDevice();
            Engine.Play("DemoAdsOtherApps");
            var loader = Object.FindObjectOfType<AdsOtherApps>();
            string failed = null;
            // The handler is attached before the launch so that the failure message is caught.
            loader.OnFail += msg => failed = msg;

            loader.LaunchAdsOtherApps();
            Player.Run(0.1f);

            // With no network and no list file, the cache load fails, the loader stays not ready
            // and its list is empty rather than null.
            Assert.Equal("InitFromCache failed", failed);
            Assert.False(loader.isReady);
            Assert.Empty(loader.AppsList);
        }
    }
}
