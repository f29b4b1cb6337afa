/*
 * The four counters as Base64X-encoded decimal strings, their home while the game runs. Each starts
 * as an encoded "0", so a read before Load gives 0.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class GameStatisticDataEncryption
	{
		public string lifesCount;
		public string cookiesCount;
		public string crystalsCount;
		public string level;

		public GameStatisticDataEncryption()
		{
			lifesCount		= Base64X.Encode("0");
			cookiesCount	= Base64X.Encode("0");
			crystalsCount	= Base64X.Encode("0");
			level			= Base64X.Encode("0");
		}
	}
}
