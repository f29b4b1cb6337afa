// Pet Rescue (MiniGame_RescuePet and mgPRmain), played through the start's table: the level, the taps on groups, the
// balloons, the balloon shop and the rescued pets.
using System.Collections.Generic;
using System.Reflection;
using MiniGames;
using MiniGames.PetRescue;
using MiniGames.PetRescue.Box;
using MiniGames.PetRescue.PetCell;
using UnityEngine;
using Xunit;
using Zendanor;
using Zendanor.Core;
using Zendanor.Data.Proxy;

namespace Game.Tests
{
    /// <summary>
    /// Plays the Pet Rescue mini-game end to end through Player, stepping game frames instead of
    /// waiting, and checks the board, balloon counts, saved PlayerPrefs and currency. Board and
    /// Balloons read the controllers' private _model fields by reflection each time they are
    /// called. A new level replaces the board model, so tests detect a freshly laid level by
    /// comparing against the model they held before. Enter must run first, because Lay, TapBox and
    /// the reflection helpers find their controllers in the loaded scene. Lay replaces the
    /// generated level with exact colours, so outcomes can be worked out by hand.
    /// </summary>
    public class PetRescueTests
    {
        static ProxyData Data { get { return ProxyData.Instance; } }

        /// <summary>
        /// Unity returns null when no object of the type is in the scene, and Board relies on that
        /// to report that the field is not up yet.
        /// </summary>
        static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }

        static BoxAreaModel Board()
        {
            var grid = Find<BoxAreaController>();
            // The _model field is declared on BoxAreaController's base class, so it is looked up
            // there. Board returns null until the field exists and again after the round ends,
            // which RunUntil conditions and the game-over test poll for.
            return grid == null ? null : (BoxAreaModel)typeof(BoxAreaController).BaseType.GetField("_model", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid);
        }

        static int Balloons(ColorEnum color)
        {
            // Reads the balloons panel's live model the same way Board reads the field's. Unlike
            // Board, it does no null check, so the panel must already be in the scene.
            var model = (MiniGames.PetRescue.Balloons.BalloonsPanelModel)typeof(MiniGames.PetRescue.Balloons.BalloonsPanelController).BaseType
                .GetField("_model", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Find<MiniGames.PetRescue.Balloons.BalloonsPanelController>());
            return model.GetBalloonsCout(color);
        }

        /// <summary>Plays the scene as the editor does: its preloader loads mgPRmain, and the first level is laid.</summary>
        static void Enter()
        {
            Player.NewDevice();
            Engine.Play("MiniGame_RescuePet");
            // Waits for both a laid board and a running timer, then steps one more second before
            // the test acts.
            Player.RunUntil(() => Board() != null && Find<TimerController>().IsActive, 10f);
            Player.Run(1f);
        }

        /// <summary>A level of the given columns (bottom first) with a pet on the last one, handed to the field as the
        /// game controller hands its own.</summary>
        static void Lay(params ColorEnum[][] columns)
        {
            // Column x holds its boxes from row 0 upward, and each colour is stored as its enum
            // value.
            var cells = new List<List<CellModel>>();
            for (int x = 0; x < columns.Length; x++)
            {
                cells.Add(new List<CellModel>());
                for (int y = 0; y < columns[x].Length; y++) cells[x].Add(new BoxModel((int)columns[x][y], x, y));
            }
            // The pet sits one row above the last column's top box. For example,
            // Lay({R,R,B,G},{G,B}) puts the pet at (1,2).
            cells[columns.Length - 1].Add(new PetCellModel(columns.Length - 1, columns[columns.Length - 1].Length));
            var grid = Find<BoxAreaController>();
            // OnLevelStart is a coroutine, so it has to run on the controller. The half-second run
            // that follows lets it lay the cells before the test reads them.
            grid.StartCoroutine(grid.OnLevelStart(cells, new LevelScore(0)));
            Player.Run(0.5f);
        }

        /// <summary>
        /// Sends OnMouseDown, the message Unity sends on a click, straight to the cell's
        /// GameObject, so the tap goes through the box's own handler.
        /// </summary>
        static void TapBox(int column, int row) { Board().GetCell(column, row).Transform.gameObject.SendMessage("OnMouseDown"); }

        static bool Pair(BoxAreaModel board, int x, int y)
        {
            BoxModel a, b;
            // True when the box at (x,y) has a box of the same colour to its right or above it. A
            // missing cell or the pet fails TryGetBox, so it never counts as a partner.
            return board.TryGetBox(x, y, out a) && ((board.TryGetBox(x + 1, y, out b) && b.Color == a.Color) || (board.TryGetBox(x, y + 1, out b) && b.Color == a.Color));
        }

        [Fact]
        public void A_round_lays_a_level_a_tapped_group_collapses_and_a_pet_cleared_out_by_balloons_scores()
        {
            Enter();
            Assert.Equal("MiniGame_RescuePet", Application.loadedLevelName);
            Assert.Null(GameObject.Find("Preloader"));
            var board = Board();
            Assert.Equal(8, board.Width);
            int pets = 0;
            for (int x = 0; x < 8; x++)
            {
                var column = board.GetColumn(x);
                // The first level must have four box rows in every column, all with colours at or
                // below GREEN in enum order, and exactly one column must carry a fifth cell, the
                // pet.
                Assert.All(column.GetRange(0, 4), cell => Assert.True(((BoxModel)cell).Color <= ColorEnum.GREEN));
                if (column.Count == 5) { Assert.IsType<PetCellModel>(column[4]); pets++; }
            }
            Assert.Equal(1, pets);

            int boxes = board.CountBoxes(), x0 = 0, y0 = 0;
            // Walks rows 0 to 3 of column 0, then column 1 and so on, stopping at the first box
            // that forms a pair.
            while (!Pair(board, x0, y0)) if (++y0 == 4) { y0 = 0; x0++; }
            TapBox(x0, y0);
            Player.Run(2f);
            // A tapped pair removes at least two boxes; a larger group removes more, hence the <=
            // check.
            Assert.True(board.CountBoxes() <= boxes - 2);

            var released = typeof(GameControllerPR).GetField("ReleasedPetsCount", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var balloon in new[] { "BalloonBlue", "BalloonRed", "BalloonGreen" })
            {
                // Stops as soon as the pet is counted as released, so no later balloon is spent
                // needlessly.
                if ((int)released.GetValue(Find<GameControllerPR>()) > 0) break;
                Player.Tap("GUIMiniGame/BalloonsPanel/" + balloon);
                Player.Run(2f);
            }
            Assert.Equal(1, (int)released.GetValue(Find<GameControllerPR>()));
            // A release lays a new level, which replaces the board model, so the wait is for a
            // different, non-null Board.
            Player.RunUntil(() => Board() != board && Board() != null, 5f);
            Assert.True(Board().Height >= 5);
            Assert.True(Find<TimerController>().IsActive);
        }

        [Fact]
        public void From_the_maps_building_the_preloader_loads_the_game_beside_it_and_the_timer_ends_the_round_with_its_popup()
        {
            Player.NewDevice();
            Player.EnterMap();
            // The tap on the map's MiniGame2 building opens the mini-game popup, whose OnPlay
            // loads the game scene.
            GameObject.Find("MiniGame2").BroadcastMessage("OnTapEvent", new InputData());
            Player.Run(1f);
            Find<OpenMinigamePopupController>().OnPlay();
            Player.RunUntil(() => Application.loadedLevelName == "MiniGame_RescuePet" && Board() != null, 10f);
            Assert.Equal(MiniGameEnum.PetRescue, InsideDataController.Instance.LastOpenMinigame);

            // No taps are made, so the round's timer runs out. Up to 200 s of game time is allowed
            // for the game-over popup, and by then the board model is gone and the timer stopped.
            Player.RunUntil(() => GameObject.Find("GUIMiniGame/Popups/PopupGameOver") != null, 200f);
            Assert.Null(Board());
            Assert.False(Find<TimerController>().IsActive);
        }

        [Fact]
        public void The_cells_above_a_collapsed_group_fall_and_rest_in_their_rows()
        {
            Enter();
            // Column 0 is RED, RED, BLUE, GREEN and column 1 is GREEN, BLUE, with the pet at
            // (1,2).
            Lay(new[] { ColorEnum.RED, ColorEnum.RED, ColorEnum.BLUE, ColorEnum.GREEN }, new[] { ColorEnum.GREEN, ColorEnum.BLUE });
            Transform blue = Board().GetCell(0, 2).Transform, green = Board().GetCell(0, 3).Transform;
            // Tapping (0,0) removes the two reds, so blue falls from row 2 to row 0 and green from
            // row 3 to row 1.
            TapBox(0, 0);
            Player.Run(0.3f);
            // Local y equals the row index once a cell is at rest, so a value above 0.5 after 0.3
            // s shows that the fall is animated rather than instant.
            Assert.True(blue.localPosition.y > 0.5f);   // still falling
            Player.Run(2f);

            Assert.Equal(0f, blue.localPosition.y, 2);
            Assert.Equal(1f, green.localPosition.y, 2);
        }

        [Fact]
        public void A_tapped_box_with_no_neighbour_of_its_colour_stays()
        {
            Enter();
            // The red at (0,0) has GREEN to its right and BLUE above it, so it has no group, and
            // all four boxes remain. CountBoxes does not count the pet.
            Lay(new[] { ColorEnum.RED, ColorEnum.BLUE }, new[] { ColorEnum.GREEN, ColorEnum.RED });
            TapBox(0, 0);
            Player.Run(2f);

            Assert.Equal(4, Board().CountBoxes());
        }

        [Fact]
        public void A_balloon_clears_its_colour_from_the_playable_rows_and_one_is_spent_and_kept()
        {
            Enter();
            var tall = new ColorEnum[9];
            // The reds sit at rows 0, 2, 4, 6 and 8 and the blues at rows 1, 3, 5 and 7.
            for (int y = 0; y < 9; y++) tall[y] = y % 2 == 0 ? ColorEnum.RED : ColorEnum.BLUE;
            Lay(tall, new[] { ColorEnum.RED, ColorEnum.GREEN });
            Player.Tap("GUIMiniGame/BalloonsPanel/BalloonRed");
            Player.Run(2f);

            var board = Board();
            // Four is a new device's balloons less the one spent, and the same count is saved to
            // PlayerPrefs.
            Assert.Equal(4, Balloons(ColorEnum.RED));
            Assert.Equal(4, PlayerPrefs.GetInt("BALLOONS_RED_COUNT"));
            // The reds at rows 0 to 6 are cleared, but the red at row 8 lies outside the playable
            // rows, so it stays and falls onto the four blues.
            Assert.Equal(new[] { ColorEnum.BLUE, ColorEnum.BLUE, ColorEnum.BLUE, ColorEnum.BLUE, ColorEnum.RED },
                board.GetColumn(0).ConvertAll(cell => ((BoxModel)cell).Color).ToArray());
            // The red at (1,0) is cleared too, so the green falls to row 0.
            Assert.Equal(ColorEnum.GREEN, ((BoxModel)board.GetCell(1, 0)).Color);
        }

        [Fact]
        public void A_tap_on_a_used_up_balloon_offers_an_ad_and_the_watched_ad_gives_five()
        {
            Player.NewDevice(network: true);
            Player.Boot();
            // Zeroing the yellow count after the boot and before the scene loads makes the panel
            // read zero. Enter cannot be used here because its NewDevice would reset the data.
            PlayerPrefs.SetInt("BALLOONS_YELLOW_COUNT", 0);
            Loader.LoadScene("MiniGame_RescuePet");
            Player.RunUntil(() => Board() != null && Find<TimerController>().IsActive, 10f);
            Player.Tap("GUIMiniGame/BalloonsPanel/BalloonYellow");
            Player.Tap("GUIMiniGame/Popups/PopupWatch/BtnClose");   // refused: the colour offers it again
            Player.Run(1f);
            Player.Tap("GUIMiniGame/BalloonsPanel/BalloonYellow");
            Player.Tap("GUIMiniGame/Popups/PopupWatch/BtnWatch");
            Player.Run(1f);
            Player.Tap("GUIMiniGame/Popups/PopupWatch/BtnWatch");
            Player.Run(2f);

            // The count goes from 0 to 5 both in the panel's model and in PlayerPrefs.
            Assert.Equal(5, Balloons(ColorEnum.YELLOW));
            Assert.Equal(5, PlayerPrefs.GetInt("BALLOONS_YELLOW_COUNT"));
        }

        [Fact]
        public void Balloons_bought_in_the_shop_for_gems_are_added()
        {
            Enter();
            int gems = Data.GetCrystals();
            Find<GameControllerPR>().OnShop();
            Player.Tap("GUIMiniGame/Popups/PopupBalloonShop/ItemGREEN/BtnBuyGREEN");
            Player.Run(2f);

            // Buying green balloons costs 3 crystals and leaves 15 green balloons, in both the
            // model and PlayerPrefs.
            Assert.Equal(gems - 3, Data.GetCrystals());
            Assert.Equal(15, Balloons(ColorEnum.GREEN));
            Assert.Equal(15, PlayerPrefs.GetInt("BALLOONS_GREEN_COUNT"));
        }

        [Fact]
        public void Past_the_levels_table_a_level_is_two_rows_taller_with_six_colours_and_is_shown_by_a_scroll_first()
        {
            Enter();
            var grid = Find<BoxAreaController>();
            for (int level = 1; level <= 5; level++)
            {
                var last = Board();
                // Each call ends the current level as unfinished and lays the next one, so five
                // calls step past the first five levels.
                grid.OnGameFinished(false);
                Player.RunUntil(() => Board() != last && Board() != null, 5f);
            }
            // The new level is first scrolled into view while moves are locked, and the test waits
            // for the lock to lift before reading it.
            Assert.True(Board().MoveLocked);
            Player.RunUntil(() => !Board().MoveLocked, 5f);

            var board = Board();
            var colors = new HashSet<ColorEnum>();
            for (int x = 0; x < 8; x++)
                for (int y = 0; y < 10; y++)
                {
                    BoxModel box;
                    if (board.TryGetBox(x, y, out box)) colors.Add(box.Color);
                }
            // Height counts the pet cell when it tops column 0, so one is taken off in that case
            // to leave ten box rows.
            Assert.Equal(10, board.Height - (board.GetColumn(0)[board.GetColumn(0).Count - 1] is PetCellModel ? 1 : 0));
            Assert.Contains(ColorEnum.PURPLE, colors);
        }

        [Theory]
        [InlineData(5, 0)]
        [InlineData(6, 1)]
        [InlineData(7, 2)]
        [InlineData(10, 2)]
        [InlineData(11, 10)]
        public void A_group_of_six_or_more_gives_cookies_by_its_size(int size, int cookies)
        {
            Enter();
            var columns = new ColorEnum[8][];
            for (int x = 0; x < 8; x++)
            {
                columns[x] = new ColorEnum[2];
                // Cell (x,y) is red when y*8+x < size, so the reds fill row 0 from the left and
                // then row 1. Size 11, for example, gives all of row 0 plus columns 0 to 2 of row
                // 1. The other cells alternate BLUE and GREEN, so no second group can form.
                for (int y = 0; y < 2; y++) columns[x][y] = y * 8 + x < size ? ColorEnum.RED : (x + y) % 2 == 0 ? ColorEnum.BLUE : ColorEnum.GREEN;
            }
            Lay(columns);
            int before = Data.GetCookies();
            TapBox(0, 0);
            Player.Run(5f);

            // The group sizes map to cookies as 5→0, 6→1, 7→2, 10→2 and 11→10.
            Assert.Equal(before + cookies, Data.GetCookies());
        }
    }
}
