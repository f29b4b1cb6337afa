/*
 * Receives FingerGestures callbacks in the showroom, copies each gesture into an InputData or
 * ZoomData record and forwards it through delegates bound in Awake to the handlers of logic0.
 * Per-gesture flags and a global input flag decide what passes, and a raycast from _camera tells
 * whether a touch landed on the GUI layer. Pinches and drags share state: while a pinch runs,
 * drags are dropped, and a drag must be seen starting before its moves are forwarded.
 */
using UnityEngine;

namespace Zendanor.Showroom
{
	public class InputControllerShowroom : MonoBehaviour
	{
		public InputLogicShowroom logic0;
		public Camera _camera;
		
		/// <summary>
		/// Each flag blocks its own gesture kind; input_disabled blocks tap, swipe, drag, double
		/// tap and long press together.
		/// </summary>
		private bool tap_disabled = false;
		private bool swipe_disabled = false;
		private bool drag_disabled = false;
		
		
		private bool input_disabled = false;
		private bool pinch_disabled = false;
		
		/// <summary>
		/// pinch_enabled_now is true from pinch Started to pinch Ended; drag_started_now is true
		/// from a drag Started until that drag Ended or a pinch starts.
		/// </summary>
		private bool pinch_enabled_now = false;
		private bool drag_started_now = false;
		private InputData new_drag_event;
		/// <summary>
		/// Reused for every gesture; each handler replaces it with a fresh record before
		/// forwarding.
		/// </summary>
		private InputData input_data;
		private ZoomData zoom_data;
		
		private static InputController instance = null;
		
		public static InputController GetInstance()
		{
			if (instance == null)
			{
				instance = new InputController();
			}
			
			return instance;
		}

		private delegate void EventDelegate(InputData input_data);		
		private delegate void PinchDelegate(ZoomData zoom_data);
		
		EventDelegate tap_event;
		EventDelegate swipe_event;
		EventDelegate drag_start_event;
		EventDelegate drag_move_event;
		EventDelegate drag_end_event;
		EventDelegate long_tap_event;
		EventDelegate double_tap_event;
		PinchDelegate pinch_tap_event;
		EventDelegate direct_tap_event;

		/// <summary>
		/// logic0 must be assigned before Awake, since each binding needs its target instance.
		/// </summary>
		void Awake()
		{
			tap_event = new EventDelegate(logic0.OnTapRedirect);
			swipe_event = new EventDelegate(logic0.OnSwipeRedirect);
			drag_move_event = new EventDelegate(logic0.OnDragRedirect);
			long_tap_event = new EventDelegate(logic0.OnLongTapRedirect);
			double_tap_event = new EventDelegate(logic0.OnDoubleTapRedirect);
			pinch_tap_event = new PinchDelegate(logic0.OnPinchRedirect);
			direct_tap_event = new EventDelegate(logic0.OnDirectTapRedirect);
		}
		
		
		/// <summary>
		/// Only the nearest collider along the ray counts, so a non-GUI object in front of a GUI
		/// element makes this return false; the hit object's name is logged either way.
		/// </summary>
		public bool IsClickInGUI(Vector3 pos)
		{
			Ray ray = _camera.ScreenPointToRay(pos);
			RaycastHit hit;

			if (Physics.Raycast(ray, out hit))
			{
				if (hit.collider.gameObject.layer == LayerMask.NameToLayer("GUI"))
				{
					Debug.Log("IsClickInGUI true: object = " + hit.collider.gameObject.name);
					return true;
				}
				else
				{
					Debug.Log("IsClickInGUI false: object = " + hit.collider.gameObject.name);
				}
			}
			
			return false;
		}
		
		/// <summary>
		/// Same raycast test as IsClickInGUI, but returns the hit GUI object, or null when nothing
		/// or a non-GUI object is hit.
		/// </summary>
		public GameObject TraceGUIObject(Vector3 pos)
		{
			Ray ray = _camera.ScreenPointToRay(pos);
			RaycastHit hit;
			
			if (Physics.Raycast(ray, out hit))
			{
				if (hit.collider.gameObject.layer == LayerMask.NameToLayer("GUI"))
				{
					return hit.collider.gameObject;
				}
			}
	
			return null;
		}
		
		public void SetTapDisabled()
		{
			tap_disabled = true;
		}
		
		public void SetSwipeDisabled()
		{
			swipe_disabled = true;
		}
		
		public void SetDragDisabled()
		{
			drag_disabled = true;
		}
		
		public void SetTapEnabled()
		{
			tap_disabled = false;
		}
		
		public void SetSwipeEnabled()
		{
			swipe_disabled = false;
		}
		
		public void SetDragEnabled()
		{
			drag_disabled = false;
		}
		
		public void InputDisabled()
		{
			input_disabled = true;
		}
		
		public void InputEnabled()
		{
			input_disabled = false;
		}
		
		/// <summary>
		/// The record is built and the GUI test run before any flag is checked.
		/// </summary>
		public void OnTap(TapGesture tap)
		{
			input_data = new InputData();
			input_data.Obj = tap.Selection;
			input_data.Pos = tap.Position;
			input_data.ElapsedTime = tap.ElapsedTime;
			input_data.StartTime = tap.StartTime;
			input_data.GUIClicked = this.IsClickInGUI(tap.Position);
		
			// A tap on a GUI element does not reach tap_event.
			if (!tap_disabled && !input_disabled && !input_data.GUIClicked)
			{
				tap_event(input_data);
			}
		
			// Direct taps ignore the GUI test, so tapping a GUI button still reaches
			// direct_tap_event.
			if (!tap_disabled && !input_disabled)
			{
				direct_tap_event(input_data);
			}
		}
		
		void OnSwipe(SwipeGesture swipe)
		{
			if (!swipe_disabled && !input_disabled)
			{
				input_data = new InputData();
				input_data.Obj = swipe.Selection;
				input_data.Pos = swipe.Position;
				input_data.ElapsedTime = swipe.ElapsedTime;
				input_data.StartTime = swipe.StartTime;
				input_data.StartObj = swipe.StartSelection;
				input_data.StartPos = swipe.StartPosition;
			
				swipe_event(input_data);
			}
		}
		
		/// <summary>
		/// Drags are never tested against the GUI layer.
		/// </summary>
		void OnDrag(DragGesture drag)
		{
			if (!drag_disabled && !input_disabled && !pinch_enabled_now)
			{
				input_data = new InputData();
				input_data.Obj = drag.Selection;
				input_data.Pos = drag.Position;
				input_data.ElapsedTime = drag.ElapsedTime;
				input_data.StartTime = drag.StartTime;
				input_data.StartObj = drag.StartSelection;
				input_data.StartPos = drag.StartPosition;

					// The Started record is forwarded too, because drag_started_now is set just
					// before the forwarding check.
					if (drag.State == GestureRecognitionState.Started )
					{
						input_data.State = InputData.State_description.START;
						new_drag_event = input_data;
						drag_started_now = true;
					}
					
					if (drag.State == GestureRecognitionState.InProgress)
					{
						input_data.State = InputData.State_description.MOVE;
					}
					
					if (drag.State == GestureRecognitionState.Ended)
					{
						input_data.State = InputData.State_description.END;
					}

				// Moves of a drag that began during a pinch, or whose start was cleared by a
				// pinch, are dropped until a new drag starts.
				if ( drag_started_now )
				{
					drag_move_event(input_data);
				}
					
					// Cleared after the END record is forwarded, so the end event still reaches
					// logic0.
					if (drag.State == GestureRecognitionState.Ended)
					{
						drag_started_now = false;
					}
			}
		}
		
		void OnDoubleTap(TapGesture gesture)
		{
			// Double taps on the GUI are ignored, and no record is built for them.
			if (!tap_disabled && !input_disabled && !IsClickInGUI(gesture.Position))
			{
				input_data = new InputData();
				input_data.Obj = gesture.Selection;
				input_data.Pos = gesture.Position;
				input_data.ElapsedTime = gesture.ElapsedTime;
				input_data.StartTime = gesture.StartTime;
				
				double_tap_event(input_data);
			}
		}
		
		void OnLongPress(LongPressGesture gesture)
		{
			if (!tap_disabled && !input_disabled && !IsClickInGUI(gesture.Position))
			{
				input_data = new InputData();
				input_data.Obj = gesture.Selection;
				input_data.Pos = gesture.Position;
				input_data.ElapsedTime = gesture.ElapsedTime;
				input_data.StartTime = gesture.StartTime;
				
				long_tap_event(input_data);
			}
		}
		
		void OnPinch(PinchGesture gesture)
		{
			if (gesture.State == GestureRecognitionState.Ended)
			{
				pinch_enabled_now = false;
			}
			
			// Pinches are checked against pinch_disabled alone, so InputDisabled does not stop
			// them.
			if (!pinch_disabled && !IsClickInGUI(gesture.Position))
			{
				if (gesture.State == GestureRecognitionState.Started)
				{
					pinch_enabled_now = true;
					// Clearing this stops any running drag from forwarding further moves once a
					// pinch begins.
					drag_started_now = false;
				}
				
				if (gesture.State == GestureRecognitionState.Ended)
				{
					pinch_enabled_now = false;
				}
				
				zoom_data = new ZoomData();
				zoom_data.Delta = gesture.Delta;
				zoom_data.Gap = gesture.Gap;
				zoom_data.Obj = gesture.Selection;
				zoom_data.Pos = gesture.Position;
				zoom_data.StartObj = gesture.StartSelection;
				zoom_data.StartPos = gesture.StartPosition;
				
				pinch_tap_event(zoom_data);
			}
		}
	}
}
