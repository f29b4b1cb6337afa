/*
 * Turns forwarded input into collection actions. A tap is broadcast only when it hits the base
 * class's triggerObject. Double and long taps are broadcast to whatever object was touched. A
 * long, flat swipe in the lower half of the screen turns a page on _controller. Drag, pinch and
 * direct taps are accepted and ignored, and the lock flags inherited from the base class gate
 * everything.
 */
using UnityEngine;

namespace Zendanor.Collection
{
public class InputLogicCollection : InputLogicBase
{
    private const string TAP_EVENT_NAME = "OnTapEvent";
    private const string DOUBLE_TAP_EVENT_NAME = "OnDoubleTapEvent";
    private const string LONG_TAP_EVENT_NAME = "OnLongTapEvent";
    private const string DRAG_EVENT_NAME = "OnDragEvent";
    private const string SWIPE_EVENT_NAME = "OnSwipeEvent";
    private const string ZOOM_EVENT_NAME = "OnZoomEvent";


    /// <summary>
    /// The swipe threshold in screen pixels: a swipe's horizontal travel must exceed it and its
    /// vertical travel must stay under it.
    /// </summary>
    public float swipe_limit = 300f;

    public bool tap_gui = false;

    Vector2 oldDragPos;

    public CollectionGUIController _collection;

    [SerializeField]
    private CollectionGUIController _controller;

    public CollectionGUIController CollectionGUIController
    {
        get { return _controller;}
    }

    ///<summary>Event is triggered on tap gestures </summary>    
    public override void OnTapRedirect(InputData event_data)
    {
        if (!lockTouchInput)
        {
            // A tap on any object other than triggerObject is dropped, as is every tap while
            // triggerObject is null.
            if (event_data.Obj == triggerObject && triggerObject != null)
            {
                triggerObject.BroadcastMessage(TAP_EVENT_NAME, event_data, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    ///<summary>Event is triggered on swipe gestures </summary>   
    public override void OnSwipeRedirect(InputData event_data)
    {
        if (!lockTouchInput && !lockToTarget)
        {
            // Unity screen Y counts up from the bottom, so only swipes that start in the lower
            // half of the screen turn pages.
            if (event_data.StartPos.y < Screen.height / 2)
            {
                if (Mathf.Abs((event_data.Pos - event_data.StartPos).x) > swipe_limit)
                {
                    if (Mathf.Abs((event_data.Pos - event_data.StartPos).y) < swipe_limit && _controller != null)
                    {
                        // Example: a swipe from (500, 200) to (100, 260) gives dx = -400, which
                        // exceeds 300, and |dy| = 60, which is under 300. A negative dx calls
                        // ClickPageRight, so a leftward swipe moves to the next page on the right.
                        if ((event_data.Pos - event_data.StartPos).x < 0)
                        {
                            _controller.ClickPageRight();
                        }
                        if ((event_data.Pos - event_data.StartPos).x > 0)
                        {
                            _controller.ClickPageLeft();
                        }
                    }
                }
            }
        }
    }

    ///<summary>Event is triggered on drag gestures </summary>
    public override void OnDragRedirect(InputData event_data)
    {
    }

    ///<summary>Event is triggered on double tap gestures </summary>
    public override void OnDoubleTapRedirect(InputData event_data)
    {
        if (!lockTouchInput && !lockToTarget)
        {
            // A touch that hit no object broadcasts nothing.
            if (event_data.Obj)
            {
                event_data.Obj.BroadcastMessage(DOUBLE_TAP_EVENT_NAME, event_data, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    ///<summary>Event is triggered on long tap gestures </summary>
    public override void OnLongTapRedirect(InputData event_data)
    {
        if (!lockTouchInput  && !lockToTarget)
        {
            if (event_data.Obj)
            {
                event_data.Obj.BroadcastMessage(LONG_TAP_EVENT_NAME, event_data, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    ///<summary>Event is triggered on zoom gestures </summary>
    public override void OnPinchRedirect(ZoomData event_zoom)
    {
    }
    
    public override void OnDirectTapRedirect(InputData eventData)
    {
    }

}
}
