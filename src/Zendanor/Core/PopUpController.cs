/*
 * Base class for popups. Start runs OnStart with Args and then OnShow, so Args must be assigned
 * right after instantiation and before the first frame. Showing sets the input GUI state, and
 * hiding returns it and destroys the object. Closing hides the popup and then notifies the
 * Manager.
 */
using System.Collections;
using System.Diagnostics;
using UnityEngine;

using Debug = UnityEngine.Debug;

namespace Zendanor.Core
{
	public abstract class PopUpController : MonoBehaviour
	{
		[HideInInspector]
		public object Args;

		[HideInInspector]
		public PopUpManager Manager;

		protected bool isEnable;

		protected virtual void OnStart(object args)
		{
		}

		private void Start()
		{
			OnStart(Args);
			// OnShow and OnHide pair SetGUIState with ReturnGUIState, so an override that skips
			// the base call leaves the input state unbalanced.
			OnShow();
		}

		protected virtual void OnReleaseResource()
		{
		}

		private void OnDestroy()
		{
			// Runs on every destruction, including the one done by OnHidden.
			OnReleaseResource();
		}

		public virtual void OnShow()
		{
			if (Zendanor.Core.MainGameFacade.Instance != null)
			{
				MainGameFacade.Instance.InputLogic.SetGUIState(GetPopupState());
			}
			isEnable = true;
		}

		public virtual void OnHide()
		{
			isEnable = false;
			OnHidden();
		}

		private void OnHidden()
		{
			if (Zendanor.Core.MainGameFacade.Instance != null)
			{
				MainGameFacade.Instance.InputLogic.ReturnGUIState();
			}
			if (base.gameObject != null)
			{
				Object.Destroy(base.gameObject);
			}
		}

		public virtual void OnClose()
		{
			OnHide();
			if ((bool)Manager)
			{
				Manager.OnClosePopUp();
			}
		}

		/// <summary>
		/// Clears only the flag; the object stays shown and the GUI state is not returned.
		/// </summary>
		public virtual void OnDisactivate()
		{
			isEnable = false;
		}

		private void OnDisactivated()
		{
			base.gameObject.SetActive(false);
		}

		private IEnumerator OnShowAsyncTask()
		{
			yield return 0;
		}

		private IEnumerator OnHideAsyncTask()
		{
			yield return null;
		}

		public void SetEnable(bool enabled)
		{
			isEnable = enabled;
		}

		public bool IsEnabled()
		{
			return isEnable;
		}

		protected void playButtonSound()
		{
		}

		protected void playOnShowSound()
		{
		}

		/// <summary>
		/// Subclasses override this to choose the input state set while they are shown.
		/// </summary>
		protected virtual InputLogic.GUIStateEnum GetPopupState()
		{
			return InputLogic.GUIStateEnum.MAP_POPUP;
		}

		/// <summary>
		/// Plays the close-window sound and then closes. OnBtnBack closes without the sound.
		/// </summary>
		protected void OnBtnClose()
		{
			CytaVan.Core.MonoSingleton<InsideDataController>.Instance.GUICommon.MusicManager.PlayCloseWindow();
			OnClose();
		}

		public virtual void OnBtnBack()
		{
			OnClose();
		}
	}
}
