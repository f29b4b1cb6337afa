/*
 * Forwards a mouse-down on this object's collider to a target by SendMessage, when both the static
 * switch shared by all handlers and this instance's flag allow it.
 */
using UnityEngine;

public class OnClickHandler : MonoBehaviour
{
	public GameObject target;
	public string Message;
	public bool enabled = true;
	
	public static bool EnableOnClickHandler = true;
	
	void OnMouseDown ()
	{
		if(EnableOnClickHandler && enabled)
		{
		// SendMessage by default logs an error if the target has no method with this name.
		if(target != null && !string.IsNullOrEmpty(Message))
			target.SendMessage(Message);
		}
	}
}
