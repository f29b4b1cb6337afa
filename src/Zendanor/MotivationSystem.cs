/*
 * Chooses what to suggest to the player next and shows it as an image bubble beside a doll.
 * ExecuteMotivatioAction walks a fixed priority chain: the tutorial gate, a one-time Google Play
 * gift popup, the active task series, the first unplayed mini-game, then a suggestion cached per
 * active doll. The persistent flags live in InsideDataController's data model, and CheckActivity
 * marks mini-games as played so they leave the chain. CheckGUIActivity starts or stops a single
 * delayed pulse of one visible menu button. GetTaskForCSEnterToGame separately picks a doll whose
 * task series is unfinished.
 */
using UnityEngine;
using CytaVan.Core;
using System.Collections.Generic;
using System;
using System.Linq;
using static Zendanor.Constants.Params.MitivationSystem;
using Zendanor.Core;
using Zendanor.Constants;
using Zendanor.Data;
using Zendanor.Debugging;

namespace Zendanor
{
    public class MotivationSystem : MonoSingleton<MotivationSystem> 
    {
		/// <summary>
		/// This is the cycle length for a doll's equip-task counter. UpdateIsBuyGarmentTask keeps
		/// the counter within 1..2, and GetIsBuyGarmentTask is true at 2.
		/// </summary>
		private const int _garmentTaskBorder = 2;

		//					Dolls motivation
		//---------------------------------------------------
		private Action _scheduledMotivatioFromTargetDoll;
		/// <summary>
		/// The last action and its params are cached together and reused for as long as
		/// _dollIdProcessedLast still equals the active doll ID.
		/// </summary>
		private MotivationAction _motivationActionLast;
		private object _motivationParamsLast;
		/// <summary>
		/// 0 means no doll has been processed yet. ExecuteMotivatioAction returns early when the
		/// active doll ID is 0, so 0 never matches and always forces a recompute.
		/// </summary>
		private int _dollIdProcessedLast;
		private float _probabilityBuyDOll = 0.05f;
		private float _probabilityPayMiniGame = 0.5f;
		private float _probabilityBuyPuzzleElement = 0.2f;
		private float _probabilityBuyGarment = 0.25f;

		//					Common motivation
		//---------------------------------------------------
		private bool IsNeedShowGoogleGiftPopup
		{
			// The flag is kept in the persistent common motivation info and cleared the first time
			// the gift popup is shown, so the popup appears once.
			get{return MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCommonMotivationInfo().isNeedShowGoogleGistPopup;}
			set { MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCommonMotivationInfo().isNeedShowGoogleGistPopup = value; }
		}
		public bool IsShowFirstDoll
		{
			get{return MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCommonMotivationInfo().isShowFirstDoll;}
			set { MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCommonMotivationInfo().isShowFirstDoll = value; }
		}
		public List<int> LastAddDollsId
		{
			get{return MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCommonMotivationInfo().lastAddDollsId;}
		}

		//					GUI motivation
		//---------------------------------------------------
		private bool _isNeedPulsTaskCloud = true;
		/// <summary>
		/// This flag keeps more than one delayed blink from starting. It is set on enable and
		/// cleared on disable.
		/// </summary>
		private bool _isCheckGUIInProInProgress = false;

		//					Launching Methods
		//---------------------------------------------------
		public Action ScheduledMotivatioFromTargetDoll 
		{
			get{return _scheduledMotivatioFromTargetDoll;}
			set { _scheduledMotivatioFromTargetDoll = value; }
		}
		public MotivationAction MotivationActionLast 
		{
			get{return _motivationActionLast;}
		}
		public object MotivationParamsLast
		{
			get{return _motivationParamsLast;}
		}
		public bool IsNeedPulseTaskCloud 
		{
			get{return _isNeedPulsTaskCloud;}
			set { _isNeedPulsTaskCloud = value; }
		}

        protected override void OnCreate()
        {
            base.OnCreate();
        }

		/// <summary>
		/// Setting the doll ID to 0 makes the next ExecuteMotivatioAction recompute the cached
		/// action and params, even when the same doll is still active.
		/// </summary>
		public void ResetMotivationActionInfo()
		{
			_dollIdProcessedLast = 0;
		}

		/// <summary>
		/// Each stage returns as soon as it acts, so at most one suggestion is shown per call, in
		/// the order the stages appear below.
		/// </summary>
		public void ExecuteMotivatioAction()
		{
			//DEBUG 
			if(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId() == 0)	return;

			//TUTORIAL
			if(MonoSingleton<InsideDataController>.Instance.TutorialController != null
			   && MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial
			   && !MonoSingleton<InsideDataController>.Instance.TutorialController.isEnableMotivationSystem){
				return;
			}

			//GOOGLE GIFT POPUP
			if(IsNeedShowGoogleGiftPopup 
			   && MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPlayerLevel() >= MonoSingleton<InsideDataController>.Instance.gameConstants.levelUnlockTasks+1)
			{
				IsNeedShowGoogleGiftPopup = false;
				MonoSingleton<PopUpManager>.Instance.ShowPopUp<GiftPopupController>(null);
				return;
			}

			//TASK SERIES
			if(MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive() != null
			   && MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask != null)
			{
				// The task's own condition parameters go straight to the bubble. The cached last
				// action is not updated, so it still reflects an earlier suggestion.
				ExecuteMotivationBibble(GetMotivationAction(MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask.Condition.keyNameEnum), 
				                        MonoSingleton<GameTaskController>.Instance.GetTasksSeriesActive().ActiveTask.Condition.parameters);
				return;
			}

			//NON PLAYED MINI GAMES FIRST
			int mgID = GetNonPlayedMiniGames();
			// -1 is the "all mini-games played" sentinel from GetNonPlayedMiniGames.
			if(mgID > -1)
			{
				_motivationActionLast = MotivationAction.PLAY_MINI_GAME;
				// The cache is overwritten here but _dollIdProcessedLast is not, so after every
				// mini-game has been played, the OTHER branch may replay these params until the
				// active doll changes.
				_motivationParamsLast = new int[]{ mgID, 0 };
				ExecuteMotivationBibble(MotivationAction.PLAY_MINI_GAME,new int[]{ mgID, 0 });
				// The doll badges are refreshed only when the MainGame scene is loaded, where
				// MainGameFacade's map controller is used.
				if(Application.loadedLevelName == "MainGame")
				{
					MainGameFacade.Instance.MapDollsController.UpdateDollBadges();
				}
				return;
			}

			//OTHER
			if(_dollIdProcessedLast != MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId())
			{
				_dollIdProcessedLast = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId();
				_motivationActionLast = CalculateMotivationAction();
				_motivationParamsLast = GetParamsAction(_motivationActionLast);
			}
			// Null params mean nothing was found to suggest, for example BUY_GARMENT with no
			// garment available, and then no bubble is shown.
			if(_motivationParamsLast != null)
			{
				ExecuteMotivationBibble(_motivationActionLast, _motivationParamsLast);
				if(Application.loadedLevelName == "MainGame")
				{
					MainGameFacade.Instance.MapDollsController.UpdateDollBadges();
				}
			}
		}

		/// <summary>
		/// This returns true only when the doll's counter has reached _garmentTaskBorder (2).
		/// </summary>
		public bool GetIsBuyGarmentTask(int dollId)
		{
			DollMotivationInfo dollMotivationInfo = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDollMotivationInfo(dollId);
			if(dollMotivationInfo.generateEquipTasksCount >= _garmentTaskBorder)
			{
				return true;
			} else {
				return false;
			}
		}

		public void UpdateIsBuyGarmentTask(int dollId)
		{
			DollMotivationInfo dollMotivationInfo = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetDollMotivationInfo(dollId);
			dollMotivationInfo.generateEquipTasksCount++;
			// The counter cycles through 1 and 2. Starting at 0 it goes 0→1 (false), then →2
			// (true), then 3 > 2 resets it to 1.
			if(dollMotivationInfo.generateEquipTasksCount > _garmentTaskBorder)
			{
				dollMotivationInfo.generateEquipTasksCount = 1;
			}
		}
		
		public void CheckActivity(EventForMotivationSystem ev, object param)
		{
			switch(ev)
			{
			// Only mini-game plays are handled, and param must be a PlayMG or the cast throws.
			case EventForMotivationSystem.PLAY_MINI_GAME:
				MarkPlayedMiniGame(((PlayMG)param).mgId);
				break;
			}
		}

		//------------------------------------------------
		//				GUI motivation
		//------------------------------------------------

		public void CheckGUIActivity(bool isEnable)
		{
			if(isEnable)
			{
				//WE'RE NOT ON MAIN FORM
				if(Application.loadedLevelName != "MainGame") return;
				//CHECK IS BLINK ALREDY STARTED
				if(_isCheckGUIInProInProgress) return;

				// BlinkBtnTasksOrShop is scheduled through GameUtils.Waiting with the argument 5,
				// and the flag is set so repeat enables are ignored until the next disable.
				StartCoroutine(GameUtils.Waiting(5, BlinkBtnTasksOrShop)); //single
				_isCheckGUIInProInProgress = true;
				MonoLog.Log(MonoLog.Channel.All,"MotivationSystem :: CheckGUIActivity : ENABLE.");//DEBUG
			} else {
				// StopAllCoroutines cancels every coroutine on this component, including a pending
				// blink. Both pulses are switched off and the flag is cleared so a later enable
				// can start again.
				StopAllCoroutines();
				MainGameFacade.Instance.GuiMainController.PulseBtnTasks(false);
				MainGameFacade.Instance.GuiMainController.PulseBtnDecorShop(false);
				_isCheckGUIInProInProgress = false;
				MonoLog.Log(MonoLog.Channel.All,"MotivationSystem :: CheckGUIActivity : DISABLE.");//DEBUG
			}
		}

		private void BlinkBtnTasksOrShop()
		{
			if(Application.loadedLevelName != "MainGame") return;

			// The actions and weights are kept as parallel lists, so the index chosen by
			// GetNumInProbability selects the matching action. With both buttons visible each has
			// weight 0.5; with one visible, that button is the only choice.
			List<Action> actions = new List<Action>();
			List<float> probabilities = new List<float>();
			if(MainGameFacade.Instance.GuiMainController._view.GetTaskButton().gameObject.activeSelf)
			{
				actions.Add(()=>{ MainGameFacade.Instance.GuiMainController.PulseBtnTasks(true); });
				probabilities.Add(0.5f);
			}
			if(MainGameFacade.Instance.GuiMainController._view.GetDecorShopButton().gameObject.activeSelf)
			{
				actions.Add(()=>{ MainGameFacade.Instance.GuiMainController.PulseBtnDecorShop(true); });
				probabilities.Add(0.5f);
			}
			// If neither button is active, nothing pulses.
			if(actions.Count > 0)
			{
				actions[GameUtils.GetNumInProbability(probabilities.ToArray())]();
			} 
		}

		//------------------------------------------------
		//				Dolls motivation
		//------------------------------------------------

		public void ScheduleMotivatioFromTargetDoll(int dollId)
		{
			// A BUY_GARMENT task's parameters are an int[] whose first element is the target doll
			// ID.
			List<GameTask> activeTasks = MonoSingleton<GameTaskController>.Instance.GetListActiveTasks()
				.FindAll((GameTask t) => { return t.Condition.keyNameEnum == GameTaskKeys.BUY_GARMENT; });

			if(activeTasks.Count > 0)
			{
				foreach(GameTask task in activeTasks)
				{
					if(((int[])task.Condition.parameters)[0] == dollId)
					{
						// The first matching task wins. Its parameters are captured in a closure
						// that is stored for later and not run here.
						_scheduledMotivatioFromTargetDoll = () =>
						{
							ExecuteMotivationBibble(MotivationAction.BUY_GARMENT,task.Condition.parameters);
						};
						return;
					}
				}
			}
			_scheduledMotivatioFromTargetDoll = () =>
			{
				// This is the fallback when no garment task targets the doll. The second element
				// comes from Random.Range(1,5), which gives 1 to 4.
				ExecuteMotivationBibble(MotivationAction.PLAY_MINI_GAME,new int[]{ dollId , UnityEngine.Random.Range(1,5) });
			};
		}
		
		private MotivationAction CalculateMotivationAction()
		{
			return MotivationAction.PLAY_MINI_GAME;
		}

		/// <summary>
		/// BUY_DOLL, BUY_GARMENT and EQUIP_GARMENT each expect an active task with the matching
		/// key, because Find returns null when none exists. PLAY_MINI_GAME picks a random mini-game
		/// task and needs at least one.
		/// </summary>
		private object GetParamsActionFromTasks(MotivationAction action)
		{
			List<GameTask> activeTasks = MonoSingleton<InsideDataController>.Instance.GameTaskController.GetListActiveTasks();

			switch(action)
			{
			case MotivationAction.BUY_DOLL:
				return activeTasks.Find((GameTask t) => { return t.Condition.keyNameEnum == GameTaskKeys.BUY_DOLL; }).Condition.parameters;
			case MotivationAction.BUY_GARMENT:
				return activeTasks.Find((GameTask t) => { return t.Condition.keyNameEnum == GameTaskKeys.BUY_GARMENT; }).Condition.parameters;
			case MotivationAction.EQUIP_GARMENT:
				return activeTasks.Find((GameTask t) => { return t.Condition.keyNameEnum == GameTaskKeys.EQUIP_GARMENT; }).Condition.parameters;
			case MotivationAction.PLAY_MINI_GAME:
				List<GameTask> mgTasks = activeTasks.FindAll((GameTask t) => { return t.Condition.keyNameEnum == GameTaskKeys.MINI_GAME; });
				return mgTasks[UnityEngine.Random.Range(0, mgTasks.Count)].Condition.parameters;
			case MotivationAction.BUY_PUZZLE_ELEMENT:
				List<GameTask> puzzleTasks = activeTasks.FindAll((GameTask t) => { return t.Condition.keyNameEnum == GameTaskKeys.BUILD_PUZZLE_ELEMENT; });
				//CHECK  THERE IS BLOCKED SLOT!
				if(MonoSingleton<GameTaskController>.Instance.GetSeriesyMissions().taskFromSlot1 != null
				   && MonoSingleton<GameTaskController>.Instance.GetSeriesyMissions().taskFromSlot2 != null
				   && MonoSingleton<GameTaskController>.Instance.GetSeriesyMissions().taskFromSlot3 != null)
				{
					if(MonoSingleton<GameTaskController>.Instance.GetSeriesyMissions().taskFromSlot1.DailyState == 1)
					{
						return MonoSingleton<GameTaskController>.Instance.GetSeriesyMissions().taskFromSlot1.Condition.parameters;
					}
					if(MonoSingleton<GameTaskController>.Instance.GetSeriesyMissions().taskFromSlot2.DailyState == 1)
					{
						return MonoSingleton<GameTaskController>.Instance.GetSeriesyMissions().taskFromSlot2.Condition.parameters;
					}
					if(MonoSingleton<GameTaskController>.Instance.GetSeriesyMissions().taskFromSlot3.DailyState == 1)
					{
						return MonoSingleton<GameTaskController>.Instance.GetSeriesyMissions().taskFromSlot3.Condition.parameters;
					}
				}
				// Otherwise the puzzle task with the smallest cookie award is used, and on a tie
				// the first in list order wins. Min throws on an empty list, so at least one
				// puzzle task is required.
				int minCookies = puzzleTasks.Min((GameTask t) => {return t.Awards.cookies;});
				foreach(GameTask task in puzzleTasks)
				{
					if(task.Awards.cookies == minCookies)
					{
						return task.Condition.parameters;
					}
				}
				return null;
			}
			return null;
		}

		private object GetParamsAction(MotivationAction action)
		{
			switch(action)
			{
			case MotivationAction.BUY_GARMENT:
				// Purchased dolls are walked in order, and the first one for which AwardGenerator
				// returns a garment ID above -1 gives {dollId, garmentId}.
				foreach(int dollId in MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId())
				{
					int garmentId = MonoSingleton<InsideDataController>.Instance.AwardGenerator
						.GetIdGarmentForTask(MonoSingleton<GarmentSeller>.Instance.GetAvailableGarmentsFromDollId(dollId),false);
					if(garmentId > -1)
					{
						return new int[]{ dollId, garmentId };
					}
				}
				return null;
			case MotivationAction.PLAY_MINI_GAME:
				// The first element is a random 1 to 4, since the upper bound is excluded.
				return new int[]{ UnityEngine.Random.Range(1,5), 0 };
			}
			return null;
		}

		/// <summary>
		/// Each action maps to one bubble content type, always placed on the right. The last
		/// argument names the doll that owns the bubble: the int param for BUY_DOLL, param[0] for
		/// BUY_GARMENT (so param must be int[]), and the active doll otherwise. EQUIP_GARMENT and
		/// NONE show nothing.
		/// </summary>
		public void ExecuteMotivationBibble(MotivationAction action, object param)
		{
			switch(action)
			{
			case MotivationAction.BUY_DOLL:
				MonoSingleton<InsideDataController>.Instance.GUICommon.ShowImageBubble(
					BubbleImageContent.COOKIES,param,BubbleDollPos.RIGHT,(int)param);
				break;
			case MotivationAction.BUY_GARMENT:
				MonoSingleton<InsideDataController>.Instance.GUICommon.ShowImageBubble(
					BubbleImageContent.GARMENT,param,BubbleDollPos.RIGHT,((int[])param)[0]);
				break;
			case MotivationAction.PLAY_MINI_GAME:
				MonoSingleton<InsideDataController>.Instance.GUICommon.ShowImageBubble(
					BubbleImageContent.MINI_GAME,param,BubbleDollPos.RIGHT,
					MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId());
				break;
			case MotivationAction.BUY_PUZZLE_ELEMENT:
				MonoSingleton<InsideDataController>.Instance.GUICommon.ShowImageBubble(
					BubbleImageContent.PUZZLE_ELEMENT,param,BubbleDollPos.RIGHT,
					MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId());
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Flags are checked in a fixed order, and the ID returned for the first unplayed game
		/// becomes the first element of the PLAY_MINI_GAME params.
		/// </summary>
		public int GetNonPlayedMiniGames()
		{
			MiniGameMotivationInfo mgMotivationInfo = MonoSingleton<InsideDataController>.Instance.insideDataModel.GetMiniGamesMotivationInfo();
			if(!mgMotivationInfo.isDlayedMGB)
				return 5;
			if(!mgMotivationInfo.isDlayedMGWL)
				return 4;
			if(!mgMotivationInfo.isDlayedMGBR)
				return 3;
			if(!mgMotivationInfo.isDlayedMGP)
				return 1;
			if(!mgMotivationInfo.isDlayedMGPR)
				return 2;
			return -1;
		}
		
		public bool DidUserPlayAllMinigames()
		{			
			// This is true only when every played flag is set.
			return MonoSingleton<MotivationSystem>.Instance.GetNonPlayedMiniGames() == -1;
		}

		private void MarkPlayedMiniGame(int mgId)
		{
			// The ID is cast to MiniGameEnum, and an ID that matches no case sets no flag.
			switch((MiniGames.MiniGameEnum)mgId)
			{			
			case MiniGames.MiniGameEnum.Ball:
				MonoSingleton<InsideDataController>.Instance.insideDataModel.GetMiniGamesMotivationInfo().isDlayedMGB = true;
				break;
			case MiniGames.MiniGameEnum.BalloonRush:
				MonoSingleton<InsideDataController>.Instance.insideDataModel.GetMiniGamesMotivationInfo().isDlayedMGBR = true;
				break;
			case MiniGames.MiniGameEnum.Pancakes:
				MonoSingleton<InsideDataController>.Instance.insideDataModel.GetMiniGamesMotivationInfo().isDlayedMGP = true;
				break;
			case MiniGames.MiniGameEnum.PetRescue:
				MonoSingleton<InsideDataController>.Instance.insideDataModel.GetMiniGamesMotivationInfo().isDlayedMGPR = true;
				break;
			case MiniGames.MiniGameEnum.WheelLaunch:
				MonoSingleton<InsideDataController>.Instance.insideDataModel.GetMiniGamesMotivationInfo().isDlayedMGWL = true;
				break;
			}
		}
		
		public MotivationAction GetMotivationAction(GameTaskKeys key)
		{
			MotivationAction result = MotivationAction.NONE;
			
			switch(key)
			{
			case GameTaskKeys.BUILD_PUZZLE_ELEMENT:
				result = MotivationAction.BUY_PUZZLE_ELEMENT;
				break;
			// Equip tasks are also suggested as a garment purchase. Unlisted keys yield NONE,
			// which ExecuteMotivationBibble ignores.
			case GameTaskKeys.BUY_GARMENT: case GameTaskKeys.EQUIP_GARMENT:
				result = MotivationAction.BUY_GARMENT;
				break;
			case GameTaskKeys.MINI_GAME:
				result = MotivationAction.PLAY_MINI_GAME;
				break;
			}
			
			return result;
		}
		
		public CSEnterToGameInfo GetTaskForCSEnterToGame()
		{
			// The default result, doll ID -1 with an empty GameTask, is returned when no doll
			// qualifies.
			CSEnterToGameInfo cSEnterToGameInfo = new CSEnterToGameInfo(-1,new GameTask());
			//EXIST ONE
			if(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos()
			   .Exists((GameTasksSeriesInfo inf) => {return inf.dollId == MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId();}))
			{
				// The active doll qualifies when it has an active series info, no completed series
				// info, and its series state is NOT_COMPLITED. It is checked before any other
				// doll.
				if(!MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCompliteTaskSeriesInfos()
				   .Exists((GameTasksSeriesInfo inf) => {return inf.dollId == MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId();}))
				{
					if(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos().Find(
						(GameTasksSeriesInfo inf) => {return inf.dollId == MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId();})
					   .state == (int)GameTasksSeriesState.TASKS_NOT_COMPLITED)
					{
						GameTasksSeriesInfo gameTasksSeriesInfo 
						= MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos().Find(
							(GameTasksSeriesInfo inf) => {return inf.dollId == MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId();});
						cSEnterToGameInfo = new CSEnterToGameInfo(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveDollId(),
						                                          MonoSingleton<GameTaskController>.Instance.CreateTaskSeries(gameTasksSeriesInfo).ActiveTask);
						return cSEnterToGameInfo;
					}
				}
			}

			// Otherwise purchased dolls are scanned in order with the same test, and the first one
			// that qualifies is returned.
			foreach(int dollId in MonoSingleton<PlayerDataController>.Instance.playerDataModel.GetPurchasedDollsId())
			{
				if(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos().Exists(
					(GameTasksSeriesInfo inf) => {return inf.dollId == dollId;}) 
				   && !MonoSingleton<InsideDataController>.Instance.insideDataModel.GetCompliteTaskSeriesInfos().Exists(
						(GameTasksSeriesInfo inf) => {return inf.dollId == dollId;}))
				{
					if(MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos().Find(
						(GameTasksSeriesInfo inf) => {return inf.dollId == dollId;})
					   .state == (int)GameTasksSeriesState.TASKS_NOT_COMPLITED)
					{
						GameTasksSeriesInfo gameTasksSeriesInfo 
						= MonoSingleton<InsideDataController>.Instance.insideDataModel.GetActiveTaskSeriesInfos().Find(
							(GameTasksSeriesInfo inf) => {return inf.dollId == dollId;});
						cSEnterToGameInfo = new CSEnterToGameInfo(dollId,
						                                          MonoSingleton<GameTaskController>.Instance.CreateTaskSeries(gameTasksSeriesInfo).ActiveTask);
						return cSEnterToGameInfo;	
					}
				}
			}

			return cSEnterToGameInfo;
		}
    }
}
