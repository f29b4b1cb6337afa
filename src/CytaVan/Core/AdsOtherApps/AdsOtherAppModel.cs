/*
 * Plain serializable record for one app entry, filled from the JSON list.
 */
using System;

namespace CytaVan.Core.AdsOtherApps
{
	[Serializable]
	public class AdsOtherAppModel
	{
		public string app_id;
		public string url;
		public string image;
		public string title;
		public string description;
	}
}
