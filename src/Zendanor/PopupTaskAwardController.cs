/*
 * Shows the reward for one finished task, passed as the OnStart argument. It applies the current
 * GUI lock to the popup's buttons and wires the first GUIButtonViewHolder in its children to
 * OnClick. OnClick grants the task's award and closes the popup; closing during the tutorial
 * reports the isWaitClosePopupAward state first.
 */
using UnityEngine;
using CytaVan.Core;

using Zendanor;
using Zendanor.Core;
using Zendanor.UICommon;
using Holoville.HOTween;
using Zendanor.Constants;
using Zendanor.Award;

namespace Zendanor
{
	public class PopupTaskAwardController : PopUpController
	{
		[SerializeField] private PopupTaskAwardView _view;
		private string TEXT_PREFIX = "Ты выполнил задание";
		[SerializeField] private Transform button;

		protected override void OnStart (object args)
		{
			base.OnStart (args);

			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnOpenPopupTaskAward ();

			var localization = MonoSingleton<Localization>.Instance;	
			// Replaces the default prefix with the localized task_complete text plus a space.
			TEXT_PREFIX = localization.GetValueByKey("task_complete") + " ";
			
			// args must be a GameTask; any other type makes the cast throw.
			GameTask task = (GameTask)args;

			_view.SetTaskModel(task);

			var allTextures = GetComponentsInChildren<tk2dUIItem>();
			var inputLogic = MonoSingleton<InsideDataController>.Instance.InputLogic;

			bool isLock = inputLogic.GetLockGUIState();
			bool isLockEx = inputLogic.GetLockGUIExceptState();
			tk2dUIItem lockObj = inputLogic.GetLockGUIExceptObject();
			
			foreach(var image in allTextures) {
				image.enabled = !isLock && !(isLockEx && image != lockObj);
			}
			
			MonoSingleton<InsideDataController>.Instance.GUICommon.ShowEffect(ParticlesStorageGUICommon.Instance.EffectOpenPopup, transform.position);

			var buttonCtrl = GetComponentInChildren<GUIButtonViewHolder> ();

			// Only the first button holder found in the children is wired.
			buttonCtrl.OnClick += OnClick;

			CommonGUIUtils.PulseTransform (button, null, true, magnitude: 1.4f);
		}

		public override void OnShow ()
		{
			base.OnShow ();
			
			// The clap plays on show; the task award sound already played at start.
			MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayOnClap();
		}

		public void ActivateArrowOk(bool activate = true) {
			CommonGUIUtils.ActivateArrow (_view.OkArrow.transform, activate);
		}

		public void OnClick()
		{
			GameTask task = _view.GetTaskModel();
			TaskAwards awards = task.Awards;

			// The award is granted only when cookies plus crystals is positive; e.g. 0 cookies and
			// 2 crystals still grants it.
			if (awards.cookies + awards.crystals > 0) {
				task.GiveAward();
			}

			OnClose();
		}

		public override void OnClose ()
		{
			
			if(MonoSingleton<InsideDataController>.Instance.TutorialController != null && MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
				MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitClosePopupAward);
			
			base.OnClose();
		}
	}
}
