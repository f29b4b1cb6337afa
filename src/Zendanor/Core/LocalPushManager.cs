/*
 * Holds an Android local-notification strategy that it adds to the same GameObject in Awake and
 * forwards both ILocalPushStrategy calls to. Awake also clears every scheduled and shown
 * notification, so each launch starts with none pending.
 */
using System;
using UnityEngine;


namespace Zendanor.Core
{
	public class LocalPushManager : MonoBehaviour, ILocalPushStrategy
	{
		private ILocalPushStrategy _strategy;		

		void Awake()
		{
			_strategy = gameObject.AddComponent<CytaVan.LocalPushStrategy_Android>();
			_strategy.CancelScheduledTasks();
		}


		#region ILocalPushStrategy implementation

		public void CancelScheduledTasks()
		{
			_strategy.CancelScheduledTasks();
		}

		public void CreateLocalPush(string alertAction, string alertBody, DateTime fireDate)
		{
			_strategy.CreateLocalPush(alertAction, alertBody, fireDate);
		}				

		#endregion		

		/// <summary>
		/// Only logs the result; a result of "success" adds one error-level log line.
		/// </summary>
		void DidReceiveRemoteNotification(string result)
		{
			Zendanor.Debugging.MonoLog.LogWarning(Zendanor.Debugging.MonoLog.Channel.Core, "PushManager::DidReceiveRemoteNotification " + result);
			Debug.Log("PushManager::DidReceiveRemoteNotification " + result);

			if (result == "success")
			{
				Debug.LogError ("Look At Me");
			}
		}
	}
}
