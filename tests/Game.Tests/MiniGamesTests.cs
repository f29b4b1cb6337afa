// The mini-games' shared layer (entering, the round, popups, awards, the return to the map) and Pancakes, played
// through the start's table.
using System.Collections.Generic;
using System.Reflection;
using CytaVan.Core;
using MiniGames;
using MiniGames.Pancakes;
using MiniGames.Pancakes.Box;
using MiniGames.Pancakes.Ingredient;
using MiniGames.Pancakes.Pancake;
using UnityEngine;
using Xunit;
using Zendanor;
using Zendanor.Core;
using Zendanor.Data.Proxy;

namespace Game.Tests
{
    public class MiniGamesTests
    {
        /// <summary>
        /// The lives and cookies these tests check are read through ProxyData.Instance.
        /// </summary>
        static ProxyData Data { get { return ProxyData.Instance; } }
        /// <summary>
        /// These are the five ingredient kinds, each of which Bake reports as gathered once per
        /// cake.
        /// </summary>
        static IngredientEnum[] Ingredients = { IngredientEnum.EGG, IngredientEnum.FLOUR, IngredientEnum.WATER, IngredientEnum.SYRUP, IngredientEnum.BERRY };

        /// <summary>A first launch up to the map, once its first entry's cut scene is over.</summary>
        static void EnterMap()
        {
            Player.NewDevice();
            Player.EnterMap();
        }

        /// <summary>A tap on the mini-game's building opens its popup; Play there.</summary>
        static void PlayFromBuilding(string building)
        {
            // BroadcastMessage sends the tap to the building and all its children. The popup then
            // gets one second before Play.
            GameObject.Find(building).BroadcastMessage("OnTapEvent", new InputData());
            Player.Run(1f);
            Find<OpenMinigamePopupController>().OnPlay();
        }

        /// <summary>Boots, then loads the mini-game's scene as the map does, and runs until its first board is laid.</summary>
        static void EnterPancakes(bool network = false)
        {
            Player.NewDevice(network);
            Player.Boot();
            Loader.LoadScene("MiniGame_Pancakes");
            Player.RunUntil(() => Board() != null && Find<TimerController>().IsActive, 10f);
        }

        /// <summary>
        /// This returns the first active object of that type, or null.
        /// </summary>
        static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

        static BoxAreaModel Board()
        {
            var grid = Find<BoxAreaController>();
            // The private "_model" field is declared on the controller's base type, so it is
            // looked up there: GetField on the derived type does not return a base class's private
            // fields. While no controller exists this returns null, which the RunUntil conditions
            // rely on.
            return grid == null ? null : (BoxAreaModel)typeof(BoxAreaController).BaseType.GetField("_model", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
        }

        /// <summary>
        /// It sends OnMouseDown to the cell's game object, as a click would.
        /// </summary>
        static void TapBox(Point p) { Board().GetCell(p.x, p.y).Transform.gameObject.SendMessage("OnMouseDown"); }

        static bool Shown(string popup) { return GameObject.Find("GUIMiniGame/Popups/" + popup) != null; }

        /// <summary>
        /// Each of the five ingredients is reported gathered `cakes` times, then the test waits
        /// until the tower is exactly that much taller. For example, Bake(2) from height 0 waits up
        /// to 10 seconds for height 2.
        /// </summary>
        static void Bake(int cakes)
        {
            var panel = Find<IngredientPanelController>();
            int height = Find<PancakesStorage>().CakesHeight;
            foreach (var ing in Ingredients) panel.OnIngredientGathered(ing, cakes);
            Player.RunUntil(() => Find<PancakesStorage>().CakesHeight == height + cakes, 5f * cakes);
        }

        /// <summary>
        /// It waits up to 200 seconds for the game-over popup.
        /// </summary>
        static void RunOutTheClock() { Player.RunUntil(() => Shown("PopupGameOver"), 200f); }

        static IngredientEnum Kind(BoxAreaModel board, int col, int row) { return ((BoxModel)board.GetCell(col, row)).Ingredient; }

        [Fact]
        public void Play_on_a_mini_games_building_spends_a_life_and_opens_its_scene()
        {
            EnterMap();
            PlayFromBuilding("MiniGame1");
            Player.RunUntil(() => Application.loadedLevelName == "MiniGame_Pancakes", 10f);
            Player.Run(1f);

            // Playing spends one of the ten starting lives.
            Assert.Equal(9, Data.GetLifes());
            Assert.Equal(MiniGameEnum.Pancakes, InsideDataController.Instance.LastOpenMinigame);
            Assert.True(Find<TimerController>().IsActive);
        }

        [Fact]
        public void Play_with_no_life_left_asks_for_the_lives_shop_and_stays_on_the_map()
        {
            EnterMap();
            while (Data.GetLifes() > 0) Data.RemoveLife();
            GameObject.Find("MiniGame1").BroadcastMessage("OnTapEvent", new InputData());
            Player.Run(1f);
            // the lives shop's popup (prf_LifePopup) is the shops' part: until it is there, showing it fails once asked for
            try { Find<OpenMinigamePopupController>().OnPlay(); }
            catch (System.NullReferenceException) { }
            Player.Run(3f);

            Assert.Equal("MainGame", Application.loadedLevelName);
            Assert.Equal(0, Data.GetLifes());
            // This reads PopUpManager's private stack of requested popup types. LifesShopPopup on
            // top shows that the lives shop was asked for, while the scene stays on MainGame.
            var asked = (Stack<System.Type>)typeof(PopUpManager).GetField("_popUpTypeStack", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PopUpManager.Instance);
            Assert.Equal(typeof(LifesShopPopup), asked.Peek());
        }

        [Fact]
        public void A_mini_game_task_fills_its_cloud_ends_the_round_when_reached_and_the_map_shows_it_on_return()
        {
            EnterMap();
            var task = GameTaskController.Instance.GetTasksSeriesActive().ActiveTask;
            // The active task is turned into a Pancakes mini-game task that needs 3, before the
            // mini-game is entered.
            task.Condition.keyName = "MINI_GAME";
            task.Condition.keyNameEnum = Zendanor.Constants.GameTaskKeys.MINI_GAME;
            task.Condition.parameters = new[] { (int)MiniGameEnum.Pancakes, 3 };
            PlayFromBuilding("MiniGame1");
            Player.RunUntil(() => Board() != null && Find<TimerController>().IsActive, 10f);
            var cloud = GameObject.Find("GUIMiniGame/MenuCommon/TaskCloud/ProgressCloud").GetComponent<MinigameProgressCloudController>();

            Bake(1);
            // After one cake the cloud shows 1/3 to three decimals. Two more reach 3, which must
            // end the round with the task complete but not yet processed and the timer stopped.
            Assert.Equal(1f / 3, cloud.Progress, 3);
            Bake(2);
            Player.RunUntil(() => Shown("PopupGameOver"), 5f);
            Assert.Equal(GameTaskState.COMPLITE_AND_NOT_PROCESSED, task.State);
            Assert.False(Find<TimerController>().IsActive);

            Player.Run(5f);
            Player.Tap("GUIMiniGame/Popups/PopupGameOver/BtnExit");
            Player.RunUntil(() => Application.loadedLevelName == "MainGame", 5f);
            Player.RunUntil(() => MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed, 5f);
            Player.RunUntil(() => !MainGameFacade.Instance.CutScenesManager.IsCutScenePlayed, 30f);
            // After the return and its cut scene, the last mini-game is NONE and no task is left
            // to show.
            Assert.Equal(MiniGameEnum.NONE, InsideDataController.Instance.LastOpenMinigame);
            Assert.Null(InsideDataController.Instance.TaskToShowInCutScene);
        }

        [Fact]
        public void Played_first_with_no_task_series_the_round_starts_and_hides_the_task_cloud()
        {
            Player.NewDevice();
            // Engine.Play opens the scene without Boot, so there is no task series and the task
            // cloud is absent.
            Engine.Play("MiniGame_Pancakes");
            Player.RunUntil(() => Find<TimerController>().IsActive, 5f);

            Assert.Null(GameObject.Find("GUIMiniGame/MenuCommon/TaskCloud/ProgressCloud"));
            Assert.Equal(MiniGameEnum.Pancakes, InsideDataController.Instance.LastOpenMinigame);
        }

        [Fact]
        public void A_round_lays_a_board_a_swap_that_makes_a_line_collapses_it_into_the_panel_and_a_cake_raises_the_score()
        {
            EnterPancakes();
            var board = Board();
            Assert.Equal(8, board.Width);
            // The board is 8 wide, and its first five rows must hold no three of a kind in a row
            // or in a column.
            for (int col = 0; col < board.Width; col++)
                for (int row = 0; row < 5; row++)
                {
                    Assert.False(row > 1 && Kind(board, col, row) == Kind(board, col, row - 1) && Kind(board, col, row) == Kind(board, col, row - 2));
                    Assert.False(col > 1 && Kind(board, col, row) == Kind(board, col - 1, row) && Kind(board, col, row) == Kind(board, col - 2, row));
                }

            // FindClue gives the two points of a swap that makes a line.
            var clue = board.FindClue();
            CellModel a = board.GetCell(clue[0].x, clue[0].y), b = board.GetCell(clue[1].x, clue[1].y);
            TapBox(clue[0]);
            TapBox(clue[1]);
            Player.Run(3f);

            Assert.True(a.Collapsing || b.Collapsing);
            var panel = (IngredientPanelModel)typeof(IngredientPanelController).BaseType.GetField("_model", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<IngredientPanelController>());
            int gathered = 0;
            foreach (var ing in Ingredients) gathered += panel.GetIngredientsCount(ing);
            // The collapse must leave at least 3 ingredients in the panel, or a cake already in
            // the tower.
            Assert.True(gathered >= 3 || Find<PancakesStorage>().CakesHeight > 0);

            Bake(1);
            Assert.True(Find<PancakesStorage>().CakesHeight >= 1);
            Assert.True(Find<TimerController>().IsActive);
        }

        [Fact]
        public void A_swipe_from_a_selected_box_swaps_it_with_its_neighbour()
        {
            EnterPancakes();
            var clue = Board().FindClue();
            CellModel a = Board().GetCell(clue[0].x, clue[0].y), b = Board().GetCell(clue[1].x, clue[1].y);
            TapBox(clue[0]);
            // The swipe is the offset from the selected box to its neighbour, 50 pixels per cell;
            // a neighbour one column to the right gives (50, 0).
            var swipe = new InputData { StartPos = Vector2.zero, Pos = new Vector2(clue[1].x - clue[0].x, clue[1].y - clue[0].y) * 50f };
            Find<InputLogicPan>().OnSwipeRedirect(swipe);
            Player.Run(3f);

            Assert.True(a.Collapsing || b.Collapsing);
        }

        [Fact]
        public void The_shop_sells_five_of_an_ingredient_for_cookies()
        {
            EnterPancakes();
            int cookies = Data.GetCookies();
            Player.Tap("BtnShop");
            Player.Tap("GUIMiniGame/Popups/PopupShopIngredients/ItemEGG/BtnBuyEGG");

            // One egg purchase costs 10 cookies and adds 5 eggs.
            Assert.Equal(cookies - 10, Data.GetCookies());
            Assert.Equal(5, ((IngredientPanelModel)typeof(IngredientPanelController).BaseType.GetField("_model", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(Find<IngredientPanelController>())).GetIngredientsCount(IngredientEnum.EGG));
        }

        [Fact]
        public void A_watched_ad_adds_ten_pancakes_to_the_tower()
        {
            EnterPancakes(network: true);
            Player.Tap("BtnBuyPancakes");
            // Watch is tapped twice, one second apart, and must add 10 pancakes and close the
            // popup.
            Player.Tap("GUIMiniGame/Popups/PopupWatch/BtnWatch");
            Player.Run(1f);
            Player.Tap("GUIMiniGame/Popups/PopupWatch/BtnWatch");
            Player.Run(3f);

            Assert.Equal(10, Find<PancakesStorage>().CakesHeight);
            Assert.False(Shown("PopupWatch"));
        }

        [Fact]
        public void A_swap_that_makes_no_line_goes_back()
        {
            EnterPancakes();
            var board = Board();
            Point a = new Point(), b = new Point();
            // The loops stop once a and b differ, because both start as the same default Point.
            // Each horizontal pair is swapped in the model, checked for lines, swapped back and
            // deselected, and the first pair of different kinds that makes no line is kept.
            for (int col = 0; col < board.Width - 1 && a.Equals(b); col++)
                for (int row = 0; row < 5 && a.Equals(b); row++)
                {
                    board.SwapCells(new Point(col, row), new Point(col + 1, row));
                    bool line = board.CheckCellForSimilarNeighbours(new Point(col, row)) + board.CheckCellForSimilarNeighbours(new Point(col + 1, row)) > 0;
                    board.SwapCells(new Point(col, row), new Point(col + 1, row));
                    board.CleanSelection();
                    if (!line && Kind(board, col, row) != Kind(board, col + 1, row)) { a = new Point(col, row); b = new Point(col + 1, row); }
                }
            var first = board.GetCell(a.x, a.y);

            TapBox(a);
            TapBox(b);
            Player.Run(2f);

            // The same cell object back at a shows that the swap was undone, with no collapse and
            // no cake.
            Assert.Same(first, Board().GetCell(a.x, a.y));
            Assert.False(first.Collapsing);
            Assert.Equal(0, Find<PancakesStorage>().CakesHeight);
        }

        [Fact]
        public void A_board_with_no_move_left_is_replaced_with_the_time_and_the_tower_kept()
        {
            EnterPancakes();
            Bake(2);
            var board = Board();
            var timer = Find<TimerController>();
            Player.Run(1f);

            // Finishing the round with false treats the board as having no move left.
            Find<BoxAreaController>().OnGameFinished(false);
            float left = timer.LastTime;
            Player.RunUntil(() => Board() != board, 5f);
            Player.Run(1f);

            // Measured from the time read at the finish, the clock may have lost only 0.8 to 1.2
            // seconds. The two baked cakes must still be in the tower's model and in its scene.
            Assert.InRange(timer.LastTime, left - 1.2f, left - 0.8f);
            Assert.Equal(2, Find<PancakesStorage>().CakesHeight);
            Assert.Equal(2, GameObject.Find("PancakesStorage/PancakesHome").transform.childCount);
        }

        [Fact]
        public void A_move_in_the_last_column_counts_as_a_move_left()
        {
            // columns of ingredients, bottom row first: the one line to make is the last column's swap of rows 6 and 7,
            // a line up to the top row; the board is 10 rows high, as the scene's board makes it
            int[][] kinds = { new[] { 0, 2, 3, 1, 2, 4, 0, 4, 1, 1 }, new[] { 2, 4, 1, 1, 3, 0, 2, 4, 4, 2 }, new[] { 1, 0, 4, 2, 3, 4, 1, 0, 1, 1 } };
            var columns = new List<List<CellModel>>();
            for (int col = 0; col < kinds.Length; col++)
            {
                columns.Add(new List<CellModel>());
                for (int row = 0; row < kinds[col].Length; row++) columns[col].Add(new BoxModel(kinds[col][row], col, row));
            }
            // In column 2 (values 1,0,4,2,3,4,1,0,1,1), swapping rows 6 and 7 puts 1 at rows 7, 8
            // and 9. That line is why the board is not over and why FindClue returns that pair.
            var board = new BoxAreaModel(columns, 10, 10);

            Assert.False(board.IsGameOver());
            Assert.Equal(new[] { new Point(2, 6), new Point(2, 7) }, board.FindClue());
        }

        [Theory]
        [InlineData(4, 0, 0f)]     // four in a line: no combo
        [InlineData(5, 1, 0f)]     // five or six: a cookie
        [InlineData(7, 2, 5f)]     // seven or more: two cookies and five seconds
        public void A_combo_gives_cookies_and_time_by_its_size(int hits, int cookies, float seconds)
        {
            EnterPancakes();
            int before = Data.GetCookies();
            var timer = Find<TimerController>();
            // The private BonusOnMultikill is invoked with the hit count and 1.
            typeof(BoxAreaController).GetMethod("BonusOnMultikill", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Find<BoxAreaController>(), new object[] { hits, 1 });
            float left = timer.LastTime;
            Player.Run(3f);

            Assert.Equal(before + cookies, Data.GetCookies());
            // Over 3 seconds the clock must lose 3 seconds, give or take 0.1, minus the bonus.
            // With 7 hits it ends about 2 seconds above where it started.
            Assert.InRange(timer.LastTime, left - 3.1f + seconds, left - 2.9f + seconds);
        }

        [Fact]
        public void Game_over_gives_the_rounds_cookies_and_gems_and_keeps_the_best_score()
        {
            EnterPancakes();
            Bake(2);
            // A 2-cookie bonus is gained during the round. The popup must show +2 and 0 gems, and
            // the two cakes give a best score of 2.
            Find<BoxAreaController>().OnBonusGained(AwardEnum.COOKIE, 2);
            RunOutTheClock();

            Assert.Equal("+2", GameObject.Find("GUIMiniGame/Popups/PopupGameOver/CookiesCount").GetComponent<tk2dTextMesh>().text);
            Assert.Equal("0", GameObject.Find("GUIMiniGame/Popups/PopupGameOver/GemsCount").GetComponent<tk2dTextMesh>().text);
            Assert.Equal(2f, PlayerPrefs.GetFloat("MINIGAME_BEST_SCORE_Pancakes"));

            Player.Tap("GUIMiniGame/Popups/PopupGameOver/BtnReplay");
            Player.Run(2f);
            Bake(1);
            RunOutTheClock();

            // A replay with one cake must not lower the stored best score.
            Assert.Equal(2f, PlayerPrefs.GetFloat("MINIGAME_BEST_SCORE_Pancakes"));
        }

        [Fact]
        public void A_score_past_a_target_gives_its_award_once()
        {
            EnterPancakes();
            int before = Data.GetCookies();
            var score = Find<ScoreProgressAwardsManager>();

            // Reaching 10 gives 3 cookies. Scores of 11 and then 10 again must give nothing more.
            score.ProcessScore(10);
            Player.Run(3f);
            score.ProcessScore(11);
            score.ProcessScore(10);
            Player.Run(3f);

            Assert.Equal(before + 3, Data.GetCookies());
        }

        [Fact]
        public void The_last_award_repeats_past_the_last_target_grown_by_one()
        {
            EnterPancakes();
            var score = Find<ScoreProgressAwardsManager>();
            score.ProcessScore(30);   // 10: 3 cookies, 20: 20 s, 30: 5 cookies; the next is 45: 6 cookies
            Player.Run(3f);
            int before = Data.GetCookies();

            score.ProcessScore(44);
            Player.Run(3f);
            // 44 is below the next target of 45, so it gives nothing.
            Assert.Equal(before, Data.GetCookies());
            score.ProcessScore(45);
            Player.Run(3f);
            Assert.Equal(before + 6, Data.GetCookies());
        }

        [Fact]
        public void Added_time_extends_the_running_round_and_waits_for_the_next_when_idle()
        {
            var timer = new GameObject("Timer", typeof(TimerController)).GetComponent<TimerController>();
            // Time added before Launch is held until launch: 5 + 30 makes 35. Adding 10 while
            // running makes both the time left and the total 45.
            timer.AddTime(5f);
            timer.Launch(30f);
            Assert.Equal(35f, timer.LastTime);
            timer.AddTime(10f);
            Assert.Equal(45f, timer.LastTime);
            Assert.Equal(45f, timer.TotalTime);
        }

        [Fact]
        public void Every_third_replay_needs_a_watched_ad()
        {
            EnterPancakes(network: true);
            // The first two replays start at once, without the popup.
            for (int round = 1; round <= 2; round++)
            {
                RunOutTheClock();
                Player.Tap("GUIMiniGame/Popups/PopupGameOver/BtnReplay");
                Player.Run(1f);
                Assert.False(Shown("PopupGameOver"));
            }
            RunOutTheClock();
            // The third game over shows the ad icon. The first Replay keeps the popup and drops
            // the icon, and the second starts the round.
            Assert.NotNull(GameObject.Find("GUIMiniGame/Popups/PopupGameOver/IconAds"));

            Player.Tap("GUIMiniGame/Popups/PopupGameOver/BtnReplay");
            Player.Run(1f);
            Assert.True(Shown("PopupGameOver"));
            Assert.Null(GameObject.Find("GUIMiniGame/Popups/PopupGameOver/IconAds"));

            Player.Tap("GUIMiniGame/Popups/PopupGameOver/BtnReplay");
            Player.Run(1f);
            Assert.False(Shown("PopupGameOver"));
            Assert.True(Find<TimerController>().IsActive);
        }

        [Fact]
        public void Pause_stops_the_clock_play_resumes_it_after_the_countdown_and_exit_returns_to_the_map()
        {
            EnterPancakes();
            var timer = Find<TimerController>();
            Player.Tap("BtnPause");
            float left = timer.LastTime;
            Player.Run(2f);
            Assert.True(Shown("PopupOnExit"));
            // While paused, the clock stays at the same value for 2 seconds.
            Assert.Equal(left, timer.LastTime);

            Player.Tap("GUIMiniGame/Popups/PopupOnExit/BtnPlay");
            Player.Run(1f);
            Assert.True(Shown("PopupCountdown"));
            Assert.InRange(timer.LastTime, left - 0.1f, left);
            Player.Run(2f);
            // Three seconds after Play, only about 1.5 seconds have come off the clock, so it
            // resumes about 1.5 seconds after Play.
            Assert.InRange(timer.LastTime, left - 1.6f, left - 1.4f);

            Player.Tap("BtnPause");
            Player.Run(0.5f);
            Player.Tap("GUIMiniGame/Popups/PopupOnExit/BtnExit");
            Player.RunUntil(() => Application.loadedLevelName == "MainGame", 5f);
        }

        [Fact]
        public void Once_every_mini_game_was_played_a_round_begins_with_the_bonus_popup()
        {
            Player.NewDevice();
            Player.Boot();
            var played = Zendanor.InsideDataController.Instance.insideDataModel.GetMiniGamesMotivationInfo();
            // All four played flags are set before the scene loads.
            played.isDlayedMGB = played.isDlayedMGBR = played.isDlayedMGPR = played.isDlayedMGWL = true;
            Loader.LoadScene("MiniGame_Pancakes");
            Player.RunUntil(() => Shown("PopupGameBonus"), 10f);
            Assert.False(Find<TimerController>().IsActive);

            Player.Tap("GUIMiniGame/Popups/PopupGameBonus/BtnExit");
            Player.Run(1f);
            // Exiting the bonus popup starts the round's clock.
            Assert.True(Find<TimerController>().IsActive);
        }
    }
}
