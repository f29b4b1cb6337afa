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
        static PlayerDataModel PlayerModel { get { return PlayerDataController.Instance.playerDataModel; } }
        static InsideDataModel Inside { get { return InsideDataController.Instance.insideDataModel; } }
        static MainGameFacade Map { get { return MainGameFacade.Instance; } }

        /// <summary>A first launch: the boot, then the map's first entry with its cut scene of the first doll.</summary>
        static string EnterMap()
        {
            string dir = Player.NewDevice();
            Player.Boot();
            Player.RunUntil(() => Map.MapController.dollsMapDict.Count > 0 && !Map.CutScenesManager.IsCutScenePlayed, 90f);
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
            Assert.Contains("\"activeDollId\":1", Saved(dir, "InsideData"));
            // Its first task is a garment's: it has walked from the doll shop to the showroom's door.
            Vector3 door = GameObject.Find("Map/prf_Stage/DollSpot2").transform.position;
            Assert.True(Vector3.Distance(door, Map.MapController.dollsMapDict[1].transform.position) < 3f);
        }

        [Fact]
        public void A_drag_pans_the_map_and_a_pinch_zooms_it()
        {
            EnterMap();
            Transform target = Map.MapCameraController.CamObject.transform;
            GameObject input = Object.FindObjectOfType<InputController>().gameObject;
            Vector3 before = target.position;

            input.SendMessage("OnDrag", new DragGesture { State = GestureRecognitionState.Started, Position = new Vector2(500f, 300f), StartPosition = new Vector2(500f, 300f) });
            input.SendMessage("OnDrag", new DragGesture { State = GestureRecognitionState.InProgress, Position = new Vector2(600f, 300f), StartPosition = new Vector2(500f, 300f) });
            input.SendMessage("OnDrag", new DragGesture { State = GestureRecognitionState.Ended, Position = new Vector2(600f, 300f), StartPosition = new Vector2(500f, 300f) });
            Assert.True(target.position.x < before.x - 10f);

            float height = target.position.y;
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

            Assert.Equal(cookies - 600, PlayerModel.GetCookies());
            Assert.Equal(new[] { 1 }, PlayerModel.GetIdDecorFromPuzzle(1));
            Engine.Pause(true);
            Assert.Contains("\"idPuzzle\":1,\"idBuiltDecor\":[1]", Saved(dir, "PlayerData"));
            Assert.Contains(Inside.GetBonusNotCollected(), b => b.puzzleID == 1 && b.puzzleElementID == 1);
            Assert.NotNull(Object.FindObjectOfType<MapBonusController>());
        }

        /// <summary>Opens the shop and taps the plate at that place: the camera goes to the element and the build menu opens.</summary>
        static void BuildFromShop(int plate)
        {
            Map.GuiMainController.OpenShop();
            Player.Run(1.5f);
            var plates = Object.FindObjectsOfType<GUIBuildShopItem>();
            Vector3 at = Map.UICamera.WorldToScreenPoint(plates[plate].transform.position);
            Map.ShopController.TapEvent(plates[plate].gameObject, at);
            Player.RunUntil(() => Map.BuildModeController.IsBuildDialogActive(), 3f);
        }

        [Fact]
        public void Too_few_cookies_ask_to_buy_them_and_a_no_builds_nothing()
        {
            EnterMap();
            PlayerModel.RemoveCookie(PlayerModel.GetCookies() - 100, false);

            BuildFromShop(0);
            Map.GuiMainController.SendMessage("BtnBuild");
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
            int at = series.tasks.FindIndex(t => t.condition.keyNameEnum == Zendanor.Constants.GameTaskKeys.BUILD_PUZZLE_ELEMENT);
            for (int i = 0; i < at; i++) series.tasks[i].state = (int)GameTaskState.COMPLITE_AND_PROCESSED;
            GameTaskController.Instance.ChooseActiveTasksSeries(true);
            int[] element = (int[])series.tasks[at].condition.parameters;
            MapDecor decor = InsideDataController.Instance.PuzzleManager.GetPuzzleFromId(element[0]).GetElementFromId(element[1]).decorOnMap;
            int cookies = PlayerModel.GetCookies(), price = ShopDataController.Instance.GetShopItem(element[1]).price * 10;

            Object.FindObjectsOfType<DecorCoverController>().First(c => c.transform.position == decor.transform.position).OnTapEvent();
            Player.RunUntil(() => Map.BuildModeController.IsBuildDialogActive(), 3f);
            Map.GuiMainController.SendMessage("BtnBuild");
            Player.Run(0.1f);

            Assert.Equal(cookies - price, PlayerModel.GetCookies());
            Assert.Contains(element[1], PlayerModel.GetIdDecorFromPuzzle(element[0]));
            Assert.Null(Object.FindObjectsOfType<DecorCoverController>().FirstOrDefault(c => c.transform.position == decor.transform.position));
        }

        [Fact]
        public void Level_ups_unlock_the_next_puzzle_sets_and_their_shop_plates()
        {
            EnterMap();
            PuzzleManager puzzles = InsideDataController.Instance.PuzzleManager;
            Assert.Equal(new[] { 1 }, puzzles.GetActivePuzzlesDict().Keys);

            PlayerLevelManager.Instance.AddExperience(600);
            Player.Run(0.1f);

            Assert.Equal(4, PlayerModel.GetPlayerLevel());
            Assert.Equal(new[] { 1, 2 }, puzzles.GetActivePuzzlesDict().Keys.OrderBy(id => id));
            Assert.Equal(3, puzzles.PuzzleToShow.Id);
            Assert.Equal(6, Object.FindObjectsOfType<GUIBuildShopItem>().Length);
        }

        [Fact]
        public void A_collected_bonus_adds_its_cookie_and_is_gone_from_the_save()
        {
            string dir = EnterMap();
            BuildFromShop(0);
            Map.GuiMainController.SendMessage("BtnBuild");
            Player.Run(2f);   // the level-up popup has granted its rewards
            int cookies = PlayerModel.GetCookies();

            Object.FindObjectOfType<MapBonusController>().SendMessage("OnTapEvent", new InputData());
            Player.Run(0.1f);

            Assert.Equal(cookies + 1, PlayerModel.GetCookies());
            Assert.Empty(Inside.GetBonusNotCollected());
            Assert.Null(Object.FindObjectOfType<MapBonusController>());
            InsideDataController.Instance.SaveData();
            Assert.Contains("\"notCollectedBonuses\":[]", Saved(dir, "InsideData"));
        }

        [Fact]
        public void The_back_button_at_the_map_asks_to_exit_a_no_keeps_the_game_and_a_yes_quits_saving()
        {
            string dir = EnterMap();
            Engine.PressBack();
            Player.Run(0.2f);
            GameObject.Find("NativeDialog/No").SendMessage("OnMouseDown");
            Player.Run(0.2f);
            Assert.False(Engine.HasQuit);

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
