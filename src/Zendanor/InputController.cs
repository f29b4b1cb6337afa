/*
 * Converts FingerGestures callbacks into InputData or ZoomData records and hands them to the
 * InputLogicBase in logic0. Awake binds each gesture kind to one of logic0's redirect methods, so
 * logic0 must be set before the component wakes. Taps are split by a raycast from _camera: hits on
 * the GUI layer go to the direct-tap handler and all other taps to the normal one, while double
 * and long taps on GUI are dropped. Disable flags filter events before any record is built, and a
 * running pinch suppresses drags so a two-finger zoom does not also pan.
 */
using UnityEngine;
using Zendanor;
using Zendanor.DollShop;

namespace Zendanor
{
	/// <summary>
	/// Snapshot of one gesture event; every callback builds a fresh instance, so a handler that
	/// keeps one is not affected by later gestures.
	/// </summary>
	public class InputData
	{
		public GameObject Obj = null; 
		public Vector2 Pos = Vector2.zero; 
		/// <summary>
		/// StartObj and StartPos are filled only for swipes and drags; taps leave them at null and
		/// zero.
		/// </summary>
		public GameObject StartObj = null; 
		public Vector2 StartPos = Vector2.zero; 
		public float StartTime = 0; 
		public float ElapsedTime = 0; 	
		/// <summary>
		/// True when the raycast at the tap point hit a GUI-layer collider; only OnTap sets it.
		/// </summary>
		public bool GUIClicked = false;

		public enum State_description
		{
			START,
			MOVE,
			END
		}

		/// <summary>
		/// Set only for drags; other gestures keep the default, START.
		/// </summary>
		public State_description State;

		public InputData() {}

		public override string ToString()
		{
			return string.Format("[InputData: pos = {0}, object = {1}, isGUI = {2}, state = {3}]", Pos, Obj, GUIClicked, State);
		}
	}

	public class ZoomData
	{
		public GameObject Obj = null; 
		public Vector2 Pos = Vector2.zero; 
		public GameObject StartObj = null; 
		public Vector2 StartPos = Vector2.zero; 
		/// <summary>
		/// Gap and Delta are copied straight from the pinch gesture, and InputLogic passes the
		/// negated Delta to the camera.
		/// </summary>
		public float Gap;
		public float Delta = 0; 
		/// <summary>
		/// OnPinch leaves StartTime, ElapsedTime and State at their defaults.
		/// </summary>
		public float StartTime = 0; 
		public float ElapsedTime = 0; 
		
		public enum State_description
		{
			START,
			MOVE,
			END
		}
		
		public State_description State;
	}

	public class InputController : MonoBehaviour
	{
		/// <summary>
		/// Must be assigned before Awake, which binds every delegate to it.
		/// </summary>
		public InputLogicBase logic0;
		private bool tap_disabled = false; 
		private bool swipe_disabled = false;
		private bool drag_disabled = false;
		private bool input_disabled = false;
		private bool pinch_disabled = false;

		private InputData input_data = null;
		private ZoomData zoom_data = null;

		public Camera _camera;

		/// <summary>
		/// Returns the component stored by Awake, so the last InputController to wake is the one
		/// returned.
		/// </summary>
		public static InputController GetInstance()
		{
			if(instance == null)
			{
				instance = new InputController();
			}
			
			return instance;
		}

		void Awake()
		{
			// The delegates capture this logic0 instance; assigning a different logic0 later does
			// not rebind them.
			tap_event = logic0.OnTapRedirect; 
			tap_direct_event = logic0.OnDirectTapRedirect;
			swipe_event = logic0.OnSwipeRedirect;
			drag_move_event = logic0.OnDragRedirect;
			long_tap_event = logic0.OnLongTapRedirect;
			double_tap_event = logic0.OnDoubleTapRedirect;
			pinch_tap_event = logic0.OnPinchRedirect;

			instance = this;

			// SetOnlyLayerMask and ResetIgnoreLayerMask write to this ScreenRaycaster on the same
			// GameObject.
			_raycaster = GetComponent<ScreenRaycaster>();
		}

		/// <summary>
		/// Physics.Raycast returns the nearest hit, so a non-GUI collider in front of a GUI one
		/// gives null.
		/// </summary>
		public GameObject IsClickInGUI(Vector3 pos)
		{
			Ray ray = _camera.ScreenPointToRay(pos);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit))
			{
				if(hit.collider.gameObject.layer == LayerMask.NameToLayer("GUI"))
				{
					return hit.collider.gameObject;
				}
				else
				{
					return null;
				}
			}
			return null;
		}

		public void SetTapDisabled(){tap_disabled = true;}
		public void SetSwipeDisabled(){swipe_disabled = true;}
		public void SetDragDisabled(){drag_disabled = true;}
		public void SetTapEnabled(){tap_disabled = false;}
		public void SetSwipeEnabled(){swipe_disabled = false;}
		public void SetDragEnabled(){drag_disabled = false;}
		/// <summary>
		/// The global switch blocks taps, swipes, drags, double taps and long taps, but not
		/// pinches.
		/// </summary>
		public void InputDisabled(){input_disabled = true;}
		public void InputEnabled(){input_disabled = false;}
		
				/////////////////////////// EVENT CONTROLS
		#region Event Controls

		private bool pinch_enabled_now = false;
		/// <summary>
		/// Set when a drag reaches Started and required for any drag to be forwarded; a pinch
		/// clears it, so a drag already under way is cut off until the next Started.
		/// </summary>
		private bool drag_started_now = false;
		private InputData new_drag_event;
		
		public void OnTap(TapGesture tap)
		{
			if((!tap_disabled) && (!input_disabled))
			{
				input_data = new InputData();
				input_data.Pos = tap.Position;
				input_data.ElapsedTime = tap.ElapsedTime;
				input_data.StartTime = tap.StartTime;
				input_data.Obj = tap.Selection;
				// Obj first holds the gesture's own selection; on a GUI hit it is replaced with
				// the GUI object the raycast found.
				GameObject directObj = IsClickInGUI(tap.Position);
				input_data.GUIClicked = directObj != null;
				
				if(!input_data.GUIClicked)
				{
					tap_event(input_data);
				}
				else
				{
					input_data.Obj = directObj;
					tap_direct_event(input_data);
				}
			}
		}
		
		void OnSwipe(SwipeGesture swipe)
		{
			if((!swipe_disabled) && (!input_disabled))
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
		
		void OnDrag(DragGesture drag)
		{
			if((!drag_disabled) && (!input_disabled) && (!pinch_enabled_now))
			{
				input_data = new InputData();
				input_data.Obj = drag.Selection;
				input_data.Pos = drag.Position;
				input_data.ElapsedTime = drag.ElapsedTime;
				input_data.StartTime = drag.StartTime;
				input_data.StartObj = drag.StartSelection;
				input_data.StartPos = drag.StartPosition;
				
				// Example: Started sets START and opens the gate, each InProgress goes out as
				// MOVE, and Ended goes out as END before the gate closes.
				if(drag.State == GestureRecognitionState.Started)
				{
					input_data.State = InputData.State_description.START;
					new_drag_event = input_data;
					drag_started_now = true;
				}
				
				if(drag.State == GestureRecognitionState.InProgress)
				{
					input_data.State = InputData.State_description.MOVE;
				}
				
				if(drag.State == GestureRecognitionState.Ended)
				{
					input_data.State = InputData.State_description.END;
				}
				
				if(drag_started_now) drag_move_event(input_data);
				
				// Cleared only after forwarding, so the END event itself still reaches the logic.
				if(drag.State == GestureRecognitionState.Ended) drag_started_now = false;
			}
			
			
		}
		
		void OnDoubleTap(TapGesture gesture)
		{
			// Unlike single taps, double taps on a GUI-layer collider are dropped rather than
			// redirected.
			if((!tap_disabled) && (!input_disabled) && (IsClickInGUI(gesture.Position) == null))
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
			if((!tap_disabled) && (!input_disabled) && (IsClickInGUI(gesture.Position) == null))
			{
				input_data = new InputData();
				input_data.Pos = gesture.Position;
				input_data.ElapsedTime = gesture.ElapsedTime;
				input_data.StartTime = gesture.StartTime;
				input_data.Obj = gesture.Selection;
				long_tap_event(input_data);
			}
		}
		
		void OnPinch(PinchGesture gesture)
		{
			if(gesture.State == GestureRecognitionState.Ended) pinch_enabled_now = false;
			// Pinches check only pinch_disabled and the GUI test, not input_disabled.
			if((!pinch_disabled) && (IsClickInGUI(gesture.Position) == null))
			{
				if(gesture.State == GestureRecognitionState.Started)
				{
					pinch_enabled_now = true;
					// Clearing the drag gate stops a running drag without sending an END event.
					drag_started_now = false;
				}
				
				// The Ended pinch event is still forwarded below after the flag clears.
				if(gesture.State == GestureRecognitionState.Ended)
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

		public void SetOnlyLayerMask(string layer)
		{
			// Sets every bit except the named layer's, so the raycaster ignores all other layers;
			// for layer 8 the mask is ~256, with every bit set but bit 8.
			_raycaster.IgnoreLayerMask =~ (1 << LayerMask.NameToLayer(layer));
		}

		public void ResetIgnoreLayerMask()
		{
			// Restores a mask that ignores only Unity's built-in Ignore Raycast layer.
			_raycaster.IgnoreLayerMask = 1 << LayerMask.NameToLayer("Ignore Raycast");
		}

		#endregion

		/////////////////////////// EVENTS DELEGATE

		private static InputController instance = null;

		private delegate void EventDelegate(InputData input_data);
		private EventDelegate tap_event = null;
		private EventDelegate tap_direct_event = null;
		private EventDelegate swipe_event = null;
		private EventDelegate drag_start_event = null;
		private EventDelegate drag_move_event = null;
		private EventDelegate drag_end_event = null;
		private EventDelegate long_tap_event = null;
		private EventDelegate double_tap_event = null;
		
		private delegate void PinchDelegate(ZoomData zoom_data);
		private PinchDelegate pinch_tap_event;
		
		private ScreenRaycaster _raycaster;
	}
}
