// Stand-in for 2D Toolkit's toggle button: a click on its UI item flips IsOn and sends the toggle to sendMessageTarget.
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
    public tk2dUIItem uiItem;
    public GameObject sendMessageTarget;
    public string SendMessageOnToggleMethodName = "";

    /// <summary>Setting the state from code reports nothing; only a click does.</summary>
    public bool IsOn { get; set; }

    void Awake()
    {
        if (uiItem == null) uiItem = GetComponent<tk2dUIItem>();
    }

    void OnEnable()
    {
        if (uiItem != null) uiItem.OnClick += Toggle;
    }

    void OnDisable()
    {
        if (uiItem != null) uiItem.OnClick -= Toggle;
    }

    void Toggle()
    {
        IsOn = !IsOn;
        if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnToggleMethodName))
            sendMessageTarget.SendMessage(SendMessageOnToggleMethodName, this, SendMessageOptions.RequireReceiver);
    }
}
