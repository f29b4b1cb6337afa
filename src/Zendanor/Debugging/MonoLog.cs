/*
 * Channel-tagged logging: every call formats its text as "[ Channel ] message". While
 * isEnableDebugConsole is true the text always goes to DebugConsole, and it goes to Unity's
 * console only when the channel passes the enabled-list filter. The static constructor fills that
 * list once, so the filter stays fixed for the whole run.
 */
using System.Collections.Generic;

namespace Zendanor.Debugging
{
	public sealed class MonoLog
	{
        private static string COMPANY_NAME = "CytaVan";
        private static string PROJECT_NAME = "Zendanor";

		public enum Channel
		{
			All,
			Exception,
			GameCenter,
			Purchase,
			Store,
			SocialNet,
			UI,
			Data,
			MiniGames,
			Core,//Базовый процесс инициализации приложения
            Ads,
            Common,//Общие сообщения логов
		}

		private static List<Channel> _chanels;
		
		/// <summary>
		/// In debug builds every channel except Data is enabled; otherwise the list stays empty, so
		/// only messages sent with Channel.All reach Unity's console.
		/// </summary>
		static MonoLog()
		{

            if (UnityEngine.Debug.isDebugBuild)
			{
				_chanels = new List<Channel> ();
				_chanels.Add (Channel.All);
				_chanels.Add (Channel.UI);
				_chanels.Add (Channel.Exception);
				_chanels.Add (Channel.GameCenter);
				_chanels.Add (Channel.Store);
				_chanels.Add (Channel.Purchase);
				_chanels.Add (Channel.SocialNet);
				_chanels.Add (Channel.MiniGames);
				_chanels.Add (Channel.Core);
				_chanels.Add (Channel.Ads);
                _chanels.Add(Channel.Common);
			} else 
				_chanels = new List<Channel>();
		}

        private static bool isEnableDebugConsole = true;

        public static void Log(string message)
        {
			// This overload has no Channel.All bypass, unlike the channel overloads. In a
			// non-debug build the empty list keeps it out of Unity's console, while
			// Log(Channel.All, text) still gets through.
			string finalMessage = string.Format ("[ {0} ] {1}", (Channel)Channel.All, (string)message);

            if (isEnableDebugConsole)
                DebugConsole.Log(finalMessage);

            if (_chanels.Contains(Channel.All))
				UnityEngine.Debug.Log (finalMessage);
}

		public static void Log(Channel channel, string message)
		{
			string finalMessage = string.Format ("[ {0} ] {1}", channel, message);

            if (isEnableDebugConsole)
                DebugConsole.Log(finalMessage);

            // The fully qualified call goes to the engine's own logger rather than the conditional
            // wrapper, so it is not stripped from builds.
            if (_chanels.Contains(channel) || channel == Channel.All)
				UnityEngine.Debug.Log (finalMessage);
		}

		public static void LogWarning(Channel channel, string message)
		{
			string finalMessage = string.Format ("[ {0} ] {1}", channel, message);

            if (isEnableDebugConsole)
                DebugConsole.LogWarning(finalMessage);

            if (_chanels.Contains(channel) || channel == Channel.All)
				UnityEngine.Debug.LogWarning (finalMessage);
		}		

		public static void LogError(Channel channel, string message)
		{
			string finalMessage = string.Format ("[ {0} ] {1}", channel, message);

            if (isEnableDebugConsole)
                DebugConsole.LogError(finalMessage);

            if (_chanels.Contains(channel) || channel == Channel.All)
				UnityEngine.Debug.LogError (finalMessage);
		}
	}
}
