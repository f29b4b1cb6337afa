/*
 * Holds the scene's popups and notifiers and routes show requests to the first one matching a
 * requested type. The showing popup becomes TopPopup, and every notifier is closed at once. Popups
 * report opening and closing back through OnOpenPopup and OnClosePopup, which raise the OnPopup
 * delegate.
 */
using UnityEngine;

namespace MiniGames
{
public class MiniGamePopupManager : MonoBehaviour
{
	[SerializeField] IPopupController[] popupsList;

	[SerializeField] INotifyController[] notifiersList;

	IPopupController				_topPopup		= null;
	public IPopupController TopPopup
	{
		get { return _topPopup; }
		private set { _topPopup = value; }
	}

	public delegate void OnPopupEvent(bool open, System.Type type);
	public OnPopupEvent OnPopup;

	void Start()
	{
		// Each popup gets this manager before any ShowPopup call can reach it.
		foreach (var popup in popupsList)
		{
			popup.Init(this);
		}
	}

	public IPopupController ShowPopup<PopupType> (params System.Object[] args) where PopupType : IPopupController 
	{
		// Returns the first list entry assignable to the type, so list order decides between
		// subclasses; no match returns null without changing TopPopup.
		IPopupController popup = FindPopup<PopupType>();
		
		if(popup  == null )
			return null;
		
		TopPopup = popup;
		popup.OnShow(args);

		// Notifiers are closed after the popup's OnShow, so a popup never shares the screen with a
		// notification.
		foreach(INotifyController notify in notifiersList)
			notify.CloseImmediate();
		
		return TopPopup;
	}

	public IPopupController FindPopup<Type> ()
	{
		foreach (var popup in popupsList)
		{
			if(popup is Type)
				return popup;
		}
		return null;
	}

	public void ShowNotify<NotifyType>(System.Object args = null) where NotifyType : INotifyController 
	{
		INotifyController notify = FindNotify<NotifyType>();
		// Requires a matching notifier in notifiersList.
		notify.OnStart(args);
	}

	public INotifyController FindNotify<Type>()
	{
		foreach (var notify in notifiersList)
		{
			if(notify is Type)
				return notify;
		}
		return null;
	}

    public void OnOpenPopup (System.Type type)
    {
		if (OnPopup != null) {
			OnPopup(true, type);
		}
    }

	public void OnClosePopup (System.Type type)
	{
		if (OnPopup != null) {
			OnPopup(false, type);
		}

		// Cleared whatever type closed, even if it was not the current top popup.
		TopPopup = null;
	}
}
}
