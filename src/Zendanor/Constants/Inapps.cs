/*
 * Store product ids for the game: fixed ids for cookie packs, gem packs and life restore, plus
 * format templates for building such ids. The static constructor builds doll ids once, for keys 1
 * to 9. INAPP_IDS returns every purchasable id with the doll ids first, while INAPP_IDS_RESTORE
 * returns the doll ids alone.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Zendanor.Constants
{
	public class Inapps
	{
        public const int MAP_REMOVE_ITEM_PRICE = 10;

        public const string BUNDLE = ("com.cytavan.zendanor");

        public const string DOLL_INAPP_FULL = ("com.cytavan.zendanor.doll");
        public const string DOLL_INAPP_NAME = ("doll");
        
		public const string COOKIES_N = "com.cytavan.zendanor.cookies_{0}";
		public const string COOKIES_NAME = "cookies_";

		public const string COOKIES_50 = "com.cytavan.zendanor.cookies_50";
		public const string COOKIES_150 = "com.cytavan.zendanor.cookies_150";
		public const string COOKIES_500 = "com.cytavan.zendanor.cookies_500";
		public const string COOKIES_1000 = "com.cytavan.zendanor.cookies_1000";
		public const string COOKIES_2500 = "com.cytavan.zendanor.cookies_2500";
		public const string COOKIES_5000 = "com.cytavan.zendanor.cookies_5000";
		public const string COOKIES_10000 = "com.cytavan.zendanor.cookies_10000";
		public const string GEMS_N = "com.cytavan.zendanor.gem_{0}";
		public const string GEMS_NAME = "gem_";
		public const string GEMS_5 = "com.cytavan.zendanor.gem_5";
		public const string GEMS_15 = "com.cytavan.zendanor.gem_15";
		public const string GEMS_50 = "com.cytavan.zendanor.gem_50";
		public const string GEMS_100 = "com.cytavan.zendanor.gem_100";
		public const string GEMS_250 = "com.cytavan.zendanor.gem_250";
		public const string GEMS_500 = "com.cytavan.zendanor.gem_500";
		public const string GEMS_1000 = "com.cytavan.zendanor.gem_1000";
		public const string LIFES = "com.cytavan.zendanor.restorelifes";

		private static Dictionary<int, string> dolls;

		static Inapps()
		{
			// Each key is zero-padded to three digits before formatting, so key 7 ends in doll007.
			int count = 9;
			string template = "com.cytavan.zendanor.doll{0}";
			dolls = new Dictionary<int, string>(count);
			for (int i = 1; i <= count; i++)
				dolls.Add(i, string.Format(template, i.ToString("D3")));
		}

		/// <summary>
		/// For an id outside 1 to 9, TryGetValue sets the out value to null, so null is returned
		/// rather than the empty string set first.
		/// </summary>
		public static string DOLL_ID(int id)
		{
            string dollId = string.Empty;
            dolls.TryGetValue(id, out dollId);
            return dollId;
		}

		public static string[] INAPP_IDS()
		{
			string[] dollStoreIds = {
				Inapps.COOKIES_50,
				Inapps.COOKIES_150,
				Inapps.COOKIES_500,
				Inapps.COOKIES_1000,
				Inapps.COOKIES_2500,
				Inapps.COOKIES_5000,
				Inapps.COOKIES_10000,
				Inapps.GEMS_5,
				Inapps.GEMS_15,
				Inapps.GEMS_50,
				Inapps.GEMS_100,
				Inapps.GEMS_250,
				Inapps.GEMS_500,
				Inapps.GEMS_1000,
				Inapps.LIFES
			};

            // Sized for both lists: 15 store ids plus 9 dolls gives 24, with doll ids in the first
            // dolls.Count slots and the store ids after them.
            string[] allDolls = new string[dollStoreIds.Length + dolls.Count];
            dolls.Values.CopyTo(allDolls, 0);
            dollStoreIds.CopyTo(allDolls, dolls.Count);

            // The full id list is logged only in development builds.
            if (UnityEngine.Debug.isDebugBuild)
            {
                UnityEngine.Debug.LogWarning("- Google INAPP_IDS: " + string.Join(", ", allDolls));
            }

			return allDolls;
		}

		public static string[] INAPP_IDS_RESTORE()
		{
			// Holds only doll ids, none of the cookie, gem or life packs.
			string[] allDolls = new string[dolls.Count];
			dolls.Values.CopyTo(allDolls, 0);
			return allDolls;
		}
	}
}
