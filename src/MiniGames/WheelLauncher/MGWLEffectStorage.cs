/*
 * Holds the wheel launcher's effect prefabs. Awake stores this object in a static Instance, so the
 * game controller can show the win-record, cookie-gathered and landing effects.
 */
using System;
using UnityEngine;

namespace MiniGames.WheelLauncher {
	public class MGWLEffectStorage : MonoBehaviour
	{
		public static MGWLEffectStorage Instance;

		[SerializeField]
		private UnityEngine.Object effectWinRecord;

		[SerializeField]
		private UnityEngine.Object effectCookieGathered;

		[SerializeField]
		private UnityEngine.Object effectOnLand;

		private void Awake()
		{
			// Each Awake overwrites the static, so the most recently woken object is the one that
			// is used.
			Instance = this;
		}

		public UnityEngine.Object EffectOnWinRecord {
			get {
				return effectWinRecord;
			}
		}

		public UnityEngine.Object EffectCookieGathered {
			get {
				return effectCookieGathered;
			}
		}

		public UnityEngine.Object EffectOnLand {
			get {
				return effectOnLand;
			}
		}
	}
}
