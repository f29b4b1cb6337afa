/*
 * Garment id worn in each slot; -1 is an empty slot, which the dresser fills with the doll's
 * default.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class EquippedGarments
	{
		public int dress;
		public int headDress;
		public int shoes;
		public int petHeadDress;

		public EquippedGarments()
		{
			dress			= -1;
			headDress		= -1;
			shoes			= -1;
			petHeadDress	= -1;
		}
	}
}
