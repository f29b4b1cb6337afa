// Stand-in for 2D Toolkit's drop-down menu: picking an item is setting Index, which sends the change to sendMessageTarget.
using UnityEngine;

public class tk2dUIDropDownMenu : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnSelectedItemChangeMethodName = "";

    int index;
    public int Index
    {
        get { return index; }
        set
        {
            if (index == value) return;
            index = value;
            if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnSelectedItemChangeMethodName))
                sendMessageTarget.SendMessage(SendMessageOnSelectedItemChangeMethodName, this, SendMessageOptions.RequireReceiver);
        }
    }
}
