/*
 * A platform's local notifications: schedule one for a moment, or clear them all.
 */
using System;

public interface ILocalPushStrategy
{
    void CancelScheduledTasks();
    void CreateLocalPush(string alertAction, string alertBody, DateTime fireDate);
}
