/*
 * Routes gestures on a screen that has no GUI-state stack. Plain taps reach only the target set by
 * LockAllMapInputExceptTarget. Drags and taps on GUI-layer colliders go to the attached
 * GUIFactory. Double and long taps are broadcast to the touched object, and swipes and pinches are
 * ignored.
 */
using UnityEngine;
using Zendanor.DollShop;

namespace Zendanor.DollShop
{
	public class InputLogicFactory : InputLogicBase
	{
		private const string TAP_EVENT_NAME = "OnTapEvent";
		private const string DOUBLE_TAP_EVENT_NAME = "OnDoubleTapEvent";
		private const string LONG_TAP_EVENT_NAME = "OnLongTapEvent";
		private const string DRAG_EVENT_NAME = "OnDragEvent";
		private const string SWIPE_EVENT_NAME = "OnSwipeEvent";
		private const string ZOOM_EVENT_NAME = "OnZoomEvent";

		public bool tap_gui = false;
		private Vector2 oldDragPos;

		public GUIFactory _guiFactory;

		public InputLogicFactory()
		{
		}

		public override void OnTapRedirect(InputData event_data)
		{
			// A plain tap is forwarded only when a target lock is set and the tap hit that exact
			// object; with triggerObject null, every plain tap is dropped.
			if((!lockTouchInput) && (event_data.Obj == triggerObject) && (triggerObject != null))
			{
				triggerObject.BroadcastMessage(TAP_EVENT_NAME, event_data, SendMessageOptions.DontRequireReceiver);
			}
		}

		public override void OnSwipeRedirect(InputData event_data)
		{
		}

		public override void OnDragRedirect(InputData event_data)
		{
			if(lockTouchInput) return;

			if(lockToTarget) return;

			// START, MOVE and END drag states all go to the same GUIFactory method, which receives
			// the whole InputData.
			_guiFactory.OnDrag(event_data);
		}

		public override void OnDoubleTapRedirect(InputData event_data)
		{
			if(lockTouchInput) return;
			if(lockToTarget) return;

			if(event_data.Obj)
			{
				event_data.Obj.BroadcastMessage(DOUBLE_TAP_EVENT_NAME, event_data, SendMessageOptions.DontRequireReceiver);
			}
		}

		public override void OnLongTapRedirect(InputData event_data)
		{
			if(lockTouchInput) return;
			if(lockToTarget) return;

			if(event_data.Obj)
			{
				event_data.Obj.BroadcastMessage(LONG_TAP_EVENT_NAME, event_data, SendMessageOptions.DontRequireReceiver);
			}
		}

		public override void OnPinchRedirect(ZoomData event_zoom)
		{
		}

		/// <summary>
		/// InputController calls this for taps on a GUI-layer collider; neither lock flag is
		/// checked here, and only the screen position is passed on.
		/// </summary>
		public override void OnDirectTapRedirect(InputData eventData)
		{
			if (_guiFactory != null)
			{
				_guiFactory.OnTap(eventData.Pos);
			}
		}
	}
}
