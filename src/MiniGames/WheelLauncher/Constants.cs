/*
 * Pool names shared by the wheel launcher's pooled objects.
 */
using UnityEngine;

namespace MiniGames.WheelLauncher
{
	/// <summary>Натсройки игрового мира</summary>
	public class Constants
	{
		public const string POOL_NAME = "mgPool";
		public const string POOL_BONUS = "bonus-random";
	}
}
