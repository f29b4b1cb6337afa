// Stand-in for the Android native plug-in's rate-us dialog: nothing is shown, so the dialog stays open and ActionComplete is not raised.
using System;
using UnityEngine;

public enum AndroidDialogResult { RATED, REMIND, DECLINED }

public class AndroidRateUsPopUp
{
    public event Action<AndroidDialogResult> ActionComplete;

    public static AndroidRateUsPopUp Create(string title, string message, string url, string yes, string later, string no)
    {
        Debug.Log("AndroidRateUsPopUp: " + title + " - " + message + " (" + url + ")");
        return new AndroidRateUsPopUp();
    }
}
