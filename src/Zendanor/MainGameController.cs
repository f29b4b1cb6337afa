/*
 * Drives startup of the main map scene. Awake sets up tasks and badges, and hides the GUI during
 * tutorial steps that ask for it. Start begins the music, locks all input, registers the Android
 * back-button chain and reschedules local pushes, then hands off to DelayInit. DelayInit unlocks
 * input and picks one entry path: the crystals popup, a first-doll, new-doll, finished-task or
 * garment cut scene, a completed series, an enter-to-game cut scene, or none. Most paths end in
 * OnCutSceneFinishedInit, which initializes minigames and map dolls. The rate prompt is gated by
 * the PlayerPrefs keys Rated and LaunchCount, which the popup's answer updates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Constants;
using Zendanor.Core;
using Zendanor.Debugging;

namespace Zendanor
{
	public class MainGameController : MonoBehaviour 
	{
		[SerializeField]
		private MusicManagerMap _musicManager;
		public MusicManagerMap MusicManager
		{
			get
			{
				return _musicManager;
			}
		}

		/// <summary>
		/// Static, so it keeps its value across scene reloads within one process; DelayInit clears
		/// it as described there.
		/// </summary>
		private static bool firstStart = true;

		private bool isExitLocked = false;

		#region Main methods

		void Awake ()
		{
			MonoSingleton<PopUpManager>.Instance.SetIndestructible (false);

			FindObjectOfType<GameTaskManager>().Init();
			MainGameFacade.Instance.MiniGamesController.CheckAndSetStateBadgeTask();
			MonoSingleton<InsideDataController>.Instance.PuzzleManager.CheckAndSetStateBadgeTask();


			// A tutorial step that asks for a hidden main GUI gets the whole GUI and the map
			// badges hidden; in every other case the badges are shown.
			if (MonoSingleton<InsideDataController>.Instance.TutorialController != null && MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial 
				&& MonoSingleton<InsideDataController>.Instance.TutorialController.isHideMainGameGUI)
			{
				MonoSingleton<InsideDataController>.Instance.GUICommon.HideAllGUI(true);
				MainGameFacade.Instance.MapController.ShowBadges(false);
			}
			else
				MainGameFacade.Instance.MapController.ShowBadges(true);
		}

		void Start ()
		{
			MusicManager.Init (this);
			MusicManager.PlayBackgroundMusic (0f);

			// Touch and GUI input stay locked from here until DelayInit unlocks them, so the
			// player cannot act before the scene's entry logic has run.
			MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllTouches (true);
			MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllGUI (true);
			// DelayInit is run through GameUtils.Waiting with a zero delay rather than called
			// directly from Start.
			StartCoroutine (GameUtils.Waiting (0, delegate () {
				DelayInit();
				
			}));

			var androidBackButtonHandler = FindObjectOfType<CytaVan.Utils.GUIAndroidBackButtonHandler>();
			if( androidBackButtonHandler != null )
			{
				// Each back press handles only the topmost layer, in this order: open bubble, top
				// popup, doll chooser, shop (by GUI state or by its open flag), build dialog. Each
				// branch returns, so one press closes one thing, and only when nothing is open
				// does it ask to quit.
				androidBackButtonHandler.OnBackClick += () => 
				{
					var bubble = MonoSingleton<InsideDataController>.Instance.GUICommon._view.Bubble;
					if( bubble != null && bubble.IsActive )
					{
						bubble.Close(null);
						return;
					}

					var popupController = MonoSingleton<PopUpManager>.Instance.TopPopUpController;
					if( popupController != null )
					{
						// While any input lock is active, the top popup is left open and the press
						// is consumed without falling through to the later checks.
						if (MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockState () ||
							MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockGUIState () ||
							MonoSingleton<InsideDataController>.Instance.InputLogic.GetLockGUIExceptState ()) {
							return;
						}
						popupController.OnBtnBack();
						return;
					}

					if (MainGameFacade.Instance.GuiMainController.IsChooseDollShown) {
						MainGameFacade.Instance.GuiMainController.IsChooseDollShown = false;
						return;
					}

					if (MainGameFacade.Instance.InputLogic.GetGUIState() == InputLogic.GUIStateEnum.SHOP)
					{
						MainGameFacade.Instance.ShopController.CloseShop();
						return;
					}
					
					if (MainGameFacade.Instance.ShopController.IsOpen())
					{
						MainGameFacade.Instance.ShopController.CloseShop();
						return;
					}

					if( MainGameFacade.Instance.BuildModeController.IsBuildDialogActive() )
					{
						MainGameFacade.Instance.BuildModeController.OnBtnBuildMenuCancel();
						return;
					}

					// Application.Quit runs only when the player confirms; a false result leaves
					// the game running.
					NativeConfirmExitPopup.Show(exit => 
					{
						if( exit )
							Application.Quit();
					});
				};
			}

			// Cancelling before creating keeps a single set of scheduled reminders instead of
			// adding another set each time the scene starts.
			MonoSingleton<InsideDataController>.Instance.LocalPushController.CancelAllSchedulePushes();
			MonoSingleton<InsideDataController>.Instance.LocalPushController.CreateSchedulePushes();
		}

		void Update ()
		{

		}

		public void ActivityAfterPopUps() {
			// Fires the tasks-button tutorial step once: the flag is cleared before the state
			// check, so later calls do nothing until it is set again.
			if (MonoSingleton<InsideDataController>.Instance.TutorialController != null &&
				MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial && 
				MonoSingleton<InsideDataController>.Instance.TutorialController.isNeedShowTasksTutorial) {
				MonoSingleton<InsideDataController>.Instance.TutorialController.isNeedShowTasksTutorial = false;
				MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitShowBtnTasks);
			}
		}

		private void OnDestroy ()
		{
			MusicManager.OnDestroy();
			MonoSingleton<GameTaskController>.Instance.StopGenerateTasksSeriesTimer();
		}

		#endregion

		#region 
		private void DelayInit() {
			MonoSingleton<PlayerLevelManager>.Instance.CheckLevelsToAdd();

			MainMusicDraft mainMusicDraft = FindObjectOfType<MainMusicDraft>();
			if (mainMusicDraft != null)
				mainMusicDraft.PlayMusicBackGround();

			if (MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial) {
				MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitEnterToMainGame);
			}

			// The prompt is considered only while Rated is 0 or missing, LaunchCount is above 4
			// and at least two chests were opened. For example, LaunchCount 5 with 2 chests shows
			// it, but LaunchCount 4 does not.
			if (PlayerPrefs.GetInt("Rated", 0) == 0) {
				int launchCount = PlayerPrefs.GetInt("LaunchCount", 0);
				if (launchCount > 4 && MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCountTotalOpenChests() >= 2) {
					ShowRateDialogueDelayed();
				}

			}
			
			#region RM.Japan
			// On the first run that finds no FirstStartRM key, the key is stored and firstStart
			// stays true. Any later DelayInit takes the else branch and clears the static flag.
			if (PlayerPrefs.GetInt("FirstStartRM", 0) == 0)
			{
				PlayerPrefs.SetInt("FirstStartRM", 1);
			}
			else if (firstStart)
			{
				firstStart = false;
			}
			#endregion
			// Input is unlocked here, but the crystals branch below locks it again at once.
			MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllTouches(false);
			MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllGUI(false);

			// When crystals are not recalculated, input is relocked, the task cloud and doll
			// avatar are hidden, and after 2 seconds input is unlocked and the
			// GoodbuyGemsPopupController popup opens. The return skips every cut scene and
			// OnCutSceneFinishedInit for this entry.
			if (!MonoSingleton<InsideDataController>.Instance.insideDataModel.IsCrystalsRecalculated()) {
				MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllTouches(true);
				MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllGUI(true);

				CloudTasksControllerMainGUI cloudTasksControllerMainGUI = FindObjectOfType<CloudTasksControllerMainGUI>();
				if (cloudTasksControllerMainGUI != null)
					cloudTasksControllerMainGUI.Show(false);

				StartCoroutine(GameUtils.Waiting(2f, delegate () {
					MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllTouches(false);
					MonoSingleton<InsideDataController>.Instance.InputLogic.LockAllGUI(false);

					MonoSingleton<PopUpManager>.Instance.ShowPopUp<GoodbuyGemsPopupController>(null);


				}));
				MainGameFacade.Instance.MainGUIView.HideDollAvatar(true);


				return;
			}

			MonoSingleton<MotivationSystem>.Instance.ResetMotivationActionInfo();

			// The after-minigame rich media call is used only when a minigame was last open and no
			// task waits for a cut scene; every other entry uses the after-task-series call.
			if (MonoSingleton<InsideDataController>.Instance.TaskToShowInCutScene == null && 
				MonoSingleton<InsideDataController>.Instance.LastOpenMinigame != MiniGames.MiniGameEnum.NONE) {
				FindObjectOfType<CytaVanSDK>().RichMediaShowAfterMGNonTask();
			} else {
				FindObjectOfType<CytaVanSDK>().RichMediaShowAfterTasksSeries();
			}


			// Only one branch runs, checked in this priority: first doll not yet shown (cut scene
			// for doll 1), newly added dolls, a task to show, a new garment, then completed or
			// active series, then the enter-to-game cut scene.
			if (!MonoSingleton<MotivationSystem>.Instance.IsShowFirstDoll) {
				MainGameFacade.Instance.CutScenesManager.CSBuyDoll.Execute(1, OnCutSceneFinishedInit); 
			} else if (MonoSingleton<MotivationSystem>.Instance.LastAddDollsId.Count > 0) 
			{
				// The last doll in the list gets the cut scene; the others only get task series
				// created. For example, [3, 7, 9] keeps 9, creates series for 3 and 7, then
				// empties the list.
				int dollId = MonoSingleton<MotivationSystem>.Instance.LastAddDollsId[MonoSingleton<MotivationSystem>.Instance.LastAddDollsId.Count-1];
				MonoSingleton<MotivationSystem>.Instance.LastAddDollsId.Remove(dollId);

				foreach (int id in MonoSingleton<MotivationSystem>.Instance.LastAddDollsId) {
					MonoSingleton<GameTaskController>.Instance.CreateTasksSeriesForDoll(id);	
				}
				MonoSingleton<MotivationSystem>.Instance.LastAddDollsId.Clear();

				// The cut scene runs here only for a purchased doll; for any other the map is
				// initialized without it.
				if (MonoSingleton<PlayerDataController>.Instance.playerDataModel.CheckDollIsPurchased(dollId)) {
					MainGameFacade.Instance.CutScenesManager.CSBuyDoll.Execute(dollId, OnCutSceneFinishedInit);
				} else {
					OnCutSceneFinishedInit();
				}
			} else if (MonoSingleton<InsideDataController>.Instance.TaskToShowInCutScene != null) {
				MainGameFacade.Instance.CutScenesManager.CSQuitAfterTasks.Execute(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId(), MonoSingleton<InsideDataController>.Instance.TaskToShowInCutScene, OnCutSceneFinishedInit);
				// Both flags are cleared so the next DelayInit does not replay this cut scene or
				// the garment one.
				MonoSingleton<InsideDataController>.Instance.TaskToShowInCutScene = null;
				MonoSingleton<InsideDataController>.Instance.IsBuyNewGarment = false;
			} else if (MonoSingleton<InsideDataController>.Instance.IsBuyNewGarment) {
				MainGameFacade.Instance.CutScenesManager.CSBuyNewGarment.Execute(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId(), OnCutSceneFinishedInit);
				MonoSingleton<InsideDataController>.Instance.TaskToShowInCutScene = null;
				MonoSingleton<InsideDataController>.Instance.IsBuyNewGarment = false;
			} else {
				if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCompliteTaskSeriesInfos().Count > 0) {
					// A series in state COMPLITE makes its doll active and shows the task cloud
					// without any cut scene; the return skips all remaining checks.
					GameTasksSeriesInfo tsInfo = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCompliteTaskSeriesInfos().Find(ts => {
						return ts.state == (int)GameTasksSeriesState.COMPLITE;
					});
					if (tsInfo != null) {
						MonoSingleton<InsideDataController>.Instance.insideDataModel.SetActiveDollId(tsInfo.dollId);
						OnCutSceneFinishedInit();
						FindObjectOfType<CloudTasksControllerMainGUI>().IsShown = true;
						return;
					}
				}

				if (MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos().Count > 0) {
					GameTasksSeriesInfo tsInfo = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos().Find(ts => {
						return ts.state == (int)GameTasksSeriesState.COMPLITE;
					});
					if (tsInfo != null) {
						MonoSingleton<InsideDataController>.Instance.insideDataModel.SetActiveDollId(tsInfo.dollId);
						OnCutSceneFinishedInit();
						FindObjectOfType<CloudTasksControllerMainGUI>().IsShown = true;

						// The motivation action runs only when no series is active and the
						// completed series is absent or already COMPLITE_AND_PROCESSED.
						if (MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive() == null)
						{
							if (MonoSingleton<GameTaskController>.Instance.GetTasksSeriesComplite() == null
							    || (MonoSingleton<GameTaskController>.Instance.GetTasksSeriesComplite() != null
							    && MonoSingleton<GameTaskController>.Instance.GetTasksSeriesComplite().State == GameTasksSeriesState.COMPLITE_AND_PROCESSED))
							{
								MonoSingleton<MotivationSystem>.Instance.ExecuteMotivatioAction();
							}
						}
						return;
					}
				}

				Zendanor.Constants.Params.MitivationSystem.CSEnterToGameInfo cSEnterToGameInfo = MonoSingleton<MotivationSystem>.Instance.GetTaskForCSEnterToGame();
				// The enter-to-game cut scene needs a doll from the motivation system (dollID not
				// -1) and LastLoadedSceneName equal to string.Empty. Its building comes from the
				// task condition's key and parameters.
				if (cSEnterToGameInfo.dollID != -1 && MonoSingleton<InsideDataController>.Instance.LastLoadedSceneName == string.Empty) {
					MainGameFacade.Instance.CutScenesManager.CSEnterToGame.Execute(cSEnterToGameInfo.dollID, MainGameFacade.Instance.CutScenesManager.GetCutSceneBuilding(cSEnterToGameInfo.task.Condition.keyNameEnum, cSEnterToGameInfo.task.Condition.parameters), OnCutSceneFinishedInit);
				}
				else 
				{
					OnCutSceneFinishedInit();
					FindObjectOfType<CloudTasksControllerMainGUI>().IsShown = true;

					// Unlike the active-series branch above, this check uses
					// GetAnyActiveTasksSeries.
					if (MonoSingleton<GameTaskController>.Instance.GetAnyActiveTasksSeries() == null)
					{
						if (MonoSingleton<GameTaskController>.Instance.GetTasksSeriesComplite() == null
						    || (MonoSingleton<GameTaskController>.Instance.GetTasksSeriesComplite() != null
						    && MonoSingleton<GameTaskController>.Instance.GetTasksSeriesComplite().State == GameTasksSeriesState.COMPLITE_AND_PROCESSED))
						{
							MonoSingleton<MotivationSystem>.Instance.ExecuteMotivatioAction();
						}
					}
				}
			}
		}

		/// <summary>
		/// Minigames and map dolls are initialized only after the chosen cut scene finishes, or
		/// directly on paths with no cut scene.
		/// </summary>
		private void OnCutSceneFinishedInit () {
			MainGameFacade.Instance.MiniGamesController.Init();
			MainGameFacade.Instance.MapDollsController.Init();
		}

		#endregion

		#region Rate Dialogue

		public void ShowRateDialogueDelayed()
		{
			// ShowRateDialog waits 2 seconds and then calls ShowRateDialogNow.
			StartCoroutine("ShowRateDialog");
		}

		IEnumerator ShowRateDialog()
		{
			yield return new WaitForSeconds(2); //Wait before showing

			ShowRateDialogNow();
		}

		/// <summary>
		/// Stops if Rated is above 0. Otherwise the popup is created only after the internet check
		/// succeeds, and LaunchCount is reset to 0 at that moment whatever the answer. When the
		/// check fails, nothing is shown and LaunchCount is kept.
		/// </summary>
		void ShowRateDialogNow()
		{
			//If rated, never show the popup again
			if (PlayerPrefs.HasKey("Rated")) {
				if (PlayerPrefs.GetInt("Rated") > 0) {
					return;
				}
			}

			string rateMeUrl = "https://play.google.com/store/apps/details?id=com.cytavan.zendanor";
			StartCoroutine(CytaVan.Utils.NetworkService.CheckInternet(() => 
			{
				MonoLog.LogWarning (MonoLog.Channel.All, "MainGameController : AndroidRateUsPopUp SHOW");
				PlayerPrefs.SetInt("LaunchCount", 0);
				AndroidRateUsPopUp popUp = AndroidRateUsPopUp.Create(MonoSingleton<Localization>.Instance.GetValueByKey("rateme_title"),
					MonoSingleton<Localization>.Instance.GetValueByKey("rateme_body"),
					rateMeUrl,
					MonoSingleton<Localization>.Instance.GetValueByKey("rate_now_button_text"),
					MonoSingleton<Localization>.Instance.GetValueByKey("remind_me_later_button_text"),
					MonoSingleton<Localization>.Instance.GetValueByKey("no_thanks"));
				popUp.ActionComplete += OnRatePopUpClose;
			}, errorMsg => 
			{
					
			}));

			// OnRatePopUpClose saves again once the player answers.
			PlayerPrefs.Save();
		}

		private void OnRatePopUpClose(AndroidDialogResult result)
		{
			// RATED and DECLINED both store Rated 2, which every Rated check treats as answered
			// for good. REMIND stores 0 and resets LaunchCount, so the prompt can come back once
			// LaunchCount is above 4 again and the chest condition still holds.
			switch (result)
			{
				case AndroidDialogResult.RATED:
					PlayerPrefs.SetInt("Rated", 2);

					MonoSingleton<StatisticsManager>.Instance.OnEvent("vote_popup", "SOCIAL", "tap_yes");
					break;
				case AndroidDialogResult.REMIND:
					MonoSingleton<StatisticsManager>.Instance.OnEvent("vote_popup", "SOCIAL", "tap_later");
					PlayerPrefs.SetInt("Rated", 0);
					PlayerPrefs.SetInt("LaunchCount", 0);
					break;
				case AndroidDialogResult.DECLINED:
					MonoSingleton<StatisticsManager>.Instance.OnEvent("vote_popup", "SOCIAL", "tap_no");
					PlayerPrefs.SetInt("Rated", 2);
					break;
			}
			PlayerPrefs.Save();
		}
		#endregion
	}
}
