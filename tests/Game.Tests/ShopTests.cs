// The doll shop (DollShop) and the collection (TestCollection), entered from the map after the boot as the start
// plays them: browsing and buying dolls through the billing stand-in (unpaid unless the test's own call pays), the
// doll's details, the offered doll, restore, the promo code, the weekly view's exit, the collection's pages and its
// big doll.
using System.IO;
using UnityEngine;
using Xunit;
using Zendanor;
using Zendanor.Collection;
using Zendanor.Core;
using Zendanor.DollShop;

namespace Game.Tests
{
    /// <summary>
    /// Boots to the map and goes into the doll shop, the collection or the map's offered-doll
    /// purchase, then checks which dolls the player model, the active-doll setting and the save
    /// file hold. Purchases go through AndroidInAppPurchaseManager. Pay completes a doll's SKU
    /// before the buy tap, so the purchase request finds it paid, and without Pay the purchase ends
    /// unowned. Gesture aims a FingerGestures event at an object's screen point on the common GUI
    /// camera, so it reaches the ScreenRaycaster as a finger would. EnterShop returns the shop's
    /// GUIFactory, through which each doll's card is reached.
    /// </summary>
    public class ShopTests
    {
        static Zendanor.Data.PlayerDataModel PlayerModel { get { return PlayerDataController.Instance.playerDataModel; } }

        static void Click(string path) { GameObject.Find(path).GetComponent<tk2dUIItem>().SimulateClick(); }

        /// <summary>From the map, the common GUI's doll-shop button.</summary>
        static GUIFactory EnterShop()
        {
            Click("BtnDollShop");
            Player.RunUntil(() => Application.loadedLevelName == "DollShop", 20f);
            Player.Run(1f);
            return Object.FindObjectOfType<GUIFactory>();
        }

        static void Buy(CollectionDoll3D card) { card.transform.Find("BtnBuy").GetComponent<tk2dUIItem>().SimulateClick(); }

        /// <summary>The player pays at the store's dialog: the paid answer comes before the stand-in's unpaid one.</summary>
        static void Pay(int dollId) { AndroidInAppPurchaseManager.instance.CompletePurchase(Zendanor.Constants.Inapps.DOLL_ID(dollId)); }

        /// <summary>A gesture as FingerGestures sends it to the scene's input object, at the object's point on the GUI camera.</summary>
        static void Gesture(string message, global::Gesture g, GameObject at, Vector2 delta = default)
        {
            // The object's world position is projected through the common GUI camera. The delta
            // moves only Position and leaves StartPosition on the object, so a delta of (80,0) is
            // an 80-pixel drag to the right.
            Vector2 point = InsideDataController.Instance.GUICommon._view.UICamera.GetComponent<Camera>().WorldToScreenPoint(at.transform.position);
            g.StartPosition = point;
            g.Position = new Vector2(point.x + delta.x, point.y + delta.y);
            Object.FindObjectOfType<ScreenRaycaster>().SendMessage(message, g);
        }

        [Fact]
        public void An_unpaid_purchase_leaves_the_doll_unowned_and_the_shop_usable()
        {
            Player.NewDevice(network: true);
            Player.Boot();
            var shop = EnterShop();
            // A new device's shop shows nine doll cards and plays its own music.
            Assert.Equal(9, Object.FindObjectsOfType<CollectionDoll3D>().Length);
            Assert.True(shop.transform.Find("MusicManagerDollShop").GetComponent<AudioSource>().isPlaying);

            Buy(shop.GetDollItem(2));
            Player.Run(1f);

            // Left unpaid, the doll is not recorded as owned, its card stays unbought and another
            // card's buy button still takes taps.
            Assert.DoesNotContain(2, PlayerModel.GetPurchasedDollsId());
            Assert.False(shop.GetDollItem(2).IsPurchased);
            Assert.True(shop.GetDollItem(3).transform.Find("BtnBuy").GetComponent<tk2dUIItem>().enabled);
        }

        [Fact]
        public void A_paid_purchase_makes_the_doll_owned_active_and_saved_and_its_dress_button_leads_to_the_showroom()
        {
            Player.NewDevice(network: true);
            Player.Boot();
            var shop = EnterShop();

            // The payment has to be recorded before the buy tap, so that the request the tap sends
            // finds it complete.
            Pay(2);
            Buy(shop.GetDollItem(2));
            Player.Run(1f);

            Assert.Contains(2, PlayerModel.GetPurchasedDollsId());
            // A bought doll also becomes the active doll.
            Assert.Equal(2, InsideDataController.Instance.insideDataModel.GetActiveDollId());
            Assert.True(shop.GetDollItem(2).IsPurchased);

            shop.GetDollItem(2).transform.Find("BtnDress").GetComponent<tk2dUIItem>().SimulateClick();
            Assert.Equal("Showroom", Loader.GetNextScene());
            // The Showroom is queued at once, and the way there passes through LoadingScreen,
            // which writes the save.
            Player.RunUntil(() => Application.loadedLevelName == "LoadingScreen", 5f);   // which saves the game
            Player.Run(0.1f);
            // Doll 2 is the only doll owned on this new device, so the saved list is exactly [2].
            Assert.Contains("\"PurchasedDollsId\":[2]", File.ReadAllText(CytaVan.SaveGameInCloudManager.SaveFilePath));
        }

        [Fact]
        public void A_task_to_buy_a_doll_opens_the_shop_at_that_dolls_card()
        {
            Player.NewDevice();
            Player.Boot();
            // A BUY_DOLL task for doll 3 loads the shop instead of opening a purchase.
            MainGameFacade.Instance.MapController.ExecuteActionFromTask(Zendanor.Constants.GameTaskKeys.BUY_DOLL, 3);
            Player.RunUntil(() => Application.loadedLevelName == "DollShop", 20f);
            Player.Run(0.5f);

            var content = Object.FindObjectOfType<GUIFactory>().area.transform.Find("Content");
            Assert.Equal(-9f, content.localPosition.x);   // doll 3 is the fourth card (dolls 1, 2, 7, 3 ...)
        }

        [Fact]
        public void A_tap_on_an_owned_doll_opens_its_details_a_drag_turns_it_and_an_unowned_doll_stays_unowned_unpaid()
        {
            Player.NewDevice(network: true);
            Player.Boot();
            // Owning doll 2 before entering means its card is built as owned, so a tap on it opens
            // the details with BtnDress shown.
            PlayerModel.AddPurchasedDoll(2);
            var shop = EnterShop();

            Gesture("OnTap", new TapGesture(), shop.GetDollItem(2).transform.Find("Doll2(Clone)").gameObject);
            var details = Object.FindObjectOfType<DollDetailPopupController>();
            Assert.True(details.transform.Find("BtnDress").gameObject.activeSelf);
            Player.Run(0.5f);
            var turned = details.dollImg3D.transform.rotation;
            // The drag is first started and then moved 80 pixels to the right on the doll's head,
            // and the rotation must change between the two.
            Gesture("OnDrag", new DragGesture { State = GestureRecognitionState.Started }, details.dollImg3D.transform.Find("HeadDress").gameObject);
            Gesture("OnDrag", new DragGesture { State = GestureRecognitionState.InProgress }, details.dollImg3D.transform.Find("HeadDress").gameObject, new Vector2(80f, 0f));
            Assert.NotEqual(turned, details.dollImg3D.transform.rotation);
            details.CloseBigDoll();
            Player.Run(0.5f);

            shop.OpenDoll(shop.GetDollItem(3));   // as the tutorial opens a doll on sale
            Player.Run(0.5f);
            details = Object.FindObjectOfType<DollDetailPopupController>();
            // Without Pay the details' button leaves doll 3 unowned, and BtnBuy stays shown.
            details.ClickBtn();
            Player.Run(1f);
            Assert.DoesNotContain(3, PlayerModel.GetPurchasedDollsId());
            Assert.True(details.transform.Find("BtnBuy").gameObject.activeSelf);
        }

        [Fact]
        public void The_offered_doll_of_the_map_is_bought_only_when_paid_and_then_walks_the_map()
        {
            Player.NewDevice(network: true);
            Player.Boot();
            var chooser = Object.FindObjectOfType<MainGUIDollChooserController>();

            // Choosing an unowned doll on the map opens BuyDollController.
            chooser.OnDollChangeByClick(3);
            Player.Run(0.5f);
            Object.FindObjectOfType<BuyDollController>().OnPurchase();
            Player.Run(1f);
            Assert.DoesNotContain(3, PlayerModel.GetPurchasedDollsId());
            // An unpaid purchase closes the buy popup without granting the doll.
            Assert.Null(Object.FindObjectOfType<BuyDollController>());

            chooser.OnDollChangeByClick(3);
            Player.Run(0.5f);
            Pay(3);
            Object.FindObjectOfType<BuyDollController>().OnPurchase();
            Player.Run(2f);
            Assert.Contains(3, PlayerModel.GetPurchasedDollsId());
            Assert.Equal(3, InsideDataController.Instance.insideDataModel.GetActiveDollId());
            // The paid doll is owned, made active and placed among the map's dolls.
            Assert.True(MainGameFacade.Instance.MapController.dollsMapDict.ContainsKey(3));
        }

        [Fact]
        public void Restore_grants_the_dolls_that_the_store_holds_and_a_launch_drops_those_it_no_longer_holds()
        {
            Player.NewDevice(network: true);
            Player.Boot();
            // Doll 5 is saved as owned before the relaunch, so the next launch starts with it.
            PlayerModel.AddPurchasedDoll(5);   // bought, since refunded
            PlayerModel.Save();
            Player.Relaunch();
            var store = AndroidInAppPurchaseManager.instance.inventory.purchases;
            // The store's inventory is filled before the boot, so the launch's check sees doll 3
            // as purchased and doll 5 as refunded.
            store.Add(new GooglePurchaseTemplate { SKU = Zendanor.Constants.Inapps.DOLL_ID(3), state = GooglePurchaseState.PURCHASED });
            store.Add(new GooglePurchaseTemplate { SKU = Zendanor.Constants.Inapps.DOLL_ID(5), state = GooglePurchaseState.REFUNDED });
            Player.Boot();
            Assert.Contains(3, PlayerModel.GetPurchasedDollsId());
            Assert.DoesNotContain(5, PlayerModel.GetPurchasedDollsId());

            var shop = EnterShop();
            // Doll 4 is added to the inventory only after the boot, so only RestorePurchases can
            // grant it.
            store.Add(new GooglePurchaseTemplate { SKU = Zendanor.Constants.Inapps.DOLL_ID(4), state = GooglePurchaseState.PURCHASED });
            shop.RestorePurchases();
            Player.Run(1f);
            Assert.Contains(4, PlayerModel.GetPurchasedDollsId());
            Assert.True(shop.GetDollItem(4).IsPurchased);
        }

        [Theory]
        [InlineData("1234")]    // too short
        [InlineData("12345")]   // the check digits do not match
        public void A_wrong_promo_code_is_refused_and_its_dolls_info_shown(string code)
        {
            Player.NewDevice(network: true);
            Player.Boot();
            var shop = EnterShop();
            // A buy tap on the promo doll opens the promo-code popup instead of a purchase.
            Buy(shop.GetDollItem(PromoCodePopupController.PROMO_DOLL_ID));
            Player.Run(0.5f);
            var promo = Object.FindObjectOfType<PromoCodePopupController>();
            // Each digit is sent as the popup's own buttons send it, with the tk2dUIItem of the
            // child named after the digit.
            foreach (char digit in code) promo.SendMessage("OnDigitClick", promo.transform.Find(digit.ToString()).GetComponent<tk2dUIItem>());

            promo.Done();
            Player.Run(0.5f);

            Assert.DoesNotContain(PromoCodePopupController.PROMO_DOLL_ID, PlayerModel.GetPurchasedDollsId());
            // A refused code leaves the doll unowned and opens the info popup.
            Assert.NotNull(Object.FindObjectOfType<PromoCodeInfoPopupController>());
        }

        [Fact]
        public void The_weekly_view_sizes_its_strip_to_the_dolls_and_its_exit_returns_to_the_map()
        {
            Player.NewDevice();
            Player.Boot();
            EnterShop();
            // On a new device the weekly view's scroll strip has a content length of 18.
            Assert.Equal(18f, DollFactoryView.Instance.GUIController._view.ScrollView.ContentLength);

            Click("BtnExit");
            Player.RunUntil(() => Application.loadedLevelName == "MainGame", 20f);
        }

        [Fact]
        public void The_collection_turns_its_pages_and_shows_an_owned_dolls_big_doll()
        {
            Player.NewDevice();
            Player.Boot();
            PlayerModel.AddPurchasedDoll(2);
            Click("BtnCollection");
            Player.RunUntil(() => Application.loadedLevelName == "TestCollection", 20f);
            Player.Run(0.5f);
            var pages = Object.FindObjectOfType<CollectionGUIController>();
            var view = GUICollectionView.Instance;

            Click("RIGHT_BUTTON");
            Player.Run(1f);
            // One right-button tap moves the list to x = -1024 and hides RIGHT_BUTTON.
            Assert.Equal(-1024f, view.listCollection.transform.position.x);
            Assert.False(view.RIGHT_BUTTON.activeSelf);

            // The swipe runs 500 pixels to the right along y = 200.
            Object.FindObjectOfType<ScreenRaycaster>().SendMessage("OnSwipe", new SwipeGesture { StartPosition = new Vector2(100f, 200f), Position = new Vector2(600f, 200f) });
            Player.Run(1f);
            Assert.Equal(0f, view.listCollection.transform.position.x);   // a swipe to the right turns back

            pages.GetCollectItem(2).SendMessage("OnBtnDollWeekInfo");   // doll 3, not owned
            Assert.False(view.BigDollWindow.activeSelf);
            pages.GetCollectItem(1).SendMessage("OnBtnDollWeekInfo");   // doll 2
            // Doll 2 was added as owned before the collection opened, so only its item opens the
            // big-doll window.
            Assert.True(view.BigDollWindow.activeSelf);
        }
    }
}
