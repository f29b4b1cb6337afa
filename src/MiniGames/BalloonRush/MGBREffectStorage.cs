/*
 * Scene-wide holder for the balloon game's particle prefabs. Awake publishes itself as Instance,
 * and GameControllerBR reads the effects from there; the last instance awakened wins.
 */
using UnityEngine;

namespace MiniGames.BalloonRush
{
	public class MGBREffectStorage : MonoBehaviour
	{
		public static MGBREffectStorage Instance;

		[SerializeField]
		private Object effectWinRecord;

		[SerializeField]
		private Object effectCookieGathered;

		[SerializeField]
		private Object effectCookieLoss;

		[SerializeField]
		private Object effectCloudLightning;

		public Object EffectOnWinRecord => effectWinRecord;

		public Object EffectCookieGathered => effectCookieGathered;

		public Object EffectCookieLoss => effectCookieLoss;

		public Object EffectCloudLightning => effectCloudLightning;

		private void Awake()
		{
			Instance = this;
		}
	}
}
