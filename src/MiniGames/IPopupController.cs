/*
 * Base popup that shows and hides its GameObject and reports each open and close, keyed by its
 * concrete type, to the manager given in Init. Init must run before OnShow or Close.
 */
namespace MiniGames
{
	using UnityEngine;
	using Zendanor;

	public class IPopupController : MonoBehaviour
	{
		protected MiniGamePopupManager Manager;

		public virtual void Init(MiniGamePopupManager manager)
		{
			Manager = manager;
		}

		public virtual void OnShow(object args = null)
		{
			gameObject.SetActive(true);
			Manager.OnOpenPopup(GetType());
		}

		public virtual void OnHide()
		{
			Manager.OnClosePopup(GetType());
		}

		public void Close()
		{
			// OnHide runs while the object is still active, so overrides can unsubscribe before it
			// is deactivated.
			OnHide();
			gameObject.SetActive(false);
		}

		protected virtual void OnBtnClose()
		{
			InsideDataController.Instance.GUICommon.MusicManager.PlayCloseWindow();
			Close();
		}
	}

}
