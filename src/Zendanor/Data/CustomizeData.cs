/*
 * Saved garments: the ids bought and each owned doll's equipped outfit.
 */
using System;
using System.Collections.Generic;

namespace Zendanor.Data
{
	[Serializable]
	public class CustomizeData
	{
		public List<int> purchaseGarmentsId;
		public List<EquippedGarmentsInfo> equippedGarmentsInfo;

		public CustomizeData()
		{
			purchaseGarmentsId		= new List<int>();
			equippedGarmentsInfo	= new List<EquippedGarmentsInfo>();
		}
	}
}
