/*
 * One doll's outfit, as saved and as listed in the garments JSON for the default outfits.
 */
using System;

namespace Zendanor.Data
{
	[Serializable]
	public class EquippedGarmentsInfo
	{
		public int dollId;
		public EquippedGarments equippedGarments;

		public EquippedGarmentsInfo()
		{
			dollId				= 0;
			equippedGarments	= new EquippedGarments();
		}
	}
}
