/*
 * Receives showroom gestures redirected from the input controller and passes only drags and direct
 * taps on to the garment shop screen; taps, double taps, long taps, swipes and pinches are
 * accepted and dropped.
 */
using UnityEngine;


namespace Zendanor.Showroom
{
	public class InputLogicShowroom : InputLogicBase
	{
		private const string TAP_EVENT_NAME = "OnTapEvent";
		private const string DOUBLE_TAP_EVENT_NAME = "OnDoubleTapEvent";
		private const string LONG_TAP_EVENT_NAME = "OnLongTapEvent";
		private const string DRAG_EVENT_NAME = "OnDragEvent";
		private const string SWIPE_EVENT_NAME = "OnSwipeEvent";
		private const string ZOOM_EVENT_NAME = "OnZoomEvent";
		public GUIGarmentShopScript garmentShop;
		public bool tap_gui = false;
		private Vector2 oldDragPos = new Vector2();

		public override void OnTapRedirect(InputData eventData)
		{
		}

		public override void OnDragRedirect(InputData event_data)
		{
			// lockTouchInput and lockToTarget come from InputLogicBase; a drag reaches the shop
			// only when both are false, and garmentShop must then be assigned.
			if (!lockTouchInput) 
			{
				if ( !lockToTarget )
					garmentShop.OnDrag( event_data );
			}
		}
		
		public override void OnDirectTapRedirect(InputData eventData)
		{
			// Direct taps are skipped when no garment shop is set.
			if ( garmentShop != null ) {
				garmentShop.OnTapDirect( eventData );
			}
		}
		
		public override void OnDoubleTapRedirect(InputData event_data)
		{
		}
		
		public override void OnLongTapRedirect(InputData event_data)
		{
		}
		
		public override void OnSwipeRedirect(InputData event_data)
		{
		}
		
		public override void OnPinchRedirect(ZoomData event_zoom)
		{
		}
	}
}
