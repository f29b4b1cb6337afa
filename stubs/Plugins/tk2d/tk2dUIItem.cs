// Stand-in for 2D Toolkit's UI item (a button): no touches arrive, so a click is a call to SimulateClick.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
    /// <summary>Set by a scene: the object whose methods the item's messages call, and their names.</summary>
    public GameObject sendMessageTarget;
    public string SendMessageOnReleaseMethodName = "";
    public string SendMessageOnUpMethodName = "";
    public string SendMessageOnClickMethodName = "";

    public event Action OnRelease;
    public event Action OnUp;
    public event Action OnClick;

    /// <summary>No touch holds the item down between frames.</summary>
    public bool IsPressed { get { return false; } }

    /// <summary>A tap on the item, pressed and released over it: OnRelease, OnUp, OnClick,
    /// each with its message to sendMessageTarget. A disabled or inactive item gets no touches.</summary>
    public void SimulateClick()
    {
        if (!isActiveAndEnabled) return;
        Raise(OnRelease, SendMessageOnReleaseMethodName);
        Raise(OnUp, SendMessageOnUpMethodName);
        Raise(OnClick, SendMessageOnClickMethodName);
    }

    void Raise(Action handlers, string methodName)
    {
        if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
            sendMessageTarget.SendMessage(methodName, this, SendMessageOptions.RequireReceiver);
        if (handlers != null) handlers();
    }
}
