// The tutorial (TutorialController and the start's four parts), played through the game's own code: a new player's
// first part on the map and in Pancakes, the restart at the next part, the last two parts to the end, and the rules
// that the run rests on.
using System.IO;
using UnityEngine;
using Xunit;
using Zendanor;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Data.Proxy;

namespace Game.Tests
{
    public class TutorialTests
    {
        static TutorialController Tutorial { get { return InsideDataController.Instance.TutorialController; } }

        static string TutorialFile(string dir) { return Path.Combine(dir, "Zendanor.Data.TutorialData.txt"); }

        static void TapBubble(float then) { Player.Tap("prf_GUICommon/Bubble"); Player.Run(then); }

        /// <summary>A tap on a map building through the map's input, which the tutorial can limit to its target.</summary>
        static void TapOnMap(string building) { InsideDataController.Instance.InputLogic.OnTapRedirect(new InputData { Obj = GameObject.Find(building) }); }

        /// <summary>Boots to the map and runs until its entry cut scene is over and a bubble there takes taps.</summary>
        static void EnterMap()
        {
            Player.EnterMap();
            Player.Run(5f);
        }

        /// <summary>A new player's first part up to its wait for mini-game 1: the welcome, the camera on the mini-game, its bubble.</summary>
        static string FirstPartToMiniGame()
        {
            string dir = Player.NewDevice(tutorial: true);
            EnterMap();
            TapBubble(7f);
            TapBubble(4f);
            TapBubble(2f);
            return dir;
        }

        [Fact]
        public void A_new_player_plays_the_first_part_into_pancakes_and_back_and_a_restart_resumes_at_the_second()
        {
            string dir = FirstPartToMiniGame();
            Assert.True(Tutorial.isTutorial);
            TapOnMap("MiniGame1");   // no popup: the tutorial goes straight in
            Player.RunUntil(() => Application.loadedLevelName == "MiniGame_Pancakes", 10f);
            Player.Run(2f);
            Player.Tap("BtnPause");
            Player.Run(0.5f);
            Player.Tap("GUIMiniGame/Popups/PopupOnExit/BtnExit");
            Player.RunUntil(() => Application.loadedLevelName == "MainGame", 5f);
            Player.Run(1f);
            Assert.Equal("{\"currentTPNumber\":1,\"countCompletedTPNum\":1,\"isFinished\":false}", File.ReadAllText(TutorialFile(dir)));

            Player.Relaunch();
            EnterMap();
            Assert.True(Tutorial.CheckTutorialState(TutorialState.isWaitShowBtnTasks));   // the second part's first step waits for it
        }

        /// <summary>A level up on the map, its popup closed: the popups' end is what the second part waits for.</summary>
        static void LevelUp(int experience)
        {
            ProxyData.Instance.AddExperience(experience);
            Player.RunUntil(() => PopUpManager.Instance.TopPopUpController is PopupLevelUpController, 3f);
            Player.Run(1f);
            PopUpManager.Instance.TopPopUpController.OnClose();
            Player.Run(2f);
        }

        [Fact]
        public void The_second_part_goes_from_the_popups_end_to_the_tasks_button_and_list_and_a_tap_on_a_task_saves_the_third()
        {
            string dir = Player.NewDevice(tutorial: true);
            File.WriteAllText(TutorialFile(dir), "{\"currentTPNumber\":1,\"countCompletedTPNum\":1,\"isFinished\":false}");
            EnterMap();
            LevelUp(100);   // level 2: the list's mini-game tasks come with the next launch
            PlayerDataController.Instance.playerDataModel.Save();
            Player.Relaunch();
            EnterMap();
            LevelUp(200);
            Player.Tap("BtnOpenTask");
            Player.Run(2f);
            Assert.False(((TaskPopupController)PopUpManager.Instance.TopPopUpController).ScrollArea.enabled);   // the list holds on the task to tap
            ((TaskPopupController)PopUpManager.Instance.TopPopUpController).GetTaskByIndex(0).OnTaskClick();
            Player.Run(1f);

            Assert.Equal("{\"currentTPNumber\":2,\"countCompletedTPNum\":2,\"isFinished\":false}", File.ReadAllText(TutorialFile(dir)));
        }

        [Fact]
        public void The_last_parts_from_a_save_at_the_third_lead_through_the_doll_shop_to_the_finished_tutorial()
        {
            string dir = Player.NewDevice(tutorial: true);
            File.WriteAllText(TutorialFile(dir), "{\"currentTPNumber\":2,\"countCompletedTPNum\":2,\"isFinished\":false}");
            EnterMap();
            TapBubble(7f);
            TapBubble(2f);
            TapOnMap("prf_DollShop");
            Player.RunUntil(() => Application.loadedLevelName == "DollShop", 10f);
            Player.Run(4f);
            TapBubble(2f);
            var card = Object.FindObjectOfType<GUIFactory>().GetDollItem(1).transform.Find("Doll1(Clone)");
            Vector2 point = InsideDataController.Instance.GUICommon._view.UICamera.GetComponent<Camera>().WorldToScreenPoint(card.position);
            Object.FindObjectOfType<ScreenRaycaster>().SendMessage("OnTap", new TapGesture { StartPosition = point, Position = point });
            Player.Run(1f);
            Object.FindObjectOfType<DollDetailPopupController>().transform.Find("BtnClose").GetComponent<tk2dUIItem>().SimulateClick();
            Player.Run(1f);
            Player.Tap("BtnExit");
            Player.RunUntil(() => Application.loadedLevelName == "MainGame", 10f);
            Player.Run(8f);
            TapBubble(2f);

            Assert.False(Tutorial.isTutorial);
            Assert.False(InsideDataController.Instance.InputLogic.GetLockState());
            Assert.Contains("\"countCompletedTPNum\":4,\"isFinished\":true", File.ReadAllText(TutorialFile(dir)));
        }

        [Fact]
        public void A_state_not_awaited_changes_nothing_and_a_finished_tutorial_awaits_none()
        {
            FirstPartToMiniGame();
            Assert.False(Tutorial.CheckTutorialState(TutorialState.isWaitEnterToMainGame));
            Assert.False(Tutorial.CheckTutorialState(TutorialState.isWaitEnterToMG2));
            Assert.True(Tutorial.CheckTutorialState(TutorialState.isWaitEnterToMG1));

            string dir = Player.NewDevice();   // its save says the tutorial is over
            string saved = File.ReadAllText(TutorialFile(dir));
            EnterMap();
            Assert.False(Tutorial.isTutorial);
            Assert.False(Tutorial.CheckTutorialState(TutorialState.isWaitEnterToMainGame));
            Assert.Equal(saved, File.ReadAllText(TutorialFile(dir)));
        }
    }
}
