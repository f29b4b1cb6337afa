// Stand-in for the Android native plug-in's local notifications: scheduled notifications are kept in a list that can be read.
using System;
using System.Collections.Generic;

public class AndroidNotificationManager : AndroidNativeSingleton<AndroidNotificationManager>
{
    public readonly List<AndroidLocalNotification> scheduled = new List<AndroidLocalNotification>();
    private int _lastId;

    public int ScheduleLocalNotification(string title, string message, int seconds)
    {
        _lastId++;
        scheduled.Add(new AndroidLocalNotification(_lastId, title, message, DateTime.Now.AddSeconds(seconds)));
        UnityEngine.Debug.Log("AndroidNotificationManager :: scheduled #" + _lastId + " in " + seconds + " s: " + title + " / " + message);
        return _lastId;
    }

    public void CancelAllLocalNotifications()
    {
        UnityEngine.Debug.Log("AndroidNotificationManager :: cancelled all " + scheduled.Count);
        scheduled.Clear();
    }

    // Nothing is ever shown in the status bar here.
    public void HideAllNotifications()
    {
    }
}
