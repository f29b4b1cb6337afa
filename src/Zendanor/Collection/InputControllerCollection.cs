/*
 * Receives gesture callbacks, filters them through the disable flags and a GUI-layer raycast,
 * copies the gesture fields into a fresh InputData or ZoomData, and forwards that to the handler
 * on logic0 that Awake wired up. Taps, double taps and long presses over a GUI collider are
 * dropped; swipes and drags are not. Drag events are forwarded only between a Started and an
 * Ended. A pinch cancels a running drag and blocks drags until the pinch ends. Pinches ignore
 * input_disabled.
 */
using UnityEngine;

namespace Zendanor.Collection
{
public class InputControllerCollection : MonoBehaviour {

    private delegate void EventDelegate(InputData input_data);
    private delegate void PinchDelegate(ZoomData zoom_data);


    /// <summary>
    /// tap_disabled also blocks double taps and long presses; input_disabled blocks every gesture
    /// except pinch.
    /// </summary>
    private bool    tap_disabled = false;
    private bool    swipe_disabled = false;
    private bool    drag_disabled = false;
    private bool    input_disabled = false;
    private bool    pinch_disabled = false;

    private InputData input_data;
    private ZoomData zoom_data;

    public InputLogicCollection logic0;
    public Camera _camera;

    /// <summary>
    /// True between a pinch's Started and Ended states; OnDrag drops everything while it is set.
    /// </summary>
    bool pinch_enabled_now = false;

    /// <summary>
    /// Gates drag forwarding so that only drags seen starting are passed on; OnPinch clears it to
    /// cut off a running drag.
    /// </summary>
    bool drag_started_now = false;
    InputData new_drag_event;
    

    /// <summary>
    /// Start, move and end of a drag all go through drag_move_event, with the State field telling
    /// them apart.
    /// </summary>
    private InputControllerCollection.EventDelegate tap_event;
    private InputControllerCollection.EventDelegate swipe_event;
    private InputControllerCollection.EventDelegate drag_start_event;
    private InputControllerCollection.EventDelegate drag_move_event;
    private InputControllerCollection.EventDelegate drag_end_event;
    private InputControllerCollection.EventDelegate long_tap_event;
    private InputControllerCollection.EventDelegate double_tap_event;
    private InputControllerCollection.PinchDelegate pinch_tap_event;
    
    /// <summary>
    /// logic0 must be assigned before Awake, or the handlers cannot be wired.
    /// </summary>
    void Awake()
    {
        tap_event = logic0.OnTapRedirect;
        swipe_event = logic0.OnSwipeRedirect;
        drag_move_event = logic0.OnDragRedirect;
        long_tap_event = logic0.OnLongTapRedirect;
        double_tap_event = logic0.OnDoubleTapRedirect;
        pinch_tap_event = logic0.OnPinchRedirect;
    }

    private static InputController instance = null;

    ///<summary>Get instance of class for events </summary>
    public static InputController GetInstance()
    {
        if (instance == null)
        {
            instance = new InputController();
        }
        return instance;
    }

    ///<summary>Checks if the click is inside the GUI</summary>
    public bool IsClickInGUI(Vector3 pos)
    {
        // Only the nearest collider on the ray counts, so a GUI object behind a non-GUI collider
        // reports false.
        Ray ray = _camera.ScreenPointToRay(pos);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit))
        {
            if (hit.collider.gameObject.layer == LayerMask.NameToLayer("GUI"))
            {
                Debug.Log ("IsClickInGUI object = " + hit.collider.gameObject.name);
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Method for getting the gameobject which was hitted by ray in GUILayer
    /// Returns null if no hit detected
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

    ///<summary>Disable tap gestures</summary> 
    public void SetTapDisabled()
    {
        tap_disabled = true;
    }

    ///<summary>Disable swipe gestures</summary> 
    public void SetSwipeDisabled()
    {
        swipe_disabled = true;
    }

    ///<summary>Disable drag gestures</summary> 
    public void SetDragDisabled()
    {
        drag_disabled = true;
    }

    ///<summary>Enable tap gestures</summary>     
    public void SetTapEnabled()
    {
        tap_disabled = false;
    }

    ///<summary>Enable swipe gestures</summary>   
    public void SetSwipeEnabled()
    {
        swipe_disabled = false;
    }

    ///<summary>Enable drag gestures</summary>
    public void SetDragEnabled()
    {
        drag_disabled = false;
    }

    ///<summary>Disable all gestures</summary> 
    public void InputDisabled()
    {
        input_disabled = true;
    }

    ///<summary>Enable all gestures disabled with InputDisabled()</summary>
    public void InputEnabled()
    {
        input_disabled = false;
    }

    //<summary>Handle tap gestures</summary>
    public void OnTap(TapGesture tap)
    {
        // Taps over GUI colliders are left to the GUI itself; forwarded taps carry no start object
        // or start position.
        if (!tap_disabled && !input_disabled && !IsClickInGUI(tap.Position))
        {
            input_data = new InputData();

            input_data.Obj = tap.Selection;
			input_data.Pos = tap.Position;		
			input_data.ElapsedTime = tap.ElapsedTime;

			input_data.StartTime = tap.StartTime;
			
			tap_event(input_data);
        }
    }
    
    //<summary>Handle swipe gestures</summary>
    private void OnSwipe(SwipeGesture swipe)
    {
        // Swipes skip the GUI check, so a swipe that starts over a button is still forwarded.
        if (!swipe_disabled && !input_disabled)
        {
            input_data = new InputData();                

            input_data.Pos = swipe.Position;          
            input_data.Obj = swipe.Selection;

			input_data.ElapsedTime = swipe.ElapsedTime;
			
			input_data.StartTime = swipe.StartTime;
			input_data.StartObj = swipe.StartSelection;          
			input_data.StartPos = swipe.StartPosition;
			
			swipe_event(input_data);
        }
    }

    //<summary>Handle drag gestures</summary>
    private void OnDrag(DragGesture drag)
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
            
			// Trace: Started sets the flag, so that same event goes out as START; InProgress goes
			// out as MOVE; Ended goes out as END and then clears the flag. A drag whose Started
			// arrived during a pinch stays silent until the next Started.
			if (drag.State == GestureRecognitionState.Started)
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
			
			if (drag_started_now)
			{
				drag_move_event (input_data);
			}

			if (drag.State == GestureRecognitionState.Ended)
			{
				drag_started_now = false;
			}
        }
    }
    //<summary>Handle double tap gestures</summary>
    private void OnDoubleTap(TapGesture gesture)
    {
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

    //<summary>Handle long press gestures</summary>
    private void OnLongPress(LongPressGesture gesture)
    {
        if (!tap_disabled && !input_disabled && !IsClickInGUI(gesture.Position))
        {
            input_data = new InputData();

            input_data.Obj = gesture.Selection;
            input_data.Pos = gesture.Position;

			input_data.ElapsedTime = gesture.ElapsedTime;
			
			input_data.StartTime = gesture.StartTime;
			
			long_tap_event (input_data);
		}
	}

    //<summary>Handle pinch gestures</summary>
    private void  OnPinch(PinchGesture gesture)
	{
        // Every pinch state is forwarded, not just the start and end.
        if (gesture.State == GestureRecognitionState.Ended)
        {
            pinch_enabled_now = false;
        }

        if (!pinch_disabled && !IsClickInGUI(gesture.Position))
        {
            if (gesture.State == GestureRecognitionState.Started)
            {
                // Starting a pinch ends any drag, so a second finger turns a drag into a zoom
                // without another drag event.
                pinch_enabled_now = true;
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

            pinch_tap_event (zoom_data);
        }
	}
}
}
