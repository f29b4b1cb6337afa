/*
 * Forwards every drag frame over this object's collider to a target by SendMessage, gated by this
 * class's own static switch and an instance flag.
 */
using UnityEngine;

public class OnDragHandler : MonoBehaviour
{
	public GameObject target;
	public string Message;
	public bool enabled = true;
	
	public static bool EnableOnClickHandler = true;

	
	void OnMouseDrag ()
	{
		if(EnableOnClickHandler && enabled)
		{
			// OnMouseDrag fires every frame while dragging, so the message repeats each frame.
			if(target != null && !string.IsNullOrEmpty(Message))
				target.SendMessage(Message);
		}
	}
}
