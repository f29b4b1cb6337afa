/*
 * Fills one task row from a GameTask and animates it. SetModel hides every icon and check mark,
 * sets the award plates and text, then picks the icon and localized text from the condition's key
 * and parameters. For daily tasks, SetChecked turns the daily state into whether the check mark
 * shows and whether it animates; the animated path fades the mark in with HOTween and runs the
 * callback when the fade ends. Clicking a row that is not yet done closes all pop-ups and passes
 * the condition to the map controller. SetModel must run before OnTaskClick, because the click
 * reads the stored model.
 */
using System;
using UnityEngine;
using CytaVan.Core;
using Zendanor.Data;
using Zendanor.Utils;

namespace Zendanor
{
	public class GUITaskItem : MonoBehaviour
	{	
		private GameTask model;
		/// <summary>
		/// Duration in seconds of each half of the yoyo pulse in AnimateScale, and also the delay
		/// step between rows.
		/// </summary>
		private static float ANIMATION_TIME = 0.15f;
		//visual instances
		[SerializeField]
		private tk2dSprite iconBuilding;
		[SerializeField]
		private tk2dSprite iconGarment;
		[SerializeField]
		private tk2dSprite iconDoll;
		[SerializeField]
		private tk2dSprite iconGame;
		//awards
		[SerializeField]
		private tk2dTextMesh txtAwardCookies;
		[SerializeField]
		private tk2dTextMesh txtAwardGems;
		[SerializeField]
		private GameObject GemsAwardPlate;
		[SerializeField]
		private GameObject CookiesAwardPlate;
		//task text
		[SerializeField]
		private tk2dTextMesh taskText;
		[SerializeField]
		private tk2dTextMesh txtCounter;
		[SerializeField]
		private GameObject arrowTutorial;
		[SerializeField]
		private GameObject DailyTaskSign;
		[SerializeField]
		private GameObject DailyTaskCheckBackground;
		[SerializeField]
		private tk2dSprite DailyTaskChecked;
		/// <summary>
		/// The task text's original word wrap width, saved the first time SetChecked runs. The
		/// value -1 means it is not saved yet, so repeated calls narrow from the saved width
		/// instead of shrinking the text again each time.
		/// </summary>
		private int TextMaxClipping = -1;
		private Vector3? gemsPlatePosition;
		private Collider itemCollider;
		[HideInInspector]
		public tk2dUIItem TaskUIItem;
		[HideInInspector]
		public string targetObjectName;

		public GameTask TaskModel {
			get { return model;}
		}

		/// <summary>
		/// Exposes the check mark's alpha as a float property so HOTween can tween it by name in
		/// AnimateChecked. The setter writes back a copy because Color is a struct.
		/// </summary>
		public float DailyTaskCheckedAlpha{
			get{
				return DailyTaskChecked.color.a;
			}
			set{
				Color newColor = DailyTaskChecked.color;
				newColor.a = value;
				DailyTaskChecked.color = newColor;
			}
		}

		void Start ()
		{
			// TaskUIItem is only set here, so it stays null until Unity calls Start on this
			// component.
			TaskUIItem = GetComponent<tk2dUIItem>();
			itemCollider = collider;
		}

		public void SetModel (GameTask _model)
		{
			// Every icon and the check mark are hidden first, so a reused row shows only the icon
			// that SwitchTaskType picks for the new task.
			iconGarment.gameObject.SetActive(false);
			iconBuilding.gameObject.SetActive(false);
			iconDoll.gameObject.SetActive(false);
			iconGame.gameObject.SetActive(false);
			DailyTaskCheckBackground.SetActive(false);
			DailyTaskChecked.gameObject.SetActive(false);

			model = _model;
			SetAward(model.Awards);
			TaskCondition condition = model.Condition;
			// This text is a fallback. SwitchTaskType replaces it with localized text for every
			// known key, and with the bare key name for any other key.
			taskText.text = model.Text;
			txtCounter.gameObject.SetActive(false);
			SwitchTaskType(condition.keyName, condition.parameters);
			// The daily sign shows for any daily state above UNINITIALIZED.
			DailyTaskSign.SetActive(model.DailyState > (int)DailyTaskState.UNINITIALIZED);
		}

		/// <summary>
		/// Maps a daily state to the three-argument overload. Award available shows the mark with
		/// animation and passes the callback on. Completed shows the mark without animation. Any
		/// other state shows only the empty check background. In the last two cases OnComplete is
		/// dropped and never called.
		/// </summary>
		public void SetChecked(System.Action OnComplete, int DailyState){
			Debug.Log("GUITaskItem :: SetChecked, state = " + (DailyTaskState)DailyState);
			GemsAwardPlate.SetActive(false);
			CookiesAwardPlate.SetActive(false);
			if(DailyState == (int)DailyTaskState.WITH_AWARD_AVAILIBLE)
				SetChecked(OnComplete, true, true);
			else if(DailyState == (int)DailyTaskState.COMPLETED)
				SetChecked(null, false, true);
			else
				SetChecked(null, false, false);
		}

		/// <summary>
		/// Every call swaps the daily sign for the check background and narrows the task text to
		/// 90% of its saved width, e.g. 400 becomes 360, to make room for the mark.
		/// </summary>
		public void SetChecked(System.Action OnComplete, bool animate, bool check)
		{
			DailyTaskSign.SetActive(false);
			DailyTaskCheckBackground.SetActive(true);
			// The animation starts before the mark is activated. AnimateChecked sets the alpha to
			// 0 first, so the mark fades in from invisible.
			if(check && animate){
				AnimateChecked(OnComplete);
			}
			DailyTaskChecked.gameObject.SetActive(check);
			if(TextMaxClipping < 0){
				TextMaxClipping = taskText.wordWrapWidth;
			}
			taskText.wordWrapWidth = (int)(TextMaxClipping * 0.9f);
		}

		private void AnimateChecked(System.Action OnComplete){
			DailyTaskCheckedAlpha = 0;
			Holoville.HOTween.Sequence sq = new Holoville.HOTween.Sequence();
			// The background shakes its scale for 1.5 seconds using a value 1.4 times its current
			// scale. Meanwhile the mark's alpha tweens from 0 to 1 over 1.5 seconds after a 0.5
			// second delay, so the fade ends about 2 seconds in.
			Vector3 shakedScale = DailyTaskCheckBackground.transform.localScale * 1.4f;
			Holoville.HOTween.HOTween.Shake (DailyTaskCheckBackground.transform, 1.5f, "localScale", shakedScale, .1f, .12f);
			Holoville.HOTween.Tweener tw = Holoville.HOTween.HOTween.To(this, 1.5f,new Holoville.HOTween.TweenParms()
				.Prop("DailyTaskCheckedAlpha", 1).Delay(0.5f)
				);
			if(OnComplete != null){
				// The callback is attached to the alpha tween, so it fires when the fade
				// completes, not when the shake ends.
				tw.ApplyCallback (Holoville.HOTween.CallbackType.OnComplete, ()=>{OnComplete();});
			}
			sq.Play();
		}

		/// <summary>
		/// Pulses the row to 110% and back once with a two-loop yoyo. The index staggers start
		/// times: row 3 starts 0.45 seconds after row 0.
		/// </summary>
		public void AnimateScale (int index=0)
		{
			Transform transform = this.transform;
			Vector3 itemScale = transform.localScale * 1.1f;
			Holoville.HOTween.TweenParms parms = new Holoville.HOTween.TweenParms ();
			parms.Prop("localScale", itemScale);
			parms.Delay(index * ANIMATION_TIME);
			parms.Loops (2, Holoville.HOTween.LoopType.Yoyo);
			Holoville.HOTween.HOTween.To(transform, ANIMATION_TIME, parms);
		}

		private void SetAward (TaskAwards award)
		{
			if(gemsPlatePosition == null) gemsPlatePosition = GemsAwardPlate.transform.localPosition;
			GemsAwardPlate.transform.localPosition = gemsPlatePosition.Value;
			CookiesAwardPlate.SetActive(true);
			GemsAwardPlate.SetActive(true);
			// A zero total hides both plates. Otherwise, no cookie award hides the cookie plate
			// and moves the gem plate to the local origin, and no gem award hides the gem plate.
			// For example, 0 cookies and 5 crystals show only the gem plate, reading 5, at the
			// origin.
			if(award.cookies+award.crystals > 0)
			{
				if(award.cookies > 0)
				{
					txtAwardCookies.text = award.cookies.ToString();
				}else{
					GemsAwardPlate.transform.localPosition = Vector3.zero;
					CookiesAwardPlate.gameObject.SetActive(false);
				}
				if(award.crystals > 0)
				{
					txtAwardGems.text = award.crystals.ToString();
				}else
				{
					GemsAwardPlate.gameObject.SetActive(false);
				}
			}else{
				CookiesAwardPlate.gameObject.SetActive(false);
				GemsAwardPlate.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Enum.Parse throws if keyname is not a GameTaskKeys name. Parameters are cast by key:
		/// element, garment and mini-game tasks carry an int pair, while full-puzzle, all-garments
		/// and doll tasks carry a single int. A parameter of the other shape throws an invalid
		/// cast.
		/// </summary>
		private void SwitchTaskType(string keyname, object parms){
			Localization l = MonoSingleton<Localization>.Instance;
			Constants.GameTaskKeys key = (Constants.GameTaskKeys) Enum.Parse ( typeof(Constants.GameTaskKeys), keyname);
			switch(key){
				case Constants.GameTaskKeys.BUILD_PUZZLE_ELEMENT:
					int[] puzzle_element = (int[])parms;
					int puzzleId = puzzle_element[0];
					int elementId = puzzle_element[1];
					string bText = l.GetValueByKey("task_build");
					Task_BUILD_PUZZLE_ELEMENT(puzzleId, elementId, bText, l);
					break;
				case Constants.GameTaskKeys.BUILD_FULL_PUZZLE:
					int fullPuzzleId = (int)parms;
					string fText = l.GetValueByKey("task_build");
					Task_BUILD_FULL_PUZZLE(fullPuzzleId, fText);
					break;
				case Constants.GameTaskKeys.BUY_GARMENT:
					int[] doll_garment = (int[])parms;
					int dollId = doll_garment[0];
					int garmentId = doll_garment[1];
					Task_BUY_GARMENT(dollId, garmentId, l);	
					break;
				case Constants.GameTaskKeys.BUY_ALL_GARMENTS:
					int allDollId = (int)parms;
					Task_BUY_ALL_GARMENTS(allDollId, l);
					break;
				case Constants.GameTaskKeys.BUY_DOLL:
					int buyDollId = (int)parms;
					Task_BUY_DOLL(buyDollId, l);
					break;
				case Constants.GameTaskKeys.MINI_GAME:
					int[] params_minigame = (int[]) parms;
					int gameId = params_minigame[0];
					int gameScore = params_minigame[1];
					// Each mini-game has its own text key built from its id, e.g. id 2 gives
					// mg2_task_text, and the required score fills the format slot.
					string gText = l.GetValueByKey("mg" + gameId + "_task_text");
					Task_MINI_GAME(gameId, gameScore, gText);
					break;
				default:
					taskText.text = keyname;
					break;
			}
		}

		private void Task_BUILD_FULL_PUZZLE(int puzzleId, string text){
			PuzzleController puzzle = InsideDataController.Instance.PuzzleManager.GetPuzzleFromId(puzzleId);
			// Every full-puzzle task uses decor id 1 for its icon, and the puzzle's name fills the
			// text's format slot.
			DecorCollectionUtils.SetIconById(iconBuilding, 1);
			taskText.text = string.Format(text, puzzle.name);
		}

		private void Task_BUILD_PUZZLE_ELEMENT(int puzzleId, int elemId, string text, Localization l){
			PuzzleController puzzle = InsideDataController.Instance.PuzzleManager.GetPuzzleFromId(puzzleId);
			PuzzleElement element = puzzle.Elements.Find(e => e.id == elemId);
			// The element's decor id picks both the icon and the name key, padded to three digits,
			// e.g. decor 7 gives build007.
			int decorId = element.DecorId;
			string elementName = l.GetValueByKey("build" + decorId.ToString("000"));
			DecorCollectionUtils.SetIconById(iconBuilding, decorId);
			taskText.text = string.Format(text, elementName);
		}

		private void Task_BUY_GARMENT(int dollId, int garmentId, Localization localizer){
			Garment garment = MonoSingleton<GarmentSeller>.Instance.GetGarmentFromId(garmentId);
			string text = localizer.GetValueByKey("task_buy_garment");
			// The doll's name field is used as a localization key. Only the doll name fills the
			// text; the garment id together with the doll id picks the icon.
			string dollName = localizer.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(dollId).name);
			GarmentCollectionUtils.SetIconById(iconGarment, garmentId, dollId);
			taskText.text = string.Format(text, dollName);
		}

		private void Task_BUY_ALL_GARMENTS(int dollId, Localization localizer){
			string text = localizer.GetValueByKey("task_buy_all_garment");
			string dollName = localizer.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(dollId).name);
			DollFaceCollectionUtils.SetIconById(iconDoll, dollId);
			taskText.text = string.Format(text, dollName);
		}

		private void Task_BUY_DOLL(int dollId, Localization localizer){
			string text = localizer.GetValueByKey("task_buy_doll");
			string dollName = localizer.GetValueByKey(MonoSingleton<DollManager>.Instance.GetDoll(dollId).name);
			DollFaceCollectionUtils.SetIconById(iconDoll, dollId);
			taskText.text = string.Format(text, dollName);
		}

		private void Task_MINI_GAME(int gameId, int score, string text){
			MiniGames.MiniGameEnum game = (MiniGames.MiniGameEnum)gameId;
			MinigameBadgeCollectionUtils.SetIconById(iconGame, game);
			taskText.text = string.Format(text, score);
		}

		public void OnTaskClick ()
		{
			Debug.Log("GUITaskItem :: OpenTask, " + taskText.text);
			// During the tutorial, the tutorial controller is told about the tap before anything
			// else, even for finished daily tasks, which then return without acting.
			if(MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
			{
				MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(Constants.TutorialState.isWaitTapToConcretTask);
			}

			if(model.DailyState == (int)DailyTaskState.WITH_AWARD_AVAILIBLE || model.DailyState == (int)DailyTaskState.COMPLETED){
				return;
			}
			// Pop-ups close before the map controller runs the task's action with the condition's
			// key and parameters.
			MonoSingleton<Core.PopUpManager>.Instance.CloseAll();
			
			Core.MainGameFacade.Instance.MapController.ExecuteActionFromTask(model.Condition.keyNameEnum,  model.Condition.parameters);
		}

		public void SetIconByObjectName(string name){
			DecorCollectionUtils.SetIconByObjectName(iconBuilding, name);
		}

		public void ActivateArrow(bool activate = true){
			CommonGUIUtils.ActivateArrow(arrowTutorial.transform, activate, CommonGUIUtils.TutorialArrowDirection.UP, 
				0.2f, 0.4f);
		}

		public void OnSkip(){
			Debug.LogWarning("skip. Unsupported");
		}

	}
}
