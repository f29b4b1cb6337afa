// Tasks, awards and levels on the map: the doll's task series and its clouds, a task's target, a task's award,
// the series' chest, the daily pack and its bonus box, the task list and the level-up, played on the start's table,
// a tap being the handler and a game's event ProxyData.OnGameTaskEvent, as the scene that raises it calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using CytaVan.Core;
using UnityEngine;
using Xunit;
using Zendanor;
using Zendanor.Award;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Data;
using Zendanor.Data.Proxy;

namespace Game.Tests
{
    /// <summary>
    /// These tests act through ProxyData events and tk2d clicks on the top popup, and read results
    /// from the controllers' models and the scene.
    /// </summary>
    public class TaskTests
    {
        static PlayerDataModel PlayerModel { get { return PlayerDataController.Instance.playerDataModel; } }
        static InsideDataModel Inside { get { return InsideDataController.Instance.insideDataModel; } }
        static MainGameFacade Map { get { return MainGameFacade.Instance; } }
        /// <summary>
        /// The task manager is looked up in the scene on every access, so it can change after a
        /// relaunch.
        /// </summary>
        static GameTaskManager Tasks { get { return UnityEngine.Object.FindObjectOfType<GameTaskManager>(); } }
        /// <summary>
        /// This is null when no popup is open, which several assertions check.
        /// </summary>
        static PopUpController Top { get { return PopUpManager.Instance.TopPopUpController; } }

        /// <summary>The first launch up to the level that unlocks the tasks (its popup closed), then the next launch.</summary>
        static void EnterMapWithTasks()
        {
            Player.NewDevice();
            Player.EnterMap();
            // 100 experience reaches level 2, as the level-up test shows with its 99 and 1.
            ProxyData.Instance.AddExperience(100);
            WaitFor<PopupLevelUpController>();
            // The level-up popup is closed directly with OnClose, so the relaunch starts with no
            // popup on top.
            Top.OnClose();
            Relaunch();
        }

        static void Relaunch()
        {
            // Both models are saved before the relaunch, so the next launch loads this test's
            // changes.
            PlayerModel.Save();
            Inside.Save();
            Player.Relaunch();
            Player.EnterMap();
            // The tests wait for the map's task clouds to finish processing, so cloud states are
            // settled before they are read.
            Player.RunUntil(() => !UnityEngine.Object.FindObjectOfType<CloudTasksControllerMainGUI>().isProcessing, 5f);
        }

        /// <summary>
        /// The event carries the task's own key and parameters, so it matches that task's condition
        /// exactly.
        /// </summary>
        static void Event(GameTask task) { ProxyData.Instance.OnGameTaskEvent(task.Condition.keyNameEnum, task.Condition.parameters); }

        /// <summary>
        /// Buttons are looked up under the topmost popup only, so a name that also exists elsewhere
        /// on screen is not clicked.
        /// </summary>
        static void Click(string name) { Top.transform.Find(name).GetComponent<tk2dUIItem>().SimulateClick(); }

        /// <summary>Runs until the popup is on top and shown (its Start has run).</summary>
        static T WaitFor<T>(float seconds = 3f) where T : PopUpController
        {
            Player.RunUntil(() => Top is T, seconds);
            // An extra tenth of a second lets the popup's Start run before its buttons are
            // clicked.
            Player.Run(0.1f);
            return (T)Top;
        }

        [Fact]
        public void Experience_past_the_threshold_raises_the_level_opens_its_popup_and_grants_its_rewards()
        {
            Player.NewDevice();
            Player.EnterMap();
            int cookies = PlayerModel.GetCookies(), crystals = PlayerModel.GetCrystals();

            // 99 experience is one short of the level 2 threshold, so no popup opens.
            ProxyData.Instance.AddExperience(99);
            Player.Run(1f);
            Assert.Equal(1, PlayerModel.GetPlayerLevel());
            Assert.Null(Top);

            // The single extra point reaches 100 and raises the level.
            ProxyData.Instance.AddExperience(1);
            WaitFor<PopupLevelUpController>();
            Assert.Equal(2, PlayerModel.GetPlayerLevel());
            Assert.Equal(cookies + 200, PlayerModel.GetCookies());   // the level 2 row of LevelsAndExpInfo
            Assert.Equal(crystals + 1, PlayerModel.GetCrystals());

            Click("BtnOk");
            Player.Run(1f);
            Assert.Null(Top);
            Assert.NotNull(GameTaskController.Instance.GetTasksSeriesActive());   // level 2 unlocks the tasks
        }

        [Fact]
        public void Each_level_passed_at_once_gets_its_popup_and_its_rewards()
        {
            Player.NewDevice();
            Player.EnterMap();
            int cookies = PlayerModel.GetCookies();

            // 600 experience passes three thresholds at once, reaching level 4. Each level's popup
            // is waited for and confirmed in turn, and the cookies add up to 200 + 300 + 400.
            ProxyData.Instance.AddExperience(600);
            for (int i = 0; i < 3; i++)
            {
                WaitFor<PopupLevelUpController>();
                Click("BtnOk");
            }
            Player.Run(1f);

            Assert.Equal(4, PlayerModel.GetPlayerLevel());
            Assert.Equal(cookies + 200 + 300 + 400, PlayerModel.GetCookies());
        }

        [Fact]
        public void The_map_shows_the_active_dolls_series_and_an_event_completes_its_active_task_and_no_other()
        {
            EnterMapWithTasks();
            var series = GameTaskController.Instance.GetTasksSeriesActive();
            // Sorting the clouds by name makes index 0 the first cloud and index 1 the second.
            var clouds = UnityEngine.Object.FindObjectsOfType<CloudTaskItem>().OrderBy(c => c.name).ToList();
            Assert.Equal(5, series.Tasks.Count);
            Assert.Equal(CloudItemState.SELECTED, clouds[0].state);
            Assert.Equal(CloudItemState.UNDONE, clouds[1].state);
            GameTask first = series.ActiveTask, second = series.Tasks[1];
            Assert.Equal(GameTaskKeys.EQUIP_GARMENT, first.Condition.keyNameEnum);

            Event(second);   // not the active one yet
            // Neither the second task's event nor an equip event with garment -5 matches the
            // active task, so task 0 stays not completed.
            ProxyData.Instance.OnGameTaskEvent(GameTaskKeys.EQUIP_GARMENT, new[] { 1, -5 });
            Player.Run(2f);
            Assert.Equal(GameTaskState.NOT_COMPLITED, GameTaskController.Instance.GetTasksSeriesActive().Tasks[0].State);

            Event(first);
            // The series is fetched again after the event, so its states are read fresh.
            series = GameTaskController.Instance.GetTasksSeriesActive();
            Assert.NotEqual(GameTaskState.NOT_COMPLITED, series.Tasks[0].State);
            Assert.Equal(GameTaskState.NOT_COMPLITED, series.Tasks[1].State);
            // The next task is identified by comparing TaskInfo references.
            Assert.Same(series.Tasks[1].TaskInfo, series.ActiveTask.TaskInfo);
            // The clouds change state only after some play time, so they are read after 3 seconds.
            Player.Run(3f);
            Assert.Equal(CloudItemState.DONE, clouds[0].state);
            Assert.Equal(CloudItemState.SELECTED, clouds[1].state);
        }

        [Fact]
        public void A_tap_on_the_selected_cloud_goes_to_its_target()
        {
            EnterMapWithTasks();
            Transform camera = Map.MapCameraController.CamObject.transform;
            Vector3 stage = GameObject.Find("prf_Stage").transform.position;
            // The camera starts away from the stage, so a move to it can be seen.
            Assert.NotEqual(stage.x, camera.position.x);

            GameObject.Find("CloudTask1").SendMessage("OnMouseDown");   // a garment task: the showroom's stage
            Player.Run(2f);

            // The camera's x must come within 1 unit of the stage's x.
            Assert.Equal(stage.x, camera.position.x, 1f);
        }

        [Fact]
        public void A_standalone_task_done_shows_its_award_popup_whose_tap_adds_the_award_once()
        {
            EnterMapWithTasks();
            // A COMMON daily state marks a standalone mini-game task, not one from the daily pack.
            GameTask task = Tasks.TaskActiveList.First(t => t.Condition.keyNameEnum == GameTaskKeys.MINI_GAME && t.DailyState == (int)DailyTaskState.COMMON);
            int cookies = PlayerModel.GetCookies(), crystals = PlayerModel.GetCrystals();

            Event(task);
            WaitFor<PopupTaskAwardController>();
            // Completing the task alone adds no cookies; the award comes with the popup's OK.
            Assert.Equal(cookies, PlayerModel.GetCookies());
            Click("BtnOk");
            Player.Run(1f);
            // The second event must not award again. The task has left the list, and no popup
            // remains.
            Event(task);
            Player.Run(2f);

            Assert.Null(Top);
            Assert.Equal(cookies + task.Awards.cookies, PlayerModel.GetCookies());
            Assert.Equal(crystals + task.Awards.crystals, PlayerModel.GetCrystals());
            Assert.DoesNotContain(Tasks.TaskAllList, t => t.TaskInfo == task.TaskInfo);
        }

        /// <summary>Every task of the active series done, then its middle chest opened and its prize taken.</summary>
        static void OpenTheSeriesChest()
        {
            var series = GameTaskController.Instance.GetTasksSeriesActive();
            // The loop runs over a ToList copy, so it is unaffected if an event changes the
            // series' task list.
            foreach (GameTask task in series.Tasks.ToList())
            {
                Event(task);
                Player.Run(2f);
            }
            Assert.Equal(GameTasksSeriesState.COMPLITE, series.State);

            var chests = new List<ChestPrizePopupItem>();
            // The lambda reassigns the chest list on each check, and the wait ends once three
            // chests exist. Index 1 is then the middle chest.
            Player.RunUntil(() => (chests = UnityEngine.Object.FindObjectsOfType<ChestPrizePopupItem>().ToList()).Count == 3, 10f);
            Player.Run(2f);
            chests[1].OnClick();
            var tapArea = Map.MainGUIView.ChestPrizePopup.transform.Find("Award/AreaTapToGetAward").gameObject;
            // The tap area is clicked only once it is active in the hierarchy.
            Player.RunUntil(() => tapArea.activeInHierarchy, 10f);
            tapArea.GetComponent<tk2dUIItem>().SimulateClick();
            Player.Run(3f);
        }

        [Fact]
        public void A_completed_series_opens_the_chest_whose_prize_is_what_the_generator_chose()
        {
            EnterMapWithTasks();
            OpenTheSeriesChest();

            // The first chest of a player with one doll: the next doll, presented.
            Assert.Equal(new[] { 1, 2 }, PlayerModel.GetPurchasedDollsId().OrderBy(id => id));
            Assert.Equal((int)GameTasksSeriesState.COMPLITE_AND_PROCESSED, Inside.GetActiveTaskSeriesInfos().Find(s => s.dollId == 1).state);
            Assert.Equal(1, Inside.GetCountTotalOpenChests());
        }

        [Fact]
        public void A_doll_prize_when_every_doll_is_owned_presents_none_and_the_map_plays_on()
        {
            EnterMapWithTasks();
            // Every active doll is bought, so there is no doll left that a prize could present.
            foreach (Doll doll in DollManager.Instance.GetActiveDolls()) if (!PlayerModel.CheckDollIsPurchased(doll.id)) PlayerModel.AddPurchasedDoll(doll.id);
            int owned = PlayerModel.GetPurchasedDollsId().Count;
            // Setting two opened chests moves past the first-chest rules, and the weights are
            // changed so that only DOLL can be drawn.
            Inside.GetDollMotivationInfo(1).countOpenChests = 2;   // past the first chests: the table's draw
            foreach (var row in UnityEngine.Object.FindObjectOfType<MainGameBoxAwards>().RewardAndProbability)
                row.probability = row.award == MainGameAwardEnum.DOLL ? 1f : 0f;

            OpenTheSeriesChest();

            Assert.Equal(owned, PlayerModel.GetPurchasedDollsId().Count);
            Assert.DoesNotContain(-1, PlayerModel.GetPurchasedDollsId());
            Assert.Empty(MotivationSystem.Instance.LastAddDollsId);
            Assert.False(Map.CutScenesManager.IsCutScenePlayed);
            // The 2 opened chests set above, plus this one, give a total of 3.
            Assert.Equal(3, Inside.GetCountTotalOpenChests());
        }

        [Fact]
        public void The_daily_pack_stays_until_its_end_time_and_is_chosen_again_after_it()
        {
            EnterMapWithTasks();
            var pack = GameTaskController.Instance.GetDailyMissions();
            // The pack's three tasks come in slot order: build, mini-game, garment.
            Assert.Equal(new[] { GameTaskKeys.BUILD_PUZZLE_ELEMENT, GameTaskKeys.MINI_GAME, GameTaskKeys.BUY_GARMENT }, pack.ToList().Select(t => t.Condition.keyNameEnum));
            GameTask build = pack.taskFromSlot1, game = pack.taskFromSlot2;
            DateTime end = Inside.GetDataEndDailyMissions();
            Assert.True(end > DateTime.UtcNow.AddHours(23));

            int[] element = (int[])build.Condition.parameters;
            // The build is recorded before the event, as the build that raises the event would do.
            PlayerModel.AddBuildDecor(element[0], element[1]);   // as the build that raises the event
            Event(build);
            Player.Run(2f);
            Relaunch();
            // Before its end time, a relaunch keeps the end date and slot 2's task. Slot 1's build
            // task is shown done in the series missions.
            Assert.Equal(end, Inside.GetDataEndDailyMissions());
            Assert.Equal(game.Condition.parameters, GameTaskController.Instance.GetDailyMissions().taskFromSlot2.Condition.parameters);
            Assert.Equal(build.Condition.parameters, GameTaskController.Instance.GetSeriesyMissions().taskFromSlot1.Condition.parameters);
            Assert.Equal((int)DailyTaskState.DAILY_PROCESSED, GameTaskController.Instance.GetSeriesyMissions().taskFromSlot1.DailyState);   // shown done

            // The end is moved one second into the past, so the next launch picks a new pack with
            // a new end more than 23 hours ahead.
            Inside.SetDataEndDailyMissions(DateTime.UtcNow.AddSeconds(-1));
            Relaunch();
            pack = GameTaskController.Instance.GetDailyMissions();
            Assert.NotEqual(build.Condition.parameters, pack.taskFromSlot1.Condition.parameters);
            Assert.Equal((int)DailyTaskState.DAILY, pack.taskFromSlot1.DailyState);
            Assert.True(Inside.GetDataEndDailyMissions() > DateTime.UtcNow.AddHours(23));
        }

        [Fact]
        public void All_daily_tasks_done_open_the_bonus_box_whose_watched_ad_gives_its_award()
        {
            EnterMapWithTasks();
            PlayerModel.AddPurchasedDoll(2);   // a second doll bought: the first box gives cookies, not a doll
            int cookies = PlayerModel.GetCookies();
            foreach (GameTask task in GameTaskController.Instance.GetDailyMissions().ToList())
            {
                Event(task);
                for (int i = 0; i < 4; i++)
                {
                    Player.Run(1f);
                    if (Top is PopupTaskAwardController || Top is PopupDailyTaskAwardController) Click("BtnOk");
                }
            }
            WaitFor<BonusPopupController>();
            // The expected cookies are the sum of the pack's awards minus the slot-1 task's
            // cookies.
            int awarded = GameTaskController.Instance.GetDailyMissions().ToList().Sum(t => t.Awards.cookies) - GameTaskController.Instance.GetDailyMissions().taskFromSlot1.Awards.cookies;
            Assert.Equal(cookies + awarded + 100, PlayerModel.GetCookies());   // the tasks' awards and the daily plate's 100

            Click("TapArea");   // opens the box
            // The variable is set only now, between the two taps, so the ad request made by the
            // second tap can succeed.
            Environment.SetEnvironmentVariable("GAME_NETWORK", "1");   // an ad needs the network
            Click("TapArea");   // asks for the ad, watched to its end
            Player.Run(3f);

            Assert.Null(Top);
            // The box adds 500 on top of everything counted before.
            Assert.Equal(cookies + awarded + 100 + 500, PlayerModel.GetCookies());   // a first box's 500 cookies
        }

        [Fact]
        public void The_task_button_opens_the_list_whose_row_goes_to_its_target()
        {
            EnterMapWithTasks();
            Map.GuiMainController.SendMessage("BtnOpenTask");
            Player.Run(2f);
            var list = Assert.IsType<TaskPopupController>(Top);
            Assert.Equal(5, list.GetTaskList().Count);   // the standalone mini-game tasks
            Transform camera = Map.MapCameraController.CamObject.transform;
            var row = list.GetTaskList()[0];
            // The row's building is found by the first parameter of its condition in the map's
            // mini-game dictionary.
            var building = Map.MapController.miniGamesDict[((int[])row.TaskModel.Condition.parameters)[0]].transform;
            float before = Vector3.Distance(camera.position, building.position);

            row.OnTaskClick();
            Player.Run(2f);

            Assert.Null(Top);
            // Getting closer than before is enough. No exact camera position is asserted.
            Assert.True(Vector3.Distance(camera.position, building.position) < before);
        }

        [Fact]
        public void A_series_is_a_garment_task_then_different_mini_games_with_an_unbuilt_element_among_the_last_three()
        {
            EnterMapWithTasks();
            // Element (1,1) is built, so the first element not built is (1,2).
            PlayerModel.AddBuildDecor(1, 1);
            var places = new HashSet<int>();
            for (int i = 0; i < 40; i++)
            {
                // The previous series info is removed before each regeneration, so exactly one
                // series exists for doll 1.
                Inside.RemoveActiveTaskSeriesInfo(Inside.GetActiveTaskSeriesInfos().Find(s => s.dollId == 1));
                GameTaskController.Instance.CreateTasksSeriesForDoll(1);
                var tasks = Inside.GetActiveTaskSeriesInfos().Find(s => s.dollId == 1).tasks;

                Assert.Equal(5, tasks.Count);
                Assert.Equal(GameTaskKeys.EQUIP_GARMENT, tasks[0].condition.keyNameEnum);
                Assert.Equal(GameTaskKeys.MINI_GAME, tasks[1].condition.keyNameEnum);
                var games = tasks.Where(t => t.condition.keyNameEnum == GameTaskKeys.MINI_GAME).Select(t => ((int[])t.condition.parameters)[0]).ToList();
                // Three distinct game ids among the mini-game tasks means no mini-game repeats
                // within a series.
                Assert.Equal(3, games.Distinct().Count());
                int element = tasks.FindIndex(t => t.condition.keyNameEnum == GameTaskKeys.BUILD_PUZZLE_ELEMENT);
                Assert.Equal(new[] { 1, 2 }, (int[])tasks[element].condition.parameters);   // the first element not built
                places.Add(element);
            }
            // Over 40 random series, the element must have appeared at each of places 2, 3 and 4.
            Assert.Equal(new[] { 2, 3, 4 }, places.OrderBy(p => p));
        }

        [Theory]
        [InlineData(2, 0, 1, MainGameAwardEnum.GARMENT_FOR_TARGET_DOLL, -1)]   // two boxes without a garment: one for the active doll
        [InlineData(0, 0, 1, MainGameAwardEnum.DOLL, 2)]                      // the first box with one doll: the next doll
        [InlineData(0, 0, 2, MainGameAwardEnum.COOKIES, 500)]
        [InlineData(1, 1, 2, MainGameAwardEnum.COOKIES, 100)]
        public void A_main_game_box_follows_the_progress_rules_first(int withoutGarments, int chests, int dolls, MainGameAwardEnum kind, int value)
        {
            Player.NewDevice();
            Player.EnterMap();
            // Each row sets the owned dolls, the count of awards without a garment and the opened
            // chests. It then checks the chosen kind and, when the value is not negative, the
            // generated amount.
            if (dolls > 1) PlayerModel.AddPurchasedDoll(2);
            Inside.GetCommonMotivationInfo().countAwardsWithoutGarments = withoutGarments;
            Inside.GetDollMotivationInfo(1).countOpenChests = chests;
            var generator = InsideDataController.Instance.AwardGenerator;

            Assert.Equal(kind, generator.ChooseAwardForType(AwardGenerator.BoxAwardType.MAIN_GAME));
            if (value >= 0) Assert.Equal(value, generator.GenerateAward(kind).Award);
        }

        [Fact]
        public void Later_boxes_are_drawn_by_the_tables_weights_without_a_life_at_full_lives()
        {
            Player.NewDevice();
            Player.EnterMap();
            Inside.GetDollMotivationInfo(1).countOpenChests = 2;
            var generator = InsideDataController.Instance.AwardGenerator;

            var drawn = Enumerable.Range(0, 3000).Select(i => generator.ChooseAwardForType(AwardGenerator.BoxAwardType.MAIN_GAME)).ToList();

            Assert.DoesNotContain(MainGameAwardEnum.LIFE, drawn);   // 10 lives of 10
            Assert.Contains(MainGameAwardEnum.COOKIES, drawn);
            // 3000 draws at 0.3 / 0.85 ≈ 0.353 expect about 1059 COOKIES. The standard deviation
            // is about 26, so four of them on each side gives 955 to 1165.
            Assert.InRange(drawn.Count(a => a == MainGameAwardEnum.COOKIES), 955, 1165);   // 0.3 of the weights 0.85 left: 1059, four deviations either way
        }

        [Fact]
        public void With_every_element_of_the_open_puzzle_built_a_box_draws_no_element_and_each_award_is_made()
        {
            Player.NewDevice();
            Player.EnterMap();
            // All three elements of puzzle 1 are built, so no element is left to draw.
            foreach (int element in new[] { 1, 2, 3 }) InsideDataController.Instance.PuzzleManager.OnPuzzleElementBuilt(1, element);
            Inside.GetDollMotivationInfo(1).countOpenChests = 2;
            var generator = InsideDataController.Instance.AwardGenerator;

            var drawn = Enumerable.Range(0, 300).Select(i => generator.ChooseAwardForType(AwardGenerator.BoxAwardType.MAIN_GAME)).ToList();

            Assert.DoesNotContain(MainGameAwardEnum.PUZZLE_ELEMENT, drawn);
            // Every drawn kind must produce an award value.
            Assert.All(drawn, kind => Assert.NotNull(generator.GenerateAward(kind).Award));
        }

        [Theory]
        [InlineData(GameTasksSeriesState.TASKS_NOT_COMPLITED, true, false)]     // an open series stays
        [InlineData(GameTasksSeriesState.COMPLITE, false, true)]                // a done one waits for its chest, a new one is made
        [InlineData(GameTasksSeriesState.COMPLITE_AND_PROCESSED, false, false)] // an awarded one goes, a new one is made
        public void At_one_oclock_the_series_are_made_again(GameTasksSeriesState state, bool kept, bool waitsForChest)
        {
            EnterMapWithTasks();
            var old = Inside.GetActiveTaskSeriesInfos().Find(s => s.dollId == 1);
            old.state = (int)state;
            // The creation date is put one second in the past, so the relaunch regenerates the
            // series.
            Inside.SetDataCreateTasksSeries(DateTime.Now.AddSeconds(-1));
            Relaunch();

            var now = Inside.GetActiveTaskSeriesInfos().Find(s => s.dollId == 1);
            // The tasks are compared by their JSON text, so kept means the same task data before
            // and after.
            Assert.Equal(kept, JsonFx.Json.JsonWriter.Serialize(old.tasks) == JsonFx.Json.JsonWriter.Serialize(now.tasks));
            Assert.Equal((int)GameTasksSeriesState.TASKS_NOT_COMPLITED, now.state);
            Assert.Equal(waitsForChest, Inside.GetCompliteTaskSeriesInfos().Exists(s => s.dollId == 1));
            // The next regeneration is set for 1:00 tomorrow, taken from DateTime.Today on the
            // local clock.
            Assert.Equal(DateTime.Today.AddDays(1).AddHours(1), Inside.GetDataCreateTasksSeries());
        }
    }
}
