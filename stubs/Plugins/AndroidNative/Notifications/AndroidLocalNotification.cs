// Stand-in for a scheduled Android local notification: its id, text and fire time.
using System;

public class AndroidLocalNotification
{
    public readonly int id;
    public readonly string title;
    public readonly string message;
    public readonly DateTime fireTime;

    public AndroidLocalNotification(int id, string title, string message, DateTime fireTime)
    {
        this.id = id;
        this.title = title;
        this.message = message;
        this.fireTime = fireTime;
    }
}
