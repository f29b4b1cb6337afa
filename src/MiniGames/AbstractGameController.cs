/*
 * Runs the shared lifecycle of a mini-game scene. Start links the timer, popup manager, score
 * manager and music, then either begins one frame later or waits for a caller to run
 * BeforeStartGame. A round passes through BeforeStartGame, which may first ask for lives or offer
 * the bonus popup, and then StartGame, which snapshots cookies, lives and gems so rewards can
 * later be computed as differences. The timer and music pause while any of three flags is set:
 * level not in progress, external pause, or open popup. Scores sent to OnScore update the task
 * cloud, achievements and the stored best score.
 */
using CytaVan.Core;
using CytaVan.Domain;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Zendanor;
using Zendanor.Award;
using Zendanor.Constants;
using static Zendanor.Constants.Params.MitivationSystem;
using Zendanor.Data.Proxy;
using Zendanor.Core;
using Zendanor.Core.GameCenter;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MiniGames
{
	public abstract class AbstractGameController : MonoBehaviour
	{
		[SerializeField]
		protected MiniGamePopupManager PopupManager;
			
		[SerializeField]
		protected TimerController TimerController;

		[SerializeField]
		protected ProgressBarManager ProgressBarManager;

		[SerializeField]
		protected ScoreProgressAwardsManager ScoreManager;

		[SerializeField]
		protected int GameTime = 180;
			
		[SerializeField]
		protected int TimeBonusValue = 20;

		[SerializeField]
		protected int DollId;
			
		protected ProxyData ProxyData;
			
		protected MinigamesCommonMenu MinigamesCommonMenu;

		protected bool IsGameInProgress = false;

		protected bool isLevelInProgress = false;

		protected bool lockState = false;

		protected bool lockUI = false;
			
		protected bool isNeedInitBonusPopup = true;
			
		/// <summary>
		/// Resources held when StartGame ran; CalculateGameScoresSimple subtracts these from
		/// current values, so it needs StartGame to have run first.
		/// </summary>
		protected GameScore gameScoreOnGameStart;

		public bool Autostart = true;
			
		protected ParticlesController ParticlesController;

		/// <summary>
		/// internalPause, externalPause and popupIsActive are ORed together to decide whether the
		/// timer and music are paused.
		/// </summary>
		private bool internalPause = false;

		private bool externalPause = false;

		private bool popupIsActive;

		private bool isAchievment = false;

		private bool isScoreRecord = false;

		private bool isCompleteTask = false;

		/// <summary>
		/// Best score cached from PlayerPrefs; a value of zero or below is treated as not yet
		/// loaded, so CheckAchievements reads PlayerPrefs again.
		/// </summary>
		private float CurrentVeryBestScore = 0;

		/// <summary>
		/// Target score read from the second entry of the task condition parameters; stays 0 when
		/// this game has no active task.
		/// </summary>
		private int taskTargetScore;

		private MinigameProgressCloudController taskProgressCloud;

		private GameTask currentTask;

		private bool isExitLocked = false;

		/// <summary>
		/// Last value passed to OnScore, so repeats of the same score are ignored; starting at -1
		/// lets a first score of 0 through.
		/// </summary>
		private int lastScore = -1;

		protected bool IsLevelInProgress
		{
			get
			{
				return this.isLevelInProgress;
			}
			// Setting false pauses through OnPauseInternal and setting true releases that pause,
			// which keeps level state and timer pause in step.
			set
			{
				this.isLevelInProgress = value;
				this.OnPauseInternal(!value);
			}
		}

		public ParticlesController getParticlesController()
		{
			return this.ParticlesController;
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnFinish()
		{
		}

		public virtual void StopGame(bool exit = false)
		{
		}

		protected virtual void AnimateOnAchievment()
		{
		}

		protected virtual void OnRunOutOfTime(bool isOutOfTime)
		{
		}

		public string GetGameName()
		{
			return MiniGameEnumUtils.FullName(this.GetGameType());
		}

		public virtual void OpenShop()
		{
			MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();
			MonoSingleton<StatisticsManager>.Instance.OnEvent("open_shop", this.GetGameName(), this.TimerController.LastTime.ToString("0"), 0);
		}

		private void Start()
		{
			// Missing references fall back to a component on this object or to the first instance
			// found in the scene.
			if (TimerController == null)
			{
				TimerController = this.gameObject.GetComponent<TimerController>();
			}
			if (this.ScoreManager == null)
			{
				this.ScoreManager = this.gameObject.GetComponent<ScoreProgressAwardsManager>();
			}
			if (ProgressBarManager == null)
			{
				ProgressBarManager = UnityEngine.Object.FindObjectOfType<ProgressBarManager>();
			}
			if (PopupManager == null)
			{
				this.PopupManager = UnityEngine.Object.FindObjectOfType<MiniGamePopupManager>();
			}
			MinigamesCommonMenu = FindObjectOfType<MinigamesCommonMenu>();
			MonoSingleton<InsideDataController>.Instance.GUICommon._view.ShowFactory(false);
			ParticlesController = new ParticlesController(UnityEngine.Object.FindObjectOfType<EffectsGUIController>());
			// The progress bar reads time from the same timer this controller pauses and stops.
			ProgressBarManager.TimerController = TimerController;
			ProxyData = MonoSingleton<ProxyData>.Instance;
			// These subscriptions are removed again in OnDisable.
			TimerController.OnTimerFinished += this.OnTimerFinish;
			TimerController.OnRunOutOfTime += this.OnRunOutOfTime;
			PopupManager.OnPopup += this.OnPopup;
			ScoreManager.SetGameController(this);
			// Subclass setup runs after the managers are linked, before music starts and before
			// the round begins.
			this.OnStart();
			// A listener is added only when the scene has none, so the game's audio can be heard.
			if (UnityEngine.Object.FindObjectOfType<AudioListener>() == null)
			{
				this.gameObject.AddComponent<AudioListener>();
			}
			this.GetAbstractMusicManager().Init(this);
			this.GetAbstractMusicManager().PlayBackgroundMusic(0f);
			MGBonusGainedAnimation bA = FindObjectOfType<MGBonusGainedAnimation>();
			if (bA)
			{
				bA.SetMusicManager(GetAbstractMusicManager());
			}
			// With Autostart the round is deferred one frame through StartGameDelayed; otherwise
			// BeforeStartGame runs here, inside Start.
			if(Autostart)
			{
				StartCoroutine(StartGameDelayed());
			}
			else
			{
				BeforeStartGame();
			}
            MonoSingleton<MotivationSystem>.Instance.CheckActivity(EventForMotivationSystem.PLAY_MINI_GAME, new PlayMG((int)GetGameType()));
			// During the tutorial, entering any mini-game is reported, plus an extra state for
			// three specific game types.
			if (MonoSingleton<InsideDataController>.Instance.TutorialController != null && MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
			{
                MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(Zendanor.Constants.TutorialState.isWaitEnterToMG);
				switch(this.GetGameType())
				{
				case MiniGameEnum.Pancakes:
                    MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(Zendanor.Constants.TutorialState.isWaitEnterToMG1);
					break;
				case MiniGameEnum.Ball:
                    MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(Zendanor.Constants.TutorialState.isWaitEnterToMG2);
					break;
				case MiniGameEnum.WheelLaunch:
                    MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(Zendanor.Constants.TutorialState.isWaitEnterToMG3);
					break;
				}
			}
            MonoSingleton<InsideDataController>.Instance.LastOpenMinigame = GetGameType();
            // Records the cookie count the player held on entering this game.
            MonoSingleton<InsideDataController>.Instance.ScoreBeforeMinigame = ProxyData.GetCookies();
			// The task must be resolved before InitTaskProgressCloud, which reads currentTask.
			currentTask = GetCurrentMinigameTask();
            MonoSingleton<InsideDataController>.Instance.TaskToShowInCutScene = currentTask;
			InitTaskProgressCloud();
		}

		/// <summary>
		/// Undoes the subscriptions made in Start, releases the music manager and lets the subclass
		/// clean up through OnFinish.
		/// </summary>
		private void OnDisable()
		{
			TimerController.OnTimerFinished -= this.OnTimerFinish;
			TimerController.OnRunOutOfTime -= this.OnRunOutOfTime;
			PopupManager.OnPopup -= this.OnPopup;
			this.GetAbstractMusicManager().OnDestroy();
			this.OnFinish();
		}
		
		private IEnumerator StartGameDelayed()
		{
			// Waits one frame, so BeforeStartGame runs on the next frame and not inside Start.
			yield return 0;
			BeforeStartGame();
		}

		/// <summary>
		/// Gate in front of a round. With negative lives it stops the level and opens the life
		/// popup; when that closes it returns to the main scene if lives are still below one, or
		/// retries with the bonus popup allowed. Returns false when the round did not start, true
		/// when the bonus popup will start it, otherwise StartGame's result.
		/// </summary>
		public virtual bool BeforeStartGame()
		{
			if (this.ProxyData.GetLifes() < 0)
			{
				IsGameInProgress = (false);
				IsLevelInProgress = (false);
				isNeedInitBonusPopup = (false);
				this.ProxyData.OpenLifePopup(delegate (bool obj)
				                             {
					if (this.ProxyData.GetLifes() < 1)
					{
						this.ProxyData.LoadMainGame();
					}
					else
					{
						isNeedInitBonusPopup = true;
						BeforeStartGame();
					}
				});
				return false;
			}
            else if (isNeedInitBonusPopup && MonoSingleton<MotivationSystem>.Instance.DidUserPlayAllMinigames())
			{
				isNeedInitBonusPopup = false;

				// The bonus popup is shown at end of frame, and the round starts only when the
				// popup invokes this callback.
				System.Action callback = () =>
				{
					StartGame();
				};
				StartCoroutine(GameUtils.WaitingEndOfFrame( () => {
					PopupManager.ShowPopup<GameBonusPopupController>(GetGameType(), callback);
				}));
				return true;
			}
			Debug.Log("AbstractGameController :: BeforeStartGame succeed");
			return StartGame();
		}
		
		public virtual bool StartGame(float delay = 0)
		{
			// Marks the game running, resets per-round state, unlocks clicks and snapshots
			// resources for the reward calculation.
			this.IsGameInProgress = true;
			this.ResetGame();
			this.lockState = false;
			LockClicks(lockState);
			gameScoreOnGameStart = new GameScore(GetGameType(), ProxyData.GetCookies(), ProxyData.GetLifes(), ProxyData.GetCrystals());
			return this.IsGameInProgress;
		}

		/// <summary>
		/// Clears the achievement, record and task flags, resumes the track from its saved
		/// position, resets score bonuses and empties the task cloud.
		/// </summary>
		public virtual void ResetGame()
		{
			this.isAchievment = false;
			this.isScoreRecord = false;
            this.isCompleteTask = false;
			GetAbstractMusicManager().PlayBackgroundMusic(0);
			ScoreManager.ResetBonuses();
			UpdateTaskProgressCloud(0);
		}

		/// <summary>
		/// Handles an exit request by looking at the top popup: from game over it loads the factory
		/// or main scene, the bonus popup handles its own exit, and watch and shop popups are
		/// closed. Returns true only when input isn't locked, there is no external pause and none
		/// of those popups is on top.
		/// </summary>
		public virtual bool OnExit(bool DollShop)
		{
			MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClickGUIButton();
			if (lockUI || externalPause)
			{
				return false;
			}
			IPopupController top = PopupManager.TopPopup;
			if (top != null)
			{
				if (top is MiniGameOverPopupController)
				{
					if (DollShop)
					{
						this.ProxyData.LoadFactory();
					}
					else
					{
						this.ProxyData.LoadMainGame();
					}
					return false;
				}
				else if(top is GameBonusPopupController)
				{
					((GameBonusPopupController)top).OnExit();
					return false;
				}
				else if(top is WatchPopupController)
				{
					top.Close();
					return false;
				}

				else if(top is AbstractShopPopupController)
				{
					top.Close();
					return false;
				}
			}

			return true;
		}
		
		/// <summary>
		/// Expects a popup on top, since TopPopup is closed without a null check; then ends the
		/// round as an exit, loads the chosen scene and logs the remaining time.
		/// </summary>
		public void OnExited(bool DollShop)
		{
			PopupManager.TopPopup.Close();
			StopGame(true);
			if (DollShop)
			{
				this.ProxyData.LoadFactory();
			}
			else
			{
				this.ProxyData.LoadMainGame();
			}
			MonoSingleton<StatisticsManager>.Instance.OnEvent("untimely_exit", this.GetGameName(), this.TimerController.LastTime.ToString("0"), 0);
		}
		
		protected void ShowExitPopup(bool DollShop)
		{
			GameScore scores = CalculateGameScoresSimple();
			// The task cloud is passed only when this game has an active task.
			PopupManager.ShowPopup<PopupOnExitController>(DollShop, currentTask == null ? null : taskProgressCloud, scores);
		}

		private void OnTimerFinish()
		{
			// Running out of time ends the round as a normal finish, not an exit.
			this.StopGame(false);
			AddExperienceMG();
		}

		protected virtual void OnGameFinish(bool exit = false)
		{
			// Clearing IsLevelInProgress also pauses the timer through the property setter.
			this.IsLevelInProgress = false;
			this.IsGameInProgress = false;
			isNeedInitBonusPopup = true;
			
		}

		/// <summary>
		/// Computes rewards, reports the best score to the leaderboard and logs statistics. Only
		/// when exit is false does it also show the game-over popup, play win music and start the
		/// win animation on every pet and the doll.
		/// </summary>
		protected virtual void OnGameFinished(bool exit = false)
		{
			GameScore scores = CalculateGameScores();
			GameUtils.ReportLeaderboard((int)scores.PointsBest, MiniGameEnumUtils.LeaderboardGoogle(GetGameType()));
			MonoSingleton<StatisticsManager>.Instance.OnEvent("score", this.GetGameName(), scores.Points.ToString("0"), 0);
			MonoSingleton<StatisticsManager>.Instance.OnEvent("best_score", this.GetGameName(), scores.PointsBest.ToString("0"), 0);
            MonoSingleton<StatisticsManager>.Instance.OnEvent("earn_cookies", this.GetGameName(), scores.Cookies.ToString(), 0);
            MonoSingleton<StatisticsManager>.Instance.OnEvent("earn_gems", this.GetGameName(), scores.Gems.ToString(), 0);
			MonoSingleton<StatisticsManager>.Instance.OnEvent("time_in_game", this.GetGameName(), this.TimerController.GoneTime.ToString("0"), 0);
			if (!exit)
			{
				PopupManager.ShowPopup<MiniGameOverPopupController>(scores, taskProgressCloud, isCompleteTask);
				GetAbstractMusicManager().PlayOnWin();
				
				AnimationPetController[] aPC = GameObject.FindObjectsOfType<AnimationPetController>();
				foreach(var apc in aPC)
				{
					apc.PlayAnimation(AnimationPet.WIN);
				}

				AnimationDollController aDC = GameObject.FindObjectOfType<AnimationDollController>();
				aDC.PlayAnimation(AnimationDoll.WIN);
			}
		}

		private void OnApplicationPause(bool pauseState)
		{			
			// Going to the background during active play with no popup open shows the exit popup
			// with the rewards earned so far; if anything already pauses the game, nothing is
			// shown.
			if (pauseState)
			{
				// При сворачивании показываем диалоговое окно
				if (internalPause || externalPause 
				    || popupIsActive 
				    || PopupManager.TopPopup != null)
				{
					return;
				}
				GameScore scores = CalculateGameScoresSimple();
				PopupManager.ShowPopup<PopupOnExitController>(false, currentTask == null ? null : taskProgressCloud, scores);
			}
		}

		/// <summary>
		/// Returns false when the flag is unchanged; otherwise recomputes the combined pause and
		/// returns whether the timer state actually changed.
		/// </summary>
		public bool OnPauseInternal(bool pause)
		{
			if (internalPause == pause)
			{
				return false;
			}
			internalPause = pause;
			return this.OnGamePause(internalPause || externalPause || popupIsActive);
		}

		/// <summary>
		/// Unlike OnPauseInternal, this returns true whenever the flag changed, even if the timer
		/// was already paused for another reason.
		/// </summary>
		public bool OnPauseExternal(bool pause)
		{
			if (externalPause == pause)
			{
				return false;
			}
			externalPause = (pause);
			this.OnGamePause(internalPause || externalPause || popupIsActive);
			return true;
		}
		
		/// <summary>
		/// Touches timer and music only when the combined state differs from the timer's own state,
		/// so repeated calls do nothing and return false.
		/// </summary>
		protected virtual bool OnGamePause(bool pause)
		{
			Debug.Log("OnGamePause :: internalPause = "+internalPause+", externalPause = "+externalPause+", timer pause = "+TimerController.IsPaused);
			if (TimerController.IsPaused == pause)
			{
				return false;
			}
			TimerController.IsPaused = pause;
			this.GetAbstractMusicManager().OnPause(pause);
			return true;
		}

		/// <summary>
		/// An open popup disables the menu pause button and pauses; closing releases the pause only
		/// if no other flag still holds it. The game-over popup also locks game clicks.
		/// </summary>
		private void OnPopup(bool open, Type type)
		{
			MinigamesCommonMenu.EnablePause(!open);
			popupIsActive = open;
			OnGamePause(internalPause || externalPause || popupIsActive);
			if (type.Equals(typeof(MiniGameOverPopupController)) && open)
			{
				LockClicksGame(true);
			}
		}

		/// <summary>
		/// Any non-null task counts as complete: sets the achievement and task flags, stops the
		/// timer and ends the round as a normal finish. Returns false for null.
		/// </summary>
		public virtual bool OnTaskComplete(GameTask task)
		{
			
            if (task != null)
            {
				Debug.LogWarning("Minigame :: OnTaskComplete");
				this.isAchievment = true;
                isCompleteTask = true;
                this.TimerController.Stop();
                this.StopGame(false);
                return true;
            }
            else
            {
            Debug.LogWarning("Minigame OnTaskComplete: task is empty");
            }
            return false;
		}

		/// <summary>
		/// Entry point for score updates; each new value goes to task progress and then to
		/// achievement checks.
		/// </summary>
		public void OnScore(int score)
		{
			if (lastScore == score)
			{
				return;
			}
			lastScore = score;
			CheckTaskComplete(score);
			CheckAchievements(score);
		}

		/// <summary>
		/// Scores below the stored best are skipped. Otherwise each achievement id returned for
		/// this score is reported unless PlayerPrefs already holds a nonzero value under that id;
		/// storing 1 there ensures it is reported only once.
		/// </summary>
		private void CheckAchievements(int score)
		{
			if (CurrentVeryBestScore <= 0)
			{
				var id = GetGameType().ToString();
				CurrentVeryBestScore = PlayerPrefs.GetFloat(string.Format("MINIGAME_BEST_SCORE_{0}", id), 0);
			}

			if (score < CurrentVeryBestScore)
			{
				return;
			}

			var achievements = MonoSingleton<GameCenterAchievmentsManager>.Instance
				.GetAchievmentsMiniGames(GetGameType(), score);

			if (achievements != null)
			{
				foreach (var achievement in achievements)
				{
					if (string.IsNullOrEmpty(achievement))
					{
						continue;
					}

					if (PlayerPrefs.GetInt(achievement, 0) != 0)
					{
						continue;
					}

					MonoSingleton<PlayContext>.Instance.ReportAchievment(achievement);
					PlayerPrefs.SetInt(achievement, 1);
				}
				PlayerPrefs.Save();
			}
		}

		private void CheckTaskComplete(int score)
		{
			// Parameters are sent as {game type, score}, the same layout GetCurrentMinigameTask
			// checks in task conditions.
			ProxyData.OnGameTaskEvent(GameTaskKeys.MINI_GAME, new []{(int)GetGameType(), score});
			UpdateTaskProgressCloud(score);
		}

		protected virtual GameScore CalculateGameScores()
		{
			return CalculateGameScoresSimple();
		}

		/// <summary>
		/// Cookies and gems are clamped at zero, lives are not. Example: start with 100 cookies and
		/// 2 lives, now 130 and 1, giving 30 cookies and -1 lives; if cookies fall to 90 the result
		/// is 0.
		/// </summary>
		private GameScore CalculateGameScoresSimple()
		{
			return 	new GameScore(GetGameType(),
			                              Math.Max(ProxyData.GetCookies() - gameScoreOnGameStart.Cookies, 0),
			                              ProxyData.GetLifes() - gameScoreOnGameStart.Lives,
			                              Math.Max(ProxyData.GetCrystals() - gameScoreOnGameStart.Gems, 0));
		}

		/// <summary>
		/// Example: stored best 50 and score 70 give 70, set isScoreRecord and save it; score 40
		/// returns 50 and saves nothing. Either way the returned best also updates the cache used
		/// by CheckAchievements.
		/// </summary>
		protected float UpdateRecordScore(float score)
		{
			var id = GetGameType().ToString();

			var currentBestScore = PlayerPrefs.GetFloat(string.Format("MINIGAME_BEST_SCORE_{0}", id), 0);
			var bestScore = Mathf.Max(currentBestScore, score);
			CurrentVeryBestScore = bestScore;
			
			if (bestScore > currentBestScore)
			{
				// new best score!
				isScoreRecord = true;
				
				PlayerPrefs.SetFloat(string.Format("MINIGAME_BEST_SCORE_{0}", id), bestScore);
			}
			
			return bestScore;
        }

		/// <summary>
		/// init progress bar if task is right
		/// </summary>
		private void InitTaskProgressCloud()
		{
			// The cloud is hidden when there is no task, but it is still initialised and given a
			// maximum.
			taskProgressCloud = UnityEngine.Object.FindObjectOfType<MinigameProgressCloudController>();
			if (currentTask != null)
			{	
				taskTargetScore = ((int[])currentTask.Condition.parameters)[1];
			} 
			else
			{
				taskProgressCloud.gameObject.SetActive(false);
			}

			taskProgressCloud.Init(GetGameType(), true);
			UpdateTaskProgressCloud(0);

			taskProgressCloud.SetMaximum(taskTargetScore);
		}
		
		private void UpdateTaskProgressCloud(int score)
		{
			Debug.LogWarning("AGC :: UpdateTaskProgressCloud, score = "+score+", currentTask = "+currentTask);
			if (taskProgressCloud == null || currentTask == null)
			{
				return;
			}
			// Example: score 30 with target 120 gives 0.25. The early return when there is no task
			// keeps a target of 0 out of the division.
			taskProgressCloud.Progress = (float)score / taskTargetScore;
		}

		/// <summary>
		/// check if current task is for our minigame
		/// </summary>
		private GameTask GetCurrentMinigameTask()
		{
			// Returns the active task only when its key is MINI_GAME and its first parameter
			// equals this game's type; otherwise null, also when no series is active.
			var series = MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive();
			var task = series == null ? null : series.ActiveTask;
			Debug.LogWarning("MiniGame :: GetCurrentMinigameTask active task = "+task);
            if (task == null 
			    || task.Condition.keyNameEnum != GameTaskKeys.MINI_GAME 
			    || ((int[])task.Condition.parameters)[0] != (int)GetGameType())
            {
                task = null;
            }

            return task;
		}

		/// <summary>
		/// Hook for subclasses to lock their own input; the base does nothing.
		/// </summary>
		public virtual void LockClicksGame(bool locked)
		{
			
		}

		public virtual void LockClicks(bool locked)
		{
			// Disables the global click handler while locked, then applies the subclass lock.
			OnClickHandler.EnableOnClickHandler = !locked;
			LockClicksGame(locked);
		}

		public void OnShop()
		{
			// Ignored while the UI is locked or the game is externally paused.
			if (lockUI || externalPause)
			{
				return;
			}
			OpenShop();
		}

		public void OnGameCenter()
		{
			MonoSingleton<PlayContext>.Instance.ShowGameCenterViewController(GameCenterScreenType.Leaderboards, GameCenterTimeScope.AllTime, MiniGameEnumUtils.LeaderboardGoogle(GetGameType()));
		}

		public void OnExitClick()
		{
			// A popup from PopUpManager is closed first and consumes the click; a countdown popup
			// blocks exit; during the tutorial exit works only when the hardware quit button is
			// enabled. OnExit's return value is discarded here.
			var bonus = MonoSingleton<PopUpManager>.Instance.TopPopUpController;
			if (bonus != null)
			{
				bonus.OnClose();
				return;
			}
			var popup = this.PopupManager.TopPopup;
			if (popup != null && MonoSingleton<PopUpManager>.Instance.TopPopUpController == null
			    && popup is CountdownAfterPausePopupController)
			{
				return;
			}
			if (MonoSingleton<InsideDataController>.Instance.TutorialController != null && MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
			{
				if(MonoSingleton<InsideDataController>.Instance.TutorialController.isEnableHardwareQiutBtn)
				{
					this.OnExit(false);
				}
			}
			else
			{
				this.OnExit(false);
			}
		}

		public void OnBackButtonPressed()
		{
			// Back closes the top mini-game popup, except the bonus, game-over and countdown
			// popups or when a PopUpManager popup is on top; those cases go through OnExitClick.
			IPopupController popup = this.PopupManager.TopPopup;
			if (popup != null && MonoSingleton<PopUpManager>.Instance.TopPopUpController == null
				&& !(popup is GameBonusPopupController)
			    && !(popup is MiniGameOverPopupController)
			    && !(popup is CountdownAfterPausePopupController))
			{
				popup.Close();
				return;
			}
			OnExitClick();
		}	

		protected void EnableShop(bool enable)
		{
			MinigamesCommonMenu.EnableShop(enable);

		}


		private void ShowFinishBonusScreen()
		{
			var awardType = MonoSingleton<InsideDataController>.Instance.AwardGenerator.ChooseAwardForType(AwardGenerator.BoxAwardType.MINIGAME);
			var award = MonoSingleton<InsideDataController>.Instance.AwardGenerator.GenerateAward(awardType);
			MonoSingleton<PopUpManager>.Instance.ShowPopUp<BonusPopupController>(award);
		}

		#region Bonuses
		public void AddExperienceMG(int value = 10)
		{
			ProxyData.AddExperience( 0 );
		}

		/// <summary>
		/// Start and OnDisable both call this, so subclasses must supply a manager for that whole
		/// span.
		/// </summary>
		public abstract MGMusicManager GetAbstractMusicManager();

		public void ProcessAndAnimateBonuses(AwardItem award)
		{
			// Runs at end of frame. A POWERUP award is turned into cookies worth ten times its
			// value, for example 3 becomes 30, and ScoreManager then animates it.
			StartCoroutine(GameUtils.WaitingEndOfFrame( () => {
				if (award.Bonus == AwardEnum.POWERUP)
				{
					award.Bonus = AwardEnum.COOKIE;
					award.value *= 10;
				}

				if (award.Bonus == AwardEnum.POWERUP)
				{
					ProcessGainedBonus(award.Bonus);
				}
				else
				{
					ScoreManager.AnimateBonus(new[] { award });
				}
			}));
		}

		public virtual void ProcessGainedBonus(AwardEnum bonus, int count = 1)
		{
			switch (bonus)
			{
				case AwardEnum.COOKIE:
				case AwardEnum.GEM:
				case AwardEnum.LIFE:
					ProxyData.AddBonus(bonus, count);
					break;
				case AwardEnum.TIME:
					// A count of 1 adds the default TimeBonusValue (20 unless set in the
					// inspector); any other count is added as given, so 5 adds 5.
					this.TimerController.AddTime(count == 1 ? TimeBonusValue : count);
					break;
				case AwardEnum.EXP:
					ProxyData.AddExperience(0);
					break;
			}
		}
		#endregion

		/// <summary>
		/// The game type keys the stored best score, leaderboard, statistics and task matching.
		/// </summary>
		public abstract MiniGameEnum GetGameType();

	}
}
