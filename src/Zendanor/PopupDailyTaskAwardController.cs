/*
 * Runs the daily task award popup. At start, the view loads and animates the tasks. On show, the
 * popup's buttons are enabled or disabled from the current GUI lock, an opening effect and sound
 * play, and the OK button pulses. Closing during the tutorial first reports the
 * isWaitClosePopupAward state to the tutorial controller.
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
	public class PopupDailyTaskAwardController : PopUpController
	{
		[SerializeField] private PopupDailyTaskAwardView _view;
		private string TEXT_PREFIX = "Ты выполнил задание";
		[SerializeField] private Transform button;

		protected override void OnStart (object args)
		{
			base.OnStart (args);

			_view.LoadTasks();

			var localization = MonoSingleton<Localization>.Instance;	
			// Replaces the default prefix with the localized task_complete text plus a space.
			TEXT_PREFIX = localization.GetValueByKey("task_complete") + " ";

		}

		public override void OnShow ()
		{
			base.OnShow ();

			var allTextures = GetComponentsInChildren<tk2dUIItem>();
			var inputLogic = MonoSingleton<InsideDataController>.Instance.InputLogic;

			bool isLock = inputLogic.GetLockGUIState();
			bool isLockEx = inputLogic.GetLockGUIExceptState();
			tk2dUIItem lockObj = inputLogic.GetLockGUIExceptObject();
			
			foreach(var image in allTextures) {
				// An item is enabled only when the GUI is not locked and, under an exception lock,
				// only if it is the excepted item.
				image.enabled = !isLock && !(isLockEx && image != lockObj);
			}
			
			MonoSingleton<InsideDataController>.Instance.GUICommon.ShowEffect(ParticlesStorageGUICommon.Instance.EffectOpenPopup, transform.position);
		
			// Pulses the OK button up to 1.4 times its scale.
			CommonGUIUtils.PulseTransform (button, null, true, magnitude: 1.4f);
			MainGameFacade.Instance.MainGameController.MusicManager.PlayOnOpenPopupTaskAward ();
		}

		public void ActivateArrowOk(bool activate = true) {
			CommonGUIUtils.ActivateArrow (_view.OkArrow.transform, activate);
		}

		public override void OnClose ()
		{
			
			if(MonoSingleton<InsideDataController>.Instance.TutorialController != null && MonoSingleton<InsideDataController>.Instance.TutorialController.isTutorial)
				MonoSingleton<InsideDataController>.Instance.TutorialController.CheckTutorialState(TutorialState.isWaitClosePopupAward);
			
			base.OnClose();
		}
	}
}
