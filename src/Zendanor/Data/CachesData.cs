/*
 * Saved caches: the chance of showing each kind of ad, by key.
 */
using System;
using System.Collections.Generic;

namespace Zendanor.Data
{
	[Serializable]
	public class CachesData
	{
		public Dictionary<string, float> chancesToShowAds;

		public CachesData()
		{
			chancesToShowAds = new Dictionary<string, float>();
		}
	}
}
