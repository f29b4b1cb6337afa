/*
 * Drives the main game screen: it keeps the level label and the active doll avatar in step with
 * the player data models, and it opens and closes the doll chooser. It also turns the screen's
 * button taps into calls on the game facades. Awake subscribes this controller as an observer of
 * both models, and OnDisable removes it. Any write to IsChooseDollShown goes through
 * ShowDollChoose, which forwards to the view and switches the input GUI state. When the chooser
 * hides itself, it raises OnChooseDollShown(false), and that closes it through the same property.
 */
using Holoville.HOTween;
using System;
using UnityEngine;
using Zendanor;

using Zendanor.Core;
using Zendanor.Data;
using CytaVan.Core;
using Zendanor.Utils;
using CytaVan.Utils;
using CytaVan.Domain;

namespace Zendanor
{
public class MainGUIController : MonoBehaviour, IObserverGeneric<GameStatisticData>, IObserverGeneric<InsidePlayerData>
{
	public MainGUIView _view;

	int activeDollId = -1;

	MainGUIDollChooserController DollChooseMenu;
	bool isChooseDollShown;
	Tweener pulseAnimationBtnTasks;
	Tweener pulseAnimationBtnDecorShop;

	/// <summary>
	/// The level label and tasks are filled right away instead of waiting for the first model
	/// notification. While the tutorial forbids the main GUI, all GUI and the map badges start
	/// hidden.
	/// </summary>
	private void Awake()
	{
		_view = GetComponent<MainGUIView>();
		SubscribeToData();
		SetLevelNumber(PlayerLevelManager.Instance.GetPlayerLevel());
		UpdateTasks();
		if (!InsideDataController.Instance.TutorialController.isEnableShowMainGameGUI)
		{
			InsideDataController.Instance.GUICommon.HideAllGUI(true);
			MainGameFacade.Instance.MapController.ShowBadges(false);
		}
	}

	/// <summary>
	/// The avatar is loaded in Start rather than Awake, so the inside data model's active doll id
	/// is read after other Awake calls have run.
	/// </summary>
	private void Start()
	{
		int dollId = InsideDataController.Instance.insideDataModel.GetActiveDollId();
		UpdateDollAvatar(dollId);
	}

	private void OnDisable()
	{
		UnsubscribeFromData();
	}

	#region Buttons
	private void BtnBuild()
	{
		MainGameFacade.Instance.BuildMenuController.OnBtnBuildMenuOk();
	}

	private void BtnCancel()
	{
		MainGameFacade.Instance.MainGameController.MusicManager.PlayOnTapCancelBuild();
		MainGameFacade.Instance.BuildModeController.OnBtnBuildMenuCancel();
	}

	private void BtnOpenCollection()
	{
		// The collection scene is opened only from the plain map state, so taps made while in
		// another GUI state, such as doll choosing, are ignored.
		if (MainGameFacade.Instance.InputLogic.GetGUIState() == InputLogic.GUIStateEnum.NONE)
		{
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();
			Loader.LoadScene("TestCollection", false);
		}
	}

	private void BtnOpenSettings()
	{
		MainGameFacade.Instance.MainGameController.MusicManager.PlayOnClickGUIButton();
		PopUpManager.Instance.ShowPopUp<SettingsPopupController>(null);
	}

	/// <summary>
	/// Обработка клика по иконке куклы
	/// </summary>
	private void OnAvatarClick()
	{
		// An id of 0 means there is no doll to focus, so the camera does not move.
		int activeDollId = InsideDataController.Instance.insideDataModel.GetActiveDollId();
		if(activeDollId == 0)
		{
			return;
		}

		// GUI and tutorial input stay locked for the whole one-second camera move and are unlocked
		// only in its completion callback, which then plays the spawn effect on that doll's map
		// object.
		InsideDataController.Instance.InputLogic.LockAllGUI(true);
		InsideDataController.Instance.TutorialController.LockInput(true);
		MainGameFacade.Instance.MapCameraController.MoveTo(MainGameFacade.Instance.MapController.dollsMapDict[activeDollId].transform.position, 1.0f, delegate()
		{
			InsideDataController.Instance.InputLogic.LockAllGUI(false);
			InsideDataController.Instance.TutorialController.LockInput(false);
			MainGameFacade.Instance.MapController.dollsMapDict[activeDollId].ShowEffectSpawnDoll();
		});
	}

	private void BtnOpenDailyTask()
	{
		InsideDataController.Instance.GameTaskController.ShowDailyTasksImmediate();
	}

	private void BtnOpenTask()
	{
		GameTaskController.ShowPopupSmart<TaskPopupController>();
	}
	
	public void BtnOpenGameCenter()
	{
		// With internet, the player is authenticated and the Game Center view is shown. Without
		// it, the player is still authenticated, but only the network error message appears.
		Action task = () => {
			Debug.Log("MainGUIController :: BtnOpenGameCenter, signed = " + PlayContext.Instance.IsPlayerAuthenticated());
			PlayContext.Instance.AuthenticateLocalPlayer();
			PlayContext.Instance.ShowGameCenterViewController();
		};
		StartCoroutine(NetworkService.CheckInternet(task, (errorMsg) => {
			// auth player.. but Internet is absent
			PlayContext.Instance.AuthenticateLocalPlayer();
			// Show no Internet window
			GameUtils.ShowNetworkErrorMessage();
		}));
	}
	#endregion

	#region DollChooser

	public bool IsChooseDollShown
	{
		get
		{
			return isChooseDollShown;
		}
		set
		{
			isChooseDollShown = value;
			ShowDollChoose(isChooseDollShown);
		}
	}

	/// <summary>
	/// Hooks the chooser's close event to this controller. Assigning the property to itself pushes
	/// the current flag through ShowDollChoose, so the view and the input state match it from the
	/// start.
	/// </summary>
	private void InitDollChooser()
	{
		this.DollChooseMenu = GetComponentInChildren<MainGUIDollChooserController>();
		DollChooseMenu.Init(InsideDataController.Instance.GUICommon._view.UICamera.camera);
		DollChooseMenu.OnChooseDollShown += this.OnChooseDollShown;
		IsChooseDollShown = isChooseDollShown;
	}

	public void OnChooseDollShown(bool shown)
	{
		IsChooseDollShown = shown;
	}


	public void TapEventOnDollChoose (GameObject obj, Vector3 pos)
	{
		// Taps reach the chooser only while it is open. TapEvent selects the tile whose screen
		// position lies under the tap.
		if (IsChooseDollShown && !DollChooseMenu.TapEvent(obj, pos))
		{
		}
	}

	public void OnDrugOnDollChoose (InputData eventData)
	{
		Debug.Log("MainGUI :: OnDrugWhileDollChoose");
		{
			// A drag that starts outside every tile closes the chooser, and a drag that starts on
			// a tile leaves it open for scrolling.
			if (DollChooseMenu.CheckTapObject (eventData.StartPos) < 0) {
				IsChooseDollShown = false;
			}
		}
	}
	#endregion

	/// <summary>
	/// Closing restores the previous input GUI state. Opening records the DOLL_CHOOSE state, so the
	/// calls must stay paired through IsChooseDollShown.
	/// </summary>
	private void ShowDollChoose(bool show = true)
	{
		_view.ShowDollChoose(show);
		if (!show)
		{
			MainGameFacade.Instance.InputLogic.ReturnGUIState();
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnCloseDollChooser();
		}
		else
		{
			_view.ShowTaskButton(false);
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnOpenDollChooser();
			MainGameFacade.Instance.InputLogic.SetGUIState(InputLogic.GUIStateEnum.DOLL_CHOOSE);
		}
	}
	
	public void UpdateTasks()
	{
		_view.OnUpdateTasks ();
		
		// обновляем список попапов со списком задач, если они есть на экране
		PopUpController popUp = PopUpManager.Instance.TopPopUpController;
		// Only a task popup on top of the stack is refreshed. Popups lower in the stack are left
		// alone.
		if (popUp != null && popUp is TaskPopupController)
		((TaskPopupController)popUp).OnContentChanged();
	}

	public void ActivateArrowTask(bool activate = true)
	{
		CommonGUIUtils.ActivateArrow(_view.ArrowTask.transform, activate, CommonGUIUtils.TutorialArrowDirection.UP, 20.0f, 0.4f);
	}

	public void OpenShop()
	{
		MainGameFacade.Instance.ShopController.OpenShop();
	}

	/// <summary>
	/// Negative ids and an id equal to the one already shown are ignored. Because the field starts
	/// at -1, the first valid id, even 0, always loads a doll.
	/// </summary>
	private void UpdateDollAvatar(int dollId = -1)
	{
		if (dollId >= 0 && activeDollId != dollId)
		{
			activeDollId = dollId;
			_view.LoadDoll(activeDollId);
		}
	}

	public void MapTapEvent(GameObject obj, Vector3 pos) {

		Debug.Log("MainGUI :: MapTapEvent");

		// Any tap on the map closes an open chooser.
		if (IsChooseDollShown)
		{
			IsChooseDollShown = false;
		}

	}


	public void HideAllGUI(bool hide = true)
	{
		_view.HideAllGUI(hide);
	}

	public void ShowSettingsButton(bool state)
	{
		if (_view.ButtonSettings != null)
		{
			_view.ButtonSettings.SetActive(state);
		}
    }

	public void SetLevelNumber(int num)
	{
		_view.levelNum.text = num.ToString();
	}

	/// <summary>
	/// Get notification from model
	/// </summary>
	public void Notify(GameStatisticData gameStatisticData)
	{
		SetLevelNumber(gameStatisticData.level);
	}

	/// <summary>
	/// Get notification from model
	/// </summary>
	public void Notify(InsidePlayerData gameStatisticData)
	{
		UpdateDollAvatar(gameStatisticData.activeDollId);
	}

	/// <summary>
	/// Подписываемся на данные
	/// </summary>
	private void SubscribeToData()
	{
		// Данные об уровне
		PlayerDataController.Instance.playerDataModel.AddObserverToGameStatistic(this);
		// Данные об одежде песонажа
		InsideDataController.Instance.insideDataModel.AddObserverToInsidePlayerData(this);
	}

	private void UnsubscribeFromData()
	{
		// Данные об уровне
		PlayerDataController.Instance.playerDataModel.RemoveObserverFromGameStatistic(this);
		// Данные об одежде песонажа
		InsideDataController.Instance.insideDataModel.RemoveObserverToInsidePlayerData(this);
	}

	#region Hints

	/// <summary>
	/// The returned tweener is stored so that a later stop call can find it. Stopping also resets
	/// the scale to one, so the button does not freeze at a size from partway through the pulse.
	/// </summary>
	public void PulseBtnTasks(bool start = true)
	{
		if (start)
		{
			pulseAnimationBtnTasks = CommonGUIUtils.PulseTransform(_view.GetTaskButton().transform, pulseAnimationBtnTasks, true);
		}
		else if (pulseAnimationBtnTasks != null)
		{
			CommonGUIUtils.PulseTransform(_view.GetTaskButton().transform, pulseAnimationBtnTasks, false);
			_view.GetTaskButton().transform.localScale = Vector3.one;
		}
	}
	
	/// <summary>
	/// Works the same way as PulseBtnTasks, but on the decor shop button with its own tweener.
	/// </summary>
	public void PulseBtnDecorShop(bool start = true)
	{
		if (start)
		{
			pulseAnimationBtnDecorShop = CommonGUIUtils.PulseTransform(_view.GetDecorShopButton().transform, pulseAnimationBtnDecorShop, true);
		}
		else if (pulseAnimationBtnDecorShop != null)
		{
			CommonGUIUtils.PulseTransform(_view.GetDecorShopButton().transform, pulseAnimationBtnDecorShop, false);
			_view.GetDecorShopButton().transform.localScale = Vector3.one;
		}
	}
	#endregion
}
}
