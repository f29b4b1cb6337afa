// The showroom (Showroom): the way in from the map's stage, equipping and buying garments, buying all of a doll's
// garments, leaving with try-ons, a gifted garment, turning the doll and the equip task's cloud, played on the start's
// table, a tap being the handler's call on the objects that the table made.
using System.IO;
using UnityEngine;
using Xunit;
using Zendanor;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Showroom;

namespace Game.Tests
{
    public class ShowroomTests
    {
        static PlayerDataModel PlayerModel { get { return PlayerDataController.Instance.playerDataModel; } }

        /// <summary>A first launch: the boot and the map's first entry, whose cut scene gives the first doll (its
        /// garments 11, 13 and 15) and its first task series.</summary>
        static string EnterMap()
        {
            string dir = Player.NewDevice();
            Player.EnterMap();
            return dir;
        }

        /// <summary>A tap on the map's stage building, and the showroom once its doll is on stage.</summary>
        static void OpenShowroom()
        {
            GameObject.Find("prf_Stage").SendMessage("OnTapEvent", new InputData());
            WaitShown();
        }

        static string EnterShowroom()
        {
            string dir = EnterMap();
            OpenShowroom();
            return dir;
        }

        static void WaitShown()
        {
            Player.RunUntil(() => Application.loadedLevelName == "Showroom", 10f);
            Player.Run(2f);
        }

        /// <summary>The first task of the first doll's series: a garment to wear, one not yet bought.</summary>
        static Garment TaskGarment(GameTask task) { return GarmentSeller.Instance.GetGarmentFromId(((int[])task.Condition.parameters)[1]); }

        /// <summary>Tries the garment on from its tab and buys it with its slot's button.</summary>
        static void TryOnAndBuy(Garment garment)
        {
            Click("Tab" + (garment.slot + 1));
            TapPlate(1);
            Click(new[] { "BtnBuyDress", "BtnBuyHat", "BtnBuyShoes" }[garment.slot]);
        }

        /// <summary>A finger on the n-th garment plate of the open tab (owned ones first, then by price).</summary>
        static void TapPlate(int n)
        {
            var plate = Object.FindObjectsOfType<GarmentsShopItemView>()[n].gameObject;
            Object.FindObjectOfType<InputControllerShowroom>().OnTap(new TapGesture { Selection = plate, Position = Camera.main.WorldToScreenPoint(plate.transform.position) });
        }

        static void Click(string name) { GameObject.Find(name).GetComponent<tk2dUIItem>().SimulateClick(); }

        static void Click(Component popup, string button) { popup.transform.Find(button).GetComponent<tk2dUIItem>().SimulateClick(); }

        /// <summary>The turn from one angle to another, in -180..180 degrees.</summary>
        static float Turned(float from, float to) { return ((to - from) % 360f + 540f) % 360f - 180f; }

        static string Saved(string dir) { Engine.Pause(true); return File.ReadAllText(Path.Combine(dir, "Zendanor.Data.PlayerData.txt")); }

        [Fact]
        public void The_stage_opens_the_showroom_and_buying_the_task_garment_completes_the_task_and_leads_back_to_the_map()
        {
            EnterShowroom();
            Assert.True(GameObject.Find("GUIShowroom/MusicManagerShowroom").GetComponent<AudioSource>().isPlaying);
            GameTask task = GameTaskController.Instance.GetTasksSeriesActive().ActiveTask;

            TryOnAndBuy(TaskGarment(task));
            var popup = Object.FindObjectOfType<TaskCloudCompletePopupController>();
            Player.Run(4f);
            Click(popup, "BtnExit");
            Player.RunUntil(() => Application.loadedLevelName == "MainGame", 5f);

            Assert.Equal(GameTaskState.COMPLITE_AND_NOT_PROCESSED, task.State);
        }

        [Theory]
        [InlineData(1000, true)]    // enough cookies: the dress is bought, equipped and saved
        [InlineData(110, false)]    // too few: the purchase is asked of the player, and while unanswered nothing is bought
        public void Buying_a_tried_on_dress_takes_its_cookies_and_saves_it_bought_and_worn(int cookies, bool bought)
        {
            string dir = EnterShowroom();
            PlayerModel.RemoveCookie(PlayerModel.GetCookies() - cookies, false);

            TapPlate(1);
            Click("BtnBuyDress");

            Assert.Equal(bought ? cookies - 120 : cookies, PlayerModel.GetCookies());
            Assert.Equal(bought, PlayerModel.CheckGarmentIsPurchase(12));
            Assert.Equal(bought ? 12 : 11, PlayerModel.GetEquippedDressID(1));
            Assert.Equal(!bought, GameObject.Find("NativeDialog") != null);
            Assert.Equal(bought, Saved(dir).Contains("\"purchaseGarmentsId\":[11,13,15,12]"));
        }

        [Fact]
        public void An_unbought_garment_is_tried_on_the_doll_but_not_saved_as_worn()
        {
            EnterShowroom();

            TapPlate(1);

            Assert.Contains(GarmentSeller.Instance.GetGarmentFromId(12), Object.FindObjectOfType<GarmentShopDollDresser>().Equipment);
            Assert.Equal(11, PlayerModel.GetEquippedDressID(1));
            Assert.True(GameObject.Find("BtnBuyDress").activeSelf);
        }

        [Theory]
        [InlineData(300, true)]   // 342 crystals pay for 12, 14 and 16 at 80 %: 216
        [InlineData(0, false)]    // 42 crystals: asked, and a no buys nothing
        public void Buying_all_takes_the_crystals_and_gives_every_garment_of_the_doll(int added, bool bought)
        {
            EnterShowroom();
            PlayerModel.AddCrystal(added);

            Object.FindObjectOfType<GUIGarmentShopScript>().SendMessage("OnBuyAllClick");
            Player.Run(0.5f);
            Click(Object.FindObjectOfType<ShowRoomBuyAllPopupController>(), "BtnBuy");
            if (!bought) GameObject.Find("NativeDialog/No").SendMessage("OnMouseDown");
            Player.Run(0.5f);

            Assert.Equal(bought ? 42 + added - 216 : 42, PlayerModel.GetCrystals());
            Assert.Equal(bought ? 0 : 3, GarmentSeller.Instance.GetAvailableGarmentsFromDollId(1).Count);
            Assert.Equal(!bought, Object.FindObjectOfType<ShowRoomBuyAllPopupController>() != null);
        }

        [Fact]
        public void Leaving_with_a_try_on_offers_to_buy_it_and_the_map_button_leaves_without_it()
        {
            EnterShowroom();
            Garment done = TaskGarment(GameTaskController.Instance.GetTasksSeriesActive().ActiveTask);
            TryOnAndBuy(done);    // the equip task goes first: while it is under way, leaving offers nothing
            Player.Run(4f);
            Click(Object.FindObjectOfType<TaskCloudCompletePopupController>(), "BtnExit");
            Player.RunUntil(() => Application.loadedLevelName == "MainGame" && !MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed, 60f);
            OpenShowroom();
            int slot = done.slot == 1 ? 0 : 1;
            Click("Tab" + (slot + 1));
            TapPlate(1);

            Click("BtnExit");
            Player.Run(0.5f);
            var popup = Object.FindObjectOfType<ShowRoomCancelGarmentPopupController>();
            Assert.NotNull(popup);
            string[] slots = { "Dress", "HeadDress", "Shoes" };
            Assert.True(popup.transform.Find(slots[slot] + "/BtnBuy").gameObject.activeSelf);
            Assert.False(popup.transform.Find(slots[done.slot]).gameObject.activeSelf);

            Click(popup, "BtnToMap");
            Player.RunUntil(() => Application.loadedLevelName == "MainGame", 5f);
            Garment left = GarmentSeller.Instance.GetGarmentsFromDollIdAndSlot(1, (GarmentSlot)slot)[1];
            Assert.False(PlayerModel.CheckGarmentIsPurchase(left.id));
        }

        [Fact]
        public void A_gifted_garment_is_shown_on_entry_and_trying_it_on_wears_it()
        {
            EnterMap();
            GarmentSeller.Instance.PresentGarment(16);
            InsideDataController.Instance.insideDataModel.Interscener.DiveInWormhole("Showroom", new[] { 1, 16 });
            Loader.LoadScene("Showroom");
            WaitShown();

            var popup = Object.FindObjectOfType<ShowRoomNewGarmentPopupController>();
            Assert.NotNull(popup);
            Click(popup, "BtnTryOn");

            Assert.Equal(16, PlayerModel.GetEquippedShoesID(1));
            Assert.Null(GarmentSeller.Instance.GetPresentedGarment());
        }

        [Fact]
        public void A_drag_on_the_doll_turns_it_by_half_the_distance_and_the_arrows_by_36_degrees()
        {
            EnterShowroom();
            var stand = GameObject.Find("DollStand").transform;
            var input = Object.FindObjectOfType<InputControllerShowroom>().gameObject;
            Vector2 at = Camera.main.WorldToScreenPoint(stand.position), to = new Vector2(at.x + 80f, at.y);
            float before = stand.localEulerAngles.y;

            input.SendMessage("OnDrag", new DragGesture { State = GestureRecognitionState.Started, Position = at, StartPosition = at });
            input.SendMessage("OnDrag", new DragGesture { State = GestureRecognitionState.InProgress, Position = to, StartPosition = at });
            input.SendMessage("OnDrag", new DragGesture { State = GestureRecognitionState.Ended, Position = to, StartPosition = at });
            Assert.Equal(-40f, Turned(before, stand.localEulerAngles.y), 1);

            Click("BtnRotateLeft");
            Player.Run(0.5f);
            Assert.Equal(-4f, Turned(before, stand.localEulerAngles.y), 1);
        }
    }
}
