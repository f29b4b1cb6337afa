/*
 * Schedules and clears Android local notifications through the plugin's AndroidNotificationManager
 * singleton.
 */
using System;
using UnityEngine;


namespace CytaVan
{	
	public class LocalPushStrategy_Android : MonoBehaviour, ILocalPushStrategy
	{
		#region ILocalPushStrategy

		public void CancelScheduledTasks()
		{            
			AndroidNotificationManager.instance.CancelAllLocalNotifications();
			AndroidNotificationManager.instance.HideAllNotifications();			
		}

		public void CreateLocalPush(string alertAction, string alertBody, DateTime fireDate)
		{
			// The delay is counted from local now and truncated to whole seconds; a fire date 90.6
			// seconds ahead schedules after 90 seconds.
			TimeSpan diference = fireDate - System.DateTime.Now;

			AndroidNotificationManager.instance.ScheduleLocalNotification(alertAction, alertBody, (int)diference.TotalSeconds);
		}

		#endregion
	}
}
