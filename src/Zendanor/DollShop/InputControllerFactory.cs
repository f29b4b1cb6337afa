/*
 * Turns FingerGestures gestures into InputData or ZoomData records and forwards them through
 * delegates bound in Awake to the InputLogicFactory in logic0. Each handler checks its own disable
 * flag and the global input flag. Tap-like gestures that land on a collider in the GUI layer are
 * withheld from game logic, so touches on the interface are not also applied to the scene. Drag
 * and pinch share state: an active pinch suppresses drags, and a drag is forwarded only after its
 * start was seen. The last built record is kept in a shared field that every gesture overwrites.
 */
using UnityEngine;

namespace Zendanor.DollShop
{
    /// <summary>
    /// Logic implementation for the latest version
    /// </summary>
    public class InputControllerFactory : MonoBehaviour
    {
        public InputLogicFactory logic0;

        /// <summary>
        /// Static, so every caller shares one InputController, created on the first GetInstance
        /// call and separate from this component's own state.
        /// </summary>
        private static InputController instance = null;

        private bool tap_disabled;
        private bool swipe_disabled;
        private bool drag_disabled;
        private bool input_disabled;
        private bool pinch_disabled;

        private InputData input_data;
        private ZoomData zoom_data;

        /// <summary>
        /// Camera used to cast rays for the GUI checks; it must be assigned before any gesture
        /// arrives.
        /// </summary>
        public Camera _camera;

        public static InputController GetInstance()
        {
            if (instance == null)
            {
                instance = new InputController();
            }
            return instance;
        }

        /// <summary>
        /// True from a pinch start to its end; OnDrag drops all drag events in the meantime.
        /// </summary>
        private bool pinch_enabled_now;
        /// <summary>
        /// Set when a drag start is seen and cleared when the drag ends or a pinch starts; drag
        /// events arriving while it is false are dropped.
        /// </summary>
        private bool drag_started_now;
        private InputData new_drag_event;

        private delegate void EventDelegate(InputData input_data);
        private delegate void PinchDelegate(ZoomData zoom_data);

        private EventDelegate tap_event;
        private EventDelegate swipe_event;
        private EventDelegate drag_start_event;
        private EventDelegate drag_move_event;
        private EventDelegate drag_end_event;
        private EventDelegate long_tap_event;
        private EventDelegate double_tap_event;
        private PinchDelegate pinch_tap_event;
        private EventDelegate direct_tap_event;

        /// <summary>
        /// logic0 must be assigned in the inspector before Awake; every drag phase is sent through
        /// drag_move_event and told apart by InputData.State.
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
        /// Only the nearest collider hit counts: a GUI collider behind a scene collider gives
        /// false, and a ray that hits nothing also gives false.
        /// </summary>
        public bool IsClickInGUI(Vector3 pos)
        {
            Ray ray = _camera.ScreenPointToRay(pos);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.layer == LayerMask.NameToLayer("GUI"))
                {
                    Debug.Log("IsClickInGUI object = " + hit.collider.gameObject.name);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same test as IsClickInGUI, but returns the hit GUI object, or null.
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

        /// <summary>
        /// The tap flag also gates double taps and long presses; pinches depend only on
        /// pinch_disabled, which nothing here sets.
        /// </summary>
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

        /// <summary>
        /// Blocks taps, swipes, drags, double taps and long presses, but not pinches.
        /// </summary>
        public void InputDisabled()
        {
            input_disabled = true;
        }

        public void InputEnabled()
        {
            input_disabled = false;
        }

        #region behaviour
        /// <summary>
        /// Makes up to two dispatches with separate records: the game tap only when the touch
        /// misses the GUI layer, and the direct tap whether or not it hits the GUI. A tap on a
        /// button fires only the direct tap, while a tap on the scene fires both, the game tap
        /// first.
        /// </summary>
        public void OnTap(TapGesture tap)
        {
            if (!tap_disabled && !input_disabled && !IsClickInGUI(tap.Position))
            {
                input_data = new InputData();
                input_data.Obj = tap.Selection;
                input_data.Pos = tap.Position;
                input_data.ElapsedTime = tap.ElapsedTime;
                input_data.StartTime = tap.StartTime;
                tap_event(input_data);
            }

            if (!tap_disabled && !input_disabled)
            {
                input_data = new InputData();
                input_data.Obj = tap.Selection;
                input_data.Pos = tap.Position;
                input_data.ElapsedTime = tap.ElapsedTime;
                input_data.StartTime = tap.StartTime;
                direct_tap_event(input_data);
            }
        }

        private void OnSwipe(SwipeGesture swipe)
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
        /// Example: Started sends START and arms the drag, InProgress sends MOVE, and Ended sends
        /// END and disarms it. If a pinch starts mid-drag, the drag is disarmed and later
        /// InProgress events are dropped until a new Started arrives.
        /// </summary>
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

                // The END record is forwarded before the flag is cleared, so logic receives the
                // end of every armed drag.
                if (drag_started_now)
                {
                    drag_move_event(input_data);
                }
                if (drag.State == GestureRecognitionState.Ended)
                {
                    drag_started_now = false;
                }
            }
        }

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

        private void OnLongPress(LongPressGesture gesture)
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

        /// <summary>
        /// Gated only by pinch_disabled and the GUI check, and the GUI test uses the gesture's
        /// current position.
        /// </summary>
        private void OnPinch(PinchGesture gesture)
        {
            if (gesture.State == GestureRecognitionState.Ended)
            {
                pinch_enabled_now = false;
            }

            if (!pinch_disabled && !IsClickInGUI(gesture.Position))
            {
                // Starting a pinch also disarms any running drag, so drag events stop reaching
                // logic during and after the pinch until a new drag starts.
                if (gesture.State == GestureRecognitionState.Started)
                {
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

                pinch_tap_event(zoom_data);
            }
        }
        #endregion
    }
}
