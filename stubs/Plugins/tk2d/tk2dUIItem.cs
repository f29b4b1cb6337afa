// Stand-in for 2D Toolkit's UI item (a button): a touch on it is a call, SimulateClick for a tap, SimulateHold
// for a touch that stays down until it is let go.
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

    /// <summary>True while a touch holds the item down.</summary>
    public bool IsPressed { get; private set; }

    /// <summary>A touch goes down on the item (true) and stays; let go (false), it was released over the item: a click.</summary>
    public void SimulateHold(bool down)
    {
        bool was = IsPressed;
        IsPressed = down && isActiveAndEnabled;
        if (was && !down) SimulateClick();
    }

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
