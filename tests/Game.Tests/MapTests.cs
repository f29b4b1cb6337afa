// The map (MainGame): entering it, the camera, the active doll, building decor, the bonuses, the buildings, the
// gems' exchange, the back button and the motivation bubble, played on the start's table, a tap being the handler.
using System.IO;
using System.Linq;
using CytaVan.Core;
using UnityEngine;
using Xunit;
using Zendanor;
using Zendanor.BuildShop;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.UICommon;

namespace Game.Tests
{
    public class MapTests
    {
        /// <summary>
        /// These three getters read the singletons on every access and cache nothing, so each use
        /// sees whichever instance is current.
        /// </summary>
        static PlayerDataModel PlayerModel { get { return PlayerDataController.Instance.playerDataModel; } }
        static InsideDataModel Inside { get { return InsideDataController.Instance.insideDataModel; } }
        static MainGameFacade Map { get { return MainGameFacade.Instance; } }

        /// <summary>A first launch: the boot, then the map's first entry with its cut scene of the first doll.</summary>
        static string EnterMap()
        {
            // NewDevice returns the directory the saves are written to, which Saved later reads
            // from.
            string dir = Player.NewDevice();
            Player.EnterMap();
            return dir;
        }

        static string Saved(string dir, string file) { return File.ReadAllText(Path.Combine(dir, "Zendanor.Data." + file + ".txt")); }

        [Fact]
        public void The_first_entry_shows_the_first_doll_bought_and_sets_it_active_and_walking()
        {
            string dir = EnterMap();

            Assert.Contains(1, PlayerModel.GetPurchasedDollsId());
            Assert.Equal(1, Inside.GetActiveDollId());
            Assert.True(MotivationSystem.Instance.IsShowFirstDoll);
            // This checks the written save as well as the in-memory model.
            Assert.Contains("\"activeDollId\":1", Saved(dir, "InsideData"));
            // Its first task is a garment's: it has walked from the doll shop to the showroom's door.
            Vector3 door = GameObject.Find("Map/prf_Stage/DollSpot2").transform.position;
            // The doll has to stand within 3 units of the DollSpot2 door.
            Assert.True(Vector3.Distance(door, Map.MapController.dollsMapDict[1].transform.position) < 3f);
        }

        [Fact]
        public void A_level_earned_away_from_the_map_and_taken_after_a_relaunch_is_not_given_again()
        {
            EnterMap();
            Loader.LoadScene("DollShop");
            Player.RunUntil(() => Application.loadedLevelName == "DollShop", 10f);
            PlayerLevelManager.Instance.AddExperience(150);   // level 2 waits for the map
            InsideDataController.Instance.SaveData();
            PlayerModel.Save();
            // Both models are saved before the relaunch, so the pending level comes back from
            // disk. EnterMap then has one second to grant it.
            Player.Relaunch();
            Player.EnterMap();
            Player.Run(1f);
            Assert.Equal(2, PlayerModel.GetPlayerLevel());

            // Ten more experience points must leave the level at 2.
            PlayerLevelManager.Instance.AddExperience(10);
            Assert.Equal(2, PlayerModel.GetPlayerLevel());
        }

        /// <summary>
        /// Each case sets up one thing that happened away from the map, comes back, and waits for a
        /// cut scene to start and then finish. The asserts check that the pending flags were
        /// cleared after it.
        /// </summary>
        [Theory]
        [InlineData("doll bought in the doll shop")]
        [InlineData("garment bought in the showroom")]
        [InlineData("task done in a mini-game")]
        [InlineData("launch with a task series")]
        public void Coming_back_to_the_map_plays_the_cut_scene_of_what_happened_elsewhere(string what)
        {
            EnterMap();
            switch (what)
            {
                case "doll bought in the doll shop": PlayerModel.AddPurchasedDoll(2); MotivationSystem.Instance.LastAddDollsId.Add(2); break;
                case "garment bought in the showroom": InsideDataController.Instance.IsBuyNewGarment = true; break;
                case "task done in a mini-game": InsideDataController.Instance.TaskToShowInCutScene = GameTaskController.Instance.GetTasksSeriesActive().ActiveTask; break;
            }
            // This case has no setup in the switch. It saves, relaunches and boots instead, so the
            // map is reached without loading MainGame from another scene.
            if (what == "launch with a task series")
            {
                InsideDataController.Instance.SaveData();
                Player.Relaunch();
                Player.Boot();
                InsideDataController.Instance.LastLoadedSceneName = string.Empty;   // as in a new process: no scene came before
            }
            else
            {
                Loader.LoadScene("MainGame");
                // Loading passes through LoadingScreen first: it has 1 second to appear, then
                // MainGame has 10 seconds.
                Player.RunUntil(() => Application.loadedLevelName == "LoadingScreen", 1f);
                Player.RunUntil(() => Application.loadedLevelName == "MainGame", 10f);
            }

            // It waits up to 5 seconds for the cut scene to begin and up to 60 seconds for it to
            // end, then half a second more before checking.
            Player.RunUntil(() => Map.CutScenesManager.IsCutScenePlayed, 5f);
            Player.RunUntil(() => !Map.CutScenesManager.IsCutScenePlayed, 60f);
            Player.Run(0.5f);

            Assert.NotEmpty(Map.MapController.dollsMapDict);
            Assert.Null(InsideDataController.Instance.TaskToShowInCutScene);
            Assert.False(InsideDataController.Instance.IsBuyNewGarment);
            // Only the doll-shop case changes the active doll, to 2; every other case keeps doll
            // 1.
            Assert.Equal(what == "doll bought in the doll shop" ? 2 : 1, Inside.GetActiveDollId());
        }

        [Fact]
        public void A_new_doll_that_is_not_owned_has_no_cut_scene_and_the_map_still_places_its_dolls()
        {
            EnterMap();
            // Doll 2 is marked as newly added but never purchased.
            MotivationSystem.Instance.LastAddDollsId.Add(2);
            Loader.LoadScene("MainGame");
            Player.RunUntil(() => Application.loadedLevelName == "LoadingScreen", 1f);
            Player.RunUntil(() => Application.loadedLevelName == "MainGame", 10f);

            Player.WaitForMap();
            // Only doll 1 is placed, yet the pending list is emptied all the same, and doll 2
            // stays unowned.
            Assert.Equal(new[] { 1 }, Map.MapController.dollsMapDict.Keys);
            Assert.Empty(MotivationSystem.Instance.LastAddDollsId);
            Assert.DoesNotContain(2, PlayerModel.GetPurchasedDollsId());
        }

        [Fact]
        public void A_drag_pans_the_map_and_a_pinch_zooms_it()
        {
            EnterMap();
            Transform target = Map.MapCameraController.CamObject.transform;
            GameObject input = Object.FindObjectOfType<InputController>().gameObject;
            Vector3 before = target.position;

            // The gestures go through SendMessage to the InputController's object in the order
            // Started, InProgress, Ended. A 100-pixel drag to the right must move the camera more
            // than 10 units to the left.
            input.SendMessage("OnDrag", new DragGesture { State = GestureRecognitionState.Started, Position = new Vector2(500f, 300f), StartPosition = new Vector2(500f, 300f) });
            input.SendMessage("OnDrag", new DragGesture { State = GestureRecognitionState.InProgress, Position = new Vector2(600f, 300f), StartPosition = new Vector2(500f, 300f) });
            input.SendMessage("OnDrag", new DragGesture { State = GestureRecognitionState.Ended, Position = new Vector2(600f, 300f), StartPosition = new Vector2(500f, 300f) });
            Assert.True(target.position.x < before.x - 10f);

            float height = target.position.y;
            // A pinch with a positive Delta must lower the camera's height.
            input.SendMessage("OnPinch", new PinchGesture { State = GestureRecognitionState.InProgress, Delta = 30f });
            Assert.True(target.position.y < height);
        }

        [Fact]
        public void Building_from_the_shop_takes_its_price_saves_the_element_and_spawns_its_bonus()
        {
            string dir = EnterMap();
            int cookies = PlayerModel.GetCookies();

            BuildFromShop(0);
            Map.GuiMainController.SendMessage("BtnBuild");

            // Building the first plate's element costs 600 cookies.
            Assert.Equal(cookies - 600, PlayerModel.GetCookies());
            Assert.Equal(new[] { 1 }, PlayerModel.GetIdDecorFromPuzzle(1));
            Engine.Pause(true);
            Assert.Contains("\"idPuzzle\":1,\"idBuiltDecor\":[1]", Saved(dir, "PlayerData"));
            // The new bonus is recorded as not collected for puzzle 1, element 1, and a
            // MapBonusController exists on the map.
            Assert.Contains(Inside.GetBonusNotCollected(), b => b.puzzleID == 1 && b.puzzleElementID == 1);
            Assert.NotNull(Object.FindObjectOfType<MapBonusController>());
        }

        /// <summary>Opens the shop and taps the plate at that place: the camera goes to the element and the build menu opens.</summary>
        static void BuildFromShop(int plate)
        {
            Map.GuiMainController.OpenShop();
            Player.Run(1.5f);
            // Plate index 0 is simply the first object FindObjectsOfType returns.
            var plates = Object.FindObjectsOfType<GUIBuildShopItem>();
            // The plate's position is projected through the UI camera, so TapEvent receives screen
            // coordinates as a real tap would.
            Vector3 at = Map.UICamera.WorldToScreenPoint(plates[plate].transform.position);
            Map.ShopController.TapEvent(plates[plate].gameObject, at);
            // The build dialog has up to 3 seconds to open.
            Player.RunUntil(() => Map.BuildModeController.IsBuildDialogActive(), 3f);
        }

        [Fact]
        public void Too_few_cookies_ask_to_buy_them_and_a_no_builds_nothing()
        {
            EnterMap();
            // This leaves exactly 100 cookies, fewer than the 600 the first plate costs.
            PlayerModel.RemoveCookie(PlayerModel.GetCookies() - 100, false);

            BuildFromShop(0);
            Map.GuiMainController.SendMessage("BtnBuild");
            // Building with too few cookies brings up a native dialog. Its No must spend nothing,
            // build nothing and leave the build dialog open.
            GameObject.Find("NativeDialog/No").SendMessage("OnMouseDown");

            Assert.Equal(100, PlayerModel.GetCookies());
            Assert.Empty(PlayerModel.GetIdDecorFromPuzzle(1));
            Assert.True(Map.BuildModeController.IsBuildDialogActive());
        }

        [Fact]
        public void A_tap_on_the_cover_that_the_active_task_names_builds_it_for_cookies()
        {
            EnterMap();
            // The doll's tasks before its decor task (a garment's, a mini-game's) are done.
            var series = Inside.GetActiveTaskSeriesInfos().Find(s => s.dollId == 1);
            // This is the index of the doll's BUILD_PUZZLE_ELEMENT task. Every task before it is
            // marked complete and processed, and the series is chosen again so that the decor task
            // becomes the active one.
            int at = series.tasks.FindIndex(t => t.condition.keyNameEnum == Zendanor.Constants.GameTaskKeys.BUILD_PUZZLE_ELEMENT);
            for (int i = 0; i < at; i++) series.tasks[i].state = (int)GameTaskState.COMPLITE_AND_PROCESSED;
            GameTaskController.Instance.ChooseActiveTasksSeries(true);
            // The task's parameters are read as [puzzle id, element id].
            int[] element = (int[])series.tasks[at].condition.parameters;
            MapDecor decor = InsideDataController.Instance.PuzzleManager.GetPuzzleFromId(element[0]).GetElementFromId(element[1]).decorOnMap;
            // The expected cost is ten times the shop item's listed price, so a listed price p
            // costs 10·p cookies.
            int cookies = PlayerModel.GetCookies(), price = ShopDataController.Instance.GetShopItem(element[1]).price * 10;

            // The cover to tap is the one standing at the decor's exact position.
            Object.FindObjectsOfType<DecorCoverController>().First(c => c.transform.position == decor.transform.position).OnTapEvent();
            Player.RunUntil(() => Map.BuildModeController.IsBuildDialogActive(), 3f);
            Map.GuiMainController.SendMessage("BtnBuild");
            Player.Run(0.1f);

            Assert.Equal(cookies - price, PlayerModel.GetCookies());
            Assert.Contains(element[1], PlayerModel.GetIdDecorFromPuzzle(element[0]));
            // After building, no cover is left at that position.
            Assert.Null(Object.FindObjectsOfType<DecorCoverController>().FirstOrDefault(c => c.transform.position == decor.transform.position));
        }

        [Fact]
        public void Level_ups_unlock_the_next_puzzle_sets_and_their_shop_plates()
        {
            EnterMap();
            PuzzleManager puzzles = InsideDataController.Instance.PuzzleManager;
            Assert.Equal(new[] { 1 }, puzzles.GetActivePuzzlesDict().Keys);

            // 600 experience points must bring the player to level 4. That activates puzzles 1 and
            // 2, makes puzzle 3 the one to show, and leaves six shop plates.
            PlayerLevelManager.Instance.AddExperience(600);
            Player.Run(0.1f);

            Assert.Equal(4, PlayerModel.GetPlayerLevel());
            Assert.Equal(new[] { 1, 2 }, puzzles.GetActivePuzzlesDict().Keys.OrderBy(id => id));
            Assert.Equal(3, puzzles.PuzzleToShow.Id);
            Assert.Equal(6, Object.FindObjectsOfType<GUIBuildShopItem>().Length);
        }

        [Fact]
        public void A_tap_on_a_bought_doll_makes_it_active_and_the_avatar_takes_the_camera_to_it()
        {
            string dir = EnterMap();
            PlayerModel.AddPurchasedDoll(2);
            // The second doll is bought and placed on the map before it can be tapped.
            Map.MapDollsController.InitMapDoll(2);
            DollMapController second = Map.MapController.dollsMapDict[2];

            second.OnTapEvent(new InputData());
            Player.Run(0.5f);

            Assert.Equal(2, Inside.GetActiveDollId());
            // The avatar's DollLoader must hold the Doll2 clone as its first child.
            Assert.Equal("Doll2(Clone)", GameObject.Find("MainGUI/Avatar/Frame/Holder/DollLoader").transform.GetChild(0).name);
            InsideDataController.Instance.SaveData();
            Assert.Contains("\"activeDollId\":2", Saved(dir, "InsideData"));

            // Within 2 seconds of the avatar click, the camera must be within 1 unit of the doll
            // along x.
            Map.GuiMainController.SendMessage("OnAvatarClick");
            Player.Run(2f);
            Assert.True(Mathf.Abs(Map.MapCameraController.CamObject.transform.position.x - second.transform.position.x) < 1f);
        }

        [Fact]
        public void A_collected_bonus_adds_its_cookie_and_is_gone_from_the_save()
        {
            string dir = EnterMap();
            BuildFromShop(0);
            Map.GuiMainController.SendMessage("BtnBuild");
            Player.Run(2f);   // the level-up popup has granted its rewards
            int cookies = PlayerModel.GetCookies();

            // Tapping the bonus must add exactly one cookie and remove the bonus from the map, the
            // model and the saved notCollectedBonuses array.
            Object.FindObjectOfType<MapBonusController>().SendMessage("OnTapEvent", new InputData());
            Player.Run(0.1f);

            Assert.Equal(cookies + 1, PlayerModel.GetCookies());
            Assert.Empty(Inside.GetBonusNotCollected());
            Assert.Null(Object.FindObjectOfType<MapBonusController>());
            InsideDataController.Instance.SaveData();
            Assert.Contains("\"notCollectedBonuses\":[]", Saved(dir, "InsideData"));
        }

        [Fact]
        public void Removing_a_map_item_costs_ten_crystals()
        {
            EnterMap();
            int crystals = PlayerModel.GetCrystals();

            // Removing the map item through its popup's button must cost 10 crystals, close that
            // popup and leave no popup on top.
            GameObject.Find("prf_MapItem").SendMessage("OnTapEvent", new InputData());
            Player.Run(0.1f);
            Object.FindObjectOfType<DelPopupController>().GetComponentInChildren<GUIButtonViewHolder>().OnClickMy();
            Player.Run(0.1f);

            Assert.Equal(crystals - 10, PlayerModel.GetCrystals());
            Assert.Null(Object.FindObjectOfType<DelPopupController>());
            Assert.Null(PopUpManager.Instance.TopPopUpController);
        }

        [Fact]
        public void A_building_opens_its_scene()
        {
            EnterMap();
            GameObject.Find("prf_Stage").SendMessage("OnTapEvent", new InputData());
            // The wait for the Showroom scene, up to 5 seconds, is this test's only check.
            Player.RunUntil(() => Application.loadedLevelName == "Showroom", 5f);
        }

        [Fact]
        public void A_task_that_leads_to_a_shop_dives_in_a_wormhole_with_its_payload()
        {
            EnterMap();
            // Running the BUY_DOLL action with 3 must set the next scene to DollShop and leave 3
            // as the payload that DollShop takes out of the Interscener.
            Map.MapController.ExecuteActionFromTask(Zendanor.Constants.GameTaskKeys.BUY_DOLL, 3);
            object payload;
            Assert.Equal("DollShop", Loader.GetNextScene());
            Assert.True(Inside.Interscener.TryWormhole("DollShop", out payload));
            Assert.Equal(3, payload);
        }

        [Fact]
        public void A_save_from_before_the_gems_exchange_turns_its_crystals_into_cookies_once()
        {
            EnterMap();
            Inside.SetCrystalsRecalculated(false);   // a save from before the exchange, and before the first doll's cut scene
            MotivationSystem.Instance.IsShowFirstDoll = false;
            InsideDataController.Instance.SaveData();
            Player.Relaunch();
            Player.Boot();
            // The counts are read after the boot but before the exchange popup is answered.
            int cookies = PlayerModel.GetCookies(), crystals = PlayerModel.GetCrystals();

            // It waits up to 5 seconds for the popup, then up to 20 seconds for the recalculated
            // flag.
            Player.RunUntil(() => Object.FindObjectOfType<GoodbuyGemsPopupController>() != null, 5f);
            Object.FindObjectOfType<GoodbuyGemsPopupController>().OnClick();
            Player.RunUntil(() => Inside.IsCrystalsRecalculated(), 20f);
            Player.Run(0.1f);

            // Each crystal is worth 10 cookies. For example, 100 cookies and 5 crystals become 150
            // cookies and 0 crystals.
            Assert.Equal(cookies + 10 * crystals, PlayerModel.GetCookies());
            Assert.Equal(0, PlayerModel.GetCrystals());
            Assert.Null(Object.FindObjectOfType<GoodbuyGemsPopupController>());
            Player.WaitForMap();
        }

        /// <summary>The first map entry with its task series done and awarded: nothing of it is left to do.</summary>
        static void EnterMapWithSeriesDone()
        {
            EnterMap();
            var series = Inside.GetActiveTaskSeriesInfos().Find(s => s.dollId == 1);
            // Every task is marked complete and processed and the series awarded. The series is
            // then chosen again so that no active task remains.
            series.tasks.ForEach(t => t.state = (int)GameTaskState.COMPLITE_AND_PROCESSED);
            series.state = (int)GameTasksSeriesState.TASKS_AND_AWARDED;
            GameTaskController.Instance.ChooseActiveTasksSeries(true);
        }

        /// <summary>
        /// This looks the icon up by its path under the common GUI bubble. GameObject.Find returns
        /// only active objects.
        /// </summary>
        static GameObject BubbleIcon(string icon) { return GameObject.Find("prf_GUICommon/Bubble/DollSpace/ImageBubble/Icon/" + icon); }

        [Fact]
        public void With_nothing_to_do_a_tap_on_the_doll_raises_a_bubble_whose_picture_leads_to_an_unplayed_mini_game()
        {
            EnterMapWithSeriesDone();

            Map.MapController.dollsMapDict[1].OnTapEvent(new InputData());
            Player.Run(2f);
            Assert.True(BubbleIcon("iconMinigames").activeSelf);

            Object.FindObjectOfType<BubbleController>().OnBubbleImageClick();
            Player.Run(2f);
            Assert.False(Object.FindObjectOfType<BubbleController>().IsActive);
            // The bubble's picture must close the bubble and bring the camera within 1 unit of
            // MiniGame5 along x.
            Assert.True(Mathf.Abs(Map.MapCameraController.CamObject.transform.position.x - Map.MapController.MiniGame5.transform.position.x) < 1f);
        }

        [Theory]
        [InlineData(1, false, "iconMinigames")]   // nothing to do: the first mini-game not played yet
        [InlineData(1, true, "iconGarment")]      // the active task: a garment's
        [InlineData(3, false, "gift")]            // from level 3 once: the Google Play gift popup, not a bubble
        public void The_motivation_offers_the_gift_once_then_the_active_task_then_an_unplayed_mini_game(int level, bool task, string offer)
        {
            if (task) EnterMap(); else EnterMapWithSeriesDone();
            // The level is set directly, without any experience being added.
            PlayerModel.SetPlayerLevel(level);

            MotivationSystem.Instance.ExecuteMotivatioAction();
            Player.Run(2f);

            // Only the gift case opens the gift popup. The isNeedShowGoogleGistPopup flag stays
            // true in the other cases and is false once the gift has been offered.
            Assert.Equal(offer == "gift", Object.FindObjectOfType<GiftPopupController>() != null);
            Assert.Equal(offer != "gift", Inside.GetCommonMotivationInfo().isNeedShowGoogleGistPopup);
            if (offer != "gift") Assert.True(BubbleIcon(offer).activeSelf);
        }

        [Theory]
        [InlineData("Rate", 2)]
        [InlineData("Later", 0)]   // asked again five launches later
        [InlineData("No", 2)]
        public void After_two_chests_and_five_launches_the_map_asks_for_a_rating_and_keeps_the_answer(string answer, int rated)
        {
            Player.NewDevice(network: true);
            Player.EnterMap();
            // Two opened chests and a launch count of 5 are set before MainGame is loaded again.
            Inside.GetDollMotivationInfo(1).countOpenChests = 2;
            PlayerPrefs.SetInt("LaunchCount", 5);

            Loader.LoadScene("MainGame");
            Player.RunUntil(() => GameObject.Find("RateUsDialog/" + answer) != null, 20f);
            // Showing the dialog resets LaunchCount to 0.
            Assert.Equal(0, PlayerPrefs.GetInt("LaunchCount"));
            GameObject.Find("RateUsDialog/" + answer).SendMessage("OnMouseDown");

            // Rate and No both store 2 under "Rated", while Later stores 0.
            Assert.Equal(rated, PlayerPrefs.GetInt("Rated"));
        }

        [Fact]
        public void The_counters_and_the_level_follow_the_players_data_and_the_life_timer_runs_while_lives_are_missing()
        {
            EnterMap();
            GUICommonView view = Map.GUICommonController._view;

            // Adding the difference sets the total to exactly 1234, which the counter shows as "1
            // 234".
            PlayerModel.AddCookie(1234 - PlayerModel.GetCookies());
            PlayerModel.RemoveLife();
            PlayerLevelManager.Instance.AddExperience(100);
            Player.Run(0.1f);

            Assert.Equal("1 234", view.counterCookie.text);
            // Spending one life shows 9, and 100 experience points show level 2.
            Assert.Equal("9", view.counterLife.text);
            Assert.Equal("2", Map.MainGUIView.levelNum.text);
            Assert.True(view.buttonAddLife.activeSelf);
            // While a life is missing, the add-life button is shown and the timer reads
            // minutes:seconds.
            Assert.Matches(@"^\d+:\d\d$", view.TimerAddLife.text);
        }

        [Theory]
        [InlineData(-19, true)]   // the respawn time has passed: every built element's bonus is back, the next is 01:00
        [InlineData(29, false)]   // not yet: a collected bonus stays gone
        public void A_collected_bonus_comes_back_at_the_next_respawn_time(int hours, bool back)
        {
            EnterMap();
            BuildFromShop(0);
            Map.GuiMainController.SendMessage("BtnBuild");
            Player.Run(0.5f);
            Object.FindObjectOfType<MapBonusController>().SendMessage("OnTapEvent", new InputData());
            Player.Run(0.1f);
            // The offset counts from today's midnight. -19 gives 05:00 yesterday, which has
            // passed; 29 gives 05:00 tomorrow.
            Inside.SetDateRespawnBonus(System.DateTime.Today.AddHours(hours));

            Map.MapController.CheckSpawnBonus();
            Player.Run(0.1f);

            Assert.Equal(back, Object.FindObjectOfType<MapBonusController>() != null);
            Assert.Equal(back, Inside.GetBonusNotCollected().Count == 1);
            Assert.True(Inside.GetDateRespawnBonus() > System.DateTime.Now);
            // The respawn date must end up in the future. When it had passed, the next date is at
            // 01:00; otherwise it stays at the seeded 05:00.
            Assert.Equal(back ? 1 : 5, Inside.GetDateRespawnBonus().Hour);
        }

        [Fact]
        public void The_back_button_at_the_map_asks_to_exit_a_no_keeps_the_game_and_a_yes_quits_saving()
        {
            string dir = EnterMap();
            Engine.PressBack();
            Player.Run(0.2f);
            // No must close the dialog without quitting.
            GameObject.Find("NativeDialog/No").SendMessage("OnMouseDown");
            Player.Run(0.2f);
            Assert.False(Engine.HasQuit);

            // Seven cookies are added, then the test checks that Yes quits and that the saved
            // cookiesCount matches the model's current count.
            PlayerModel.AddCookie(7);
            Engine.PressBack();
            Player.Run(0.2f);
            GameObject.Find("NativeDialog/Yes").SendMessage("OnMouseDown");
            Player.Run(0.1f);

            Assert.True(Engine.HasQuit);
            Assert.Contains("\"cookiesCount\":" + PlayerModel.GetCookies(), Saved(dir, "PlayerData"));
        }
    }
}
